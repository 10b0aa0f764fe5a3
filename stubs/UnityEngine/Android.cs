// Stand-in for Unity's Android bridge (UnityEngine): records each call as a line "[Android] ..." on standard output; no Java.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		// What the object stands for, e.g. "com.unity3d.player.UnityPlayer.currentActivity".
		readonly string _Name;

		public AndroidJavaObject(string className, params object[] args)
		{
			_Name = className;
			Print("new " + className, args);
		}

		protected AndroidJavaObject(string name, bool quiet) { _Name = name; }

		static string Arg(object a) =>
			a == null ? "null" : a is string s ? "\"" + s + "\"" : a is AndroidJavaObject o ? o._Name : a is Delegate ? "<runnable>" : Convert.ToString(a, CultureInfo.InvariantCulture);

		static void Print(string what, object[] args) =>
			Console.WriteLine("[Android] " + what + (args == null ? "" : "(" + string.Join(", ", args.Select(Arg)) + ")"));

		// An object for anything asked as an AndroidJavaObject (never null), the density for getDensity, else default.
		T Result<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_Name + "." + member, true);
			if (member == "getDensity" && typeof(T) == typeof(float)) return (T)(object)(Screen.dpi / 160f);
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Print(_Name + "." + methodName, args);
			// runOnUiThread: the runnable runs at once.
			if (methodName == "runOnUiThread")
				foreach (var r in args.OfType<AndroidJavaRunnable>()) r();
		}

		public T Call<T>(string methodName, params object[] args) { Print(_Name + "." + methodName, args); return Result<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) => Print(_Name + "." + methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Print(_Name + "." + methodName, args); return Result<T>(methodName); }
		public T Get<T>(string fieldName) { Print(_Name + "." + fieldName, null); return Result<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { Print(_Name + "." + fieldName, null); return Result<T>(fieldName); }
		public void Set<T>(string fieldName, T value) => Print(_Name + "." + fieldName + " =", new object[] { value });
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
