// Stand-in for the engine's UI (namespace UnityEngine.UI): a text and a button as plain
// components, nothing drawn.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
	}
}
