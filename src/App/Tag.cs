/*
 * Holds the Unity tag strings that scene code passes to GameObject.FindWithTag. Each nested class
 * groups tags by screen and prefixes them with the group name, so Hud.Reset is "Hud/Reset". Every
 * string must match a tag defined in the project, or FindWithTag throws.
 */
namespace UnityGame.App
{
    /// <summary>
    /// Tag
    /// </summary>
    public class Tag
    {
        /// <summary>
        /// カメラ
        /// </summary>
        public const string Camera = "MainCamera";

        /// <summary>
        /// ステージ
        /// </summary>
        public const string Stage = "Stage";

        /// <summary>
        /// ゲーム
        /// </summary>
        public class Game
        {
            /// <summary>
            /// Each group has its own private Prefix, so the same short name can exist in several
            /// groups, such as Hint in both Game and Hud.
            /// </summary>
            private const string Prefix = "Game/";
            public const string Target = Prefix + "Target";
            public const string Dead = Prefix + "Dead";
            public const string Drawer = Prefix + "Drawer";
            public const string Hint = Prefix + "Hint";
        }

        /// <summary>
        /// ヘッドアップディスプレイ
        /// </summary>
        public class Hud
        {
            private const string Prefix = "Hud/";
            /// <summary>
            /// Game.Start looks up the Reset, Back and Level HUD objects with these tags.
            /// </summary>
            public const string Reset = Prefix + "Reset";
            public const string Back = Prefix + "Back";
            public const string Hint = Prefix + "Hint";
            public const string Level = Prefix + "Level";
            public const string Gauge = Prefix + "Gauge";
            public const string Star = Prefix + "Star";
        }

        /// <summary>
        /// 結果
        /// </summary>
        public class Result
        {
            private const string Prefix = "Result/";
            /// <summary>
            /// The Result group uses its own "Result/" prefix, so Result.Back is a different tag
            /// from Hud.Back.
            /// </summary>
            public const string Retry = Prefix + "Retry";
            public const string Back = Prefix + "Back";
            public const string Next = Prefix + "Next";
            public const string Level = Prefix + "Level";
            public const string Star = Prefix + "Star";
        }

        /// <summary>
        /// ヒント
        /// </summary>
        public class Hint
        {
            /// <summary>
            /// These tags identify the Yes and No buttons of the hint prompt.
            /// </summary>
            private const string Prefix = "Hint/";
            public const string Yes = Prefix + "Yes";
            public const string No = Prefix + "No";
        }
    }
}
