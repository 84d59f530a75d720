// Stand-in for the Unity engine's player loop (not Unity's API): it keeps the one world of
// objects, calls the MonoBehaviour messages by name as Unity does, and runs frames of a fixed
// deltaTime on request. Reset() starts a fresh world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static readonly List<Object> s_ToDestroy = new List<Object>();
		static int s_PendingScene = -1;

		// The frame length RunFrames uses.
		public static float DeltaTime = 1f / 30f;
		// Builds the objects of a scene; Application.LoadLevel hands it the scene number.
		public static Action<int> SceneLoader;
		// Exceptions thrown by the game's messages, coroutines and callbacks (Unity logs and goes on).
		public static readonly List<Exception> Errors = new List<Exception>();

		public static event Action<float> FrameTick;
		public static event Action Resetting;

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / DeltaTime - 1e-4));
		}

		// The app goes to the background or comes back: OnApplicationPause to every awake behaviour.
		public static void ApplicationPause(bool paused)
		{
			foreach (var go in Objects.ToArray())
				foreach (var c in go.m_Components.ToArray())
					if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Call(b, "OnApplicationPause", paused);
		}

		public static void LoadScene(int index)
		{
			Application.loadedLevel = index;
			SceneLoader?.Invoke(index);
		}

		public static void Reset()
		{
			foreach (var go in Objects.ToArray()) MarkDestroyed(go);
			Objects.Clear();
			s_Routines.Clear();
			s_ToDestroy.Clear();
			s_PendingScene = -1;
			SceneLoader = null;
			Errors.Clear();
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Screen.SetResolution(1080, 1920, true);
			Application.loadedLevel = 0;
			Random.InitState(1);
			Resetting?.Invoke();
		}

		static void Frame()
		{
			Time.Advance(DeltaTime);
			var list = new List<MonoBehaviour>();
			foreach (var go in Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (var c in go.m_Components)
						if (c is MonoBehaviour b && b.m_Awoken) list.Add(b);
			foreach (var b in list)
				if (!b.m_Started && Live(b)) { b.m_Started = true; Call(b, "Start"); }
			foreach (var b in list)
				if (b.m_Started && Live(b)) Call(b, "Update");
			foreach (var r in s_Routines.ToArray())
				if (!r.m_Done && r.m_LastFrame < Time.frameCount && Time.time >= r.m_WakeTime - 1e-4f)
				{
					// A disabled behaviour ends its coroutines here too; Unity keeps running a
					// disabled behaviour's coroutines and stops them only when its object becomes
					// inactive or is destroyed.
					if (Live(r.m_Owner)) r.Step(); else r.m_Done = true;
				}
			s_Routines.RemoveAll(r => r.m_Done);
			FrameTick?.Invoke(DeltaTime);
			DestroyPending();
			if (s_PendingScene >= 0)
			{
				int scene = s_PendingScene;
				s_PendingScene = -1;
				foreach (var go in Objects.ToArray())
					if (go.transform.parent == null && !go.m_KeepOnLoad) s_ToDestroy.Add(go);
				DestroyPending();
				LoadScene(scene);
			}
		}

		static bool Live(MonoBehaviour b) { return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Register(GameObject go) { Objects.Add(go); }

		// Awake for every behaviour under an object that has just become active.
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) Awake(c);
			foreach (var child in go.transform.m_Children.ToArray())
				if (child.gameObject.activeSelf) Wake(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			var b = (MonoBehaviour)c;
			if (b.m_Awoken) return;
			b.m_Awoken = true;
			Call(b, "Awake");
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			for (Type t = b.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Array.ConvertAll(args, a => a == null ? typeof(object) : a.GetType()), null);
				if (m == null) continue;
				try { return m.Invoke(b, args); }
				catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("[engine] " + e.GetType().Name + ": " + e.Message);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			// An inactive owner gets null with nothing logged; Unity also logs an error that the
			// coroutine could not be started.
			if (routine == null || !owner.gameObject.activeInHierarchy) return null;
			var r = new Coroutine { m_Owner = owner, m_Name = name };
			r.m_Stack.Push(routine);
			r.Step();
			if (!r.m_Done) s_Routines.Add(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (var r in s_Routines)
				if (r.m_Owner == owner && r.m_Name == name) r.m_Done = true;
		}

		// Coroutines stop when their object is no longer active in the hierarchy.
		internal static void StopInactiveCoroutines()
		{
			foreach (var r in s_Routines)
				if (!r.m_Owner.gameObject.activeInHierarchy) r.m_Done = true;
		}

		internal static void QueueDestroy(Object o)
		{
			if (!s_ToDestroy.Contains(o)) s_ToDestroy.Add(o);
		}

		internal static void RequestScene(int index) { s_PendingScene = index; }

		static void DestroyPending()
		{
			while (s_ToDestroy.Count > 0)
			{
				Object o = s_ToDestroy[0];
				s_ToDestroy.RemoveAt(0);
				if (o.m_Destroyed) continue;
				if (o is GameObject go)
				{
					CallOnDestroy(go);
					go.transform.SetParentRaw(null);
					MarkDestroyed(go);
				}
				else if (o is Component c)
				{
					if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
					c.m_Destroyed = true;
					c.gameObject.m_Components.Remove(c);
				}
				else o.m_Destroyed = true;
			}
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Call(b, "OnDestroy");
			foreach (var child in go.transform.m_Children.ToArray()) CallOnDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			Objects.Remove(go);
			foreach (var c in go.m_Components) c.m_Destroyed = true;
			foreach (var child in go.transform.m_Children.ToArray()) MarkDestroyed(child.gameObject);
		}
	}
}
