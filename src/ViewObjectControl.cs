/*
 * Destroys children of this object once the player's car has moved more than destroyDistance past
 * them on x. It stops working in the win state. The car is fetched from Main on the first frame
 * that it exists.
 */
using UnityEngine;

public class ViewObjectControl : MonoBehaviour 
{
	public GameObject target;
	public GameObject disactiveGameObjectParent;
	
	public static float enableDistance = 400f;
	public static float destroyDistance = 100f;
	
	private bool targetNull = false;
	
	// Use this for initialization
	void Start () {
		// Creates an empty sibling object named after this one plus "ActiveChild".
		disactiveGameObjectParent = new GameObject(gameObject.name+"ActiveChild");
		disactiveGameObjectParent.transform.parent = transform.parent;
		targetNull = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
	 	if(Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.win)
		{
			return;
		}
		if(targetNull)
		{
			target = Main.GetSingle().gameRunctrl.car.gameObject;
			if(target==null)
			{
				targetNull = true;
				return;
			}
			else
			{
				targetNull = false;
			}
		}
		for(int i=this.transform.childCount-1;i>=0;i--)
		{
			// For a car at x 500, a child at 350 (150 behind) is destroyed, and one at 450 (50
			// behind) is kept.
			if(target.transform.position.x - this.transform.GetChild(i).position.x >destroyDistance)
			{
				Destroy(this.transform.GetChild(i).gameObject);
			}
		}
	}
}
