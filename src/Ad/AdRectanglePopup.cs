/*
 * Sizes the base ad's texture at 300×250 and keeps the last instance given in a static field, or
 * null when it is another ad type.
 */
namespace UnityGame.Ad
{
	/// <summary>
	/// A medium rectangle (300x250) for popups.
	/// </summary>
	public abstract class AdRectanglePopup : AdBase
	{
		private const int Width = 300;
		private const int Height = 250;

		private static AdRectanglePopup _Instance;

		protected override void SetInstance(AdBase instance)
		{
			_Instance = instance as AdRectanglePopup;
		}

		protected override void CreateTexture()
		{
			CreateTexture(Width, Height);
		}
	}
}
