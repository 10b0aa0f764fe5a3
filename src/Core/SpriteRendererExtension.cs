/*
 * Sets a SpriteRenderer's alpha alone, copying its red, green and blue through one shared Color.
 */
using UnityEngine;

namespace UnityGame.Core
{
public static class SpriteRendererExtension
{
	private static Color _Cache;

	public static void SetColorA(this SpriteRenderer sr, float a)
	{
		_Cache.r = sr.color.r;
		_Cache.g = sr.color.g;
		_Cache.b = sr.color.b;
		_Cache.a = a;
		sr.color = _Cache;
	}
}
}
