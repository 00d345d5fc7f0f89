/*
 * Scrolls the material's main texture sideways by speed units per second; every renderer using
 * that material scrolls with it.
 */
using UnityEngine;

public class Saw : MonoBehaviour {
	
	public Material im;
	public Vector2 offset=new Vector2(0,0);
	public float speed=1;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
			offset.x+=speed*Time.deltaTime;
			im.SetTextureOffset("_MainTex",offset);
	}
}
