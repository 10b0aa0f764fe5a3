// Stand-in for Unity's Transform and RectTransform (UnityEngine): local TRS, world composed through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _Parent;
		internal readonly List<Transform> _Children = new List<Transform>();
		Vector3 _Position;
		Quaternion _Rotation = Quaternion.identity;
		Vector3 _Scale = Vector3.one;

		public Vector3 localPosition { get => _Position; set => _Position = value; }
		public Vector3 localScale { get => _Scale; set => _Scale = value; }
		public Vector3 localEulerAngles { get => _Rotation.eulerAngles; set => _Rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _Parent == null ? _Scale : Vector3.Scale(_Parent.lossyScale, _Scale);

		public Vector3 position
		{
			get => _Parent == null ? _Position : _Parent.TransformPoint(_Position);
			set => _Position = _Parent == null ? value : _Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _Parent == null ? _Rotation : _Parent.rotation * _Rotation;
			set => _Rotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
		}

		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent { get => _Parent; set => SetParent(value, true); }
		public Transform root => _Parent == null ? this : _Parent.root;
		public int childCount => _Children.Count;
		public Transform GetChild(int index) => _Children[index];
		public IEnumerator GetEnumerator() => _Children.ToArray().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		// worldPositionStays keeps the world position, rotation and scale; otherwise the local ones.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(parent);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = _Parent == null ? Vector3.one : _Parent.lossyScale;
				_Scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			EngineLoop.ActiveChanged(gameObject, was);
		}

		// Links only; the subtree joins the parent's scene.
		internal void SetParentRaw(Transform parent)
		{
			if (ReferenceEquals(parent, _Parent)) return;
			_Parent?._Children.Remove(this);
			_Parent = parent;
			if (parent == null) return;
			parent._Children.Add(this);
			gameObject.SetScene(parent.gameObject._Scene);
		}

		// A direct child by name, or a path of names split by '/'.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
				if ((t = t._Children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}

		/// <summary>
		/// A root transform always gives 0 in this stub, unlike Unity, which gives its index among
		/// the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() => _Parent?._Children.IndexOf(this) ?? 0;

		public void SetAsLastSibling()
		{
			// Without a parent this stub does nothing, unlike Unity, which moves the object last
			// among its scene's root objects.
			if (_Parent == null) return;
			_Parent._Children.Remove(this);
			_Parent._Children.Add(this);
		}

		internal void CopyFrom(Transform t)
		{
			_Position = t._Position;
			_Rotation = t._Rotation;
			_Scale = t._Scale;
			if (t is RectTransform a && this is RectTransform b)
			{
				b.sizeDelta = a.sizeDelta;
				b.pivot = a.pivot;
			}
		}
	}

	// anchoredPosition is the local x/y (anchors and pivots at the centre); rect comes from sizeDelta and pivot.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}
