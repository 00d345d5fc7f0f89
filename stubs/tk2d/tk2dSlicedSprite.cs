// Replacement for 2D Toolkit's tk2dSlicedSprite: a sprite stretched to dimensions (units).
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite {
	[SerializeField] Vector2 _dimensions = new Vector2(1, 1);

	public Vector2 dimensions {
		get { return _dimensions; }
		set { _dimensions = value; Build(); }
	}

	protected override Vector2 Size {
		get { return _dimensions; }
	}
}
