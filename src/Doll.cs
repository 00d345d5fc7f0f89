/*
 * A 2D ragdoll built from bodyList parts joined by hinges, with fixBodyList parts that are placed
 * directly. InitBody copies sprites, colliders and joint anchors from a template list and can
 * mirror the doll. FixBody puts the parts at template positions and switches on FixedUpdate. Once
 * in use, FixedUpdate counts down crashOverTime to move every part onto the road layer, then
 * removes parts left far behind the camera and finally the whole doll. shot and Explode push a
 * single part with a particle burst. ConnectBody hinges the doll to the car through a copied
 * Connector.
 */
using UnityEngine;

public class Doll:MonoBehaviour
{
		public GameObject[] fixBodyList;
		public GameObject[] bodyList;

		/// <summary>
		/// Prefab for the hinge pair that ConnectBody copies to tie the doll to the car.
		/// </summary>
		public Connector connect;

		public Transform connectPoint;

		/// <summary>
		/// Set by FixBody; until then FixedUpdate returns at once.
		/// </summary>
		public bool isUse;

		/// <summary>
		/// Seconds left before BodyAllOver. It is no longer decremented once it drops below zero,
		/// so BodyAllOver runs only once.
		/// </summary>
		public float crashOverTime=1.5f;
		public PhysicsMaterial2D crashover;


		/// <summary>
		/// Number of parts removed by FixedUpdate. When it equals bodyList.Length, the doll itself
		/// is destroyed.
		/// </summary>
		int destroyNumber;


		

		// Use this for initialization
		void Start ()
		{
		
		}

		void FixedUpdate ()//布娃娃离开相机镜头后删除
		{
				if (!isUse)
						return;

				if (crashOverTime >= 0) {
						crashOverTime -= Time.deltaTime;
						if (crashOverTime < 0) {
								BodyAllOver ();
						}
				}

				for (int i=0; i<bodyList.Length; i++) {

						if (bodyList [i]) {
								// Parts more than 29 units behind the camera in x are removed.
								if (Main.GetSingle ().gameRunctrl.carCamera.transform.position.x - bodyList [i].transform.position.x > 29) {
										Destroy (bodyList [i]);
										// Cleared so a later physics step of the same frame does
										// not count the part again before it is gone.
										bodyList [i] = null;
										destroyNumber++;
								}								
						}
				}

				// Only parts destroyed by the loop above are counted, so every slot has to be
				// removed that way.
				if (destroyNumber == bodyList.Length) {
						Destroy (gameObject);	
				} 
		}


		public void shot (int i=1,bool isGun=true)//布娃娃在子弹下爆炸
		{
				// Short burst: at most 10 particles over 0.1 seconds.
				bodyList [i].GetComponent<JointCtrl> ().parti.maxParticles = 10;
				bodyList [i].GetComponent<JointCtrl> ().parti.time = 0.1f;

				// Particles play only when the measured frame rate is above 30; the push below
				// happens either way.
				if (Main.GetSingle ().showfps.f_Fps > 30) {
						bodyList [i].GetComponent<JointCtrl> ().parti.Play ();
				}

				bodyList [i].GetComponent<JointCtrl> ().parti.renderer.sortingLayerName = "Effect";
				// Particle size matches the width of the part sprite's mesh, scaled by the
				// parent's x scale.
				bodyList [i].GetComponent<JointCtrl> ().parti.startSize = bodyList [i].GetComponent<JointCtrl> ().sprite.GetComponent<MeshFilter> ().mesh.bounds.size.x * bodyList [i].transform.parent.localScale.x;
				

				// A gun hit adds 300 to 499 to the x velocity, since the integer Random.Range
				// excludes its top value. Any other hit adds 10.
				if (isGun)
						bodyList [i].rigidbody2D.velocity = new Vector2 (bodyList [i].rigidbody2D.velocity.x + Random.Range (300, 500), bodyList [i].rigidbody2D.velocity.y);
				else
						bodyList [i].rigidbody2D.velocity = new Vector2 (bodyList [i].rigidbody2D.velocity.x + 10, bodyList [i].rigidbody2D.velocity.y);

		}

		public void Explode (float range=50)//布娃娃在爆炸下
		{
				
				// Explosions reuse the gun hit on part 6, so bodyList needs at least seven
				// entries.
				shot (6);
		
		}

