// Stand-in for spine-csharp 2.x: AnimationState with tracks, queued entries and the End/Complete/
// Event callbacks in 2.x order (End fires while GetCurrent still returns the ending
// entry), TrackEntry, Event, Skeleton and the placeholder SkeletonData.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }
		internal readonly (string name, float time)[] m_Events;
		public Animation(string name, float duration, (string name, float time)[] events)
		{
			Name = name; Duration = duration; m_Events = events ?? new (string, float)[0];
		}
	}

	public class SkeletonData
	{
		internal readonly Dictionary<string, Animation> m_Animations = new Dictionary<string, Animation>();
		public Animation FindAnimation(string name)
		{
			// An unknown name gets a 1 s animation with no events here; spine-csharp returns null
			// instead, and SetAnimation then throws.
			return m_Animations.TryGetValue(name, out var a) ? a : new Animation(name, 1, null);
		}
	}

	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; private set; }
		public AnimationStateData(SkeletonData data) { SkeletonData = data; }
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public string Skin { get; private set; }
		public Skeleton(SkeletonData data) { Data = data; }
		/// <summary>
		/// Any name is stored without a check; spine-csharp's SetSkin throws an ArgumentException
		/// when the skeleton data has no skin by that name.
		/// </summary>
		public void SetSkin(string skinName) { Skin = skinName; }
		/// <summary>
		/// Empty here; in spine-csharp this resets every slot's color and attachment to the setup
		/// pose.
		/// </summary>
		public void SetSlotsToSetupPose() { }
	}

	public class Event
	{
		readonly string m_Name;
		public Event(string name) { m_Name = name; }
		public override string ToString() { return m_Name; }
	}

	public class TrackEntry
	{
		internal Animation m_Animation;
		internal TrackEntry m_Next;
		internal float m_Time, m_Delay;
		public bool loop;
		public event AnimationState.CompleteDelegate Complete;
		public event AnimationState.EventDelegate Event;
		public override string ToString() { return m_Animation.Name; }

		internal void OnComplete(AnimationState s, int i, int n) { Complete?.Invoke(s, i, n); }
		internal void OnEvent(AnimationState s, int i, Event e) { Event?.Invoke(s, i, e); }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
		public AnimationStateData Data { get; private set; }
		public float TimeScale { get; set; } = 1;

		public AnimationState(AnimationStateData data) { Data = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues after the last entry of the track; a delay of 0 or less starts it when that entry ends.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = NewEntry(animationName, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) { SetCurrent(trackIndex, entry); return entry; }
			while (last.m_Next != null) last = last.m_Next;
			last.m_Next = entry;
			if (delay <= 0) delay += last.m_Animation.Duration;
			entry.m_Delay = delay;
			return entry;
		}

		TrackEntry NewEntry(string name, bool loop)
		{
			return new TrackEntry { m_Animation = Data.SkeletonData.FindAnimation(name), loop = loop };
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (m_Tracks.Count <= index) m_Tracks.Add(null);
			TrackEntry current = m_Tracks[index];
			if (current != null)
			{
				End?.Invoke(this, index);
			}
			m_Tracks[index] = entry;
		}

		void ClearTrack(int index)
		{
			TrackEntry current = m_Tracks[index];
			End?.Invoke(this, index);
			if (m_Tracks[index] == current) m_Tracks[index] = null;
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			if (delta <= 0) return;
			for (int i = 0; i < m_Tracks.Count; i++)
			{
				TrackEntry e = m_Tracks[i];
				if (e == null) continue;
				float prev = e.m_Time, now = prev + delta, dur = e.m_Animation.Duration;
				e.m_Time = now;
				foreach (var key in e.m_Animation.m_Events)
					foreach (float at in Crossings(key.time, prev, now, dur, e.loop))
					{
						if (m_Tracks[i] != e) break;
						var ev = new Event(key.name);
						e.OnEvent(this, i, ev);
						Event?.Invoke(this, i, ev);
					}
				if (m_Tracks[i] != e) continue;
				int loops = dur <= 0 ? (prev == 0 ? 1 : 0) : e.loop ? (int)(now / dur) - (int)(prev / dur) : (prev < dur && now >= dur ? 1 : 0);
				for (int n = 0; n < loops && m_Tracks[i] == e; n++)
				{
					int count = dur <= 0 ? 1 : (int)(now / dur);
					e.OnComplete(this, i, count);
					Complete?.Invoke(this, i, count);
				}
				if (m_Tracks[i] != e) continue;
				if (e.m_Next != null)
				{
					if (now - e.m_Next.m_Delay >= 0)
					{
						TrackEntry next = e.m_Next;
						SetCurrent(i, next);
					}
				}
				else if (!e.loop && now >= dur) ClearTrack(i);
			}
		}

		static IEnumerable<float> Crossings(float at, float prev, float now, float dur, bool loop)
		{
			if (!loop || dur <= 0)
			{
				if (at <= dur && (at > prev || (prev == 0 && at == 0)) && at <= now) yield return at;
				yield break;
			}
			for (int k = (int)(prev / dur); k * dur <= now; k++)
			{
				float t = k * dur + at;
				if ((t > prev || (prev == 0 && t == 0)) && t <= now) yield return t;
			}
		}
	}
}
