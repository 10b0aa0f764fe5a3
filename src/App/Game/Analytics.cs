/*
 * Sends play, retry, hint and clear events to AdbrixUtility, each named from a prefix and the
 * given number, e.g. 3 gives "_retry_3", and each sent both as a first-time and as a retention
 * event. Config holds static flags. Play sends only while IsEnterForAnalytics is false and then
 * sets it, so later Play calls send nothing until Config.Reset clears both flags.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Game
{
    // アナリティクス
    public static class Analytics
    {
         #region Method
        public static void Play(int no)
        {
            // 最初のフォールスルー時のみ
            if (Config.IsEnterForAnalytics == false)
            {
                // The flag is set before sending, so the guard is closed even if a send call
                // throws.
                Config.IsEnterForAnalytics = true;
                string eventName = string.Format("_play_{0}", no);
                AdbrixUtility.SendFirstTime(eventName);
                AdbrixUtility.SendRetention(eventName);
            }
        }

        public static void Retry(int no)
        {
            string eventName = string.Format("_retry_{0}", no);
            AdbrixUtility.SendFirstTime(eventName);
            AdbrixUtility.SendRetention(eventName);
        }

        public static void Hint(int no)
        {
            string eventName = string.Format("_hint_{0}", no);
            AdbrixUtility.SendFirstTime(eventName);
        AdbrixUtility.SendRetention(eventName);
        }

        public static void Clear(int no)
        {
            string eventName = string.Format("_clear_{0}", no);
            AdbrixUtility.SendFirstTime(eventName);
            AdbrixUtility.SendRetention(eventName);
        }
        #endregion
    }

    public static class Config
    {
        #region Properties
        public static bool IsHint { get; set; }
        public static bool IsEnterForAnalytics { get; set; }
        #endregion

        #region Method
        public static void Reset()
        {
            IsHint = false;
            IsEnterForAnalytics = false;
        }
        #endregion
    }
}
