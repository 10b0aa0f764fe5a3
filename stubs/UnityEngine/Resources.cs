// Stand-in for Unity's Resources, ScriptableObject and TextAsset (UnityEngine): files of the Resources folder beside the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.Call(o, "Awake");
			EngineLoop.Call(o, "OnEnable");
			return o;
		}
	}

	public class TextAsset : Object
	{
		readonly string _Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _Text = text ?? ""; }
		public string text => _Text;
		public override string ToString() => _Text;
	}

	// TextAsset from a text file, a ScriptableObject from JSON into its fields, GameObject from the host's prefabs; else null.
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> _Cache = new Dictionary<(string, Type), Object>();
		static readonly string[] _Ext = { "", ".json", ".txt", ".bytes" };

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type type)
		{
			if (_Cache.TryGetValue((path, type), out var o) && o != null) return o;
			if (type == typeof(GameObject)) return UnityHost.Engine.FindPrefab(path);
			var file = _Ext.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path) + e).FirstOrDefault(File.Exists);
			if (file == null) return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var so = (ScriptableObject)Activator.CreateInstance(type, true);
				using (var doc = JsonDocument.Parse(File.ReadAllText(file))) Fill(so, doc.RootElement);
				EngineLoop.Call(so, "Awake");
				EngineLoop.Call(so, "OnEnable");
				o = so;
			}
			else if (type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file));
			else return null;
			o.name = Path.GetFileName(path);
			return _Cache[(path, type)] = o;
		}

		internal static void Clear() => _Cache.Clear();

		// The fields Unity serializes (public, or [SerializeField]) by their JSON names.
		static void Fill(object o, JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			for (var k = o.GetType(); k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && e.TryGetProperty(f.Name, out var v))
						f.SetValue(o, Read(f.FieldType, v));
		}

		static object Read(Type t, JsonElement v)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			// References to other Unity objects always load as null here, whatever the JSON holds.
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (var x in v.EnumerateArray()) list.Add(Read(et, x));
				if (!t.IsArray) return list;
				var a = Array.CreateInstance(et, list.Count);
				list.CopyTo(a, 0);
				return a;
			}
			var o = Activator.CreateInstance(t, true);
			Fill(o, v);
			return o;
		}
	}
}
