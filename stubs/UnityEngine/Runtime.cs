// Stand-in for Unity's runtime services: Time (advanced by Engine's frames), Screen (settable,
// 1080x1920 by default), Application.LoadLevel (handed to Engine.SceneLoader at the end of the
// frame), PlayerPrefs (in memory), Random (System.Random) and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static double s_Real;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		// Real time since the program started; a new world does not turn it back.
		public static float realtimeSinceStartup { get { return (float)s_Real; } }

		internal static void Advance(float dt) { deltaTime = dt; time += dt; s_Real += dt; frameCount++; }
		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.RequestScene(index); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static T Get<T>(string key, T d) { return s_Values.TryGetValue(key, out var v) && v is T t ? t : d; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Random
	{
		static System.Random s_Rand = new System.Random();
		public static void InitState(int seed) { s_Rand = new System.Random(seed); }
		// Both ends can come out.
		public static float Range(float min, float max) { return min + (float)s_Rand.NextDouble() * (max - min); }
		// The top is left out.
		public static int Range(int min, int max) { return max <= min ? min : s_Rand.Next(min, max); }
	}

	public static class Debug
	{
		// Plain logs are not kept; errors go to standard error.
		public static void Log(object message) { }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}
}
