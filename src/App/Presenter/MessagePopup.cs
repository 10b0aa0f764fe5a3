/*
 * Popup that shows a message with either one centre button or two side buttons, configured from a
 * PopupParam read when it opens. The left and centre buttons both run Callback0, and the right
 * button runs Callback1. After the callback the popup closes unless IsContinue is set, and then
 * the decide sound plays. The static helpers build ready-made parameter sets.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.Presenter
{
    public class MessagePopup : UIBase
    {
        public enum ShowType
        {
            One,
            Two,
        }

        /// <summary>
        /// IsContinue keeps the popup open after a click, and the BtnTextId values are TextData
        /// keys rather than display text.
        /// </summary>
        public class PopupParam
        {
            public ShowType ShowType { get; set; }

            public string Message { get; set; }

            public string BtnTextId0 { get; set; }

            public UnityAction Callback0 { get; set; }

            public string BtnTextId1 { get; set; }

            public UnityAction Callback1 { get; set; }

            public bool IsContinue { get; set; }
        }

        [SerializeField] private Text _Text;
        [SerializeField] private Button _BtnLeft;
        [SerializeField] private Button _BtnRight;
        [SerializeField] private Button _BtnCenter;

        private void Start()
        {
            // Shared by the open handler and both click handlers; null means no popup is showing,
            // so clicks are ignored.
            PopupParam param = null;
            OnOpen().Subscribe(_ =>
            {
                param = _PopupParam.GetParam<PopupParam>();
                // All buttons are hidden first so a reopened popup never keeps buttons from an
                // earlier type.
                _BtnLeft.gameObject.SetActive(false);
                _BtnRight.gameObject.SetActive(false);
                _BtnCenter.gameObject.SetActive(false);
                _Text.text = param.Message;
                switch (param.ShowType)
                {
                case ShowType.One:
                {
                    _BtnCenter.gameObject.SetActive(true);
                    _BtnCenter.gameObject.GetChildText().text = TextData.Get(param.BtnTextId0);
                    break;
                }
                case ShowType.Two:
                {
                    _BtnLeft.gameObject.SetActive(true);
                    _BtnLeft.gameObject.GetChildText().text = TextData.Get(param.BtnTextId0);
                    _BtnRight.gameObject.SetActive(true);
                    _BtnRight.gameObject.GetChildText().text = TextData.Get(param.BtnTextId1);
                    break;
                }
                }
            });

            // ThrottleFirst drops clicks that come within ClickInterval of the last accepted one,
            // so one tap cannot run a callback twice. The callback runs before IsContinue is read,
            // so it can set the flag to keep the popup open.
            _BtnLeft.OnClickAsObservable().Merge(_BtnCenter.OnClickAsObservable()).ThrottleFirst(System.TimeSpan.FromSeconds(Utility.Utility.ClickInterval)).Where(_ => param != null).Subscribe(_ =>
            {
                param.Callback0?.Invoke();
                if (param.IsContinue == false)
                {
                    // Clearing param before Close blocks further clicks until the next open.
                    param = null;
                    Close();
                }
                PlaySeDecide();
            });
            _BtnRight.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(Utility.Utility.ClickInterval)).Where(_ => param != null).Subscribe(_ =>
            {
                param.Callback1?.Invoke();
                if (param.IsContinue == false)
                {
                    param = null;
                    Close();
                }
                PlaySeDecide();
            });
        }

        public static PopupParam GetParamOne(string msg)
        {
            return new PopupParam
            {
                ShowType = ShowType.One,
                Message = msg,
                BtnTextId0 = "Common_Ok", 
            };
        }
        
        public static PopupParam GetParamTwo(string msg, string btnid0, string btnid1)
        {
            return new PopupParam
            {
                ShowType = ShowType.Two,
                Message = msg,
                BtnTextId0 = btnid0, 
                BtnTextId1 = btnid1,
            };
        }
    }
} 
