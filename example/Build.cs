using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// What a scene file would hold, made by hand: objects with the names the scripts look up,
	/// their serialized fields filled, prefabs kept under an inactive holder so they never wake,
	/// and scene roots woken together once they are complete.
	/// </summary>
	public static class Build
	{
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static GameObject s_PrefabHolder;

		public static GameObject Go(string name, Transform parent = null, bool rect = false)
		{
			var go = new GameObject(name);
			if (rect) go.AddComponent<RectTransform>();
			if (parent == null)
			{
				go.SetActive(false);
				s_Roots.Add(go);
			}
			else Attach(go, parent);
			return go;
		}

		public static T Go<T>(string name, Transform parent = null, bool rect = false) where T : Component
		{
			return Go(name, parent, rect).AddComponent<T>();
		}

		static void Attach(GameObject go, Transform parent)
		{
			go.transform.SetParent(parent);
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}

		// An object kept under an inactive holder, to be cloned with Instantiate.
		public static GameObject Prefab(string name, bool rect = false)
		{
			if (s_PrefabHolder == null)
			{
				s_PrefabHolder = new GameObject("Prefabs");
				s_PrefabHolder.SetActive(false);
			}
			return Go(name, s_PrefabHolder.transform, rect);
		}

		// Wakes the scene's roots, as a scene load does once every object is read.
		public static void Wake()
		{
			var roots = s_Roots.ToArray();
			s_Roots.Clear();
			s_PrefabHolder = null;
			foreach (var r in roots) r.SetActive(true);
		}

		// The named field of the target's class or of a base class.
		static FieldInfo Field(object target, string field)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Static);
				if (f != null) return f;
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static void Set(object target, string field, object value)
		{
			Field(target, field).SetValue(target, value);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)Field(target, field).GetValue(target);
		}

		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		public static Sprite[] Sprites(string prefix, int count)
		{
			var list = new Sprite[count];
			for (int i = 0; i < count; i++) list[i] = Sprite(prefix + i);
			return list;
		}

		public static SkeletonAnimation Spine(GameObject go, SkeletonDataAsset data, string animation = null, bool loop = false)
		{
			go.AddComponent<MeshRenderer>();
			var sa = go.AddComponent<SkeletonAnimation>();
			sa.skeletonDataAsset = data;
			sa.AnimationName = animation;
			sa.loop = loop;
			// Already awake on a live object: rebuilt with its data, as a loaded one would be.
			if (go.activeInHierarchy) sa.Reset();
			return sa;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			var t = Go<Text>(name, parent, true);
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent, Sprite sprite = null)
		{
			var i = Go<Image>(name, parent, true);
			i.sprite = sprite;
			return i;
		}

		public static Transform Find(Transform root, string path)
		{
			foreach (var part in path.Split('/'))
			{
				root = root.FindChild(part);
				if (root == null) return null;
			}
			return root;
		}

		// A tap as the EventSystem sends it to the object's listener.
		public static void Click(GameObject go)
		{
			go.GetComponent<EventTriggerListener>().OnPointerClick(new PointerEventData());
		}

		// A finger dragged across the object over several frames: begin, moves, end.
		public static void Drag(GameObject go, ScrollRect scroll, float dy, int steps = 10)
		{
			var listener = go.GetComponent<EventTriggerListener>();
			var start = new Vector2(540, 960);
			listener.OnBeginDrag(new PointerEventData { position = start, pressPosition = start });
			for (int i = 1; i <= steps; i++)
			{
				scroll.OnDrag(new PointerEventData { position = start + new Vector2(0, dy * i / steps), pressPosition = start });
				Engine.RunFrames(1);
			}
			listener.OnEndDrag(new PointerEventData { position = start + new Vector2(0, dy), pressPosition = start });
		}
	}
}
