/*
 * Runs one zombie in a side-scrolling car game. It stays kinematic until the car is within range,
 * then moves according to its type string: normal walks at a fixed speed, chase runs after the car
 * and turns into jump, and stand waits until it falls. When it is hit, shot or exploded, it hands
 * its body parts to a separately spawned DollControl and destroys itself. Start must call
 * InitSplitZombies before any death path runs, because every death path uses zombieDoll.
 */
using UnityEngine;
using System.Linq;


public class ZombieControl : MonoBehaviour {

	public GameObject dollGameObject;
	public AnimatorControl zombieAnimatorControl;
	public float chaseSpeed;
	private bool dollSplit;
	[HideInInspector]
	public DollControl zombieDoll;
	public bool initDollGameObject = false;
	public GameObject[] bodyListTransform;
	public GameObject[] bodyList;
	public SkinnedMeshRenderer skinned;
	public Material[] zombieMaterials;
	bool isstart=false;
	private Vector3 oldPosition;
	public int money=1;
	public float crashOverTime=1;
	public float bodycrashOverTime=1;
	public float breakSpeed=20;
	public Vector2 startSpeed=new Vector2(0,0);
	public float subSpeed=10;
	public float speed=-10;
	public string clipName="run";
	public static string normal="normal";
	public static string chase="chase";
	public static string jump="jump";
	public static string stand="stand";
	public string type=normal;

	public float rigidbodyDrop=0.5f;
	
