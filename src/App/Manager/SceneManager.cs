/*
 * Keeps a list of scene names and drives Unity's scene loading through two UniRx subjects that are
 * created on first request. Change handles two cases. For a scene not yet listed, it announces
 * PreLoad and then Loaded, and announces Showed once a subscriber runs the supplied animation
 * callback. For a listed scene, it announces Hide, and its callback unloads every later scene and
 * announces Hidden. Only Add appends to the list and only Remove takes from it, so Change never
 * edits the list itself. Back and Reload are built on Change and the active name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityGame.App.Manager
{
    /// <summary>
    /// Payload of every scene event; CallbackAnim, when set, is the step the receiver must invoke
    /// to let the transition finish.
    /// </summary>
    public class SceneParam
    {
        public SceneEvent Event { get; set; }

        public string Name { get; set; }

        public int Priority { get; set; }

        public UnityAction CallbackAnim { get; set; }

        public object Param { get; set; }
    }
    
    public class SceneManager : Core.Singleton<SceneManager>
    {
        List<string> _SceneList = new List<string>();
        /// <summary>
        /// Both subjects stay null until Add or OnChangeScene creates them, and events raised
        /// before then are dropped by the null-conditional calls.
        /// </summary>
        Subject<SceneParam> _StreamScene = null;
        Subject<SceneParam> _StreamChangeScene = null;
        string _ActiveName = null;

        public string ActiveName => _ActiveName;

        void Awake ()
        {
            // A second instance destroys its own game object so only the first one stays.
            if (Instance != this) {
                Destroy (this.gameObject);
                return;
            }
        }

        public IObservable<SceneParam> Add (string name)
        {
            // Duplicates are not checked, so adding a name twice lists it twice; the first name
            // ever added becomes the active one.
            _SceneList.Add (name);
            if (string.IsNullOrEmpty (_ActiveName))
                _ActiveName = name;

            return _StreamScene ?? (_StreamScene = new Subject<SceneParam>());
        }

        public void Remove (string name)
        {
            _SceneList.Remove (name);
        }

        public bool IsExist (string name)
        {
            return _SceneList.Any (x => x.Equals (name));
        }

        public void Change (string name, bool isSingle = true, object param = null)
        {
            _ActiveName = name;
            // A name missing from the list means a fresh load, while a listed name means going
            // back to that scene.
            if (_SceneList.Any (x => x.Equals (name)) == false) {
                _StreamScene?.OnNext (new SceneParam {
                    Event = SceneEvent.PreLoad,
                    Name = name,
                });
                // Loaded carries Priority as the current list length plus the caller's param;
                // nothing after it runs until a subscriber calls CallbackAnim.
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (name, isSingle ? LoadSceneMode.Single : LoadSceneMode.Additive).AsObservable ().Subscribe (__ => {
                    _StreamScene?.OnNext (new SceneParam {
                        Event = SceneEvent.Loaded,
                        Name = name,
                        Priority = _SceneList.Count,
                        Param = param,
                        CallbackAnim = () => {
                            var p = new SceneParam { Event = SceneEvent.Showed, Name = name };
                            _StreamScene?.OnNext (p);
                            _StreamChangeScene?.OnNext (p);
                            if (isSingle)
                                Enumerable.Range (0, UnityEngine.SceneManagement.SceneManager.sceneCount - 1).Select (x => UnityEngine.SceneManagement.SceneManager.GetSceneByName (_SceneList [x])).Where (x => !x.name.Equals (name)).ToList ().ForEach ((x) => UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync (x.name));
                        }
                    });
                });
            } else {
                _StreamScene?.OnNext (new SceneParam {
                    Event = SceneEvent.Hide,
                    Name = name,
                    Priority = _SceneList.Count,
                    Param = param,
                    CallbackAnim = () => 
                    {
                        // Unloads every scene listed after the target: with [Title, Game, Menu]
                        // and name Game, index is 1 and Range(2, 1) yields Menu. The names stay in
                        // the list until Remove is called.
                        int index = _SceneList.IndexOf (name);
                        Enumerable.Range (index + 1, _SceneList.Count - (index + 1)).Select (x => _SceneList [x]).ToList ().ForEach((x) => UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync (x));
                        var p = new SceneParam {Event = SceneEvent.Hidden, Name = name};
                        _StreamScene?.OnNext (p);
                        _StreamChangeScene?.OnNext (p);
                    }
                });
            }
        }

        public void Reload ()
        {
            // Reloads the active scene on its own and announces Showed directly, with no PreLoad,
            // Loaded or animation callback.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (_ActiveName, LoadSceneMode.Single).AsObservable ().Subscribe (_ => {
                var p = new SceneParam {
                    Event = SceneEvent.Showed,
                    Name = _ActiveName,
                };
                _StreamScene?.OnNext (p);
                _StreamChangeScene?.OnNext (p);
            });
        }

        // 直前のシーンへ
        public void Back()
        {
            // Needs at least two entries. The target is the entry before the last, e.g. Title in
            // [Title, Game], which is reached through the listed-scene branch of Change in
            // additive mode.
            if (_SceneList.Count <= 1)
                return; 
        
            var name = _SceneList [_SceneList.Count - 2];
            Change (name, false);
        }

        public IObservable<SceneParam> OnChangeScene()
        {
            // Created on first request like the scene stream; this one only receives Showed and
            // Hidden.
            return _StreamChangeScene ?? (_StreamChangeScene = new Subject<SceneParam>());
        }
    }
}
