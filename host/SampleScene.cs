// The Sample scene and the sample popups' prefabs, built in code as Unity would load them from assets.
using System.Reflection;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Effect;
using UnityGame.App.Manager;
using UnityGame.App.Presenter;
using UnityGame.App.Sample;
using UnityGame.Core.UI;
using UnityGame.Touch;
using UnityGame.Utility;

namespace UnityHost
{
	public static class SampleScene
	{
		static readonly Vector2 CanvasSize = new Vector2(1080, 1920);

		/// <summary>
		/// The popup prefabs, handed to the popup system's list of popups by name.
		/// </summary>
		public static void RegisterPopups(PopupSystem popups)
		{
			var list = new List<GameObject>();

			GameObject ui = Popup<MessagePopup>(list, out MessagePopup message);
			Engine.SetField(message, "_Text", Label("Text", ui.transform, ""));
			Engine.SetField(message, "_BtnLeft", Btn("BtnLeft", ui.transform, ""));
			Engine.SetField(message, "_BtnRight", Btn("BtnRight", ui.transform, ""));
			Engine.SetField(message, "_BtnCenter", Btn("BtnCenter", ui.transform, ""));

			ui = Popup<SampleFill2>(list, out _, true);
			Label("TextDpi", ui.transform, "");
			Label("TextScreen", ui.transform, "");
			Btn("ButtonAlert", ui.transform, "Alert");
			Btn("ButtonReview", ui.transform, "Review");

			Popup<SampleFill3>(list, out _, true);

			ui = Popup<SamplePopup1>(list, out SamplePopup1 popup1, true);
			Label("TextScore", ui.transform, "");
			GameObject score = Child("SampleScore", popup1.transform);
			score.AddComponent<SampleScore>();
			Engine.SetField(popup1, "_SampleUI", score);

			Popup<SamplePopup2>(list, out _, true);
			Popup<SamplePopupAd>(list, out _, true);

			Engine.SetField(popups, "_Popups", list);
		}

		// A prefab named after T: child 0 the panel (with a title and a close button when asked), then the background and the tap mask.
		static GameObject Popup<T>(List<GameObject> list, out T comp, bool close = false) where T : UIBase
		{
			string name = typeof(T).Name;
			GameObject root = Engine.Prefab(name);
			root.AddComponent<RectTransform>().sizeDelta = CanvasSize;
			GameObject ui = Child("UI", root.transform, CanvasSize);
			ui.AddComponent<Image>();
			if (close)
			{
				Label("Title", ui.transform, name);
				Btn(name + "/Close", ui.transform, "Close").gameObject.AddComponent<PopupClose>();
			}
			comp = root.AddComponent<T>();
			Engine.SetField(comp, "_Bg", Child("Bg", root.transform, CanvasSize).AddComponent<Image>().gameObject);
			Engine.SetField(comp, "_BgMask", Child("BgMask", root.transform, CanvasSize).AddComponent<Image>().gameObject);
			list.Add(root);
			return ui;
		}

