namespace UnityGame.Ad
{
	/// <summary>
	/// A medium rectangle (300x250), shown and hidden through the static Show and Hide.
	/// </summary>
	public abstract class AdRectangle : AdBase
	{
		private const int Width = 300;
		private const int Height = 250;

		private static AdRectangle _Instance;

		protected override void SetInstance(AdBase instance)
		{
			_Instance = instance as AdRectangle;
		}

		protected override void CreateTexture()
		{
			CreateTexture(Width, Height);
		}

		/// <summary>
		/// Nothing happens while no rectangle has started.
		/// </summary>
		public static void Show()
		{
			if (_Instance != null)
			{
				_Instance.ShowBase();
			}
		}

		public static void Hide()
		{
			if (_Instance != null)
			{
				_Instance.HideBase();
			}
		}
	}
}
