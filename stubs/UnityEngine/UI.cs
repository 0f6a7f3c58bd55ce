// Stands in for Unity's engine API (UnityEngine.UI, UnityEngine.Events), which is not on this machine:
// the uGUI components that the game's scripts hold, as far as they and the example call them.
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		UnityAction listeners;
		public void AddListener(UnityAction call) => listeners += call;
		public void Invoke() => listeners?.Invoke();
	}
}

namespace UnityEngine {
	public class RectTransform {
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Graphic : Behaviour {
		public RectTransform rectTransform = new RectTransform();
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic { }

	public class RawImage : Graphic { }
}
