// Stand-in for Unity's Camera and Screen (UnityEngine): a fixed phone screen, orthographic mapping, no rendering.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static float dpi => 480f;
	}

	// Maps with the camera's position as the centre; its rotation is ignored (it looks along +z).
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		// The first active, enabled camera, preferring one tagged MainCamera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in Object.FindObjectsOfType<Camera>())
				{
					if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
					if (c.CompareTag("MainCamera")) return c;
					first = first ?? c;
				}
				return first;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2 - 1) * orthographicSize * aspect, c.y + (p.y * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2, ((w.y - c.y) / orthographicSize + 1) / 2, w.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
	}
}
