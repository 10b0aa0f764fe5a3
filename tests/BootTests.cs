/*
 * Boots the game on a save folder returned by Boot, then checks the start-up order, the first-boot
 * route, the stage select thumbnails and the encrypted save file. Tests boot again on the same
 * folder to see what was written carried into the next start. Read decrypts save.dat on its own,
 * so the file format is checked apart from SaveManager's in-memory state.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Manager;
using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class BootTests
	{
		[Fact]
		public void InitStartsTheSdksTurnsTouchAndLogsOffAndLoadsTheTitle()
		{
			var save = Boot();
			Boot(save, 0);
			var o = Run("frames 5");
			// Position of each expected init line in the output, -1 where missing.
			var at = new[] { "[Adbrix] InitPlugin", "[Adbrix] startApplication", "[Adbrix] startSession", "[Tenjin] Connect" }.Select(x => o.IndexOf(x)).ToList();
			// The first must be found and the list ascending, so every later line is found too and
			// printed in this order.
			Assert.True(at[0] >= 0 && at.SequenceEqual(at.OrderBy(x => x)), o);
			Assert.False(Input.multiTouchEnabled);
			Assert.False(Debug.unityLogger.logEnabled);
			Assert.Equal(new[] { "Top" }, Scenes());
		}

		[Fact]
		public void FirstBootGoesToTheFirstStageAndLaterBootsShowTheTitle()
		{
			var save = Boot(null, 0);
			var o = Run("frames 60", "show");
			Assert.Contains("[Adbrix] firstTimeExperience _start", o);
			Assert.Equal(new[] { "Stage1" }, Scenes());
			// Read checks the file on disk, not SaveManager's copy in memory.
			Assert.True(Read(save).Config.IsFirstBoot);
			Boot(save, 0);
			o = Run("frames 60", "show");
			Assert.Equal(new[] { "Top" }, Scenes());
			Assert.Contains("[Adbrix] firstTimeExperience _start", o);
			Assert.Contains("playing Main", o);
			Run("click Start", "frames 60");
			Assert.Equal(new[] { "Select" }, Scenes());
		}

		[Fact]
		public void SelectShowsEachStageBySaveAndEntersOnlyOpenOnes()
		{
			var save = BootLater();
			var s1 = SaveManager.Instance.GetStageData(1);
			s1.IsClear = true;
			// A score of 0.5 is expected to show as two lit stars of three on the thumbnail.
			s1.Score = 0.5f;
			SaveManager.Instance.GetStageData(2).IsRelease = true;
			SaveManager.Instance.Save();
			Boot(save);
			Run("click Start", "frames 60");
			Assert.Equal("Clear 1 **.", Thumb(1));
			Assert.Equal("Unlock 2 ...", Thumb(2));
			Assert.Equal("Lock 3 ---", Thumb(3));
			// A locked stage's thumbnail must leave the select screen in place.
			Run("click Thumb(Clone)[3]", "frames 60");
			Assert.Equal(new[] { "Select" }, Scenes());
			Run("click Thumb(Clone)[1]", "frames 60");
			Assert.Equal(new[] { "Stage1" }, Scenes());
			Run("load Select", "frames 60", "click Thumb(Clone)[2]", "frames 60");
			Assert.Equal(new[] { "Stage2" }, Scenes());
			Assert.True(SaveManager.Instance.GetStageData(2).IsEnter);
		}

		[Fact]
		public void SaveIsEncryptedJsonOfSaveDataAndIsReadBackAtTheNextStart()
		{
			var save = Boot();
			var bytes = File.ReadAllBytes(Path.Combine(save, "save.dat"));
			// A first byte other than '{' shows the file is not plain JSON.
			Assert.NotEqual((byte)'{', bytes[0]);
			var data = Read(save);
			var guid = SaveManager.Instance.Game.Guid;
			Assert.Equal(guid, data.Game.Guid);
			Assert.True(System.Guid.TryParse(guid, out _));
			var stage = Assert.Single(data.Game.Stages);
			Assert.True(stage.StageNo == 1 && stage.IsRelease && !stage.IsClear);
			Boot(save);
			Assert.Equal(guid, SaveManager.Instance.Game.Guid);
			Assert.Equal(new[] { "Top" }, Scenes());

			// A file that does not decrypt leaves a new save: a new Guid, stage 1 released, the first boot.
			File.WriteAllBytes(Path.Combine(save, "save.dat"), bytes.Take(20).ToArray());
			// The truncated file is 20 bytes, not a whole number of 16-byte AES blocks, so CBC
			// decryption of it cannot succeed.
			Boot(save);
			Assert.NotEqual(guid, SaveManager.Instance.Game.Guid);
			Assert.True(SaveManager.Instance.Game.Stages.Single().IsRelease);
			Assert.Equal(new[] { "Stage1" }, Scenes());
		}

		// The thumbnail's shown panel, its number, and its stars: * lit, . off, - slot hidden.
		static string Thumb(int i)
		{
			var t = Find($"Thumb(Clone)[{i}]").transform;
			// Single throws unless exactly one of the three panels is active.
			var panel = new[] { "Clear", "Unlock", "Lock" }.Single(p => t.Find(p).gameObject.activeSelf);
			var stars = Enumerable.Range(1, 3).Select(n => t.Find($"Stars/Star{n}")).Select(s =>
				!s.gameObject.activeSelf ? '-' : s.Find("On").GetComponent<Image>().enabled ? '*' : '.');
			return $"{panel} {t.Find(panel + "/No").GetComponent<Text>().text} {string.Concat(stars)}";
		}

		static SaveManager.SaveData Read(string save)
		{
			// DecryptCbc uses PKCS7 padding by default, so a file whose padding does not check
			// throws here instead of returning bytes.
			using var aes = Aes.Create();
			aes.Key = Encoding.UTF8.GetBytes("AES_KEY_PLACEHLD");
			aes.IV = Encoding.UTF8.GetBytes("AES_IV_PLACEHOLD");
			// The IV passed to DecryptCbc is the one the call uses; setting aes.IV as well does
			// not change that.
			var json = aes.DecryptCbc(File.ReadAllBytes(Path.Combine(save, "save.dat")), aes.IV);
			return JsonMapper.ToObject<SaveManager.SaveData>(Encoding.UTF8.GetString(json));
		}
	}
}
