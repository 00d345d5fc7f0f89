using UnityEngine;

public class CameraFollowCar : MonoBehaviour {

	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows x and y exactly and sits 10 units back on z.
		transform.position = new Vector3(target.position.x,target.position.y,target.position.z-10);
	}
}
