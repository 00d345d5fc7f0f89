using UnityEngine;

public class SetLayer : MonoBehaviour {
public string layer="bg";
	// Use this for initialization
	void Start () {
		// Applied once in Start. Changing layer later does not reach the renderer.
		this.renderer.sortingLayerName = layer;
	}
}
