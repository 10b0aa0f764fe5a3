/*
 * Unit tests that boot the game in a test host, drive it with scripted commands such as frames,
 * wait, click and load, and then check the resulting state. The state covered includes localized
 * text and images, scene fades, shader and UV effects, utility helpers, object pools, one-shot
 * timers and text auto-fitting. Boot and BootLater come from the statically imported harness, and
 * most tests advance the host before asserting.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Effect;
using UnityGame.App.Manager;
using UnityGame.Core;
using UnityGame.Develop;
using UnityGame.Utility;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;
using U = UnityGame.Utility.Utility;

namespace UnityGame.Tests
{
	/// <summary>
	/// A minimal pooled object: Activate stores the value it is given, and the Done subject is
	/// created on first request, so the pool's subscription and the test share the same subject.
	/// </summary>
	public class Dot : MonoBehaviour, IPoolObject<int>
	{
		public int N;
		public Subject<Unit> Done;
		public void Activate(int n) => N = n;
		public IObservable<Unit> OnFinishStream() => Done ??= new Subject<Unit>();
	}

	public class Dots : Pooler<Dot, int>
	{
		/// <summary>
		/// Builds the pool's prefab from the engine's Dot prefab with a Dot component attached.
		/// </summary>
		protected override GameObject GetPrefab() => Engine.Prefab("Dot").AddComponent<Dot>().gameObject;
	}

	public class UtilityTests
	{
		[Fact]
		public void TextsAndImagesComeInJapanese()
		{
			BootLater();
			Run("frames 30");
			// Compares against fixed Japanese strings, so this fails if the startup language is
			// not Japanese.
			Assert.Equal("スタート", Get<Text>("Start/Label").text);
			Assert.Equal("ありがとうございます！\nレビューで応援していただけませんか？", TextData.Get("Review2"));
			Run("load Sample");
			Assert.Equal("Sprite_ja", Get<Image>("ImageSetter").sprite.name);
		}

		[Fact]
		public void AMissingKeyIsEmptyAndASecondTextDataGoes()
		{
			BootLater();
			var second = new GameObject().AddComponent<TextData>();
			Run("frames 1");
			// The extra TextData removes itself within a frame, and Unity's overloaded equality
			// then reports the destroyed component as null.
			Assert.True(second == null);
			Assert.Equal("", TextData.Get("Nothing"));
			Assert.Equal("OK", TextData.Get("Common_Ok"));
		}

		[Fact]
		public void ScenesFadeAndEffectsMove()
		{
			BootLater();
			Run("frames 60");
			Assert.Null(Find("Splash"));
			Run("click Start", "wait 0.5", "click Unlock");
			Assert.Equal(new[] { "Stage1" }, Scenes());
			Assert.True(FadeManager.Instance.IsFading);
			Run("wait 0.3");
			Assert.False(FadeManager.Instance.IsFading);

			Run("load Sample", "wait 4.4");
			var uv1 = Get<Image>("ShinyUI").LastVertices[1].uv1;
			int x = (int)uv1.x, y = (int)uv1.y;
			// The x channel is split into 6-bit fields at bits 0, 6 and 12, plus the remaining
			// high bits, and each field is checked.
			Assert.Equal(new[] { 63, 63, 9, 63 }, new[] { x & 63, x >> 6 & 63, x >> 12 & 63, x >> 18 });
			// In y, the high bits must be all 4095, and the low 12 bits, normalized by 4095, must
			// fall between 0.4 and 0.5.
			Assert.Equal(4095, y >> 12);
			Assert.InRange((y & 4095) / 4095f, 0.4f, 0.5f);
			Assert.InRange(Find("ScrollUV").GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x, 0.1f, 0.125f);
			var uv = Get<RawImage>("ScrollUVCanvas").uvRect;
			Assert.Equal(new[] { 2f, 1f }, new[] { uv.width, uv.height });
			Assert.Equal(uv.x, 2 * uv.y, 4);
			var mesh = Find("TextMesh");
			Assert.Equal(2f * 12.8f / 12, mesh.transform.localScale.x, 4);
			Assert.Equal(5, mesh.GetComponent<MeshRenderer>().sortingOrder);
		}

		[Fact]
		public void UtilitiesGiveTheirValues()
		{
			Boot();
			Assert.Equal(168, ScreenUtility.ScalingWidth(100));
			Assert.Equal(360, ScreenUtility.GetNativeWidth());
			Assert.Equal(5, U.GetRandom(5, 6));
			Assert.Equal(86400000L, U.UnixMilliseconds(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
			Assert.Equal(Application.persistentDataPath + "/a.png", U.GetPath("a.png"));
			var leaf = new GameObject("Leaf");
			leaf.transform.SetParent(new GameObject("Off").transform);
			leaf.transform.parent.gameObject.SetActive(false);
			leaf.transform.parent.SetParent(new GameObject("Root").transform);
			// FindEx has to reach Leaf even though its parent Off is inactive.
			Assert.Same(leaf, Find("Root").FindEx("Leaf"));

			var dev = DevelopSystem.Instance;
			int seen = -1;
			dev.OnValueObservable(DevelopSystem.ContentId.Ads).Subscribe(v => seen = v);
			dev.SetValue(DevelopSystem.ContentId.Ads, 0);
			// Setting Ads to 0 must show up in GetValue, in IsOn and in the subscriber's value.
			Assert.Equal((0, false, 0), (dev.GetValue(DevelopSystem.ContentId.Ads), dev.IsOn(DevelopSystem.ContentId.Ads), seen));
			dev.SetValue(DevelopSystem.ContentId.Ads, 1);
		}

		[Fact]
		public void PoolsReuseWhatCameBack()
		{
			Boot();
			var em = EffectManager.Instance;
			em.Activate(EffectType.SampleParticle, new Vector3(1, 2), Quaternion.identity);
			var fx = em.GetComponentInChildren<ParticleEffect>(true);
			Assert.True(fx.gameObject.activeSelf);
			Assert.Equal(new Vector3(1, 2), fx.transform.position);
			Run("wait 1.1");
			Assert.False(fx.gameObject.activeSelf);
			em.Activate(EffectType.SampleParticle, new Vector3(3, 0), Quaternion.identity);
			// After the effect deactivates itself, the second Activate reuses that same instance
			// rather than creating another.
			Assert.Same(fx, em.GetComponentsInChildren<ParticleEffect>(true).Single());
			Assert.Equal(new Vector3(3, 0), fx.transform.position);

			var dots = new GameObject("Dots").AddComponent<Dots>();
			// The pool creates 10 children as soon as it is added.
			Assert.Equal(10, dots.transform.childCount);
			var all = Enumerable.Range(0, 10).Select(i => dots.Activate(d => i)).ToList();
			Assert.Equal(10, all.Distinct().Count());
			all[4].Done.OnNext(Unit.Default);
			Assert.False(all[4].gameObject.activeSelf);
			// Firing Done returns that item to the pool, so the next Activate hands back the same
			// object and the child count stays at 10.
			Assert.Same(all[4], dots.Activate(d => 7));
			Assert.Equal(7, all[4].N);
			Assert.Equal(10, dots.transform.childCount);
		}

		[Fact]
		public void FadeCallsBackOnce()
		{
			BootLater();
			Run("frames 60");
			int n = 0;
			FadeManager.Instance.WhiteOut(0.5f, () => n++);
			Run("frames 15");
			// Alpha 0.5 after 15 frames of a 0.5-second fade means 30 frames per half second, and
			// the callback has not run yet.
			Assert.Equal((new Color(1, 1, 1, 0.5f), 0), (GUI.color, n));
			Run("frames 16");
			Assert.Equal((Color.white, 1), (GUI.color, n));
			FadeManager.Instance.BlackIn(0.3f, () => n += 10);
			Run("frames 60");
			// A total of 11 shows that each callback ran exactly once.
			Assert.Equal((new Color(0, 0, 0, 0), 11), (GUI.color, n));
		}

		[Fact]
		public void TimerRunsOnceAndRemovesItself()
		{
			Boot();
			int n = 0;
			Timer.Set(0.5f, () => n++);
			var keep = new GameObject("Keep");
			Timer.Set(keep, 0.5f, () => n += 10);
			Run("frames 29");
			// A 0.5-second timer has not fired after 29 frames, and it has fired by frame 31.
			Assert.Equal(0, n);
			Run("frames 2");
			Run("wait 1");
			Assert.Equal(11, n);
			// Timers destroy their own components, while the object passed to Set survives.
			Assert.DoesNotContain(Engine.AllObjects(), g => g.GetComponent<Timer>() != null);
			Assert.Same(keep, Find("Keep"));
		}

		[Fact]
		public void FontShrinksUntilTheTextFits()
		{
			BootLater();
			Run("load Sample", "click TextAdjuster/Longer");
			var text = Get<Text>("TextAdjuster");
			// The lower bound means one font size larger would, scaled proportionally, exceed the
			// 600 width.
			Assert.InRange(text.preferredWidth, 600f * text.fontSize / (text.fontSize + 1), 600f);
			Assert.Equal(new Vector2(text.preferredWidth, text.preferredHeight), text.rectTransform.sizeDelta);
		}
	}
}
