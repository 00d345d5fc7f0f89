/*
 * Recenters the assigned Ferr2D_Path once, when the object starts.
 */
using UnityEngine;

public class dao : MonoBehaviour {

	public Ferr2D_Path t;
	void Start () {
		t.ReCenter();

	}
	
	void Update () {
	
	}
}