		/// <summary>
		/// The Sample scene: the drag and swipe samples, and buttons for what waits for a press.
		/// </summary>
		public static void Build()
		{
			if (Camera.main == null)
			{
				var cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.transform.position = new Vector3(0, 0, -10);
				cam.AddComponent<Camera>();
			}

			GameObject drag = SpriteObject("SampleDrag", new Vector3(-1, 2, 0));
			drag.AddComponent<Drag2DNoCollider>();
			drag.AddComponent<SampleDrag>();

			GameObject swipe = SpriteObject("SampleSwipe", new Vector3(0, -2, 0));
			swipe.AddComponent<Swipe2DNoCollider>();
			swipe.AddComponent<SampleSwipe>();

			var canvasObj = new GameObject("Canvas", typeof(RectTransform));
			canvasObj.AddComponent<Canvas>();
			canvasObj.GetComponent<RectTransform>().sizeDelta = CanvasSize;
			Transform canvas = canvasObj.transform;

			// Popups by name, as an inspector event calling ShowFromInspector.
			foreach (string name in new[] { "SampleFill2", "SampleFill3", "SamplePopup1", "SamplePopup2", "SamplePopupAd" })
			{
				Btn("Popup/" + name, canvas, name).onClick.AddListener(() => UIManager.Instance.ShowFromInspector(name));
			}

			// Review starts its request on Start: each press makes a new one.
			Review review = null;
			Btn("Review", canvas, "Review").onClick.AddListener(() =>
			{
				if (review != null)
				{
					Object.Destroy(review.gameObject);
				}
				review = new GameObject("ReviewRequest").AddComponent<Review>();
			});

			// Share: its own button, and one for each public method.
			Button shareBtn = Btn("Share", canvas, "Share");
			Share share = shareBtn.gameObject.AddComponent<Share>();
			Engine.SetField(share, "_SpriteShare", BlankSprite("SpriteShare", 64, 64));
			Engine.SetField(share, "_ImageSS", Child("ImageSS", canvas, new Vector2(270, 480)).AddComponent<Image>());
			foreach (MethodInfo m in typeof(Share).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Btn("Share/" + m.Name, canvas, m.Name).onClick.AddListener(() => m.Invoke(share, null));
			}

			// SwitchUI: the button toggles its sprite; the label shows the published state.
			Button switchBtn = Btn("SwitchUI", canvas, "");
			SwitchUI sw = switchBtn.gameObject.AddComponent<SwitchUI>();
			Sprite off = BlankSprite("SwitchOff", 64, 64);
			switchBtn.image.sprite = off;
			Engine.SetField(sw, "_Btn", switchBtn);
			Engine.SetField(sw, "_SpriteOn", BlankSprite("SwitchOn", 64, 64));
			Engine.SetField(sw, "_SpriteOff", off);
			Text switchLabel = switchBtn.GetComponentInChildren<Text>(true);
			sw.OnStream().Subscribe(on => switchLabel.text = on ? "Switch: on" : "Switch: off").AddTo(sw);

			// PlayBgm plays the frame after it is enabled: each button enables its own again.
			foreach (SoundManager.Bgm bgm in System.Enum.GetValues(typeof(SoundManager.Bgm)))
			{
				Button b = Btn("PlayBgm/" + bgm, canvas, "BGM " + bgm);
				PlayBgm play = b.gameObject.AddComponent<PlayBgm>();
				Engine.SetField(play, "_Bgm", bgm);
				play.enabled = false;
				b.onClick.AddListener(() =>
				{
					play.enabled = false;
					play.enabled = true;
				});
			}

			// GetTimeFromNICT fetches on Start: each press makes a new one; the text shows its status and time.
			Text nictText = Label("TextNICT", canvas, "NICT: -");
			GetTimeFromNICT nict = null;
			FieldInfo result = typeof(GetTimeFromNICT).GetField("_DateTime", BindingFlags.NonPublic | BindingFlags.Instance);
			Btn("GetTimeFromNICT", canvas, "NICT time").onClick.AddListener(() =>
			{
				if (nict != null)
				{
					Object.Destroy(nict.gameObject);
				}
				nict = new GameObject("NICT").AddComponent<GetTimeFromNICT>();
			});
			nictText.UpdateAsObservable().Subscribe(_ =>
			{
				var dt = nict == null ? null : (GetTimeFromNICT.DateTime)result.GetValue(nict);
				if (dt != null)
				{
					nictText.text = dt.Status == GetTimeFromNICT.WWWStatus.OK ? $"NICT: OK {dt.NowDate:yyyy-MM-dd HH:mm:ss} UTC" : $"NICT: {dt.Status}";
				}
			});

			// Effects and motion.
			GameObject shiny = Child("ShinyUI", canvas, new Vector2(200, 200));
			shiny.AddComponent<Image>();
			shiny.AddComponent<ShinyUI>();

			GameObject raw = Child("ScrollUVCanvas", canvas, new Vector2(512, 256));
			raw.AddComponent<RawImage>().texture = new Texture2D(256, 256);
			Engine.SetField(raw.AddComponent<ScrollUVCanvas>(), "_Speed", new Vector2(0.1f, 0.05f));

			var quad = new GameObject("ScrollUV");
			quad.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(64, 64);
			Engine.SetField(quad.AddComponent<ScrollUV>(), "_Speed", new Vector2(0.25f, 0f));

			Text adjust = Label("TextAdjuster", canvas, "TextAdjuster: sized to its text, shrunk to 600 wide");
			adjust.fontSize = 40;
			TextAdjuster adjuster = adjust.gameObject.AddComponent<TextAdjuster>();
			Engine.SetField(adjuster, "_IsLimitWidth", true);
			Engine.SetField(adjuster, "_LimitWidth", 600f);
			// It sizes on a text change after Start: the button lengthens the text.
			Btn("TextAdjuster/Longer", canvas, "Longer text").onClick.AddListener(() => adjust.text += " and longer");

			var mesh = new GameObject("TextMesh");
			mesh.transform.position = new Vector3(0, -4, 0);
			mesh.AddComponent<TextMesh>().text = "TextMesh";
			mesh.AddComponent<MeshRenderer>();
			Engine.SetField(mesh.AddComponent<TextMeshScalable>(), "_FontScale", 2f);
			TextMeshSort sort = mesh.AddComponent<TextMeshSort>();
			Engine.SetField(sort, "_OrderInLayer", 5);

			// ImageSetter: an image with a sprite per language.
			GameObject localized = Child("ImageSetter", canvas, new Vector2(200, 100));
			localized.AddComponent<Image>();
			ImageSetter setter = localized.AddComponent<ImageSetter>();
			foreach (string lang in new[] { "ja", "en", "cn", "tw" })
			{
				Engine.SetField(setter, "_Sprite_" + lang, BlankSprite("Sprite_" + lang, 200, 100));
			}
		}

		static GameObject SpriteObject(string name, Vector3 pos)
		{
			var go = new GameObject(name);
			go.transform.position = pos;
			go.AddComponent<SpriteRenderer>().sprite = BlankSprite(name, 100, 100);
			return go;
		}

		static Sprite BlankSprite(string name, int w, int h)
		{
			Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		// A UI object placed under parent before any component is added, so a prefab's parts stay in the prefab.
		static GameObject Child(string name, Transform parent, Vector2 size = default)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.GetComponent<RectTransform>().sizeDelta = size == default ? new Vector2(400, 100) : size;
			return go;
		}

		static Text Label(string name, Transform parent, string text)
		{
			Text t = Child(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		static Button Btn(string name, Transform parent, string label)
		{
			GameObject go = Child(name, parent);
			Image image = go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			b.targetGraphic = image;
			Label("Text", go.transform, label);
			return b;
		}
	}

	/// <summary>
	/// Stands in for a popup's close button event set in the prefab (a persistent onClick calling UIBase.OnDecide):
	/// listeners added in code do not survive Instantiate.
	/// </summary>
	public class PopupClose : MonoBehaviour
	{
		void Awake()
		{
			GetComponent<Button>().onClick.AddListener(() => GetComponentInParent<UIBase>().OnDecide());
		}
	}
}
