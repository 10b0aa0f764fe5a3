/*
 * Small shared helpers: generic holders for two or three values, one-argument and parameterless
 * UnityEvent subclasses, and a static Utility class. Utility holds the click throttle interval
 * used by button handlers, a shared System.Random, Unix millisecond conversion and a
 * persistent-data path builder.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using Random = System.Random;
using UnityEngine.UI;
using UniRx;

namespace UnityGame.Utility
{
	public class Param2<T1, T2>
	{
		public Param2( T1 t1, T2 t2 )
		{
			Param0 = t1;
			Param1 = t2;
		}

		public T1 Param0 { get; set; } = default ( T1 );
		public T2 Param1 { get; set; } = default ( T2 );
	}

	public class Param3<T1, T2, T3>
	{
		public Param3( T1 t1, T2 t2, T3 t3 )
		{
			Param0 = t1;
			Param1 = t2;
			Param2 = t3;
		}

		public T1 Param0 { get; set; } = default ( T1 );
		public T2 Param1 { get; set; } = default ( T2 );
		public T3 Param2 { get; set; } = default ( T3 );
	}

	public class Event<T> : UnityEvent<T> { }

	public class Event : UnityEvent { }

	/// <summary>
	/// Utility.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// クリック後のインターバル時間.
		/// </summary>
		public const float ClickInterval = 0.1f;

		private static Random _Random = new Random();

		public static void Nothing() { }

		public static int GetRandom( int end )
		{
			// Returns 0 to end − 1; a negative end throws ArgumentOutOfRangeException.
			return ( _Random.Next( end ) );
		}

		public static int GetRandom( int start, int end )
		{
			// Start is inclusive and end is exclusive; for example, (1, 7) gives 1 to 6.
			return ( _Random.Next( start, end ) );
		}

		/// <summary>
		/// Kind is Unspecified, but DateTime subtraction ignores Kind, so the epoch acts as UTC.
		/// </summary>
		static DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );

		public static long UnixMilliseconds( DateTime time )
		{
			// convert to universal time
			DateTime universaltime = time.ToUniversalTime();

			// return the total difference in milliseconds
			return ( ( long )( universaltime - UNIX_EPOCH ).TotalMilliseconds );
		}

		/// <summary>
		/// Path under the device's persistent data folder.
		/// </summary>
		public static string GetPath( string path )
		{
			return ( Application.persistentDataPath + "/" + path );
		}

		#region Analytics.

		public static void AnalyticsStart()
		{
		}

		public static void AnalyticsEvent( string category, string action, string label = "", long value = 0L )
		{
		}

		#endregion
	}
}
