// Stand-in for UnityEngine.MonoBehaviour and its coroutines: StartCoroutine runs the routine up to
// its first yield; null or a number waits a frame, WaitForSeconds waits that long, and a yielded
// IEnumerator runs to its end first.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal float m_WakeTime;
		internal int m_LastFrame;
		internal bool m_Done;

		// Runs until the next yield that waits; m_Done is set once the routine has ended.
		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			while (m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); m_Done = true; return; }
				if (!moved) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
				m_WakeTime = y is WaitForSeconds w ? Time.time + w.m_Seconds : 0;
				return;
			}
			m_Done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
