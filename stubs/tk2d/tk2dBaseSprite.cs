// Replacement for 2D Toolkit's tk2dBaseSprite: sprite choice, colour and scale. The object
// gets a Renderer and a MeshFilter whose mesh bounds are the sprite's size times its scale.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	[SerializeField] int _spriteId = 0;
	[SerializeField] string _spriteName;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = new Vector3(1, 1, 1);
	[System.NonSerialized] Mesh mesh;	// own mesh, not shared with clones

	protected virtual void Awake () {
		Build();
	}

	public Color color {
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; Build(); }
	}

	public int spriteId {
		get { return _spriteId; }
		set { SetSprite(value); }
	}

	public string spriteName { get { return _spriteName; } }

	// The recorded name and a 1x1 size.
	public tk2dSpriteDefinition CurrentSprite {
		get {
			tk2dSpriteDefinition def = new tk2dSpriteDefinition();
			def.name = _spriteName;
			return def;
		}
	}

	public bool SetSprite (int newSpriteId) {
		_spriteId = newSpriteId;
		_spriteName = null;
		Build();
		return true;
	}

	// The name is only recorded (spriteId becomes -1).
	public bool SetSprite (string newSpriteName) {
		_spriteName = newSpriteName;
		_spriteId = -1;
		Build();
		return true;
	}

	// The collection holds no sprites (see tk2dSpriteCollectionData): the name is only recorded.
	public bool SetSprite (tk2dSpriteCollectionData newCollection, string newSpriteName) {
		return SetSprite(newSpriteName);
	}

	// Size in units before scale: the sprite's own size, or dimensions for sliced and tiled sprites.
	protected virtual Vector2 Size {
		get { return CurrentSprite.size; }
	}

	protected void Build () {
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
		if (mesh == null || filter.sharedMesh != mesh) filter.sharedMesh = mesh = new Mesh();
		Vector2 size = Size;
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(Mathf.Abs(size.x * _scale.x), Mathf.Abs(size.y * _scale.y), 0));
	}
}
