using UnityEngine;

public class DecteWheelHitRoad : MonoBehaviour
{
		public GameObject rocksPrefab;
		public ParticleSystem[] rocksParticleSystems;
		public float speedScale = 200f;
		bool hitGround;
		float yOffset = 0.25f;
		public Vector3 colorPosition=new Vector3(1000,-400,0);
		public float hitLength = 200f;
		public float minSpeed = 200f;
		public float radius = 0.8f;

		public bool InGround{
			get{ return hitGround;}
		}


		// Use this for initialization
		void Start ()
		{
		}

		void Update ()
		{
				RaycastHit hit;
				// Ground counts as hit within the wheel radius plus a small 0.25 offset below the
				// centre.
				if (Physics.Raycast (transform.position, -Vector3.up, out hit, radius + yOffset)) {
						hitGround = true;
				} else {
						hitGround = false;
				}
		}



		void OnCollisionEnter2D (Collision2D coll)
		{
				

				// Plays only for hard downward landings, faster than 30 units per second.
				if (coll.relativeVelocity.y < -30)
						Main.GetSingle ().PlaySoundEffect ("hitroad");
		}
}
