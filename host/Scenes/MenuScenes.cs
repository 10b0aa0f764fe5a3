// Scenes "Top" (title) and "Select" (stage select), and the select screen's thumbnail prefab.
using UnityEngine;
using UnityGame.App.Presenter;
using UnityGame.App.Scene;
using UnityGame.Data;
using static UnityHost.Scenes;

namespace UnityHost
{
	public static class MenuScenes
	{
		static GameObject _Thumb;

		// A thumbnail: the cleared, unlocked and locked panels (each a button with the number), and
		// three star slots; all shown until StageThumbnail.Start picks one.
		internal static void Prefabs()
		{
			_Thumb = Engine.Prefab("Thumb");
			var t = _Thumb.transform;
			GameObject Panel(string name)
			{
				var b = Btn(name, t);
				Label("No", b.transform, "");
				return b.gameObject;
			}
			Add<StageThumbnail>(_Thumb,
				"_Clear", Panel("Clear"),
				"_Unlock", Panel("Unlock"),
				"_Lock", Panel("Lock"),
				"_Stars", Stars(t));
		}

		public static void BuildTop()
		{
			var canvas = Canvas();
			Label("Title", canvas, Application.productName);
			var start = Btn("Start", canvas, "Top_Start");
			Add<Top>(Obj("Top"), "_DataStage", Resources.Load<DataStage>("DataStage"), "_BtnStart", start);
		}

		public static void BuildSelect()
		{
			var canvas = Canvas();
			Label("Title", canvas, "", "Select_Title");
			var content = Obj("Content", canvas).transform;
			Add<Select>(Obj("Select"),
				"_DataStage", Resources.Load<DataStage>("DataStage"),
				"_PrefabSelectItem", _Thumb,
				"_Content", content);
		}
	}
}
