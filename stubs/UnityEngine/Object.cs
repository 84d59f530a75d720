// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Instantiate,
// Destroy (at the end of the frame) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		[SerializeField] string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal bool m_KeepOnLoad;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject or a Component can be cloned here, since any other Object, such as
			// a Material, ends in a null reference, whereas Unity's Instantiate copies any Object.
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			foreach (var c in src.m_Components)
				map[c] = go.AddRaw(c.GetType());
			foreach (var child in src.transform.m_Children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
					if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(from);
					if (v is IDictionary) continue;
					f.SetValue(to, Remap(v, map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return o != null && map.TryGetValue(o, out var n) ? n : v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(Remap(e, map));
				return nl;
			}
			return v;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public class Sprite : Object { }
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out var c) ? c : Color.white; }
	}
}