	/// <summary>
	/// Moves the parked doll onto the zombie's current pose and gives it bodyList with a per-part
	/// mass. Callers pass total mass divided by the part count, so mass 4 over 8 parts gives 0.5
	/// each.
	/// </summary>
	public void SplitZombies(float mass){
		dollSplit=true;
		zombieDoll.gameObject.transform.position=transform.position;
		zombieDoll.gameObject.transform.rotation=transform.rotation;
		zombieDoll.InitBody(bodyList,mass,false);
	}
	public void SetSplitBodyMass(float mass){
		for (int i = 0; i < zombieDoll.bodyList.Length; i++)
		{
			zombieDoll.bodyList[i].rigidbody.mass=mass;
			
		}
	}
	public void BreakBody(){
		zombieDoll.BreakBody();
	}
	public void ShotDoll(int index=1,bool isGun=true){
		zombieDoll.shot(index,isGun,0.25f);
	}
	public void SetSplitBodyList(float _crashOverTime,float _breakSpeed,Vector3 _startSpeed){
		
		zombieDoll.SetDoll(_crashOverTime,_breakSpeed,_startSpeed);
	}
	/// <summary>
	/// Reparents each bodyList[i] under bodyListTransform[i], so bodyListTransform must be at least
	/// as long as bodyList. The doll is then spawned and parked 10000 units up until SplitZombies
	/// moves it back.
	/// </summary>
	public void InitSplitZombies(){
		for (int i = 0; i < bodyList.Length; i++)
		{
			bodyList[i].transform.parent = bodyListTransform[i].transform;
		}
		zombieDoll=((GameObject)Instantiate(dollGameObject,transform.position,transform.rotation)).GetComponent<DollControl>();
		zombieDoll.transform.position+=Vector3.up*10000;
	}
	void Awake () {
	}
	void Start () {
		// Reset to false, so the setup block below always runs once per Start.
		initDollGameObject=false;
		if(!initDollGameObject){
			InitSplitZombies();
			if(skinned!=null&&zombieMaterials.Length>0){
				
				int materialNo=0;
				
				// materialNo is fixed at 0, so only the first material's texture is applied, to
				// both the skin and the doll.
				skinned.materials[0].mainTexture=zombieMaterials[materialNo].mainTexture;
				
				if(zombieDoll!=null){
					zombieDoll.SetZombieMaterial(zombieMaterials[materialNo]);}
				
			}
			initDollGameObject=true;
		}
		if(type==chase){
			// Chase speed is drawn from 6 to 20. FixedUpdate adds it to the car's x velocity.
			chaseSpeed=UnityEngine.Random.Range(6f, 20f);
		}
		if(type==stand){
			
		}
		if(type==chase){
			gameObject.layer=18;
			collider2D.enabled=false;
			collider2D.enabled=true;
			oldPosition=transform.position;
			// Chase zombies are hidden far below the level. Their real position is kept in
			// oldPosition and restored once the camera has passed them.
			transform.position=new Vector3(oldPosition.x,-1000000,oldPosition.z);
		}
		// Every type starts kinematic, and FixedUpdate turns physics on when the zombie activates.
		rigidbody2D.isKinematic=true;
		if(type=="view"){}
	
		zombieAnimatorControl.targetClip=clipName;
	}
	private bool downSizeMark = false;
	void FixedUpdate () {
		// A zombie more than enableDistance ahead of the car skips all logic, so it stays
		// kinematic.
		if(transform.position.x-Main.GetSingle().gameRunctrl.car.transform.position.x>GameRunCtrl.enableDistance){
			return;
		}

		if(!downSizeMark &&Vector3.Angle(Vector3.up, transform.up)>45f){

			downSizeMark = true;
		}

		// Once the camera is more than disenableDistance past the zombie, ordinary zombies are
		// removed. A chase zombie instead reappears at oldPosition and starts running.
		if(Main.GetSingle().gameRunctrl.carCamera.transform.position.x-transform.position.x>GameRunCtrl.disenableDistance){
			if(type!=chase)
				Destroy(gameObject);
			else if(!isstart){
			
				rigidbody2D.isKinematic=false;
				isstart=true;
				transform.position=oldPosition;
				PlayAnimator();
			}
				
		}


		if(type=="view"){
			if(!isstart){
				rigidbody2D.isKinematic=false;
				PlayAnimator();
			}
			isstart=true;
			transform.Translate(speed*Time.deltaTime, 0,0);
			return;
		}
		// Non-chase types start physics and animation on their first step within range.
		if(type!=chase&&!isstart){
			rigidbody2D.isKinematic=false;
			isstart=true;
			PlayAnimator();
		}
		if(type==normal){
			Vector2 newV2=rigidbody2D.velocity;
			// Only x is overwritten, so gravity still acts on y.
			newV2.x=speed;
			
			rigidbody2D.velocity=newV2;
		}
		if(!rigidbody2D.isKinematic){
			if(type==jump)
				transform.rotation=Quaternion.Euler(0,0,Mathf.LerpAngle(transform.rotation.eulerAngles.z,-Vector2.Angle(rigidbody2D.velocity,Vector2.up),10*Time.deltaTime));
			if(type==chase){
				Vector2 newV2=rigidbody2D.velocity;
				newV2.x=Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x+chaseSpeed;
				newV2.y=-20;
				
				rigidbody2D.velocity=newV2;
				// The gap divided by the relative speed estimates the time to reach the car. Since
				// velocity was just set, the relative speed equals chaseSpeed. For example, a gap
				// of 12 at chaseSpeed 6 gives time 2 and an upward speed of 40. Switching the type
				// to jump stops this block from running again.
				if(Main.GetSingle().gameRunctrl.car.transform.position.x-transform.position.x<15||rigidbody2D.velocity.x<5){
					
					float time=(Main.GetSingle().gameRunctrl.car.transform.position.x-transform.position.x)/(rigidbody2D.velocity.x-Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x);
						float height=-0.5f*time*-40;
					type=jump;
					rigidbody2D.velocity=new Vector2(rigidbody2D.velocity.x,height);
				}
			}
		}
		if(type==stand){
			// A stand zombie dies once it falls faster than 10 units per second.
			if(rigidbody2D.velocity.y<-10 ){
				Main.GetSingle().PlaySoundEffect("zombiedead",1,1,0,0);
				SplitZombies(rigidbody2D.mass/bodyList.Length);
				BreakBody();
				Destroy(gameObject);
			}}
	}
	public void Shot(){
		
		Main.GetSingle().gameRunctrl.monsterKill++;
		// The split mass is based on the car's mass divided by 1000. The int overload
		// Random.Range(10, 11) always returns 10, so the parts get exactly 10 extra x speed.
		SplitZombies(Main.GetSingle().gameRunctrl.car.rigidbody2D.mass/1000f/bodyList.Length);
		SetSplitBodyList(0,breakSpeed,new Vector3(rigidbody2D.velocity.x+Random.Range(10, 11),rigidbody2D.velocity.y,0));
		ShotDoll(UnityEngine.Random.Range(0, bodyList.Length));
		Destroy(gameObject);
		Main.GetSingle().PlaySoundEffect("zombiedead",1,1,0,0);
		// Values 0 to 29 that divide by 5 make up 6 of 30, so the flag is true one time in five.
		if(Random.Range(0,30)%5==0)
			Main.GetSingle().gameRunctrl.gameRunUi.AddText("+20 SCORES",true);
		else Main.GetSingle().gameRunctrl.gameRunUi.AddText("+20 SCORES",false);
		Main.GetSingle().PlaySoundEffect("splat",1,1,0,0);
}

