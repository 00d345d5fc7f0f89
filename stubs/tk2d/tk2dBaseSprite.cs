// Replacement for 2D Toolkit's tk2dBaseSprite: sprite choice, colour and scale. The object
// gets a Renderer and a MeshFilter whose mesh bounds are the sprite's size times its scale.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId = 0;
	[SerializeField] string _spriteName;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = new Vector3(1, 1, 1);
	[System.NonSerialized] Mesh mesh;	// own mesh, not shared with clones

	protected virtual void Awake () {
		Build();
	}

	public tk2dSpriteCollectionData Collection {
		get { return collection; }
		set { collection = value; if (collection != null) _spriteName = collection.GetDefinition(_spriteId).name; Build(); }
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

	// Without a collection: the recorded name and a 1x1 size.
	public tk2dSpriteDefinition CurrentSprite {
		get {
			if (collection != null) return collection.GetDefinition(_spriteId);
			tk2dSpriteDefinition def = new tk2dSpriteDefinition();
			def.name = _spriteName;
			return def;
		}
	}

	public bool SetSprite (int newSpriteId) {
		_spriteId = newSpriteId;
		_spriteName = collection != null ? collection.GetDefinition(newSpriteId).name : null;
		Build();
		return collection == null || collection.IsValidSpriteId(newSpriteId);
	}

	// With a collection an unknown name changes nothing and returns false; without one the
	// name is only recorded (spriteId becomes -1).
	public bool SetSprite (string newSpriteName) {
		if (collection == null) {
			_spriteName = newSpriteName;
			_spriteId = -1;
			Build();
			return true;
		}
		int id = collection.GetSpriteIdByName(newSpriteName);
		if (id < 0) return false;
		return SetSprite(id);
	}

	public bool SetSprite (tk2dSpriteCollectionData newCollection, string newSpriteName) {
		collection = newCollection;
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
