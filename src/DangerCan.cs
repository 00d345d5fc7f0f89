/*
 * An explosive can that gathers nearby objects through its trigger and blows up on a hard hit or
 * when another can sets it off. Until it is no more than enableDistance ahead of the car it does
 * nothing. Once active it may roll towards the car, and it is destroyed when the camera has passed
 * it by that distance. After StartExpoled, each FixedUpdate handles up to two entries of
 * explodeList: boxes get a push that weakens with distance, other cans are set off, and zombies
 * are knocked left or right. When the list is used up, the can destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DangerCan : MonoBehaviour
{
		public GameObject explodEffect;

		public GameObject explodEffectPrefab;

		public Vector3 targetPosition;
		/// <summary>
		/// Objects inside the trigger. The list stops changing once the explosion starts, and is
		/// then trimmed to those within explodeRadius.
		/// </summary>
		public List<GameObject> explodeList=new List<GameObject>();
		public float explodeRadius=22.05f;
		public float addSpeed=1;

		/// <summary>
		/// Horizontal gap to the car below which a rolling can gets its speed topped up.
		/// </summary>
		public float addForceDistancd=30;

		Vector2 explodeDir;

		bool explodeStart;//爆炸开始
		/// <summary>
		/// Index of the next explodeList entry to hit; it only advances after the explosion has
		/// started.
		/// </summary>
		int explodeId;
		bool isActive;//显示
		public bool addForce;

		/// <summary>
		/// Rolling radius. Rotation per physics step is speed divided by it, so a speed of 3.46
		/// turns the can 2 degrees.
		/// </summary>
		float radius=1.73f;

		public MeshExploder  exploder;
		void Awake ()
		{
				gameObject.tag = "Box";
				explodeId = 0;
		}




		void Start ()
		{
				if (rigidbody2D) {
						rigidbody2D.isKinematic = false;
						rigidbody2D.collider2D.enabled = true;
				}
				
				// The effect is created hidden as a child now, so StartExpoled only has to
				// reparent it and show it.
				explodEffect = (GameObject)Object.Instantiate (explodEffectPrefab);
				explodEffect.transform.parent = transform;
				explodEffect.SetActive (false);

				
				explodEffect.transform.localPosition = targetPosition;
				explodEffect.transform.localEulerAngles = Vector3.zero;
				explodEffect.transform.localScale = Vector3.one;
		}


		public void StartExpoled ()
		{
				// This guard makes the explosion happen only once, even when several cans or hits
				// set it off.
				if (explodeStart)
						return;
				exploder.Explode ();

				if (explodEffect!=null) {
						// Moved to the can's parent so the effect stays visible after the can is
						// shrunk to zero scale and destroyed.
						explodEffect.transform.parent = transform.parent;
						explodEffect.SetActive (true);
				}

				Main.GetSingle ().PlaySoundEffect ("explo");
				explodeStart = true;
				Main.GetSingle ().timeManager.SlowMotion (0.2f, 1, 5);
				// Removing the physics and zeroing the scale hides the can while FixedUpdate works
				// through the list.
				Destroy (rigidbody2D);
				Destroy (GetComponent<BoxCollider2D> ());
				transform.localScale = new Vector3 (0, 0, 0);

				// Removing at i and stepping i back keeps the next entry from being skipped.
				// Destroyed entries and those beyond explodeRadius drop out.
				for (int i = 0; i < explodeList.Count; i++) {

						if (explodeList [i] != null) {
								if (Vector3.Distance (explodeList [i].transform.position, transform.position) > explodeRadius) {
										explodeList.RemoveAt (i);
										i--;
								}
						} else {
								explodeList.RemoveAt (i);
								i--;
						}
				}


		}

		void FixedUpdate ()
		{
			
				if (!isActive) {
						// Cans more than enableDistance ahead of the car return here and stay
						// inactive.
						if (transform.position.x - Main.GetSingle ().gameRunctrl.car.transform.position.x > GameRunCtrl.enableDistance) {
								return;
						} else
								isActive = true;
				} else {
						if (Main.GetSingle ().gameRunctrl.carCamera.transform.position.x - transform.position.x > GameRunCtrl.enableDistance)
								Destroy (gameObject);

						if (addForce) {
								if (transform.position.x - Main.GetSingle ().gameRunctrl.car.transform.position.x < addForceDistancd && addForce && rigidbody2D != null) {
										// Speed is reset only below half of the absolute addSpeed.
										// For example, with addSpeed -8 it is reset to -8 once the
										// speed drops under 4.
										if (rigidbody2D.velocity.magnitude < Mathf.Abs (addSpeed) / 2f) {
												rigidbody2D.velocity = new Vector2 (addSpeed, rigidbody2D.velocity.y);
										}
								}
						}	
				}


		    if (addForce    && rigidbody2D != null) {
					transform.Rotate (Vector3.forward * rigidbody2D.velocity.magnitude / radius);
		    }

				
				if (explodeStart) {
						// One entry is handled here and a second one below, so the chain spreads
						// over several physics steps. With an empty list the can is destroyed at
						// once.
						if (explodeId < explodeList.Count) {
								int i = explodeId;
								if (explodeList [i]) {
				
										if (explodeList [i].layer == LayerCtrl.boxLayerIndex) {
												BoxControl boxcrol = explodeList [i].GetComponent<BoxControl> ();
												if (boxcrol != null) {
														explodeDir = explodeList [i].transform.position - transform.position;
														// Force falls with distance, e.g. a box 8 units away
														// gets (18-8)*2 = 20; beyond 18 units it is 0.
														boxcrol.Explode (explodeDir, Mathf.Max (0f, (18f - explodeDir.magnitude) * 2f));
												} else {
														DangerCan dc = explodeList [i].GetComponent<DangerCan> ();
														if (dc != null) {
																dc.StartExpoled ();
														}
												}

										}
	
										if (explodeList [i].layer == LayerCtrl.zombieBodyLayerIndex) {
												ZombieControl zc = explodeList [i].GetComponent<ZombieControl> ();
												if (zc != null) {
														explodeDir = explodeList [i].transform.position - transform.position;
														// Zombies are only told which side of the can they
														// are on.
														if (explodeDir.x < 0)
																zc.Explode (-1);
														else
																zc.Explode (1);
												}
										}
				
								}
								explodeId++;
						} else {
								Destroy (gameObject);
						}


						// Second entry for this step, handled the same way as the first.
						if (explodeId < explodeList.Count) {
								int i = explodeId;
								if (explodeList [i]) {

										if (explodeList [i].layer == LayerCtrl.boxLayerIndex) {
												BoxControl boxcrol = explodeList [i].GetComponent<BoxControl> ();
												if (boxcrol != null) {
														explodeDir = explodeList [i].transform.position - transform.position;
														boxcrol.Explode (explodeDir, Mathf.Max (0f, (18f - explodeDir.magnitude) * 2f));
												} else {
														DangerCan dc = explodeList [i].GetComponent<DangerCan> ();
														if (dc != null) {
																dc.StartExpoled ();
														}
												}
										}
										if (explodeList [i].layer == LayerCtrl.zombieBodyLayerIndex) {
												ZombieControl zc = explodeList [i].GetComponent<ZombieControl> ();
												if (zc != null) {
														explodeDir = explodeList [i].transform.position - transform.position;
														if (explodeDir.x < 0)
																zc.Explode (-1);
														else {
																zc.Explode (1);
														}
												}
										}
								}
								explodeId++;
						} else {
								Destroy (gameObject);
						}
						

				}	

				
		}
		





		void OnCollisionEnter2D (Collision2D coll)
		{
				// Hits from layer 11 never set the can off; any other hit with a relative speed
				// above 10 does.
				if (coll.relativeVelocity.magnitude > 10 && coll.collider.gameObject.layer != 11)
						StartExpoled ();

				// Touching a box turns off the rolling push, and nothing here turns it back on.
				if (coll.collider.gameObject.layer == LayerCtrl.boxLayerIndex) {
						addForce = false;
				}

				

				
		}

		void OnTriggerEnter2D (Collider2D other)
		{
				// The explosion loops rely on the list staying fixed after the start, so adds and
				// removes stop then.
				if (!explodeStart && !explodeList.Contains (other.gameObject)) {
						explodeList.Add (other.gameObject);
				}
		
		}

		void OnTriggerExit2D (Collider2D other)
		{
				if (!explodeStart) {
						if (explodeList.Contains (other.gameObject))
								explodeList.Remove (other.gameObject);
				}
		}


		void OnGUI ()
		{
		}
}
