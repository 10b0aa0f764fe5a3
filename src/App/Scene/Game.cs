/*
 * Runs one stage scene. Init takes the stage number from the scene name and marks that stage as
 * entered. Start sets up the HUD label and throttled Reset and Back buttons. It also records the
 * clear: the latest line-length rate is saved as the best score, and the next stage is released.
 * Reload, Back and NextStage each play a sound effect after requesting the scene change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using System;
using UnityGame.Data;
using UnityGame.App.Game;
using UnityGame.Utility;
using UnityGame.Core;
using UnityGame.App.Manager;
using System.Linq;

namespace UnityGame.App.Scene
{
    public class Game : Base
    {
        private const string Prefix = "Stage";

        [SerializeField]
        private DataStage _DataStage = default;
        public int StageNo { get; set; } = 1;
        private int _DisplayStageNo = default;

        protected override void Init()
        {
            base.Init();
            var name = gameObject.scene.name;
            if (name.StartsWith(Prefix))
            {
                // A scene named "Stage12" gives 12. A non-numeric suffix makes Convert.ToInt32
                // throw. A name without the prefix keeps the default of 1.
                StageNo = Convert.ToInt32(name.Substring(Prefix.Length));
            }

            SaveManager.Instance.GetStageData(StageNo).IsEnter = true;

            // BGMをメインに
            SoundManager.Instance?.PlayBgm(SoundManager.Bgm.Main);
        }

        private void Start()
        {
            var stageIndex = _DataStage.Order.FindIndex(x => x.StageNo == StageNo);
            // FindIndex returns -1 when StageNo is not in Order, which makes the displayed number
            // 0.
            _DisplayStageNo = stageIndex + 1;

            // ステージ番号表記
            GameObject.FindWithTag(Tag.Hud.Level).GetComponent<Text>().text =
                TextData.Get("Hud1").Replace("{x}", string.Format("{0}", _DisplayStageNo));

            // UIストリーム
            var stream = new Subject<UnityAction>();
            // Reset and Back share one stream, so only the first action within ClickInterval runs
            // and later presses in that window are dropped.
            stream.ThrottleFirst(TimeSpan.FromSeconds(Utility.Utility.ClickInterval))
                .Subscribe(x => x?.Invoke());
            GameObject.FindWithTag(Tag.Hud.Reset).GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                stream.OnNext(() =>
                {
                    Reload();
                });
            });
            GameObject.FindWithTag(Tag.Hud.Back).GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                stream.OnNext(Back);
            });

            // クリア後スコア記録
            float score = 0;
            // The clear handler runs 0.5 seconds after the Clear status and reads the closure
            // variable score. That variable holds the last value pushed by
            // OnDrawLengthRateObservable.
            Stage.Instance?.OnGameStatusObservable().Where(x => x == Define.GameStatus.Clear).Delay(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                //データを保存
                var data = SaveManager.Instance.GetStageData(StageNo);
                data.IsClear = true;
                // Mathf.Max keeps the best score across replays, so a worse clear never lowers it.
                data.Score = Mathf.Max(data.Score,score);

                //次のステージも解放しておく
                var releaseIndex = stageIndex + 1;
                var releaseStage = 0;
                if (releaseIndex < _DataStage.Order.Count)
                {
                    releaseStage = _DataStage.Order[releaseIndex].StageNo;
                }
                else
                {
                    // After the last stage in Order, the stage numbered one above the highest in
                    // Order is released. For example, with stage numbers 3, 5 and 7, clearing 7
                    // releases 8.
                    releaseStage = _DataStage.Order.Max(x => x.StageNo) + 1;
                }
                if (releaseStage > 0)
                {
                    SaveManager.Instance.GetStageData(releaseStage).IsRelease = true;
                }

                // Saves once, after both the clear and the release have been written.
                SaveManager.Instance.Save();

                // アナリティス
                Analytics.Clear(_DisplayStageNo);

                // コンフィグリセット
                Config.Reset();
            });

            // 当たった線の長さをスコアに設定
            Stage.Instance?.OnDrawLengthRateObservable().Subscribe(x => score = x);

            // アナリティス
            Analytics.Play(_DisplayStageNo);
        }

        /// <summary>
        /// リロード
        /// </summary>
        public void Reload(bool isHint = false)
        {
            // The Reset button calls this with isHint false, so it is reported as a retry.
            SceneManager.Instance.Reload();
            PlaySe();
            // アナリティス
            if (isHint)
            {
                Analytics.Hint(_DisplayStageNo);
            }
            else
            {
                Analytics.Retry(_DisplayStageNo);
            }
        }

        /// <summary>
        /// 戻る
        /// </summary>
        public void Back()
        {
            // コンフィグリセット
            Config.Reset();

            // シーンを変更
            SceneManager.Instance.Change(typeof(Select).Name);

            // The scene change is requested before the sound plays.
            PlaySe();
        }

        /// <summary>
        /// 次ステージへ
        /// </summary>
        public void NextStage()
        {
            // コンフィグリセット
            Config.Reset();

            // The current stage must not be the last entry in Order, because the next entry is
            // indexed directly.
            var index = _DataStage.Order.FindIndex(x => x.StageNo == StageNo);
            SceneManager.Instance.Change(string.Format("Stage{0}", _DataStage.Order[index + 1].StageNo));

            PlaySe();
        }
    }
}
