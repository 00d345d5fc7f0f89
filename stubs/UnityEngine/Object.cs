// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// Unity's null rule, components, messages, cloning and the scene's object list. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Instantiate(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, rotation); }
		static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Anything that is neither a GameObject nor a component comes back as the same
			// instance in this stub, while Unity makes a new copy of such an object, a material
			// for instance.
			if (src == null) return original;
			GameObject copy = Cloner.Clone(src);
			if (position.HasValue)
			{
				// Placed before its Awake, as Unity does.
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			Engine.Wake(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : (Object)copy;
		}
		/// <summary>Done at the end of the frame; on a component it removes that component.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Live()) { if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c != null) return c; } }
			return null;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep, isPrefab, activeSelfField = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Engine.buildingPrefab;
			Attach(new Transform());
			Engine.all.Add(this);
		}
		internal void Attach(Component c) { c.gameObjectField = this; components.Add(c); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (!was && activeInHierarchy) Engine.Wake(this, true);
			else if (was && !activeInHierarchy) Engine.Sleep(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Wake(this);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string typeName)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == typeName) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) l.Add((T)(object)c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> l = new List<T>();
			foreach (GameObject go in transform.Tree()) if (go.activeInHierarchy) l.AddRange(go.GetComponents<T>());
			return l.ToArray();
		}

		/// <summary>Calls the method on every component that has one, public or private.</summary>
		public void SendMessage(string methodName)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				// Inactive objects still get the message in this stub, while Unity sends no
				// message to an inactive object.
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				Engine.Call(c, m, null);
			}
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			// Only the whole name is compared, so a parent and child name joined by a slash finds
			// nothing here, while Unity's Find follows such a path down the hierarchy.
			foreach (GameObject go in Engine.Live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// There is no list of defined tags: a tag that is not defined gives an empty array in this
		/// stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.Live()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public Component GetComponent(string typeName) { return gameObjectField.GetComponent(typeName); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public Rigidbody2D rigidbody2D { get { return gameObjectField.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObjectField.collider2D; } }
		public Renderer renderer { get { return gameObjectField.renderer; } }
		public Rigidbody rigidbody { get { return gameObjectField.rigidbody; } }
		public Camera camera { get { return gameObjectField.camera; } }
		public AudioSource audio { get { return gameObjectField.audio; } }
		public ParticleSystem particleSystem { get { return gameObjectField.particleSystem; } }
		public Collider collider { get { return gameObjectField.collider; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy) Engine.CallLifecycle(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The object's active state is not checked: Unity logs an error and does not start a
			// coroutine on an inactive object, while this stub starts it.
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Runs on the frame loop after Update; WaitForSeconds counts scaled time.</summary>
	public class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		internal bool done;
		float waitUntil = -1;
		internal Coroutine(IEnumerator routine) { this.routine = routine; }
		internal void Advance()
		{
			if (done) return;
			if (waitUntil >= 0 && Time.time < waitUntil) return;
			waitUntil = -1;
			if (!routine.MoveNext()) { done = true; return; }
			// Only WaitForSeconds pauses the routine; any other yielded value, a nested Coroutine
			// included, resumes it on the next Advance, whereas Unity waits for a yielded
			// Coroutine to finish.
			if (routine.Current is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)routine.Current).seconds;
		}
	}

	/// <summary>Unity's Instantiate: clones a whole tree and the components' serialized fields;
	/// references into the tree point at the clone's own parts.</summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			bool prefabMode = Engine.buildingPrefab;
			Engine.buildingPrefab = false;
			GameObject copy = CloneTree(src, null, map, pairs);
			Engine.buildingPrefab = prefabMode;
			copy.name = src.name + "(Clone)";
			foreach (Component s in pairs) CopyFields(s, map[s], map);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.isPrefab = Engine.buildingPrefab;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(n);
				map[c] = n;
				pairs.Add(c);
			}
			go.transform.parentField = parent;
			if (parent != null) parent.children.Add(go.transform);
			foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Namespace == "UnityEngine";
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (t == typeof(Transform) && f.Name.Contains("parent")) continue;
					object v = f.GetValue(src);
					if (!engineType && v != null && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, Map(v, map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t) || typeof(IList).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Map(e, map));
				return l;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object c = Activator.CreateInstance(v.GetType());
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}
	}
}
