// Test harness: boots the game through the host's own start (its scene list and scenes) on a temporary save
// folder, runs host commands and captures what they print.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnityGame.Tests
{
	public static class Harness
	{
		/// <summary>A new, empty save folder.</summary>
		public static string NewSave() => Directory.CreateTempSubdirectory("unitygame").FullName;

		/// <summary>Boots scene 0 on the save folder (a new one when null) and steps `frames` frames.</summary>
		public static string Boot(string save = null, int frames = 5)
		{
			Engine.Reset();
			UnityGame.App.Game.Config.Reset();
			Environment.SetEnvironmentVariable("UNITYGAME_HOSTS", null);
			Engine.PersistentDataPath = save ?? NewSave();
			Program.Start();
			Engine.Step(frames);
			return Engine.PersistentDataPath;
		}

		/// <summary>Boots twice on one save, so the title stays (the first boot goes to the first stage).</summary>
		public static string BootLater()
		{
			var save = Boot();
			return Boot(save);
		}

		/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
		public static string Run(params string[] lines)
		{
			var old = Console.Out;
			var text = new StringWriter();
			Console.SetOut(text);
			try { foreach (var l in lines) Program.Run(l); }
			finally { Console.SetOut(old); }
			return text.ToString();
		}

		/// <summary>The active object found as the host's commands find it (name, tag or path).</summary>
		public static GameObject Find(string spec) => Program.Find(spec).FirstOrDefault(x => x.activeInHierarchy);

		public static T Get<T>(string spec) where T : Component => Find(spec)?.GetComponent<T>();

		public static string[] Scenes() => Engine.LoadedScenes().Select(x => x.name).ToArray();
	}
}
