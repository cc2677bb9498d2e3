// Stand-in for the Unity engine's UI: graphics, texts, images, buttons, events and the event system.
// They hold what the scripts and the host set; nothing is drawn.
// Not Unity's code; only what the game's scripts and the host call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener (UnityAction call) { listeners.Add(call); }

		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text;
		public int fontSize = 14;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
		public static EventSystem current;

		static EventSystem () { EngineHost.Cleared += () => current = null; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject (GameObject selected) { currentSelectedGameObject = selected; }

		void OnEnable () { current = this; }

		void OnDisable () {
			if (ReferenceEquals(current, this))
				current = null;
		}

		void OnDestroy () { OnDisable(); }
	}
}
