// Stand-in for Unity's rendering, sound, camera, particle and animation components: plain holders
// of their values with no drawing and no sound device.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Materials, renderers and sounds only keep the values set on them. Renderer.bounds is worked
	/// out from the MeshFilter's mesh and the Transform, and AudioSource.isPlaying from Time.time.
	/// </summary>
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float v; floats.TryGetValue(property, out v); return v; }
		/// <summary>
		/// The property name is ignored and the main offset is always set, unlike Unity, which
		/// offsets the named texture.
		/// </summary>
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Mesh : Object { public Bounds bounds; }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material[] sharedMaterials = { new Material() };
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; } }
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds b = f != null ? f.mesh.bounds : new Bounds();
				Vector3 s = transform.lossyScale;
				// The size is only scaled, with no rotation applied to the box. Unity's world
				// bounds enclose the rotated mesh.
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Sprite : Object { public Bounds bounds; public Rect rect = new Rect(0, 0, 100, 100); }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	public class Camera : Behaviour
	{
		public float aspect = 1.5f;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = go.camera; if (c != null) return c; }
				return null;
			}
		}
		/// <summary>Screen pixels map to world units one to one, offset by the camera's position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(transform.position.x + p.x, transform.position.y + p.y, transform.position.z + p.z); }
	}

	public class Projector : Behaviour { public float aspectRatio = 1; }
	public class GUIText : Behaviour { public string text = ""; }

	public class AudioClip : Object
	{
		public float length = 1;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays for the clip's length (on the scaled clock), or until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, time;
		public bool loop;
		[System.NonSerialized] float endTime = -1;
		[System.NonSerialized] public int playCount;
		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime); } }
		public void Play() { playCount++; endTime = Time.time + (clip != null ? clip.length : 0); }
		public void Stop() { endTime = -1; }
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		public float time, startSize = 1, startLifetime = 5;
		[System.NonSerialized] public int emitted;
		[System.NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, useWorldSpace = true;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		[System.NonSerialized] public string currentState;
		public void Play(string stateName) { currentState = stateName; }
		public void SetTrigger(string name) { }
	}
}
