/*
 * Builds the game's save data on top of SaveSystem. It gives the base its data root and AES
 * strings, parses loaded JSON with LitJson into a fresh SaveData, and after each load makes sure a
 * Guid exists and that stage 1 is released on a new save. Config and Game read through the current
 * SaveData, so they follow a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGame.Core;
using LitJson;

namespace UnityGame.App.Manager
{
    [DisallowMultipleComponent]
    public class SaveManager : SaveSystem
    {
        SaveData _SaveData = new SaveData();

        protected override string AesIV => "AES_IV_PLACEHOLD";

        protected override string AesKey => "AES_KEY_PLACEHLD";

        public static SaveManager Instance
        {
            get => (SaveManager)Singleton<SaveSystem>.Instance;
        }

        protected override SaveDataBase _AppData => _SaveData;
        
        public ConfigData Config => _SaveData.Config;

        public GameData Game => _SaveData.Game;

        protected override void LoadJson(string json)
        {
            // This replaces the whole object, so references taken to the old Config or Game
            // objects go stale after a load.
            _SaveData = JsonMapper.ToObject<SaveData>(json);
        }

        protected override void CompletedLoad()
        {
            if (string.IsNullOrEmpty(Game.Guid))
            {
                Game.Guid = System.Guid.NewGuid().ToString();
            }

            // An empty list marks a new save, and the call below adds an entry for stage 1 and
            // releases it.
            if (Game.Stages.Count == 0)
            {
                GetStageData(1).IsRelease = true;
            }
        }

        protected override void CompletedSave()
        {
        }
        
        [Serializable]
        public class SaveData : SaveDataBase
        {
            public ConfigData Config = new ConfigData();

            public GameData Game = new GameData();
        }

        [Serializable]
        public class GameData
        {
            public string Guid = string.Empty;

            public List<StageData> Stages = new List<StageData>();

            public AdData Ad { get; set; } = new AdData();
        }

        /// <summary>
        /// Returns the first entry with that number or appends a new one, so asking for an unseen
        /// stage grows Stages.
        /// </summary>
        public StageData GetStageData(int no)
        {
            var data = Game.Stages.FirstOrDefault(x => x.StageNo == no);
            if (data == null)
            {
                data = new StageData() { StageNo = no };
                Game.Stages.Add(data);
            }

            return data;
        }

        [Serializable]
        public class ConfigData
        {
            /// <summary>
            /// Sound effects and music default to on for a new save.
            /// </summary>
            public bool IsSe = true;
            public bool IsBgm = true;
            public bool IsReview;
            public int ReviewCount;
            public bool IsFirstBoot;
            public bool IsTutorial;
        }

        [Serializable]
        public class StageData
        {
            public int StageNo;
            public bool IsRelease;
            public bool IsClear;
            public bool IsEnter;
            public float Score;
        }

        [Serializable]
        public class AdData
        {
            public int PopupCount;
            public int InterstitialCount;
        }
    }
}
