/*
 * Extension methods that set a 2D box collider's size or offset, either whole or one axis at a
 * time. Single-axis setters read the current vector first, so the other axis is kept. All of them
 * share one static Vector2 buffer, which is a struct, so it is copied into the collider on each
 * assignment.
 */
using UnityEngine;

namespace UnityGame.Core
{
public static class BoxCollider2DExtension
{
	private static Vector2 _Cache;

	public static void SetSize(this BoxCollider2D coll, float x, float y)
	{
		_Cache.x = x;
		_Cache.y = y;
		coll.size = _Cache;
	}

	public static void SetSizeX(this BoxCollider2D coll, float x)
	{
		_Cache = coll.size;
		_Cache.x = x;
		coll.size = _Cache;
	}

	public static void SetSizeY(this BoxCollider2D coll, float y)
	{
		_Cache = coll.size;
		_Cache.y = y;
		coll.size = _Cache;
	}

	public static void SetOffset(this BoxCollider2D coll, float x, float y)
	{
		_Cache.x = x;
		_Cache.y = y;
		coll.offset = _Cache;
	}

	public static void SetOffsetX(this BoxCollider2D coll, float x)
	{
		_Cache = coll.offset;
		_Cache.x = x;
		coll.offset = _Cache;
	}

	public static void SetOffsetY(this BoxCollider2D coll, float y)
	{
		_Cache = coll.offset;
		_Cache.y = y;
		coll.offset = _Cache;
	}
}
}
