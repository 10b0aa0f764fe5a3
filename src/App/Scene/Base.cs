using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityGame.App.Manager;
using UnityGame.Core;

namespace UnityGame.App.Scene
{
    /// <summary>
    /// A scene's root behaviour: registers its scene with SceneManager and plays the scene's show
    /// and hide fades for the events that concern it.
    /// </summary>
    public class Base : MonoBehaviour
    {
        private const float FadeSec = 0.3f;

        /// <summary>
        /// Live scene roots in the order they woke; the last one is the scene on top.
        /// </summary>
        private static readonly List<Base> _Scenes = new List<Base>();

        private SceneManager _SceneManager;
        private string _SceneName;

        private void Awake()
        {
            _SceneName = gameObject.scene.name;
            _Scenes.RemoveAll(x => x == null);
            _Scenes.Add(this);

            _SceneManager = SceneManager.Instance;
            _SceneManager.Add(_SceneName).Subscribe(OnSceneEvent).AddTo(this);

            Init();
        }

        private void OnDestroy()
        {
            _Scenes.Remove(this);
            if (_SceneManager != null)
            {
                _SceneManager.Remove(_SceneName);
            }
        }

        protected virtual void Init()
        {
        }

        protected void PlaySe()
        {
            SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
        }

        private bool IsTop => _Scenes.Count > 0 && _Scenes[_Scenes.Count - 1] == this;

        private void OnSceneEvent(SceneParam param)
        {
            switch (param.Event)
            {
            case SceneEvent.PreLoad:
                // Another scene is about to load: the scene on top fades out, so that the loaded
                // one fades in again (FadeManager skips a fade-in that follows a finished one).
                if (IsTop)
                {
                    FadeManager.Instance.BlackOut(FadeSec);
                }
                break;
            case SceneEvent.Loaded:
                // This scene has just been loaded: it fades in, then the change goes on.
                if (param.Name == _SceneName)
                {
                    FadeManager.Instance.BlackIn(FadeSec, param.CallbackAnim);
                }
                break;
            case SceneEvent.Hide:
                // Going back to a scene below: the scene on top fades out, then is unloaded. Asked
                // for itself, the top scene has nothing to hide.
                if (IsTop)
                {
                    if (param.Name == _SceneName)
                    {
                        param.CallbackAnim?.Invoke();
                    }
                    else
                    {
                        FadeManager.Instance.BlackOut(FadeSec, param.CallbackAnim);
                    }
                }
                break;
            case SceneEvent.Hidden:
                // The scene gone back to fades in again.
                if (param.Name == _SceneName)
                {
                    FadeManager.Instance.BlackIn(FadeSec);
                }
                break;
            }
        }
    }
}
