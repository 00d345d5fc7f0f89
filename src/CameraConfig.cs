/*
 * Fixes the attached camera's aspect ratio at 1.6666 when it starts.
 */
using UnityEngine;

public class CameraConfig : MonoBehaviour {

	void Start () {
		camera.aspect = 1.6666f;
	}
	
	void Update () {
	
	}
}
