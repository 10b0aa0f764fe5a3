// Stand-in for Unity's scene management (UnityEngine.SceneManagement) over the host's registered builders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Done once the loaded scene is awake; a handler added later runs at once.
	public class AsyncOperation : YieldInstruction
	{
		Action<AsyncOperation> _Completed;
		public bool isDone { get; private set; }

		public event Action<AsyncOperation> completed
		{
			add { if (isDone) value?.Invoke(this); else _Completed += value; }
			remove { _Completed -= value; }
		}

		internal void Complete()
		{
			isDone = true;
			var c = _Completed;
			_Completed = null;
			if (c != null) foreach (Action<AsyncOperation> d in c.GetInvocationList()) EngineLoop.Guard(() => d(this));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	internal class SceneData
	{
		internal string Name;
		internal int BuildIndex = -1;
		internal bool Loaded;
	}

	public struct Scene
	{
		internal readonly SceneData _Data;
		internal Scene(SceneData data) { _Data = data; }
		public string name => _Data?.Name;
		public int buildIndex => _Data?.BuildIndex ?? -1;
		public bool IsValid() => _Data != null;
		public GameObject[] GetRootGameObjects()
		{
			// An invalid scene here returns the live root objects that belong to no scene, where
			// Unity throws an ArgumentException.
			var d = _Data;
			return GameObject.Live().Where(g => g._Scene == d && g._Transform._Parent == null).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) => a._Data == b._Data;
		public static bool operator !=(Scene a, Scene b) => a._Data != b._Data;
		public override bool Equals(object o) => o is Scene s && s._Data == _Data;
		public override int GetHashCode() => _Data?.GetHashCode() ?? 0;
	}

	// Loads and unloads are queued and run at the end of the frame.
	public static class SceneManager
	{
		internal static readonly SortedDictionary<int, (string Name, Action Build)> _Build = new SortedDictionary<int, (string, Action)>();
		internal static readonly List<SceneData> _Loaded = new List<SceneData>();
		internal static readonly SceneData _Prefabs = new SceneData { Name = "Prefabs" };
		internal static readonly SceneData _Kept = new SceneData { Name = "DontDestroyOnLoad", Loaded = true };
		internal static SceneData _Active, _Building;
		static readonly List<(AsyncOperation Op, Action Run)> _Queue = new List<(AsyncOperation, Action)>();

		internal static SceneData TargetScene => _Building ?? _Active;

		public static int sceneCount => _Loaded.Count;
		public static Scene GetActiveScene() => new Scene(_Active);
		public static Scene GetSceneByName(string name) => new Scene(_Loaded.FirstOrDefault(s => s.Name == name));

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
			LoadSceneAsync(_Build.Where(kv => kv.Value.Name == sceneName).Select(kv => kv.Key).DefaultIfEmpty(-1).First(), mode, sceneName);

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
			LoadSceneAsync(sceneBuildIndex, mode, sceneBuildIndex.ToString());

		static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode, string what)
		{
			if (_Build.ContainsKey(index)) return Enqueue(() => Load(index, mode));
			Debug.LogError($"Scene '{what}' couldn't be loaded because it has not been added to the build settings");
			return null;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var s = _Loaded.FirstOrDefault(x => x.Name == sceneName);
			// Unloading the only loaded scene is allowed here and leaves no active scene, where
			// Unity refuses to unload the last loaded scene.
			if (s != null) return Enqueue(() => { if (s.Loaded) Unload(s); });
			Debug.LogError($"Scene to unload is invalid: {sceneName}");
			return null;
		}

		static AsyncOperation Enqueue(Action run)
		{
			var op = new AsyncOperation();
			_Queue.Add((op, run));
			return op;
		}

		// Runs what was queued so far; loads queued by these wait for the next frame.
		internal static void Process()
		{
			var q = _Queue.ToArray();
			_Queue.Clear();
			foreach (var (op, run) in q) { run(); op.Complete(); }
		}

		static void Unload(SceneData s)
		{
			foreach (var g in GameObject.Live().Where(g => g._Scene == s && g._Transform._Parent == null).ToArray()) EngineLoop.DestroyNow(g);
			s.Loaded = false;
			_Loaded.Remove(s);
			if (_Active == s) _Active = _Loaded.LastOrDefault();
		}

		// Builds the scene; its objects wake after the whole scene exists, in creation order.
		internal static void Load(int index, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) foreach (var s in _Loaded.ToArray()) Unload(s);
			var (name, build) = _Build[index];
			var scene = new SceneData { Name = name, BuildIndex = index, Loaded = true };
			_Loaded.Add(scene);
			if (mode == LoadSceneMode.Single || _Active == null) _Active = scene;
			foreach (var g in GameObject.Live().Where(g => g._Scene == null).ToArray()) g._Scene = scene;
			_Building = scene;
			EngineLoop._Defer++;
			try { build?.Invoke(); }
			catch (Exception e) { EngineLoop.Report(e); }
			finally { EngineLoop._Defer--; _Building = null; }
			if (EngineLoop._Defer == 0) EngineLoop.WakePending();
		}

		internal static void Clear()
		{
			_Build.Clear(); _Loaded.Clear(); _Queue.Clear();
			_Active = _Building = null;
		}
	}
}
