// Stand-in for the game engine's UI components (UnityEngine.UI): they hold their state; the host prints the texts.
namespace UnityEngine {
	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
	public class CanvasGroup : Component { public float alpha { get; set; } = 1f; }
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour { public Color color { get; set; } = Color.white; }
	public class Text : Graphic { public string text { get; set; } = ""; }
	public class Image : Graphic { public Sprite sprite { get; set; } }
	public class Selectable : Behaviour { public bool interactable { get; set; } = true; }
	public class Button : Selectable { }
	public class InputField : Selectable { public string text { get; set; } = ""; }
	public class ScrollRect : Behaviour {
		public bool vertical { get; set; } = true;
		public void StopMovement() { }
	}
}
