/*
 * Shatters a box: ActiveAllBody makes each piece solid, spinning and flung, registers and
 * reparents it, then destroys this object; ActiveAllBodyNoSpeed only solidifies and spins pieces.
 */
using UnityEngine;

public class BreakCtrl : MonoBehaviour {

	public GameObject[] bodylist;
	public int destroyNumber;
	void Start () {
	
	}
		
		public void ActiveAllBody( float mass,Vector2 speed,Vector2 dis){
			for(int i=0;i<bodylist.Length;i++){
				bodylist[i].rigidbody2D.mass = mass;
				bodylist[i].collider2D.isTrigger = false;
				bodylist[i].collider2D.enabled=false;
				bodylist[i].collider2D.enabled=true;
				bodylist[i].rigidbody2D.isKinematic=true;
				bodylist[i].rigidbody2D.angularVelocity = Random.Range(-1000,1000);
				bodylist[i].rigidbody2D.isKinematic=false;
				// Turns the direction by up to 0.5 rad, then the int Range adds 0 to 9 units along
				// it, e.g. speed (10,0), angle 0, roll 5 gives (15,0).
				Vector2 vec = rotate(speed,Random.Range(-0.5f,0.5f));
				bodylist[i].rigidbody2D.velocity = vec + (vec).normalized*Random.Range(0,10);
				Main.GetSingle().gameRunctrl.breakBoxlist.Add(bodylist[i]);
				// Reparenting keeps pieces alive when Destroy below removes this object and its
				// children.
				bodylist[i].transform.parent = transform.parent;
			}
			Main.GetSingle().PlaySoundEffect("boxbreak",1,1,0,0);
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Rotates counterclockwise by radians, e.g. (1,0) by π/2 gives (0,1).
		/// </summary>
		public Vector2 rotate(Vector2 _vec,float radians)
	{
		Vector2 vResult = _vec;
		float x = vResult.x * Mathf.Cos(radians) - vResult.y * Mathf.Sin(radians);
		float y = vResult.x * Mathf.Sin(radians) + vResult.y * Mathf.Cos(radians);
		vResult.x = x;
		vResult.y = y;
		return vResult;
	}
		
		public void ActiveAllBodyNoSpeed( float mass){
			for(int i=0;i<bodylist.Length;i++){
				bodylist[i].rigidbody2D.mass = mass;
				bodylist[i].collider2D.isTrigger = false;
				bodylist[i].collider2D.enabled=false;
				bodylist[i].collider2D.enabled=true;
				bodylist[i].rigidbody2D.angularVelocity = Random.Range(-1000,1000);
			}
		}
}
