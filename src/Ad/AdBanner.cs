/*
 * Sizes the base ad's texture at 320×50 and keeps the last instance given, or null if it is
 * another ad type.
 */
namespace UnityGame.Ad
{
	/// <summary>
	/// A standard banner (320x50).
	/// </summary>
	public abstract class AdBanner : AdBase
	{
		private const int Width = 320;
		private const int Height = 50;

		private static AdBanner _Instance;

		protected override void SetInstance(AdBase instance)
		{
			_Instance = instance as AdBanner;
		}

		protected override void CreateTexture()
		{
			CreateTexture(Width, Height);
		}
	}
}
