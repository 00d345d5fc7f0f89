// Scene-building helpers of the example host: blank objects that carry the game's scripts, as a
// loaded Unity scene would hand them over, with blank placeholders for art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Kit
	{
		/// <summary>A blank object under parent at a local position.</summary>
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A new object carrying T, its unset engine and plug-in fields filled.</summary>
		public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
		{
			return Fill(Obj(name, parent, x, y).AddComponent<T>());
		}

		/// <summary>Fills the component's unset public fields of engine or plug-in types (GameObject,
		/// Transform, buttons, texts, sprites, sounds...) with blank child objects named after the
		/// fields. Fields of the game's own types are left to the scene builder.</summary>
		public static T Fill<T>(T c) where T : Component
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object set = f.GetValue(c);
				if (set != null && !(set is UnityEngine.Object && !(UnityEngine.Object)set)) continue;
				object v = Blank(f.FieldType, f.Name, c.transform);
				if (v != null) f.SetValue(c, v);
			}
			return c;
		}

		static object Blank(Type t, string name, Transform parent)
		{
			if (t == typeof(GameObject)) return Obj(name, parent);
			if (t == typeof(Transform)) return Obj(name, parent).transform;
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (!typeof(Component).IsAssignableFrom(t) || t.Assembly != typeof(GameObject).Assembly) return null;
			if (t == typeof(Renderer)) t = typeof(MeshRenderer);
			if (t == typeof(Collider2D)) t = typeof(BoxCollider2D);
			if (t.IsAbstract) return null;
			Component c = Obj(name, parent).AddComponent(t);
			if (c is AudioSource) ((AudioSource)c).clip = new AudioClip(name, 1);
			return c;
		}

		/// <summary>A tk2d button; target and message wire a scene's inspector call.</summary>
		public static tk2dButton Button(string name, Transform parent, float x = 0, float y = 0, GameObject target = null, string message = "")
		{
			tk2dButton b = Obj(name, parent, x, y).AddComponent<tk2dButton>();
			b.targetObject = target;
			b.messageName = message;
			return b;
		}

		public static EasyFontTextMesh Text(string name, Transform parent, string text = "")
		{
			EasyFontTextMesh t = Obj(name, parent).AddComponent<EasyFontTextMesh>();
			t.Text = text;
			return t;
		}

		/// <summary>The scene's camera, tagged MainCamera.</summary>
		public static Camera MainCamera(float x = 0, float y = 0, float z = -10)
		{
			GameObject go = Obj("Main Camera", null, x, y, z);
			go.tag = "MainCamera";
			return go.AddComponent<Camera>();
		}

		public static T[] Many<T>(string name, Transform parent, int count) where T : Component
		{
			T[] all = new T[count];
			for (int i = 0; i < count; i++) all[i] = Obj(name + (i + 1), parent, i).AddComponent<T>();
			return all;
		}
	}
}
