/*
 * Builds one stage tile on the stage select screen and opens that stage's scene when its button is
 * pressed. In Start, it wires the clear and unlock buttons to a scene change, then reads the saved
 * record for StageNo. From that record it sets the star images and shows exactly one of the clear,
 * unlock or lock panels. Finally it writes the one-based stage number into that panel's text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Manager;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.Presenter
{
    /// <summary>
    /// ステージサムネイル
    /// </summary>
    public class StageThumbnail : MonoBehaviour
    {
        [SerializeField] private GameObject
            _Clear = default,
            _Unlock = default,
            _Lock = default;

        [SerializeField] private List<Image>
            _Stars = default;

        public int StageNo { get; set; } = default;
        public int StageIndex { get; set; } = default;

        private void Start()
        {
            // Subscribes before the panels are hidden below. The _Clear search includes inactive
            // children, but the _Unlock search does not, so _Unlock's button must be active when
            // Start runs.
            Observable.Merge(new[]
            {
                _Clear.GetComponentInChildren<Button>(true).OnClickAsObservable(),
                _Unlock.GetComponentInChildren<Button>().OnClickAsObservable(),
            })
            .Subscribe(_ =>
            {
                // The "Stage{N}" scene name is the format that Game.Init parses back into StageNo.
                Singleton<SceneManager>.Instance.Change(string.Format("Stage{0}", StageNo), true);
                SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
            });

            // When no record exists, both flags stay false and the tile is shown as locked.
            var save = SaveManager.Instance.Game.Stages.FirstOrDefault(x => x.StageNo == StageNo);
            var isClear = (save != null) ? save.IsClear : false;
            var isUnlock = (save != null) ? save.IsRelease : false;

            // スター制御
            _Stars.ForEach(y =>
            {
                var i = _Stars.IndexOf(y);
                if (isUnlock)
                {
                    if (save != null && save.IsClear)
                    {
                        // Star i lights when Score is at least i/Count. For example, with 3 stars
                        // and a Score of 0.5, the thresholds are 0, 0.333 and 0.667, so the first
                        // two stars light.
                        y.enabled = (save.Score >= (1f / _Stars.Count) * i);
                    }
                    else
                    {
                        y.enabled = false;
                    }
                }
                else
                {
                    // For a stage that has not been released, the star's parent object is hidden
                    // as well as the image.
                    y.transform.parent.gameObject.SetActive(false);
                }
            });

            // ロック/アンロック制御
            _Clear.gameObject.SetActive(false);
            _Unlock.gameObject.SetActive(false);
            _Lock.gameObject.SetActive(false);

            // Lock is the default. A clear takes precedence over an unlock.
            var target = _Lock;
            if (isClear)
            {
                target = _Clear;
            }
            else
            {
                if (isUnlock)
                {
                    target = _Unlock;
                }
            }
            target.gameObject.SetActive(true);

            // ステージ番号表記設定
            var text = target.GetComponentInChildren<Text>(true);
            if (text)
            {
                // StageIndex is zero-based, so index 0 displays as "1".
                text.text = string.Format("{0}", StageIndex + 1);
            }
        }
    }
}
