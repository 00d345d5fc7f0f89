/*
 * A ragdoll using 3D rigidbodies, whose parts are paired by index with JointControl entries. Until
 * it is used, it only destroys itself once the camera is past it by disenableDistance; InitBody or
 * FixBody copy a template onto it and switch it on. After that, FixedUpdate counts down breakTime
 * to break every joint and crashOverTime to move parts onto the road layer. It also removes parts
 * left behind or fallen below minSplitObjectHeight. shot makes one part bloody, pushes it and can
 * bring the break forward.
 */
using UnityEngine;

public class DollControl : MonoBehaviour
{
		public GameObject[] bodyList;
		/// <summary>
		/// Matched to bodyList by index; BreakBody expects an entry for every part.
		/// </summary>
		public JointControl[] bodyJointList;

		public Connector connect;

		public Transform connectPoint;

		public bool isUse;

		public float crashOverTime=1.5f;

		/// <summary>
		/// Seconds until BreakBody. shot can reset it, which restarts the countdown even after it
		/// has run out.
		/// </summary>
		public float breakTime=1.5f;

		public float rigidbodyDrag=0.5f;
		public PhysicsMaterial2D crashover;


		int destroyNumber;


		

		// Use this for initialization
		void Start ()
		{
		
		}

		public void SetZombieMaterial(Material zombieMaterial)
		{
			for(int i = 0;i<bodyList.Length;i++)
			{
				if(bodyList[i].renderer!=null)
				{
					// Only the texture of the first material is replaced; parts without a renderer
					// are skipped.
					bodyList[i].renderer.materials[0].mainTexture = zombieMaterial.mainTexture;
				}
			}
		}


		void FixedUpdate ()//布娃娃离开相机镜头后删除
		{
				

				if (!isUse) {
						if (Main.GetSingle ().gameRunctrl.carCamera.transform.position.x - transform.position.x > GameRunCtrl.disenableDistance) {
								Destroy (gameObject);
	
						}
						return;
				}

				if (breakTime >= 0) {
						breakTime -= Time.deltaTime;
						if (breakTime < 0) {
								BreakBody ();
						}
				}

				if (crashOverTime >= 0) {
						crashOverTime -= Time.deltaTime;
						if (crashOverTime < 0) {
								BodyAllOver ();
						}
				}

				for (int i=0; i<bodyList.Length; i++) {
	
						if (bodyList [i]) {
								// A part is removed when it is more than disenableDistance behind
								// the camera or below minSplitObjectHeight.
								if (!(Main.GetSingle ().gameRunctrl.carCamera.transform.position.x - bodyList [i].transform.position.x > GameRunCtrl.disenableDistance || bodyList[i].transform.position.y<GameRunCtrl.minSplitObjectHeight)) {
										continue;
								}
								Destroy (bodyList [i]);
								// Cleared so a later physics step of the same frame does not count
								// the part again before it is gone.
								bodyList [i] = null;
								destroyNumber++;
						}
				}
		
				if (destroyNumber == bodyList.Length) {
						
						Destroy (gameObject);	
				}
		}

		public void shot (int index=1,bool isGun=true,float breakTimeValue=0.25f)//布娃娃在子弹下爆炸
		{
				JointControl jc=bodyJointList[index];
				if(jc!=null)
				{
					jc.Bloody();
				}

				// A gun hit adds 30 to 49 to the x velocity and makes the joints break after
				// breakTimeValue seconds. Any other hit adds 10.
				if (isGun) {
					bodyList [index].rigidbody.velocity = new Vector3 (bodyList [index].rigidbody.velocity.x + UnityEngine.Random.Range (30, 50), bodyList [index].rigidbody.velocity.y,0);
					
					breakTime = breakTimeValue;
					
				}
				else
					bodyList [index].rigidbody.velocity = new Vector3 (bodyList [index].rigidbody.velocity.x + 10, bodyList [index].rigidbody.velocity.y,0);

		}			

		public void Explode (float range=50)//布娃娃在爆炸下
		{
				
				// Explosions act as a gun hit on the last part, so the joints break after 0.25
				// seconds.
				shot (bodyList.Length-1,true,0.25f);
		
		}

		public void BodyAllOver ()
		{
				for (int i=0; i<bodyList.Length; i++) {
						if (bodyList [i]  && bodyJointList [i]) {
								Vector3 savedVelocity = bodyList [i].rigidbody.velocity;
							
								// The velocity is put back after the kinematic toggle and layer
								// change, so the part keeps moving.
								bodyList [i].rigidbody.isKinematic = true;
								bodyList [i].rigidbody.gameObject.layer = LayerCtrl.roadLayerIndex;
								bodyList [i].rigidbody.isKinematic = false;
								
								bodyList [i].rigidbody.velocity=savedVelocity;
								
				
						}
				}
		}


		public void ConnectBody (Rigidbody2D body,float sameSpeedTime=0.1f)
		{
		}
		
		public void BreakBody ()
		{
				for (int i=0; i<bodyList.Length; i++) {
						bodyJointList[i].BreakBody();

				}
		}

		public void SetDoll(float _crashOverTime,float _breakSpeed,Vector3 _startSpeed)
		{
			for (int i=0; i<bodyList.Length; i++) {
						if (bodyJointList [i]) {
								// Each joint gets up to 0.5 random extra seconds, so a value of
								// 1.5 becomes somewhere from 1.5 to 2.0.
								bodyJointList [i].crashOverTime = _crashOverTime + Random.Range (0, 0.5f);
								bodyJointList [i].breakSpeed = _breakSpeed;

								bodyList[i].rigidbody.velocity= _startSpeed;
						}
				}
		}
		

		public void InitBody (GameObject[] list,float mass,bool isReversal=false)
		{


			isUse = true;

				PhysicMaterial startM=new PhysicMaterial();
				startM.staticFriction=0.1f;
				startM.dynamicFriction=0.1f;
				startM.bounciness=0;

				// Parts are matched to the template by index; each one copies scale, position and
				// rotation, and physics is switched on.
				for (int i=0; i<list.Length; i++) {

				bodyList [i].rigidbody.isKinematic=false;
						bodyList [i].rigidbody.mass = mass;

					bodyList [i].transform.localScale= list[i].transform.localScale;
					bodyList [i].transform.position= list[i].transform.position;
					bodyList [i].transform.rotation= list[i].transform.rotation;

				if (isReversal) {

								}
						
			
				}


		}


		public void FixBody (GameObject[] list,float mass,bool isReversal=false)
		{
				isUse = true;


				for (int i=0; i<list.Length; i++) {
					bodyList [i].rigidbody.isKinematic=false;
					bodyList [i].rigidbody.mass = mass;
					bodyList [i].transform.localScale= list[i].transform.localScale;
					bodyList [i].transform.position= list[i].transform.position;
					// FixBody also copies the sorting layer and order, which InitBody does not.
					bodyList[i].renderer.sortingLayerName = list[i].renderer.sortingLayerName;
					bodyList [i].renderer.sortingOrder = list [i].renderer.sortingOrder;

				}


	

	

		}
	
	
	

}
