using UnityEngine;

/// <summary>
/// Only holds a terrain reference. Start is empty and nothing here reads it.
/// </summary>
public class TerrainTest : MonoBehaviour 
{
	public GameObject terrain;
	// Use this for initialization
	void Start () 
	{
	}
}
