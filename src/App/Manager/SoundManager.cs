/*
 * Typed front end for the sound system that turns the game's BGM and SE enums into the integer ids
 * the base class takes. It also applies the saved SE and BGM switches once the base has woken.
 */
using UnityEngine;

namespace UnityGame.App.Manager
{
    [DisallowMultipleComponent]
    public class SoundManager : Core.SoundSystem
    {
        public enum Bgm
        {
            /// <summary>
            /// None is -1, so Main is id 0, and the SE ids run from 0 for Decide to 4 for Goal.
            /// </summary>
            None = -1,
            Main,
        }

        public enum Se
        {
            Decide,
            Cancel,
            Draw,
            Star,
            Goal,
        }

        /// <summary>
        /// Casts the base singleton: a base instance of another type throws here, while a null one
        /// yields null.
        /// </summary>
        public new static SoundManager Instance => (SoundManager)Core.SoundSystem.Instance;

        protected override void Awake()
        {
            base.Awake();
            // The saved switches are applied only after base.Awake has run.
            SetSoundSetting(
                SaveManager.Instance.Config.IsSe,
                SaveManager.Instance.Config.IsBgm
            );
        }
        
        protected override void UpdateBgm()
        {
            base.UpdateBgm();
        }
        
        protected override void UpdateSe()
        {
            base.UpdateSe();
        }

        public void PlayBgm(Bgm id, float time = 1.0f)
        {
            base.PlayBgm((int)id, time);
        }

        public void StopBgm(Bgm id, float time = 1.0f)
        {
            base.StopBgm((int)id, time);
        }
        
        public int PlaySe(Se id)
        {
            return base.PlaySe((int)id);
        }
        
        public void StopSe(Se id, int index = -1)
        {
            base.StopSe((int)id, index);
        }

        public bool IsPlayingSe(Se id, int index)
        {
            return base.IsPlayingSe((int) id, index);
        }
    }
}
