/*
 * Flies a rocket that turns to face its velocity; on hitting layer 11 or on a call to Startexpole
 * it hands off to its danger object to explode and removes itself.
 */
using UnityEngine;

public class RocketCtrl : MonoBehaviour {
	public DangerCan danger;
	public Transform target;
	public float speed=1;

	public float fixStartTime=0.05f;

	public void setSpeed(Vector2 vec){
		rigidbody2D.velocity = vec;
	}

	void FixedUpdate () {
		// Turns the rocket smoothly toward its direction of travel, up or down.
		transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(transform.rotation.eulerAngles.z, Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg, 10 * Time.deltaTime));
	}
	public void Startexpole()
	{
		// The danger object is moved up to the rocket's parent first, since a child would be
		// destroyed along with the rocket.
		danger.transform.parent=transform.parent;
		danger.StartExpoled ();
		Destroy (gameObject);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.layer == 11) 
		{
			danger.transform.parent=transform.parent;
			danger.StartExpoled ();
			Destroy (gameObject);
		}
	}
}
