// Scene 0 "Init": the boot component, the camera and the managers the game reaches through Instance, kept across loads.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad.IS;
using UnityGame.App.Effect;
using UnityGame.App.Manager;
using UnityGame.App.Scene;
using UnityGame.Core;
using UnityGame.Core.Effect;
using UnityGame.Utility;
using static UnityHost.Scenes;

namespace UnityHost
{
	public static class InitScene
	{
		static GameObject _Particle;

		internal static void Prefabs()
		{
			_Particle = Engine.Prefab(EffectType.SampleParticle.ToString());
			_Particle.AddComponent<ParticleEffect>();
			_Particle.AddComponent<ParticleSystem>();
		}

		public static void Build()
		{
			var cam = Obj("Main Camera", tag: "MainCamera");
			cam.transform.position = new Vector3(0, 0, -10);
			var camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5;
			Keep(cam);

			// Save first: the sound manager reads the sound settings when it wakes.
			Obj("SaveManager").AddComponent<SaveManager>();
			Add<SoundManager>(Obj("SoundManager"),
				"_BgmClips", Clips<SoundManager.Bgm>(60f),
				"_SeClips", Clips<SoundManager.Se>(0.5f));
			Obj("FadeManager").AddComponent<FadeManager>();
			Keep(Obj("SceneManager").AddComponent<SceneManager>());
			Keep(Add<TextData>(Obj("TextData"), "_Json", Resources.Load<TextAsset>("TextData")));

			var ui = Obj("UIManager");
			var popups = Add<UIManager>(ui, "_Canvas", Canvas(ui.transform));
			SampleScene.RegisterPopups(popups);
			Keep(ui);

			Add<EffectManager>(Obj("EffectManager"), "_Prefabs", new[] { _Particle });

			// IronSource: the SDK start, the rectangle ad (result screen) and the rewarded video (hint).
			var ad = Obj("IronSource");
			ad.AddComponent<AdIronSource>();
			ad.AddComponent<AdRectangle>();
			ad.AddComponent<AdVideo>();
			Keep(ad);

			var splash = Obj("Splash");
			var image = Obj("Image", splash.transform);
			image.AddComponent<Image>();
			Add<Splash>(splash, "_Splash", image.AddComponent<RectTransform>());
			Keep(splash);

			Keep(Obj("LocalNotification").AddComponent<LocalNotificationController>());

			Obj("Init").AddComponent<Init>();
		}

		static void Keep(UnityEngine.Object o) => UnityEngine.Object.DontDestroyOnLoad(o);

		// Blank clips named after the ids, at the ids' indices (negative ids such as None have none).
		static AudioClip[] Clips<T>(float sec) where T : Enum
		{
			var ids = Enum.GetValues(typeof(T)).Cast<T>().Where(x => Convert.ToInt32(x) >= 0).ToList();
			var clips = new AudioClip[ids.Max(x => Convert.ToInt32(x)) + 1];
			foreach (var id in ids) clips[Convert.ToInt32(id)] = AudioClip.Create(id.ToString(), sec);
			return clips;
		}
	}
}
