/*
 * Holds a target, a parent object and two shared static distances, with no methods.
 */
using UnityEngine;

public class ZombieInitialization : MonoBehaviour {
	public GameObject target;
	public static float enableDistance=250;
	public static float destroyDistance=30;
	private bool targetNull=false;
	public GameObject disactiveGameObjectParent;
}
