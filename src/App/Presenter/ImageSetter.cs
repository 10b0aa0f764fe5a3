/*
 * Sets the sprite of this object's image from the app language, once in Awake. Japanese,
 * simplified Chinese and traditional Chinese each get their own sprite, and every other language
 * falls back to the English one.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Presenter
{
    public class ImageSetter : MonoBehaviour
    {
        [SerializeField] private Sprite _Sprite_ja;
        [SerializeField] private Sprite _Sprite_en;
        [SerializeField] private Sprite _Sprite_cn;
        [SerializeField] private Sprite _Sprite_tw;

        private void Awake()
        {
            switch (AppLanguage.Language)
            {
                case SystemLanguage.Japanese:
                    gameObject.GetImage().sprite = _Sprite_ja;
                    break;
                // Generic Chinese is treated the same as simplified Chinese.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:                    
                    gameObject.GetImage().sprite = _Sprite_cn;
                    break;
                case SystemLanguage.ChineseTraditional:
                    gameObject.GetImage().sprite = _Sprite_tw;
                    break;
                default:
                    gameObject.GetImage().sprite = _Sprite_en;
                    break;
            }
        }
    }
}
