// Stands in for Unity's engine API (UnityEngine), which is not on this machine: input, IMGUI events
// and buttons, as far as the game's scripts and the example call them. The host sets the input each frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		public static Vector3 mousePosition;
		public static float scrollWheel;
		public static bool[] mouseButtonsDown = new bool[3];
		public static Touch[] touches = new Touch[0];
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
		public static bool GetMouseButtonDown(int button) => mouseButtonsDown[button];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used }

	public class Event {
		public static Event current;
		public EventType type;
		// from the top left of the screen
		public Vector2 mousePosition;
		public void Use() => type = EventType.Used;
	}

	public static class GUI {
		// stand-in only: the buttons drawn in the last pass, by label; the host empties it before each pass
		public static readonly Dictionary<string, Rect> buttons = new Dictionary<string, Rect>();

		// true on a mouse-up inside the button; a mouse event inside it is used up
		public static bool Button(Rect position, string text) {
			buttons[text] = position;
			Event e = Event.current;
			if (e.type == EventType.Repaint || e.type == EventType.Used || !position.Contains(e.mousePosition)) return false;
			bool clicked = e.type == EventType.MouseUp;
			e.Use();
			return clicked;
		}
	}
}
