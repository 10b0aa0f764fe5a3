// Stand-in for Unity's Input (UnityEngine): one pointer, pressed and moved by the host.
namespace UnityEngine
{
	public static class Input
	{
		static Vector3 _Position;
		static bool _Pressed, _Down, _Up;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition => _Position;
		public static bool GetMouseButton(int button) => button == 0 && _Pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && _Down;
		public static bool GetMouseButtonUp(int button) => button == 0 && _Up;

		// Host only: the pointer state for the next frame (Down after a press, Up after a release).
		public static void SetPointer(Vector3 screenPos, bool pressed)
		{
			_Position = screenPos;
			if (pressed && !_Pressed) _Down = true;
			if (!pressed && _Pressed) _Up = true;
			_Pressed = pressed;
		}

		// Host only: called at the end of each frame; clears the Down/Up edges.
		public static void EndFrame()
		{
			_Down = false;
			_Up = false;
		}
	}
}
