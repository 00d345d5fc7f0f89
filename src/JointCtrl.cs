/*
 * Controls a 2D body part held by a HingeJoint2D. The break timer and road-layer switch work the
 * same way as in JointControl. The joint breaks through BreakBody or when OnCollisionStay2D sees a
 * relative speed above breakSpeed. A break may play a particle effect sized to the sprite.
 */
using UnityEngine;

public class JointCtrl : MonoBehaviour {

	public ParticleSystem parti;
	public tk2dSprite sprite;
	
	public float crashOverTime = 0.2f;
	public float breakSpeed=20;
	public float sameSpeedWitchCar=-1;
	public bool breakOver=false;

	
	void Start () {
	
	}
	
	void FixedUpdate () {
	
		if(crashOverTime<0) return;
		if(breakOver)
		{
			crashOverTime-=Time.deltaTime;
			if(crashOverTime<=0)//break true
			{
				this.rigidbody2D.gameObject.layer=LayerCtrl.roadLayerIndex;
			}
		}
		if(sameSpeedWitchCar>0)
		{
			sameSpeedWitchCar-=Time.deltaTime;
			this.rigidbody2D.velocity=Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity;
		
		}
	}
	
	public void BreakBody()
	{
		
		if(GetComponent<HingeJoint2D>())
		{
			breakOver=true;
			GameObject.Destroy(GetComponent<HingeJoint2D>());
		// Range(0,100) on ints gives 0 to 99, so 71 to 99 pass, a 29% chance.
		if(Random.Range(0,100)>70)
		if(parti)
		{
			if(sprite)
			this.parti.startSize=sprite.GetComponent<MeshFilter>().mesh.bounds.size.x*this.transform.parent.localScale.x;
			
			
			
			parti.renderer.sortingLayerName="Effect";
			parti.startLifetime=0.1f;
			// The effect plays only while the measured frame rate is above 30.
			if(Main.GetSingle().showfps.f_Fps>30)
			parti.Play();
		}
		
	 	}
		
	
	}
      
    void OnCollisionStay2D(Collision2D coll) {
		
		if(coll.gameObject.layer==11)
		{
			crashOverTime=0;
			breakOver=true;
		}
		// With breakSpeed 20, a contact at relative speed 25 breaks the joint.
		if(coll.relativeVelocity.magnitude>breakSpeed)
		{
			if(GetComponent<HingeJoint2D>())
			{
				breakOver=true;
				if(parti)
				{
					if(sprite)
					this.parti.startSize=sprite.GetComponent<MeshFilter>().mesh.bounds.size.x*this.transform.parent.localScale.x;
					parti.renderer.sortingLayerName="Effect";
					parti.startLifetime=0.1f;
					if(Main.GetSingle().showfps.f_Fps>30)
					parti.Play();
				}
			
			}
			
				
				GameObject.Destroy(GetComponent<HingeJoint2D>());
		
		}
    }
}
