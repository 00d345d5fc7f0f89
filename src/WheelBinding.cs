/*
 * Keeps each wheel parented to wheelPoint with local x and y set to zero, so the wheels follow the
 * point. This is done at Start and again every frame.
 */
using UnityEngine;

public class WheelBinding : MonoBehaviour 
{
	public GameObject wheelPoint;
	public GameObject[] wheels;
	public Vector3 wheelRotation;
	public Vector3 wheelPosition = Vector3.zero;
	// Use this for initialization
	void Start () 
	{
		wheelPosition = Vector3.zero;
		for(int i=0;i<wheels.Length;i++)
		{
			// The parent is set before the position is read, so the kept z is the wheel's local z
			// in wheelPoint's space.
			wheels[i].transform.parent = wheelPoint.transform;
			wheelPosition = Vector3.zero;
			wheelPosition.z = wheels[i].transform.localPosition.z;
			wheels[i].transform.localPosition = wheelPosition;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		wheelPosition = Vector3.zero;
		for(int i=0;i<wheels.Length;i++)
		{
			wheels[i].transform.parent = wheelPoint.transform;
			wheelPosition = Vector3.zero;
			wheelPosition.z = wheels[i].transform.localPosition.z;
			wheels[i].transform.localPosition = wheelPosition;
		}
	}
}
