// Replacement for 2D Toolkit's tk2dUIItem: a touchable item that reports IsPressed and sends
// down / up messages to sendMessageTarget. Touches come from tk2dTouch.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";

	[System.NonSerialized] bool held;
	public bool IsPressed { get { return held; } }

	internal void TouchDown () {
		if (held) return;
		held = true;
		tk2dTouch.Send(sendMessageTarget, SendMessageOnDownMethodName);
	}

	// An unreachable item is let go silently.
	internal bool TouchUp (bool reached) {
		if (!held) return false;
		held = false;
		if (!reached) return false;
		tk2dTouch.Send(sendMessageTarget, SendMessageOnUpMethodName);
		return true;
	}
}
