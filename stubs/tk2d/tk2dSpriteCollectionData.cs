// Replacement for 2D Toolkit's tk2dSpriteCollectionData and tk2dSpriteDefinition: a collection
// holds no sprites here, so a sprite is only its recorded name or id with a 1x1 size in units.
using UnityEngine;

public class tk2dSpriteDefinition {
	public string name;
	public Vector2 size = new Vector2(1, 1);

	// Bounds of the whole sprite in its own units, centred on the origin.
	public Bounds GetUntrimmedBounds () {
		return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0));
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour {
}
