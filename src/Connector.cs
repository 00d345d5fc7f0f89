using UnityEngine;

public class Connector : MonoBehaviour {
	public HingeJoint2D zombiehinge;
	public HingeJoint2D carhinge;

	float breakTime=0;
	// Use this for initialization
	void Start () {
		// Each connector lives a random 6 to 15 seconds before it is destroyed.
		breakTime = UnityEngine.Random.Range(6f, 15f);
	}
	
	// Update is called once per frame
	void Update () {
		breakTime -= Time.deltaTime;
		if(breakTime<0f)
		{
			// Destroying the connector removes both hinges, so the body drops off the car.
			Destroy(gameObject);
		}
	}
}
