// Stand-in for FMOD Studio's C# wrapper and FMODUnity.RuntimeManager. Sound is a device and is not
// rebuilt: every event played, started, paused or stopped is written down in RuntimeManager.Log
// so a test or the example can read what was heard. A default EventInstance ignores calls.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
	public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

	public struct EventInstance
	{
		readonly string m_Path;
		internal EventInstance(string path) { m_Path = path; }
		public string path { get { return m_Path; } }

		void Record(string what) { if (m_Path != null) FMODUnity.RuntimeManager.Log.Add(what + " " + m_Path); }
		public void setParameterValue(string name, float value) { Record("param " + name + "=" + value); }
		public void start() { Record("start"); }
		public void stop(STOP_MODE mode) { Record("stop"); }
		public void release() { }
		public void setPaused(bool paused) { Record(paused ? "pause" : "resume"); }
	}
}

namespace FMODUnity
{
	public static class RuntimeManager
	{
		public static readonly List<string> Log = new List<string>();
		static RuntimeManager() { Engine.Resetting += () => Log.Clear(); }

		public static void PlayOneShot(string path, Vector3 position) { Log.Add("oneshot " + path); }
		public static FMOD.Studio.EventInstance CreateInstance(string path) { return new FMOD.Studio.EventInstance(path); }
	}
}