	/// <summary>
	/// dir sets the side of the 10-unit push, and the last body part takes the shot.
	/// </summary>
	public void Explode(int dir=1){
		SplitZombies(Main.GetSingle().gameRunctrl.car.rigidbody2D.mass/1000f/bodyList.Length);
		SetSplitBodyList(0,breakSpeed,new Vector3(rigidbody2D.velocity.x+dir*Random.Range(10, 11),rigidbody2D.velocity.y,0));
		ShotDoll(bodyList.Length-1);

		BreakBody();
		Destroy(gameObject);
	}
	void OnTriggerEnter2D(Collider2D  other){
		// Another contact in the same physics step finds the doll split: the zombie is already
		// dead and waits only for its Destroy.
		if(dollSplit) return;

				if(type==normal||type==stand){

						// subSpeedNow scales subSpeed by the zombie-to-car mass ratio. For
						// example, 1/10 of 10 is 1. The car loses that x speed, reduced by saw
						// level: the full amount at level 0, divided by 2.5 at level 1, and a
						// tenth at level 2.
						if(other.gameObject.layer==8||other.gameObject.layer==13){
								if(Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x>8)
						Main.GetSingle().PlaySoundEffect("splat",1,1,0,0);
							Vector2 newcarv2=Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity;
							float subSpeedNow=rigidbody2D.mass/Main.GetSingle().gameRunctrl.car.rigidbody2D.mass
				*subSpeed;


							Main.GetSingle().gameRunctrl.monsterKill++;
							
							Main.GetSingle().PlaySoundEffect("zombiedead",1,1,0,0);
							SplitZombies(rigidbody2D.mass/bodyList.Length);
							// The parts fly off at between half and three quarters of the car's x
							// speed.
							SetSplitBodyList(crashOverTime,breakSpeed,new Vector3(Random.Range(Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x/2,(Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x*3/4)),0,0));
							BreakBody();
							if(other.gameObject.layer==13){
								if(Main.GetSingle().gameRunctrl.car.sawLevel==0){
									newcarv2.x-=subSpeedNow;
									// With no saw, the launch speed set just above is replaced
									// with zero.
									SetSplitBodyList(crashOverTime,breakSpeed,Vector2.zero);
									SetSplitBodyMass(rigidbody2D.mass/bodyList.Length);
								}
								if(Main.GetSingle().gameRunctrl.car.sawLevel>0){
									Main.GetSingle().gameRunctrl.car.sawCtrl.AddBlood(0.5f);
								}
									if(Main.GetSingle().gameRunctrl.car.sawLevel==1){
									newcarv2.x-=subSpeedNow*(1/2.5f);
									SetSplitBodyMass(rigidbody2D.mass/5/bodyList.Length);
								}
								if(Main.GetSingle().gameRunctrl.car.sawLevel==2){
									Main.GetSingle().PlaySoundEffect("saw",1,1,0,0);
									newcarv2.x-=subSpeedNow*1/10;
									SetSplitBodyMass(rigidbody2D.mass/10/bodyList.Length);
								}
							}
							else{
								
								newcarv2.x-=subSpeedNow;
								SetSplitBodyMass(Main.GetSingle().gameRunctrl.car.rigidbody2D.mass/20/bodyList.Length);
							}
							// The speed loss is clamped so the car is never pushed backward.
							if(newcarv2.x<0)newcarv2.x=0;
							Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity=newcarv2;
							Destroy(gameObject);
						}}
		if(type==normal){
			
			
			// Any box kills the zombie unless its name contains dangercan or is gun. A gun within
			// 5 units instead triggers its parent's RocketCtrl.
			if(other.gameObject.layer==LayerCtrl.boxLayerIndex){
				if(!other.gameObject.name.Contains("dangercan")&&other.gameObject.name!="gun"){
					Main.GetSingle().PlaySoundEffect("zombiedead",1,1,0,0);
					SplitZombies(rigidbody2D.mass/bodyList.Length);
					
					BreakBody();
					Destroy(gameObject);
				}
				if(other.gameObject.name=="gun"){
					if(Vector3.Distance(other.transform.position,transform.position)<5)
						if(other.transform.parent)
							other.transform.parent.gameObject.GetComponent<RocketCtrl>().Startexpole();
					
				}
			}
		}
	}
	public void PlayAnimator(float speed=1)
	{
		zombieAnimatorControl.PlayNextClip();
	}
}
