/*
 * Holds a tk2dCamera reference, and its Start and Update do nothing.
 */
using UnityEngine;

public class setCamera : MonoBehaviour {

	public tk2dCamera ca;
	void Start () {
	}
	
	void Update () {
	}
}
