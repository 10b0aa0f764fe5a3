/*
 * Each time the object is enabled, asks the SoundManager, if one exists, to play the chosen BGM
 * one frame later, passing 1f as the second argument.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;

using UnityGame.App.Manager;

namespace UnityGame.Utility
{
	public class PlayBgm : ActionBase
	{
		[SerializeField] private SoundManager.Bgm _Bgm = SoundManager.Bgm.None;
		//.リピートしているBGM.

		private void OnEnable()
		{
			//.１フレーム後のアクション.
			//.awakeでは動かない.
			//.click連打対策にもなる.
			NextFrameAction(() =>
			{
				//.処理.
				SoundManager.Instance?.PlayBgm(_Bgm, 1f);
			});
		}
	}
}
