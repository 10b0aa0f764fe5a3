namespace UnityGame.App.Manager{

    /// <summary>
    /// Distinct from Define.GameStatus; values start at zero and run in play order.
    /// </summary>
    public enum GameStatus : int
	{
		Init = 0, 	//初期化
		Play,		//プレイ中
		GameOver,	//ゲームオーバー
	}

}
