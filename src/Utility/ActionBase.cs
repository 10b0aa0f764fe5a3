using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	public class ActionBase : MonoBehaviour
	{
		/// <summary>
		/// Runs action on the next frame, unless this object is gone by then.
		/// </summary>
		protected void NextFrameAction(UnityAction action)
		{
			Observable.NextFrame().Subscribe(_ => action?.Invoke()).AddTo(this);
		}
	}
}
