using UnityEngine;

public class Gtext : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shows the raw accelerometer vector every frame.
		GetComponent<GUIText>().text=string.Empty+Input.acceleration;
	}    
}
