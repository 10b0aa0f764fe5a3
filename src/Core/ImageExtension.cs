/*
 * Extension methods that set a UI Image's color, either whole or per channel, and read or set a
 * GameObject's image sprite. Each setter fills one static Color buffer and then copies it into
 * image.color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Core
{
public static class ImageExtension
{
	private static Color _Cache;

	/// <summary>
	/// The three-channel overload keeps the current alpha: an image at alpha 0.5 stays at 0.5 while
	/// its RGB values are replaced.
	/// </summary>
	public static void SetColor(this Image image, float r, float g, float b)
	{
		_Cache.r = r;
		_Cache.g = g;
		_Cache.b = b;
		_Cache.a = image.color.a;
		image.color = _Cache;
	}

	public static void SetColor(this Image image, float r, float g, float b, float a)
	{
		_Cache.r = r;
		_Cache.g = g;
		_Cache.b = b;
		_Cache.a = a;
		image.color = _Cache;
	}

	/// <summary>
	/// Each single-channel setter reads the other three channels from the current color, so only
	/// one channel changes.
	/// </summary>
	public static void SetColorR(this Image image, float r)
	{
		_Cache.r = r;
		_Cache.g = image.color.g;
		_Cache.b = image.color.b;
		_Cache.a = image.color.a;
		image.color = _Cache;
	}

	public static void SetColorG(this Image image, float g)
	{
		_Cache.r = image.color.r;
		_Cache.g = g;
		_Cache.b = image.color.b;
		_Cache.a = image.color.a;
		image.color = _Cache;
	}

	public static void SetColorB(this Image image, float b)
	{
		_Cache.r = image.color.r;
		_Cache.g = image.color.g;
		_Cache.b = b;
		_Cache.a = image.color.a;
		image.color = _Cache;
	}

	public static void SetColorA(this Image image, float a)
	{
		_Cache.r = image.color.r;
		_Cache.g = image.color.g;
		_Cache.b = image.color.b;
		_Cache.a = a;
		image.color = _Cache;
	}

	public static void SetSprite(this GameObject go, Sprite sprite)
	{
		go.GetImage().sprite = sprite;
	}

	public static Sprite GetSprite(this GameObject go)
	{
		return go.GetImage().sprite;
	}
}
}
