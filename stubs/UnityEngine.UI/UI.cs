// Stand-in for Unity's UnityEngine.UI: graphics keep what is set on them, a dirty graphic's quad goes through its mesh effects at the end of the frame; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector4 uv0, uv1;
	}

	public class VertexHelper
	{
		readonly List<UIVertex> _Verts = new List<UIVertex>();
		public int currentVertCount => _Verts.Count;
		public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _Verts[i];
		public void SetUIVertex(UIVertex vertex, int i) => _Verts[i] = vertex;
		public void AddVert(UIVertex v) => _Verts.Add(v);
		public void AddVert(Vector3 position, Color32 color, Vector4 uv0) =>
			_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
		public void Clear() => _Verts.Clear();
		public UIVertex[] ToArray() => _Verts.ToArray();
	}

	public abstract class Graphic : UIBehaviour
	{
		static readonly HashSet<Graphic> _Dirty = new HashSet<Graphic>();

		Color _Color = Color.white;
		/// <summary>
		/// Setting a colour always marks the vertices dirty, even when it is unchanged; Unity's
		/// Graphic only does so on a change.
		/// </summary>
		public Color color { get => _Color; set { _Color = value; SetVerticesDirty(); } }
		public Material material { get; set; }
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		// The vertices of the last rebuild (the rect's quad after every BaseMeshEffect); null before the first.
		public UIVertex[] LastVertices { get; private set; }

		protected override void OnEnable() => SetVerticesDirty();

		public virtual void SetVerticesDirty()
		{
			_Dirty.Add(this);
			EngineLoop.EndOfFrame -= Rebuild;
			EngineLoop.EndOfFrame += Rebuild;
		}

		static void Rebuild()
		{
			EngineLoop.EndOfFrame -= Rebuild;
			var list = new List<Graphic>(_Dirty);
			_Dirty.Clear();
			foreach (var g in list)
				if (g != null && g.IsActive()) g.RebuildMesh();
		}

		// Corners bottom-left, top-left, top-right, bottom-right, with uv0 from 0 to 1.
		void RebuildMesh()
		{
			var vh = new VertexHelper();
			Rect r = rectTransform != null ? rectTransform.rect : new Rect();
			vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector4(0, 0, 0, 0));
			vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector4(0, 1, 0, 0));
			vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector4(1, 1, 0, 0));
			vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector4(1, 0, 0, 0));
			foreach (var e in GetComponents<BaseMeshEffect>())
				if (e.IsActive()) e.ModifyMesh(vh);
			LastVertices = vh.ToArray();
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string _Text = "";
		public string text { get => _Text; set { _Text = value ?? ""; SetVerticesDirty(); } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;

		// Approximations: each character 0.6 × fontSize wide, each line fontSize tall.
		public float preferredWidth
		{
			get { int n = 0; foreach (var line in _Text.Split('\n')) n = Math.Max(n, line.Length); return n * fontSize * 0.6f; }
		}
		public float preferredHeight => _Text.Split('\n').Length * fontSize * lineSpacing;
	}

	public class Image : MaskableGraphic
	{
		Sprite _Sprite;
		public Sprite sprite { get => _Sprite; set { _Sprite = value; SetVerticesDirty(); } }
	}

	public class RawImage : MaskableGraphic
	{
		/// <summary>
		/// Setting the texture marks nothing dirty here, unlike Unity's RawImage.
		/// </summary>
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic => GetComponent<Graphic>();
		public abstract void ModifyMesh(VertexHelper vh);
		protected override void OnEnable() => graphic?.SetVerticesDirty();
		protected override void OnDisable() => graphic?.SetVerticesDirty();
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		/// <summary>
		/// With no target graphic this falls back to the object's own Image, while Unity's
		/// Selectable.image returns only targetGraphic as an Image.
		/// </summary>
		public Image image { get => (targetGraphic as Image) ?? GetComponent<Image>(); set => targetGraphic = value; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// Host only: a tap. Runs onClick only when the button is active, enabled and interactable; says whether it did.
		public bool Click()
		{
			if (this == null || !IsActive() || !interactable) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		float _Value;
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public float value
		{
			get => _Value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == _Value) return;
				_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
