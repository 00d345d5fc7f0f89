using UnityEngine;

public class Tendon : MonoBehaviour
{
	// Public
	public Transform obj1;					// Beginning of the tendon
	public Transform obl2;					// End of the tendon

	public Vector3 anchor1;					// Custom anchor
	public Vector3 anchor2;

	public float changeValue;	
	
	// Privat
	private Transform tran;
	private Transform tparent;
	
	// Functions

	// Use this for initialization
	void Start () 
	{
		tran = transform;
		tparent = tran.parent;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Parenting to obj1 for a moment makes anchor1 a position in obj1's space. The original
		// parent is restored before aiming.
		tran.parent = obj1;
		tran.localPosition = anchor1;
		tran.parent = tparent;
		tran.LookAt(obl2.position);
		
		//To scale				
		transform.Rotate(0,-90, 0);
		// For example, a distance of 10 with changeValue 0.5 gives an x scale of 5. y and z stay
		// fixed at 4 and 1.
		tran.localScale = new Vector3(changeValue*Vector2.Distance(tran.position,obl2.position),4,1);
	}
}
