/*
 * Reads the text entry named _VariableName from TextData once, at Start, and shows it in this
 * object's Text component.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Presenter
{
    public class TextSetter : MonoBehaviour
    {
        [SerializeField]
        private string _VariableName = string.Empty;

        private void Start()
        {
            gameObject.GetText().text = TextData.Get(_VariableName);
        }
    }
}
