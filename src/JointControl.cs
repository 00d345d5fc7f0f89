/*
 * Controls a 3D body part held by a HingeJoint. The part stays kinematic until BreakBody destroys
 * the joint and starts the blood emitters. After a break, or a collision with layer 11,
 * FixedUpdate counts crashOverTime down and then moves the object to the road layer. Once the
 * timer is negative, FixedUpdate does nothing more. While sameSpeedWitchCar is positive, the part
 * copies the car's velocity.
 */
using UnityEngine;

public class JointControl : MonoBehaviour {

	public float crashOverTime = 0.2f;
	public float breakSpeed=10;
	public ParticleEmitter []bloodyParticls;
	public float sameSpeedWitchCar=-1;
	
	public bool breakOver=false;
	public HingeJoint bodyHingeJoint;
	// Use this for initialization
	void Start () {
		// Kinematic until the break, so physics does not move the part while it is jointed.
		rigidbody.isKinematic=true;
		
		if(bloodyParticls.Length>0)
		{
			for(int i=0;i<bloodyParticls.Length;i++)
			{
				bloodyParticls[i].useWorldSpace=false;
				
			}
			
		}
	}
	void FixedUpdate () {
	
		// Once the layer change has happened the timer is below zero, so every later FixedUpdate
		// returns here.
		if(crashOverTime<0) return;
		if(breakOver)
		{
			crashOverTime-=Time.deltaTime;
			if(crashOverTime<=0)//break true
			{
				this.rigidbody.gameObject.layer=LayerCtrl.roadLayerIndex;
			}
		}
		if(sameSpeedWitchCar>0)
		{
			sameSpeedWitchCar-=Time.deltaTime;
			Vector2 carvelocity=Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity;
			// The car's 2D velocity is copied with z set to 0.
			rigidbody.velocity=new Vector3(carvelocity.x,carvelocity.y,0);
		
		}
	}
	
	public void BreakBody()
	{
		
		// A second call does nothing once the joint is gone.
		if(bodyHingeJoint!=null)
		{
			breakOver=true;
			rigidbody.isKinematic=false;
			GameObject.Destroy(bodyHingeJoint);
		
		Bloody();
		
	 	}
		
	
	}
	
	public void Bloody()
	{
		if(bloodyParticls.Length>0)
		{
			for(int i=0;i<bloodyParticls.Length;i++)
			{
				if(bloodyParticls[i].gameObject!=null)
				{
					bloodyParticls[i].emit=true;
				
					bloodyParticls[i].gameObject.SetActive(true);
				}
				
			}
			
		}
	}
	
	void OnCollisionEnter(Collision coll) {
		
		if(coll.gameObject.layer==11)
		{
			// A zero timer makes the next FixedUpdate go below zero and switch the layer at once.
			crashOverTime=0;
			breakOver=true;
			
		    
		}
    }
      
}
