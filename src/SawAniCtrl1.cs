/*
 * Spins the saw transform about its z axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class SawAniCtrl1 : MonoBehaviour {

	public Transform saw;
	public float rotationSpeed=10;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		saw.Rotate(0, 0,  rotationSpeed*Time.deltaTime);

	}
}
