/*
 * While this object touches a layer 11 collider, it is moved onto the road layer, with its
 * rigidbody made kinematic during the switch.
 */
using UnityEngine;

public class CrashOverCtrl :MonoBehaviour 
{
	void OnCollisionStay2D(Collision2D coll)
	{
		if(coll.gameObject.layer==11 && gameObject.layer!=LayerCtrl.roadLayerIndex)
		{
			gameObject.rigidbody2D.isKinematic=true;
			gameObject.layer = LayerCtrl.roadLayerIndex;
			gameObject.rigidbody2D.isKinematic=false;
		}	
	}
}
