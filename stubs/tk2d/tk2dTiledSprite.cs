// Replacement for 2D Toolkit's tk2dTiledSprite: a sprite repeated over dimensions (units).
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite {
	[SerializeField] Vector2 _dimensions = new Vector2(1, 1);

	public Vector2 dimensions {
		get { return _dimensions; }
		set { _dimensions = value; Build(); }
	}

	protected override Vector2 Size {
		get { return _dimensions; }
	}
}
