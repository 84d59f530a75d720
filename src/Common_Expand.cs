using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers: delayed calls, time locks, animation lengths and small UI and maths operations.
/// </summary>
public static class Common_Expand
{
	static Dictionary<string, float> _timeLocks = new Dictionary<string, float>();

	/// <summary>
	/// Runs the action once after delay seconds, on a coroutine of host.
	/// </summary>
	public static void delayCall(MonoBehaviour host, Action action, float delay)
	{
		host.StartCoroutine(coDelayCall(action, delay));
	}

	static IEnumerator coDelayCall(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	/// <summary>
	/// True while the key was let through less than seconds ago; otherwise lets it through now.
	/// </summary>
	public static bool isTimeLock(string key, float seconds)
	{
		float now = Time.realtimeSinceStartup;
		float last;
		if (_timeLocks.TryGetValue(key, out last) && now - last < seconds)
		{
			return true;
		}
		_timeLocks[key] = now;
		return false;
	}

	/// <summary>
	/// Length in seconds of the named animation in the skeleton data behind the state.
	/// </summary>
	public static float getDuration(Spine.AnimationState state, string animationName)
	{
		return state.Data.SkeletonData.FindAnimation(animationName).Duration;
	}

	public static void setAlpha(Graphic graphic, float alpha)
	{
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}

	public static void setLabel(GameObject root, string childName, string text)
	{
		root.transform.FindChild(childName).GetComponent<Text>().text = text;
	}

	public static void logConsole(object message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Copies r, g and b of source into target; target keeps its own alpha.
	/// </summary>
	public static void parseWithoutA(Color source, ref Color target)
	{
		target.r = source.r;
		target.g = source.g;
		target.b = source.b;
	}

	/// <summary>
	/// The vector turned by angle degrees about the z axis.
	/// </summary>
	public static Vector3 rotateZ(Vector3 v, float angle)
	{
		return Quaternion.Euler(0, 0, angle) * v;
	}

	public static void gc()
	{
		GC.Collect();
	}

	public static EventTriggerListener onGui(this GameObject go)
	{
		return EventTriggerListener.Get(go);
	}
}