		public void BodyAllOver ()
		{

				for (int i=0; i<bodyList.Length; i++) {
						if (bodyList [i]  && bodyList [i].GetComponent<JointCtrl> ()) {
								// The velocity is put back after the kinematic toggle and layer
								// change, so the part keeps the speed it had.
								Vector2 savedVelocity = bodyList [i].rigidbody2D.velocity;
				
								bodyList [i].rigidbody2D.isKinematic = true;
								bodyList [i].rigidbody2D.gameObject.layer = LayerCtrl.roadLayerIndex;
								bodyList [i].rigidbody2D.isKinematic = false;

								bodyList [i].rigidbody2D.velocity=savedVelocity;
						}
				}
		}


		public void ConnectBody (Rigidbody2D body,float sameSpeedTime=0.1f)//布娃娃整体减速吸到车上
		{

				// Starts at 1, which leaves part 0 untouched; every other part must have a
				// JointCtrl.
				for (int i=1; i<bodyList.Length; i++) {
						bodyList [i].GetComponent<JointCtrl> ().sameSpeedWitchCar = sameSpeedTime;

						
				}

				// Spawned at connectPoint with no rotation. Its zombie hinge holds fixBodyList[0]
				// and its car hinge holds the car's body.
				Connector connector = ((GameObject)Object.Instantiate (connect.gameObject, connectPoint.position,Quaternion.Euler(0,0,0))).GetComponent<Connector> ();
				connector.zombiehinge.connectedBody = fixBodyList [0].rigidbody2D;
				connector.carhinge.connectedBody = Main.GetSingle ().gameRunctrl.car.rigidbody2D;
				// Parenting to the car first makes localPosition the connector's position in car
				// space, which becomes the car hinge's anchor. Only then is it moved under the
				// doll.
				connector.gameObject.transform.parent = Main.GetSingle ().gameRunctrl.car.transform;
				
				connector.carhinge.connectedAnchor = new Vector2 (connector.transform.localPosition.x, connector.transform.localPosition.y);

		
				connector.transform.parent = gameObject.transform;
		}
		
		public void BreakBody ()
		{
				for (int i=0; i<bodyList.Length; i++) {
						if (bodyList [i].GetComponent<JointCtrl> ()) {
								bodyList [i].GetComponent<JointCtrl> ().BreakBody();
						}
				
	
				}
		}

		public void SetDoll(float _crashOverTime,float _breakSpeed,Vector2 _startSpeed)
		{
			for (int i=0; i<bodyList.Length; i++) {
						if (bodyList [i].GetComponent<JointCtrl> ()) {
								// Each part gets up to 2 random extra seconds, so a value of 1.5
								// becomes somewhere from 1.5 to 3.5.
								bodyList [i].GetComponent<JointCtrl> ().crashOverTime = _crashOverTime + Random.Range (0f, 2f);
								bodyList [i].GetComponent<JointCtrl> ().breakSpeed = _breakSpeed;
								
								// Every part with a JointCtrl starts with the same velocity.
								bodyList[i].rigidbody2D.velocity= _startSpeed;
						}
				}
		}

