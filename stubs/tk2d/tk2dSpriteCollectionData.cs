// Replacement for 2D Toolkit's tk2dSpriteCollectionData and tk2dSpriteDefinition:
// a collection is a list of sprite names (id = index) with optional sizes in units.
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
	public string[] spriteNames = new string[0];
	// Optional, by id; a missing or zero entry means 1x1 units.
	public Vector2[] spriteSizes = new Vector2[0];

	public int Count { get { return spriteNames == null ? 0 : spriteNames.Length; } }

	public bool IsValidSpriteId (int id) {
		return id >= 0 && id < Count;
	}

	// -1 when the name is not in the collection.
	public int GetSpriteIdByName (string spriteName) {
		return spriteNames == null ? -1 : System.Array.IndexOf(spriteNames, spriteName);
	}

	public tk2dSpriteDefinition GetDefinition (int id) {
		tk2dSpriteDefinition def = new tk2dSpriteDefinition();
		if (IsValidSpriteId(id)) def.name = spriteNames[id];
		if (spriteSizes != null && id >= 0 && id < spriteSizes.Length && spriteSizes[id].x != 0 && spriteSizes[id].y != 0)
			def.size = spriteSizes[id];
		return def;
	}
}
