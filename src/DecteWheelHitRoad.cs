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
				// Ground counts as hit within the wheel radius plus a small 0.25 offset below the
				// centre. The road is 2D, on layer 11.
				if (Physics2D.Raycast (transform.position, -Vector2.up, radius + yOffset, 1 << 11).collider != null) {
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
