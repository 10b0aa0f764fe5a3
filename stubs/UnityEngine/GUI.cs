// Stand-in for Unity's immediate-mode GUI (UnityEngine): keeps colour and matrix, draws nothing, no button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) => false;
		public static bool Button(Rect position, string text, GUIStyle style) => false;
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Replaces GUI.matrix outright; Unity's ScaleAroundPivot multiplies the scaling into the
		/// current GUI.matrix.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) =>
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivot.x * (1 - scale.x), pivot.y * (1 - scale.y), 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1));
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
