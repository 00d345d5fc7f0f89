/*
 * Turns boost particles on and off each physics step from the parent CarCtrl's boost state.
 * aniRuning makes Play and Stop run only when the state changes. The parent must have a CarCtrl.
 */
using UnityEngine;

public class NosCtrl1 : MonoBehaviour
{
	public ParticleSystem par;
	
	CarCtrl car;
	private bool aniRuning;
	
	// Use this for initialization
	void Start ()
	{
		car = transform.parent.gameObject.GetComponent<CarCtrl> ();
	}
	
	void FixedUpdate ()
	{
		if (!aniRuning) {
			if (car.boostOpen && car.boostTime > 0) {
				aniRuning = true;
				par.Play ();
			}
		} else {
			if (!car.boostOpen || car.boostTime <= 0) {
				aniRuning = false;
				par.Stop ();
			}
		}
	}
}
