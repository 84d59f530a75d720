// Stand-in for Unity's rendering and animation components: they hold the values the game sets
// (sorting order, tint, text, camera size, the playing legacy clip); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] int m_SortingOrder;
		[NonSerialized] Material m_Material;
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		// The renderer's own copy of its material.
		public Material material { get { return m_Material ?? (m_Material = new Material()); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class TextMesh : Component
	{
		[SerializeField] string m_Text = "";
		[SerializeField] float m_CharacterSize = 1;
		[SerializeField] Color m_Color = Color.white;
		public string text { get { return m_Text; } set { m_Text = value; } }
		public float characterSize { get { return m_CharacterSize; } set { m_CharacterSize = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		[SerializeField] RenderMode m_RenderMode;
		[SerializeField] int m_SortingOrder;
		[SerializeField] Camera m_Camera;
		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1;
		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5;
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.Objects)
					if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public float normalizedTime { get; set; }
	}

	// The legacy clip player on the goal icons: it remembers which clip plays and how.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public string playing { get; private set; }
		public WrapMode wrapMode { get; set; }
		public void Stop() { playing = null; }
		/// <summary>
		/// Any name is accepted and true is always returned; Unity returns false when the component
		/// has no clip by that name.
		/// </summary>
		public bool Play(string animation) { playing = animation; this[animation].normalizedTime = 0; return true; }
		public AnimationState this[string name]
		{
			// A state is created for any name; Unity's indexer returns null for a clip the
			// component does not have.
			get { return m_States.TryGetValue(name, out var s) ? s : m_States[name] = new AnimationState(); }
		}
	}

	// A curve of (time, value) keys joined by straight lines.
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] List<Vector2> m_Keys = new List<Vector2>();
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			var c = new AnimationCurve();
			c.m_Keys.Add(new Vector2(timeStart, valueStart));
			c.m_Keys.Add(new Vector2(timeEnd, valueEnd));
			return c;
		}
		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0;
			if (time <= m_Keys[0].x) return m_Keys[0].y;
			for (int i = 1; i < m_Keys.Count; i++)
				if (time <= m_Keys[i].x)
				{
					Vector2 a = m_Keys[i - 1], b = m_Keys[i];
					return a.y + (b.y - a.y) * (time - a.x) / (b.x - a.x);
				}
			return m_Keys[m_Keys.Count - 1].y;
		}
	}
}
