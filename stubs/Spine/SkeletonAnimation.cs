// Stand-in for spine-unity 2.x (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation, global
// namespace). The skeleton data is placeholder art: it lists animation names with a duration and
// their event keys; an animation it does not list lasts 1 s and has no events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity { public static class Namespace { } }

public class SkeletonDataAsset : UnityEngine.Object
{
	readonly Spine.SkeletonData m_Data = new Spine.SkeletonData();

	// Declares an animation: its length and the events it fires as (name, time) pairs.
	public SkeletonDataAsset Add(string animation, float duration, params (string name, float time)[] events)
	{
		m_Data.m_Animations[animation] = new Spine.Animation(animation, duration, events);
		return this;
	}

	public Spine.SkeletonData GetSkeletonData() { return m_Data; }
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName = "default";
	[NonSerialized] public Spine.Skeleton skeleton;

	// Rebuilds the skeleton with initialSkinName.
	public virtual void Reset()
	{
		if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset();
		skeleton = new Spine.Skeleton(skeletonDataAsset.GetSkeletonData());
		skeleton.SetSkin(initialSkinName);
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	// Played from the start, as spine-unity's AnimationName and loop.
	public string AnimationName;
	public bool loop;
	public float timeScale = 1;
	[NonSerialized] Spine.AnimationState m_State;

	public Spine.AnimationState state
	{
		get { if (m_State == null) Reset(); return m_State; }
	}

	// Makes a new AnimationState: handlers added to the old one are dropped.
	public override void Reset()
	{
		base.Reset();
		m_State = new Spine.AnimationState(new Spine.AnimationStateData(skeleton.Data));
		if (!string.IsNullOrEmpty(AnimationName)) m_State.SetAnimation(0, AnimationName, loop);
	}

	void Awake() { if (m_State == null) Reset(); }

	void Update() { state.Update(Time.deltaTime * timeScale); }
}
