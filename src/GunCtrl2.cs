/*
 * Rocket launcher that follows the car's gunPosition, like GunCtrl. When a zombie body enters the
 * trigger, ammo remains and no load is in progress, loadTran slides to a fixed local point over
 * 0.1 s. Fire then spawns a rocket at loadTran and snaps loadTran back. load blocks further
 * launches until Update has counted down delaytime.
 */
using UnityEngine;
using Holoville.HOTween;

public class GunCtrl2 : MonoBehaviour {

	// Use this for initialization
	CarCtrl car;
	public GameObject rocket;
	public Transform loadTran;
	public bool load;
	float nowtime;
	public float delaytime=1;
	/// <summary>
	/// Saved so Fire can put loadTran back after each launch.
	/// </summary>
	Vector3 oldPosition;
	void Start () {
		car=this.transform.parent.gameObject.GetComponent<CarCtrl>();
		this.transform.parent=car.transform.parent;
		oldPosition=loadTran.localPosition;
		// A 0.01 s yoyo with two loops moves the loader out and back at Start.
		HOTween.To(loadTran,0.01f,new TweenParms().Prop("localPosition",new Vector3(11.84809f,5.187782f,0),false).Ease(EaseType.Linear).Loops(2,LoopType.YoyoInverse));
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if(load)
		return;
		
		if(car.gunNumber<=0)
		return;
		
		if(other.gameObject.layer==LayerCtrl.zombieBodyLayerIndex)
		{
			 
			HOTween.To(loadTran,0.1f,new TweenParms().Prop("localPosition",new Vector3(11.84809f,5.187782f,0),false).Ease(EaseType.Linear).OnComplete(Fire));
			
			car.gunNumber--;
			load=true;
			// The cooldown starts at the trigger, not when the rocket leaves.
			nowtime=delaytime;
		}
	}
	// Update is called once per frame
	void Update () {
	
		if(load)
		{
			nowtime-=Time.deltaTime;
		
			if(nowtime<0f)
			{
				load=false;
			}
		}
		
		this.transform.position=car.gunPosition.position;
		this.transform.rotation=car.gunPosition.rotation;
	}
	
	void Fire()
	{
		GameObject r=(GameObject) GameObject.Instantiate(rocket,loadTran.position,loadTran.rotation);
		// The rocket starts at the car's velocity plus 30 on x and 5 on y.
		r.GetComponent<RocketCtrl>().setSpeed(new Vector2(car.rigidbody2D.velocity.x+30,car.rigidbody2D.velocity.y+5));
		loadTran.localPosition=oldPosition;
	}
}
