// Replacement for 2D Toolkit's tk2dCamera. The game only keeps references to it.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
}
