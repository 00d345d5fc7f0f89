/*
 * Controls a car-mounted gun. At Start it moves out from under the car's transform, then copies
 * the car's gunPosition pose every frame. Trigger enter and exit events keep two lists of zombies
 * and oil cans in range. Update fires when fire mode is on, ammo remains, the cooldown has run out
 * and no recoil animation is running. A shot plays the recoil, spends one gunNumber, emits
 * particles and sound, and hits the head of one list. FireOver, called when the recoil tween
 * completes, allows the next shot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GunCtrl : MonoBehaviour {

	/// <summary>
	/// Found through the gun's parent at Start, before the gun is reparented.
	/// </summary>
	CarCtrl car;
	
	public int gunIndex=1;
	public ParticleSystem fireEffectSystem;
	public float moveValue=-0.5f;
	public float moveTime=0.1f;
	public float shotTime=0.5f;
	
	public List<ZombieControl> zombies=new List<ZombieControl>();
	public List<DangerCan> oilCan=new List<DangerCan>();
	public GameObject gunRetreat;
	public bool rotationMode;
	
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
		car=this.transform.parent.gameObject.GetComponent<CarCtrl>();
		// After this the gun is no longer a child of the car, so Update copies the pose by hand.
		this.transform.parent=car.transform.parent;
		
		isfiring=false;
		
		
		
	}
	
	bool isfiring;
	public int pariticleCount=10;
	public float nowTime=0;
	
	void Update () {
	
		
		this.transform.position=car.gunPosition.position;
		this.transform.rotation=car.gunPosition.rotation;
		 
		
		
		// The cooldown timer keeps falling even with no ammo or fire mode off.
		nowTime -= Time.deltaTime;
		// Destroyed targets at the head of each list are dropped, so the heads are live.
		while(zombies.Count>0 && zombies[0]==null)
		zombies.RemoveAt(0);
		   
		while(oilCan.Count>0 && oilCan[0]==null)
		oilCan.RemoveAt(0);
		
		// The list heads are cleaned before this return, so the cleanup still runs during the
		// cooldown.
		if(nowTime>0) return;
		
		
		
		if(car.gunNumber<=0)
		return;
		
		
		
		if(!isfiring)
		{
		
			
			
			
			
			if(Main.GetSingle().gameRunctrl.gameRunUi.gunInFireMode)
			{
				// For the recoil, the barrel moves moveValue along local X and a two-loop yoyo
				// brings it back. In rotationMode it spins moveValue*360 degrees instead, so -0.5
				// gives -180.
				if(!rotationMode)
				HOTween.To(gunRetreat.transform,moveTime,new TweenParms().Prop("localPosition",new PlugVector3X(moveValue),true).Loops(2,LoopType.YoyoInverse).OnComplete(FireOver));
				else
				{
					HOTween.To(gunRetreat.transform,moveTime,new TweenParms().Prop("localRotation",new Vector3(moveValue*360,0,0),true).OnComplete(FireOver));
				}
				
				isfiring=true;
				
			
				car.gunNumber--;
				nowTime=shotTime;
			
				fireEffectSystem.Emit(pariticleCount);
				
				if(this.gunIndex==5)
				{
					// Gun 5 emits a second burst half a moveTime later.
					StartCoroutine(playNextFire(this.moveTime/2));
				}
			
		        Main.GetSingle().PlaySoundEffect("shot"+gunIndex,1,1,0,0);
				
				
				if(zombies.Count>0 || oilCan.Count>0)
				{
					if(oilCan.Count>0 && zombies.Count>0)
					{
						// The target with the smaller x is hit. For example, a can at x=12 and a
						// zombie at x=10 means the zombie is shot; when the two x values are
						// equal, the can explodes.
						if(this.oilCan[0].gameObject.transform.position.x>this.zombies[0].gameObject.transform.position.x)
						{
							zombies[0].Shot();
							zombies.RemoveAt(0);
						}
						else
						{
							this.oilCan[0].StartExpoled();
							oilCan.RemoveAt(0);
						}
					}
					else if(zombies.Count>0)
					{
						if(this.zombies[0]!=null)
						{
							zombies[0].Shot();
							zombies.RemoveAt(0);
						}
						else
						zombies.RemoveAt(0);
					}
					else if(oilCan.Count>0)
					{
						if(this.oilCan[0]!=null)
						{
							this.oilCan[0].StartExpoled();
							oilCan.RemoveAt(0);
						}
						else
							oilCan.RemoveAt(0);
						
					}
					
				}
				else
				{
					// With no target in range the shot still uses ammo and starts the cooldown,
					// but it only shows the miss text.
					Main.GetSingle().gameRunctrl.gameRunUi.ShowGunMissText();
				}
			}
			else
			{
				// With fire mode off the cooldown is cleared, so the gun fires at once when the
				// mode turns on.
				nowTime=0f;
			}
		}
	}
	
	public IEnumerator playNextFire(float time)
	{
		yield return new WaitForSeconds(time);
		fireEffectSystem.Emit(pariticleCount);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// car is unset until Start runs, so triggers that come earlier are ignored.
		if(car)
    	{
		if(car.gunNumber<=0)
		return;
		
		
		if(other.gameObject.layer==LayerCtrl.zombieBodyLayerIndex)
		{
			ZombieControl zombie = (ZombieControl)other.gameObject.GetComponent("ZombieControl");
						// The Contains check keeps a target from being added twice if it enters
						// again.
						if (zombie != null && !zombies.Contains (zombie)) {
			               zombies.Add (zombie);
						}
		}
		else if(other.gameObject.layer==LayerCtrl.boxLayerIndex)
		{
			DangerCan can = (DangerCan)other.gameObject.GetComponent ("DangerCan");
						if (can != null && !oilCan.Contains (can)) {
			               oilCan.Add (can);
						}
		}
		}
    }
    void OnTriggerExit2D(Collider2D other) {
		if(!car)
		return;
		
		if(car.gunNumber<=0)
		return;
		
		
		if(other.gameObject.layer==LayerCtrl.zombieBodyLayerIndex)
		{
			ZombieControl zombie = (ZombieControl)other.gameObject.GetComponent("ZombieControl");
						if (zombie != null && zombies.Contains (zombie)) {
			               zombies.Remove (zombie);
						}
		}
		else if(other.gameObject.layer==LayerCtrl.boxLayerIndex)
		{
			DangerCan can = (DangerCan)other.gameObject.GetComponent ("DangerCan");
						if (can != null && oilCan.Contains (can)) {
			               oilCan.Remove (can);
						}
		}
    }
	
	
	void FireOver()
	{
		isfiring=false;
		// Guns 3 and 5 have their shot sound stopped when the recoil ends.
		if(gunIndex==3 || gunIndex==5)
		{
			Main.GetSingle().StopSoundEffect("shot"+gunIndex);
		}
	}
}