		public void InitBody (GameObject[] list,float mass,bool isReversal=false)
		{
				// Low-friction material with no bounce, used only on mirrored dolls.
				PhysicsMaterial2D startM=new PhysicsMaterial2D();
				startM.friction=0.1f;
				startM.bounciness=0;

				// Template parts and bodyList are matched by index, so bodyList must be at least
				// as long as list.
				for (int i=0; i<list.Length; i++) {

						bodyList [i].rigidbody2D.mass = mass;
						bodyList [i].GetComponent<JointCtrl> ().sprite.SetSprite (list [i].GetComponent<SpritData> ().sprite.spriteId);
						bodyList [i].GetComponent<JointCtrl> ().sprite.scale = list [i].GetComponent<SpritData> ().sprite.scale;
						bodyList [i].GetComponent<JointCtrl> ().sprite.gameObject.transform.localRotation = list [i].GetComponent<SpritData> ().sprite.gameObject.transform.localRotation;
						bodyList [i].GetComponent<JointCtrl> ().sprite.gameObject.transform.localPosition = list [i].GetComponent<SpritData> ().sprite.gameObject.transform.localPosition;
						bodyList [i].GetComponent<JointCtrl> ().sprite.gameObject.transform.localScale = list [i].GetComponent<SpritData> ().sprite.gameObject.transform.localScale;
						bodyList [i].GetComponent<JointCtrl> ().sprite.renderer.sortingLayerName = list [i].GetComponent<SpritData> ().sprite.renderer.sortingLayerName;
						bodyList [i].GetComponent<JointCtrl> ().sprite.renderer.sortingOrder = list [i].GetComponent<SpritData> ().sprite.renderer.sortingOrder;

						// Every part except the one named root takes its joint anchor from the
						// template's local position.
						if (list [i].name != "root") {
								bodyList [i].GetComponent<HingeJoint2D> ().connectedAnchor = new Vector2 (list [i].transform.localPosition.x, list [i].transform.localPosition.y);

						}

						if (list [i].GetComponent<SpritData> ()) {
								if (list [i].GetComponent<SpritData> ().type == SpritData.Polygon) {
										bodyList [i].AddComponent<PolygonCollider2D> ();
										bodyList [i].GetComponent<PolygonCollider2D> ().SetPath (0, list [i].GetComponent<SpritData> ().poly.points);
								}
								
								if (list [i].GetComponent<SpritData> ().type == SpritData.Box) {
										bodyList [i].AddComponent<BoxCollider2D> ();
										
										bodyList [i].GetComponent<BoxCollider2D> ().center = list [i].GetComponent<SpritData> ().box.center;
										bodyList [i].GetComponent<BoxCollider2D> ().size = list [i].GetComponent<SpritData> ().box.size;
										
								}
								
								if (list [i].GetComponent<SpritData> ().type == SpritData.Circle) {
										bodyList [i].AddComponent<CircleCollider2D> ();
										
										bodyList [i].GetComponent<CircleCollider2D> ().center = list [i].GetComponent<SpritData> ().circle.center;
										bodyList [i].GetComponent<CircleCollider2D> ().radius = list [i].GetComponent<SpritData> ().circle.radius;
										
								}
								
								
								
								// Every collider gets the crashover material; on mirrored dolls it
								// is replaced just below.
								bodyList [i].collider2D.sharedMaterial = crashover;
								bodyList [i].collider2D.enabled = false;
								bodyList [i].collider2D.enabled = true;

								
						}

						if (isReversal) {
								// Mirroring negates the x scale and swaps and negates the hinge
								// limits, so limits of -10 to 40 become -40 to 10.
								bodyList [i].transform.localScale = new Vector3 (-list [i].transform.localScale.x, list [i].transform.localScale.y, list [i].transform.localScale.z);

								bodyList [i].collider2D.sharedMaterial = startM;
								bodyList [i].collider2D.enabled = false;
								bodyList [i].collider2D.enabled = true;
								if (bodyList [i].GetComponent<HingeJoint2D> ()) {
										JointAngleLimits2D reversalLimits;
										reversalLimits = new JointAngleLimits2D ();

										reversalLimits.min = -bodyList [i].GetComponent<HingeJoint2D> ().limits.max;
										reversalLimits.max = -bodyList [i].GetComponent<HingeJoint2D> ().limits.min;

										bodyList [i].GetComponent<HingeJoint2D> ().limits = reversalLimits;
								}
						}
				
			
				}
				



		}


		public void FixBody (GameObject[] list,float mass,bool isReversal=false)
		{
				isUse = true;


				// Every body part is placed at its template position before fixed parts are
				// matched by name.
				for (int i=0; i<list.Length; i++) {

						bodyList [i].transform.position = list [i].transform.position;
						bodyList [i].rigidbody2D.mass = mass;

				}
				for (int i=0; i<list.Length; i++) {
						for (int j=0; j<fixBodyList.Length; j++) { 

								// Each template entry updates the first fixed part that has the
								// same name.
								if (fixBodyList [j].name == list [i].name) {
										fixBodyList [j].transform.position = list [i].transform.position;
										fixBodyList [j].transform.rotation = list [i].transform.rotation;

										// A match on the last fixed part ends the whole method, so
										// later template entries are not matched.
										if (j == fixBodyList.Length - 1) {
												
												return;
										}

										break;
								}
						}
				}


		}
	
		
	

}
