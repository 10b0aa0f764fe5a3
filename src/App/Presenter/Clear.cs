/*
 * Result screen for a cleared stage. It opens half a second after the stage reports the Clear
 * status, wires Next, Retry and Back to the parent Game scene, and labels the level. It keeps one
 * star per threshold lit according to the drawn-length rate. On opening it replays the lit stars
 * as staggered scale-in tweens with an effect and sound, and it shows the rectangle ad until the
 * screen is destroyed.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.App.Game;
using UnityGame.App.Manager;
using UnityGame.App.Scene;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Data;
using UnityGame.Utility;

namespace UnityGame.App.Presenter
{
    public class Clear : UIBase
    {
        [SerializeField] private GameObject _Prefab;
        [SerializeField] private DataStage _DataStage;
        [SerializeField] private GameObject _PrefabStar;

        protected override void Awake()
        {
            Instantiate (_Prefab, transform.GetChild (0));
            base.Awake();
        }

        private void Start()
        {
            Game.Stage.Instance?.OnGameStatusObservable().Where(x => x == Define.GameStatus.Clear).Delay(System.TimeSpan.FromSeconds(0.5)).Subscribe(_ => Open());
            
            var scene = GetComponentInParent<UnityGame.App.Scene.Game>();
            // index is the stage's position in the play order, not its StageNo, and it drives both
            // the Next check and the level number.
            var index = _DataStage.Order.FindIndex(x => x.StageNo == scene.StageNo);
            var buttons = GetComponentsInChildren<Button>(true).ToList();
            var texts = GetComponentsInChildren<Text>(true).ToList();
            var images = GetComponentsInChildren<Image>(true).ToList();

            var btnNext = buttons.FirstOrDefault(x => x.CompareTag("Result/Next"));
            // Next only works if another stage follows: with 10 stages, index 9 gives 10 < 10, so
            // the button is disabled.
            btnNext.interactable = index+1 < _DataStage.Order.Count;
            btnNext.OnClickAsObservable().Subscribe(_ =>
            {
                scene.NextStage();
            });
            
            var btnRetry = buttons.FirstOrDefault(x => x.CompareTag("Result/Retry"));
            btnRetry.OnClickAsObservable().Subscribe(_ =>
            {
                scene.Reload(false);
            });
            
            var btnBack = buttons.FirstOrDefault(x => x.CompareTag("Result/Back"));
            btnBack.OnClickAsObservable().Subscribe(_ =>
            {
                scene.Back();
            });
            
            var textLevel = texts.FirstOrDefault(x => x.CompareTag("Result/Level"));
            // The {x} token in the Hud1 text becomes the 1-based position, e.g. index 0 shows 1.
            textLevel.text = TextData.Get ("Hud1").Replace("{x}", $"{index + 1}");
            
            // Stars are ordered by their parent's sibling index, so hierarchy order decides which
            // star needs the higher rate.
            var stars = images.Where(x => x.CompareTag("Result/Star")).OrderBy(x => x.transform.parent.GetSiblingIndex()).ToList();
            Stage.Instance.OnDrawLengthRateObservable().Subscribe(x =>
            {
                stars.ForEach(y =>
                {
                    var i = stars.IndexOf(y);
                    // Star i lights when the rate reaches i / count: with three stars the
                    // thresholds are 0, 0.33 and 0.67, so a rate of 0.5 lights the first two.
                    y.enabled = x >= (1.0f / stars.Count) * i;
                });
            });

            OnOpen().Subscribe(_ =>
            {
                stars.ForEach(x =>
                {
                    var startScale = 3.0f;
                    var sec = 0.5f;
                    var secInterval = 0.4f;
                    var delayStarSec = 0.15f;
                    var i = stars.IndexOf(x);
                    // Every star starts hidden; enabled serves as the earned flag, and unearned
                    // stars stay hidden.
                    x.gameObject.SetActive(false);
                    if (x.enabled == false)
                        return;
                    
                    x.transform.localScale = Vector3.one * startScale;
                    // Each earned star shrinks from 3x to normal size over 0.5 s, and star i
                    // starts AnimSec + 0.4 × i seconds after opening. It appears as its tween
                    // starts, and 0.15 s later it spawns the star effect and plays the Star sound.
                    LeanTween.scale(x.gameObject, Vector3.one, sec).setDelay(AnimSec + i * secInterval).setEaseOutQuart().setOnStart(() =>
                    {
                        x.gameObject.SetActive(true);
                        Observable.Return(Unit.Default).Delay(System.TimeSpan.FromSeconds(delayStarSec)).Subscribe(__ =>
                        {
                            Instantiate(_PrefabStar, x.transform.position, Quaternion.identity);
                            SoundManager.Instance?.PlaySe(SoundManager.Se.Star);
                        }).AddTo(this);
                    });
                });

                // Cancels running tweens so none keep touching the stars after the screen is
                // destroyed.
                this.OnDestroyAsObservable().Subscribe(__ =>
                {
                    stars.ForEach(x =>
                    {
                        LeanTween.cancel(x.gameObject);                            
                    });
                });

                AdRectangle.Show();
            });
            // The ad shown on opening is hidden when the screen goes away.
            this.OnDestroyAsObservable().Subscribe(_ =>
            {
                AdRectangle.Hide();
            });
        }
    }
}
