/*
 * Returns the first element whose selected key equals the minimum or maximum key. The extreme is
 * recomputed for each element tested, and an empty sequence makes First throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityGame.Core
{
public static class IEnumerableExtensions
{
	public static TSource FindMin<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
	{
		return self.First(c => selector(c).Equals(self.Min(selector)));
	}

	public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
	{
		return self.First(c => selector(c).Equals(self.Max(selector)));
	}
}
}
