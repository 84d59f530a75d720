// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: graphics hold their colour, text,
// sprite and fill; the ScrollRect moves its content on y by the pointer's travel while vertical;
// EventTrigger's handlers are public virtuals the host calls as the EventSystem would.
using System;

namespace UnityEngine.Sprites { public static class Namespace { } }

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
		/// <summary>
		/// Image does not override this here, so it leaves an Image's size unchanged, whereas
		/// Unity's Image sets its RectTransform to the sprite's size.
		/// </summary>
		public virtual void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Max(0, Math.Min(1, value)); } }
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		[SerializeField] bool m_Vertical = true;
		[NonSerialized] Vector2 m_PointerStart, m_ContentStart;
		[NonSerialized] bool m_Dragging;
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		public virtual void OnBeginDrag(EventSystems.PointerEventData eventData)
		{
			m_Dragging = true;
			m_PointerStart = eventData.position;
			m_ContentStart = content.anchoredPosition;
		}

		/// <summary>
		/// Content follows the raw pointer travel with no bounds, elasticity or inertia, unlike
		/// Unity's default ScrollRect.
		/// </summary>
		public virtual void OnDrag(EventSystems.PointerEventData eventData)
		{
			if (!m_Dragging || !m_Vertical) return;
			content.anchoredPosition = new Vector2(m_ContentStart.x, m_ContentStart.y + eventData.position.y - m_PointerStart.y);
		}

		public virtual void OnEndDrag(EventSystems.PointerEventData eventData) { m_Dragging = false; }
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		[SerializeField] RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get { return m_Padding; } }
	}

	// Layout is not computed here, so there is nothing to mark.
	public static class LayoutRebuilder
	{
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public class EventTrigger : MonoBehaviour
	{
		/// <summary>
		/// These bodies are empty, so only subclass overrides react; Unity's EventTrigger runs the
		/// entries in its triggers list.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnUpdateSelected(BaseEventData eventData) { }
	}
}
