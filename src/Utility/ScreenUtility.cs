/*
 * Static screen helpers. They scale sizes against a 640×1136 reference layout, compare the
 * screen's aspect ratio with that layout, convert pixels to native units using a density read once
 * from Plugins and cached, and detect particular resolutions. The safe-area margins are computed
 * during type initialization, so the first use of this class already queries the density.
 */
using UnityEngine;

namespace UnityGame.Utility
{
	public static class ScreenUtility
	{
        /// <summary>
        /// ヘッダーの余白.
        /// </summary>
        public static float SafeAreaMarginHeader = 44 * GetDensity();

        /// <summary>
        /// フッターの余白.
        /// </summary>
        public static float SafeAreaMarginFooter = 34 * GetDensity();

		/// <summary>
		/// ネイティブDensity.
		/// </summary>
		private static float? _Density;

		/// <summary>
		/// ネイティブScreenScale.
		/// </summary>
		private static float? _ScreenScale;

		public static int ScalingWidth( int w )
		{
			// Reference width is 640; for example, Screen.width 1080 and w 100 give m = 1.6875 and
			// a result of 168 after truncation.
			float m = Screen.width / 640f;
			return (int)( m * w );
		}

		public static int ScalingWidth2( int w )
		{
			// This is the inverse of ScalingWidth; with Screen.width 1080, w 100 gives 0.5926 ×
			// 100, which truncates to 59.
			float m = 640f / Screen.width;
			return (int)( m * w );
		}

		public static int ScalingHeight( int h )
		{
			// Reference height is 1136, scaled the same way as ScalingWidth.
			float m = Screen.height / 1136f;
			return (int)( m * h );
		}

		public static int GetNativeWidth()
		{
			// Pixels divided by density; for example, 1080 / 3 gives 360.
			return (int)( Screen.width / GetDensity() );
		}

		public static int GetNativeHeight()
		{
			return (int)( Screen.height / GetDensity() );
		}

		/// <summary>
		/// Width640*Height1136に依存しないアスペクト比調整を入れます。
		/// 640 / 1136 = 0.563380281690141f
		/// </summary>
		/// <returns>The aspect.</returns>
		public static float ScalingAspect()
		{
			float cmp = 0.563380281690141f;
			float cur = (float)Screen.width / (float)Screen.height;

			// Greater than 1 when the screen is wider than the reference; for 1080×1920, cur is
			// 0.5625 and the result is about 0.998.
			return ( cur / cmp );
		}

		/// <summary>
		/// Width640*Height1136に依存しないアスペクト比調整を入れます。
		/// 640 / 1136 = 0.563380281690141f
		/// </summary>
		/// <returns>The aspect.</returns>
		public static float ScalingAspect2()
		{
			float cmp = 0.563380281690141f;
			float cur = (float)Screen.width / (float)Screen.height;

			// This is the reciprocal of ScalingAspect, so it is greater than 1 on screens narrower
			// than the reference.
			return ( cmp / cur );
		}

		/// <summary>
		/// ネイティブDensityを取得.
		/// </summary>
		/// <returns>DensityDpi.</returns>
		public static float GetDensity()
		{
			if ( !_Density.HasValue ) {
				// Fetched on first use only; later calls return the cached value.
				_Density = Plugins.GetDensity();
			}

			return ( _Density.Value );
		}

		/// <summary>
		/// ネイティブScreenScaleを取得.
		/// </summary>
		/// <returns>ScreenScale.</returns>
		public static float GetScreenScale()
		{
			if ( !_ScreenScale.HasValue ) {
				_ScreenScale = Plugins.GetScreenScale();
			}

			return ( _ScreenScale.Value );
		}

		public static bool IsIphone5()
		{
			if ( Screen.width == 640 && Screen.height == 1136 ) {
				return true;
			} else {
				return false;
			}
		}

		public static bool IsIphone4()
		{
			if ( Screen.width == 640 && Screen.height == 960 ) {
				return true;
			} else {
				return false;
			}
		}

        public static bool IsVerticallyLong()
		{
			// True for 1:2 or taller; for example, 1125×2436 gives about 0.462.
			return ( ( float )Screen.width / ( float )Screen.height <= 0.5f );
		}
	}
}
