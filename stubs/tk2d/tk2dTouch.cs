// Replacement for 2D Toolkit's touch input (tk2dUIManager / button raycasts): the host touches
// a GameObject directly. A touch reaches its tk2dButton and tk2dUIItem only while the component
// is enabled, the object active in the hierarchy and its world scale x and y not zero.
using UnityEngine;

public static class tk2dTouch {
	// Fires down on what it reaches; they stay pressed until Release. Already held: no new down.
	public static bool Press (GameObject go) {
		if (go == null) return false;
		bool hit = false;
		tk2dButton button = go.GetComponent<tk2dButton>();
		if (Reaches(button)) { hit = true; button.TouchDown(); }
		tk2dUIItem item = go.GetComponent<tk2dUIItem>();
		if (Reaches(item)) { hit = true; item.TouchDown(); }
		return hit;
	}

	// Fires up then pressed / click on what is held and still reached; lets go of the rest.
	public static bool Release (GameObject go) {
		if (go == null) return false;
		bool hit = false;
		tk2dButton button = go.GetComponent<tk2dButton>();
		if (button != null && button.TouchUp(Reaches(button))) hit = true;
		tk2dUIItem item = go.GetComponent<tk2dUIItem>();
		if (item != null && item.TouchUp(Reaches(item))) hit = true;
		return hit;
	}

	public static bool Tap (GameObject go) {
		bool pressed = Press(go);
		bool released = Release(go);
		return pressed || released;
	}

	public static bool Reaches (Behaviour b) {
		if (b == null || !b.enabled || !b.gameObject.activeInHierarchy) return false;
		Vector3 s = b.transform.lossyScale;
		return s.x != 0 && s.y != 0;
	}

	internal static void Send (GameObject target, string method) {
		if (target != null && !string.IsNullOrEmpty(method)) target.SendMessage(method);
	}
}
