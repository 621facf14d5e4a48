// Stand-in for the Unity engine's UI components (UnityEngine.UI), events (UnityEngine.Events) and
// event system (UnityEngine.EventSystems), written for this project's scripts. Nothing is drawn:
// the components hold what a player would see; StandIn.InputHook.Click presses them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A cloned object gets its own event holding the same listeners, as the editor's wiring is copied.
	internal interface ICopiedEvent { object Copy(); }

	public class UnityEvent : ICopiedEvent
	{
		private List<UnityAction> listeners = new List<UnityAction>();
		object ICopiedEvent.Copy() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.listeners = new List<UnityAction>(listeners); return e; }
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0> : ICopiedEvent
	{
		private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		object ICopiedEvent.Copy() { UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone(); e.listeners = new List<UnityAction<T0>>(listeners); return e; }
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public sealed class EventSystem : Behaviour
	{
		public static EventSystem current;
		private GameObject selected;

		public EventSystem() { current = this; }

		/// <summary>The UI object the last press landed on, if any.</summary>
		public GameObject currentSelectedGameObject { get { return selected; } }
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		// The host's button wiring adds its listeners here, as the editor's would.
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : Events.UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool on = true;

		// Setting a new value tells the listeners, as the engine does.
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
	}
}
