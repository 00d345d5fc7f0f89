using UnityEngine;

/// <summary>
/// Has no behaviour. Both Unity callbacks are empty, so attaching it changes nothing.
/// </summary>
public class SceneFpsTestControl : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
