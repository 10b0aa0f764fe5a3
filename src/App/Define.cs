/*
 * Shared constants: an integer of three, a two-state status enum, and two line-size floats of 0.1.
 */
using UnityGame.Core;

namespace UnityGame.App {
    public static class Define {

        public const int ScoreNum = 3;

        public enum GameStatus : int 
	    {
		    Game = 0,
            Clear = 1,
	    }

        public const float LineLength = 0.1f;
        public const float LineWidth = 0.1f;
    }
}
