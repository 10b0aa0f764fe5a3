/*
 * Checks SoundManager's music fades, pause and stop, its sound effect channels and its mute
 * settings through the AudioSources on its object. Playing filters those sources by clip name, and
 * Main is null when no source is playing the Main clip. Frame counts map to seconds at 60 frames a
 * second: 15 frames move a playing source's time by 0.25 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Manager;
using UnityHost;
using Xunit;
using static UnityGame.App.Manager.SoundManager;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class SoundTests
	{
		static SoundManager Sm => SoundManager.Instance;
		static AudioSource[] Playing(string clip) => Sm.GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip.name == clip).ToArray();
		static AudioSource Main => Playing("Main").SingleOrDefault();

		static void Pointer(float x, float y, bool down = false)
		{
			var p = Camera.main.WorldToScreenPoint(new Vector3(x, y));
			// Each call is followed by one Step, so every press or move gets its own frame.
			if (down) Engine.PointerDown(p); else Engine.PointerMove(p);
			Engine.Step();
		}

		[Fact]
		public void MusicFadesInAndTheGameAndSwitchPlaySounds()
		{
			Boot();
			Run("frames 30");
			// At 30 frames the music is partway through its fade-in.
			Assert.InRange(Main.volume, 0.1f, 0.9f);
			Pointer(-2, 0, true);
			Pointer(-1, -0.5f);
			Assert.Single(Playing("Draw"));
			Engine.PointerUp();
			Run("frames 1", "collide Ball Game/Target");
			Assert.Empty(Playing("Draw"));
			Assert.Single(Playing("Goal"));
			Run("wait 1.5");
			Assert.NotEmpty(Playing("Star"));
			Assert.Equal(1f, Main.volume);

			Run("load Sample", "wait 1");
			var btn = Get<Button>("SwitchUI");
			// Two direct clicks in one frame toggle the switch only once and play one Decide.
			btn.Click();
			btn.Click();
			Run("frames 1");
			Assert.Equal("SwitchOn", btn.image.sprite.name);
			Assert.Single(Playing("Decide"));
			Run("wait 0.2", "click SwitchUI");
			Assert.Equal("SwitchOff", btn.image.sprite.name);
		}

		[Fact]
		public void BgmFadesFrameByFrameAndPausesWhereItWas()
		{
			BootLater();
			Run("load Sample", "wait 1.5", "click PlayBgm/None");
			Run("frames 29");
			// The fade to silence halves the volume in 30 frames, counting the click's own frame,
			// and stops the music by 60.
			Assert.Equal(0.5f, Main.volume, 2);
			Run("frames 31");
			Assert.Null(Main);
			Run("click PlayBgm/Main", "frames 14");
			// Fifteen frames into the fade-in, a quarter of the way to 1.
			Assert.Equal(0.25f, Main.volume, 2);
			var source = Main;
			float time = source.time;
			Sm.PauseBgm();
			Run("frames 30");
			Assert.False(source.isPlaying);
			// While paused, the source keeps its playback time.
			Assert.Equal(time, source.time);
			Sm.ResumeBgm();
			Run("frames 15");
			// After the resume the fade goes on from 0.25 to 0.5 in 15 frames, while playback
			// advances 0.25 s.
			Assert.Equal(0.5f, source.volume, 2);
			Assert.Equal(time + 0.25f, source.time, 2);
			Sm.StopBgm(Bgm.Main, 0.5f);
			Run("frames 15");
			// StopBgm's 0.5 s fade takes 0.5 to 0 over 30 frames, so 0.25 at 15.
			Assert.Equal(0.25f, source.volume, 2);
			Run("frames 16");
			Assert.False(source.isPlaying);
		}

		[Fact]
		public void SeTakesAFreeChannelAndStopsOnlyItsId()
		{
			BootLater();
			Run("frames 60");
			var ch = Enumerable.Range(0, 8).Select(_ => Sm.PlaySe(Se.Draw)).ToList();
			// Eight effects at once take eight different channels.
			Assert.Equal(8, ch.Distinct().Count());
			// Stopping with the wrong effect on a channel leaves it playing.
			Sm.StopSe(Se.Star, ch[3]);
			Assert.True(Sm.IsPlayingSe(Se.Draw, ch[3]));
			Sm.StopSe(Se.Draw, ch[3]);
			Assert.False(Sm.IsPlayingSe(Se.Draw, ch[3]));
			// The freed channel is the one handed out next.
			Assert.Equal(ch[3], Sm.PlaySe(Se.Star));
			// With no channel given, every Draw effect stops.
			Sm.StopSe(Se.Draw);
			Assert.Equal(new[] { "Main", "Star" }, Sm.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
			Run("wait 0.5");
			Assert.False(Sm.IsPlayingSe(Se.Star, ch[3]));
		}

		[Fact]
		public void MuteComesFromTheSaveAndChangesAtRunTime()
		{
			var save = BootLater();
			SaveManager.Instance.Config.IsBgm = false;
			SaveManager.Instance.Save();
			Boot(save);
			Run("frames 30");
			Assert.True(Main.mute);
			Sm.PlaySe(Se.Decide);
			Assert.False(Playing("Decide")[0].mute);
			// The flags act as mutes for music, then effects: the opposite sense to Config.IsBgm.
			Sm.SetSoundSetting(false, true);
			Assert.False(Main.mute);
			Assert.True(Playing("Decide")[0].mute);
		}
	}
}
