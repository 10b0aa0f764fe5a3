/*
 * A localized text table. The first TextData to wake becomes the instance, and any later one
 * destroys its GameObject. The JSON is parsed into a static key-to-string dictionary, and a key
 * suffix is chosen from AppLanguage: none for Japanese, _cn, _tw, or _en for every other language.
 * For the non-Japanese languages a matching font asset is loaded from Resources. Get appends the
 * suffix to the key and returns an empty string if the table is not loaded or the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;
using UnityGame.App;

namespace UnityGame.Utility
{
	public class TextData : MonoBehaviour
	{
		[SerializeField] private TextAsset _Json;

		private static string _LanguageCode = string.Empty;

		private static TextData _Instance;

		private class JsonFormat
		{
			public Dictionary<string, string> Text { get; set; } = new Dictionary<string, string>();
		}
		private static JsonFormat _Data;

		private static FontAsset _FontAsset = null;

		/// <summary>
		/// Null when no font asset has been loaded, as with Japanese.
		/// </summary>
		public static Font Font { get { return ( _FontAsset == null ? null : _FontAsset.Data ); } }

		public static bool IsInstancing { get { return ( _Instance != null ); } }

		void Awake()
		{
			//.インスタンスをチェック.
			if (_Instance != null)
			{
				Destroy(gameObject);
				return;
			}
			_Instance = this;

			//.初回ならジェイソンのデータを取り込む.
			_Data = ( _Data == null ? JsonMapper.ToObject<JsonFormat>( _Json.text ) : _Data );

			if ( AppLanguage.Language == SystemLanguage.Japanese )
			{
				_LanguageCode = "";
			}
			else if (( AppLanguage.Language == SystemLanguage.Chinese ) ||
				( AppLanguage.Language == SystemLanguage.ChineseSimplified )
			)
			{
				_LanguageCode = "_cn";
				_FontAsset = Resources.Load<GameObject>("Font/cn").GetComponent<FontAsset>();
			}
			else if ( AppLanguage.Language == SystemLanguage.ChineseTraditional )
			{
				_LanguageCode = "_tw";
				_FontAsset = Resources.Load<GameObject>("Font/tw").GetComponent<FontAsset>();
			}
			else
			{
				_LanguageCode = "_en";
				_FontAsset = Resources.Load<GameObject>("Font/en").GetComponent<FontAsset>();
			}
		}

		public static string Get(string name)
		{
			if (_Data == null) {
				return string.Empty;
			}

			// For example, Get("Share") with English looks up the key "Share_en".
			if ( !_Data.Text.ContainsKey( name + _LanguageCode ) )
			{
				return string.Empty;
			}

			return ReplaceEnterCode(_Data.Text[name + _LanguageCode]);
		}

		private static string ReplaceEnterCode( string org )
		{
			// Turns the two-character backslash-n sequence stored in the JSON into a real newline.
			return org.Replace("\\n", "\n");
		}
	}
}
