/*
 * Routes Unity EventSystem pointer, drag and selection callbacks to assignable delegates. Get
 * returns the component on a GameObject, adding one if absent. Each overridden EventTrigger method
 * calls its delegate only when one is assigned, passing the GameObject, plus the event data for
 * the two-argument delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
	public delegate void VoidDelegate (GameObject go);
	public delegate void VoidDelegate2 (GameObject go,PointerEventData eventData);
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
	public VoidDelegate onUp;
	public VoidDelegate onSelect;
	public VoidDelegate onUpdateSelect;
	public VoidDelegate2 onClick2;
	public VoidDelegate2 dragStart;
	public VoidDelegate2 dragEnd;

	/// <summary>
	/// Reuses an existing listener, so repeated calls on one GameObject share the same delegates.
	/// </summary>
	static public EventTriggerListener Get (GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) listener = go.AddComponent<EventTriggerListener>();
		return listener;
	}

	public override void OnPointerClick (PointerEventData eventData)
	{
		// onClick takes precedence: when both are set, only onClick runs and onClick2 never
		// receives the click.
		if (onClick != null) onClick(gameObject);
		else if (onClick2 != null) onClick2(gameObject,eventData);
	}

	public override void OnPointerDown (PointerEventData eventData)
	{
		if (onDown != null) onDown(gameObject);
	}

	public override void OnPointerEnter (PointerEventData eventData)
	{
		if (onEnter != null) onEnter(gameObject);
	}

	public override void OnPointerExit (PointerEventData eventData)
	{
		if (onExit != null) onExit(gameObject);
	}

	public override void OnPointerUp (PointerEventData eventData)
	{
		if (onUp != null) onUp(gameObject);
	}



	public override void OnBeginDrag (PointerEventData eventData)
	{
		if (dragStart != null) dragStart(gameObject,eventData);
	}

	public override void OnEndDrag (PointerEventData eventData)
	{
		if (dragEnd != null) dragEnd(gameObject,eventData);
	}

	public override void OnSelect (BaseEventData eventData)
	{
		if (onSelect != null) onSelect(gameObject);
	}

	public override void OnUpdateSelected (BaseEventData eventData)
	{
		if (onUpdateSelect != null) onUpdateSelect(gameObject);
	}
}
