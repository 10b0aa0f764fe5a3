/*
 * Title scene. On the first boot, Init sets and saves the first-boot flag and sends the player
 * straight into the first stage in Order. On later boots, the start button leads to the Select
 * scene.
 */
using UnityEngine;

namespace UnityGame.App.Scene
{
    using UnityEngine.UI;
    using UnityGame.Core;
    using UnityGame.App.Manager;
    using UniRx;
    using UnityGame.Utility;
    using UnityGame.Data;
    using System.Linq;

    /// <summary>
    /// トップシーン
    /// </summary>
    public class Top : Base
    {
        [SerializeField]
        private DataStage _DataStage = default;
        [SerializeField]
        private Button _BtnStart = default;

        protected override void Init()
        {
            base.Init();

            // Order must not be empty, because First throws on an empty sequence.
            var firstStage = _DataStage.Order.First().StageNo;
            // 最初の起動
            if (!SaveManager.Instance.Config.IsFirstBoot)
            {
                SaveManager.Instance.Config.IsFirstBoot = true;
                SaveManager.Instance.Save();
                // After this scene change is requested, Init still goes on to start the BGM and
                // send the start event.
                SceneManager.Instance.Change(string.Format("Stage{0}", firstStage));
            }

            // BGMをメインに
            SoundManager.Instance?.PlayBgm(SoundManager.Bgm.Main);

            AdbrixUtility.SendFirstTime("_start");
        }

        private void Start()
        {
            _BtnStart.OnClickAsObservable().Subscribe(_ =>
            {
                // セレクト画面へ
                SceneManager.Instance.Change(typeof(Select).Name);
                // The Select scene is loaded by its class name, so the scene must be named
                // "Select".
                PlaySe();
            });
        }
    }
}
