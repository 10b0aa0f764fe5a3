/*
 * Runs in edit mode as well. Whenever _FontScale differs from the last value applied, it sets
 * localScale to FontScale × 12.8 / fontSize, treating a fontSize of 0 as 12. Only objects whose
 * parent has no TextMeshScalable are scaled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx.Triggers;
using UniRx;
using UnityGame.Core;

namespace UnityGame.Utility
{
	/// <summary>
	/// スケーリングされている親を基準にして相対的にスケールする.
	/// </summary>
	[ExecuteInEditMode()]
	public class TextMeshScalable : MonoBehaviour
	{
		/// <summary>
		/// Starts at 0, so the first Update applies the scale unless the scale is also 0.
		/// </summary>
		private float _PreSize = 0f;
        //.前のサイズ.

        private TextMesh _TextMesh;
        //.TextMesh.

        [SerializeField, Range(0, 6)] private float _FontScale = 1f;
        //.文字サイズ.

        public float FontScale
		{
			get
			{
				return _FontScale;
			}
			set
			{
				_FontScale = value;
			}
		}

        void Update()
		{
            if (_PreSize != _FontScale)
            {
                _PreSize = _FontScale;
				//.取得.
                _TextMesh = _TextMesh ?? GetComponent<TextMesh>();
				if (_TextMesh == null)
				{
					// _PreSize is already updated, so no retry happens until the scale changes
					// again.
					return;
				}

                //.スケーリング.
                Vector3 vec = new Vector3(1f, 1f, 1f) * _FontScale;

                int fontSize = _TextMesh.fontSize;
                //.フォントサイズを「0」を無視して指定した場合.
                fontSize = ( ( fontSize == 0 ) ? 12 : fontSize );

                //.親を確認.
                if ( transform.parent?.GetComponent<TextMeshScalable>() == null)
                //.スケーリング－親がない場合.
                {
                    //.親がなければ絶対値でスケーリング.
				    transform.localScale = ( vec * ( 12.8f / fontSize ) );
                }
			}
		}
	}
}
