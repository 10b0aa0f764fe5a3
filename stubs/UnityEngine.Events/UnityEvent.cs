// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	public abstract class UnityEventBase<TAction> where TAction : System.Delegate
	{
		protected readonly List<TAction> _Listeners = new List<TAction>();
		public void AddListener(TAction call) => _Listeners.Add(call);
		public void RemoveListener(TAction call) => _Listeners.Remove(call);
		// A copy, so listeners added or removed while invoking take effect next time.
		protected TAction[] Calls => _Listeners.ToArray();
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (var c in Calls) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (var c in Calls) c(arg0); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
	{
		public void Invoke(T0 arg0, T1 arg1) { foreach (var c in Calls) c(arg0, arg1); }
	}
}
