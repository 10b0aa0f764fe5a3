/*
 * App popup system singleton that destroys any duplicate instance and offers a one-string Show
 * that passes no popup parameter.
 */
using UnityEngine;

namespace UnityGame.App.Manager
{
    [DisallowMultipleComponent]
    public class UIManager : Core.UI.PopupSystem
    {
        public new static UIManager Instance => (UIManager)Core.UI.PopupSystem.Instance; 

        private void Awake()
        {
            if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        private void Start()
        {
        }

        public void ShowFromInspector(string nameUI)
        {
            Show(nameUI, null);
        }
    }
}
