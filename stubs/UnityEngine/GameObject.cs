// Stand-in for UnityEngine.GameObject and Component: a named object holding components, active
// or not, found by name, and receiving messages sent by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;

		public GameObject(string name) : this(name, true) { }

		// A GameObject whose first component is one of the given types (a RectTransform for UI).
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
			Engine.Wake(this);
		}

		internal GameObject(string name, bool wake)
		{
			this.name = name;
			Engine.Register(this);
			if (wake) AddRaw(typeof(Transform));
		}

		public Transform transform
		{
			get
			{
				if (m_Components.Count == 0) AddRaw(typeof(Transform));
				return (Transform)m_Components[0];
			}
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			if (value) Engine.Wake(this);
			else Engine.StopInactiveCoroutines();
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components)
				if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			bool isTransform = typeof(Transform).IsAssignableFrom(type);
			if (isTransform && m_Components.Count > 0)
			{
				if (m_Components[0].GetType() == type) return m_Components[0];
				m_Components.RemoveAt(0);
			}
			if (!isTransform && m_Components.Count == 0) AddRaw(typeof(Transform));
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (isTransform) m_Components.Insert(0, c); else m_Components.Add(c);
			return c;
		}

		/// <summary>
		/// The name is compared whole, so a path such as "a/b" matches only an object of that exact
		/// name, whereas Unity's GameObject.Find treats "/" as a step down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects)
				if (go.name == name && !go.m_Destroyed && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName)
		{
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed) Engine.Call(b, methodName);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		// Inactive objects are passed over unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T found = includeInactive || gameObject.activeInHierarchy ? GetComponent<T>() : default(T);
			if (found != null) return found;
			foreach (var child in transform.m_Children)
			{
				found = child.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list)
		{
			foreach (var c in t.gameObject.m_Components) if (c is T x) list.Add(x);
			foreach (var child in t.m_Children) if (child.gameObject.activeInHierarchy) Collect(child, list);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>
		/// Setting this only stores the flag; in Unity, toggling enabled on a MonoBehaviour of an
		/// active object also runs its OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
}
