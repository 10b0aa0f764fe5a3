// The start: settings, the scene list, boot of scene 0, then typed commands, one a line, from standard
// input or the file given as the first argument: frames N, wait SECONDS, click NAME (name, tag or path as
// `show` prints it), drag X,Y X,Y ... (world units), collide A B, pause, resume, alert 0|1, load NAME, show,
// video on|off, quit. Settings: UNITYGAME_SAVE_DIR (save folder), UNITYGAME_HOSTS (ntp-a1.nict.go.jp=127.0.0.1:PORT
// starts the NICT stand-in on that port).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Utility;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace UnityHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			Start();
			using (var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
			{
				string line;
				while ((line = input.ReadLine()) != null && Run(line)) { }
			}
			NictServer.Stop();
			return 0;
		}

		/// <summary>Starts the NICT stand-in when UNITYGAME_HOSTS points its host name at a loopback port,
		/// registers layers, prefabs and scenes, and boots scene 0.</summary>
		public static void Start()
		{
			Console.WriteLine("[host] save folder " + Engine.PersistentDataPath);
			foreach (var pair in (Environment.GetEnvironmentVariable("UNITYGAME_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				var kv = pair.Split('=', 2);
				if (kv.Length < 2 || kv[0].Trim() != "ntp-a1.nict.go.jp") continue;
				var addr = kv[1].Trim();
				int colon = addr.LastIndexOf(':');
				var host = colon > 0 ? addr.Substring(0, colon) : addr;
				if ((host == "127.0.0.1" || host == "localhost") && int.TryParse(addr.Substring(colon + 1), out int port))
					Console.WriteLine($"[host] NICT stand-in on 127.0.0.1:{NictServer.Start(port)}");
			}
			Scenes.Register();
			Engine.Boot();
		}

		/// <summary>Runs one command line (echoed first) and the frames it needs; false on quit.</summary>
		public static bool Run(string line)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) return true;
			Console.WriteLine("> " + line);
			var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var arg = line.Substring(parts[0].Length).Trim();
			var before = Engine.LoadedScenes();
			// An HTTP request sent earlier (the NICT time) gets its answer in before these frames (real time, at most 3 s).
			UniRx.ObservableWWW.WaitPending(3000);
			try
			{
				switch (parts[0])
				{
				case "frames": Engine.Step(int.Parse(arg)); break;
				case "wait": Engine.Step((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
				case "click": Click(arg); break;
				case "drag": Drag(parts.Skip(1).Select(Point).ToList()); break;
				case "collide": Collide(parts[1], parts[2]); break;
				case "pause": Engine.Pause(true); Engine.Step(); break;
				case "resume": Engine.Pause(false); Engine.Step(); break;
				case "alert": Plugins.AnswerAlert(int.Parse(arg)); Engine.Step(); break;
				case "load":
					if (UnitySceneManager.LoadSceneAsync(arg) == null) Console.WriteLine($"no scene {arg}; scenes: Init, Top, Select, {string.Join(", ", Scenes.StageNos.Select(x => "Stage" + x))}, Sample");
					Engine.Step();
					break;
				case "show": Console.WriteLine(Show.Screen()); break;
				case "video": IronSourceSwitch.VideoAvailable = arg == "on" ? true : arg == "off" ? false : throw new FormatException("video on|off"); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command; commands: frames N, wait SECONDS, click NAME, drag X,Y X,Y ..., collide A B, pause, resume, alert 0|1, load NAME, show, video on|off, quit"); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine($"bad command: {e.Message}");
			}
			if (Engine.LoadedScenes().SequenceEqual(before)) return !Engine.QuitRequested;
			// A scene loaded by a command: two more frames, so that it and what it makes have started.
			if (parts[0] != "frames" && parts[0] != "wait") Engine.Step(2);
			Console.WriteLine("scenes: " + string.Join(", ", Engine.LoadedScenes().Select(x => x.name)));
			return !Engine.QuitRequested;
		}

		static Vector2 Point(string s)
		{
			var xy = s.Split(',');
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}

		/// <summary>Live objects matching by name, tag or path (its end, as `show` prints it), active ones first.</summary>
		public static List<GameObject> Find(string spec) =>
			Engine.AllObjects().Where(g => g.name == spec || g.CompareTag(spec) || ("/" + Show.Path(g)).EndsWith("/" + spec))
				.OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();

		static void Click(string spec)
		{
			var found = Find(spec);
			var buttons = found.Select(g => g.GetComponent<Button>() ?? g.GetComponentInChildren<Button>() ?? g.GetComponentInChildren<Button>(true))
				.Where(b => b != null).Distinct().ToList();
			foreach (var b in buttons.Where(b => b.IsActive() && b.interactable))
			{
				Console.WriteLine("clicked " + Show.Path(b.gameObject));
				// As the engine does with exceptions from game code: reported, and the run goes on.
				try { b.Click(); }
				catch (Exception e) { Engine.Errors.Add(e); Console.Error.WriteLine("Exception: " + e); }
				Engine.Step();
				return;
			}
			string why = found.Count == 0 ? "not found" : buttons.Count == 0 ? "has no button"
				: buttons.Any(b => b.gameObject.activeInHierarchy && b.enabled) ? "not interactable" : "inactive";
			Console.WriteLine($"cannot click {spec}: {why}");
		}

		// Press at the first point (one frame), move one frame a point, release (one frame).
		static void Drag(List<Vector2> points)
		{
			var cam = Camera.main;
			if (points.Count == 0 || cam == null) { Console.WriteLine("cannot drag: " + (cam == null ? "no camera" : "no points")); return; }
			Engine.PointerDown(cam.WorldToScreenPoint(points[0]));
			Engine.Step();
			foreach (var p in points.Skip(1))
			{
				Engine.PointerMove(cam.WorldToScreenPoint(p));
				Engine.Step();
			}
			Engine.PointerUp();
			Engine.Step();
		}

		static void Collide(string a, string b)
		{
			var ga = Find(a).FirstOrDefault(x => x.activeInHierarchy);
			var gb = Find(b).FirstOrDefault(x => x.activeInHierarchy);
			if (ga == null || gb == null) { Console.WriteLine($"cannot collide: {(ga == null ? a : b)} not found"); return; }
			Engine.Collide(ga, gb, (ga.transform.position + gb.transform.position) / 2);
			Console.WriteLine($"collided {Show.Path(ga)} with {Show.Path(gb)}");
			Engine.Step();
		}
	}
}
