// Replacement for 2D Toolkit's tk2dButton: down / up / pressed events, and the inspector
// wiring targetObject + messageName sent on a completed press. Touches come from tk2dTouch.
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandler (tk2dButton source);

	public event ButtonHandler ButtonDownEvent;
	public event ButtonHandler ButtonUpEvent;
	public event ButtonHandler ButtonPressedEvent;

	public GameObject targetObject;
	public string messageName = "";

	[System.NonSerialized] bool held;

	internal void TouchDown () {
		if (held) return;
		held = true;
		if (ButtonDownEvent != null) ButtonDownEvent(this);
	}

	// An unreachable button is let go silently.
	internal bool TouchUp (bool reached) {
		if (!held) return false;
		held = false;
		if (!reached) return false;
		if (ButtonUpEvent != null) ButtonUpEvent(this);
		if (ButtonPressedEvent != null) ButtonPressedEvent(this);
		tk2dTouch.Send(targetObject, messageName);
		return true;
	}
}
