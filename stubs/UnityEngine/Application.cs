// Stand-in for the Unity engine (see README.md): Application, Time, Debug and audio (nothing is heard).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");

		/// <summary>Set by the host; the folder is created when read.</summary>
		public static string persistentDataPath
		{
			get
			{
				if(!string.IsNullOrEmpty(dataPath)) Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static string loadedLevelName = "";
		/// <summary>True from LoadLevel to the end of that frame.</summary>
		public static bool isLoadingLevel;
		public static List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		/// <summary>The scene is replaced at the end of this frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLoad = name;
			isLoadingLevel = true;
		}

		public static void OpenURL(string url) { openedURLs.Add(url); }

		public static void Quit() { quitRequested = true; }
	}

	public static class Time
	{
		/// <summary>Scaled seconds since the engine was reset.</summary>
		public static float time { get { return (float)Engine.time; } }
		/// <summary>This frame's scaled duration.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }

		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every clip given to PlayClipAtPoint, in order.</summary>
		public static List<AudioClip> played = new List<AudioClip>();

		/// <summary>Every switch of a source on or off, in order, as "NAME on" or "NAME off".</summary>
		public static List<string> switched = new List<string>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { played.Add(clip); }

		internal override void Switched(bool on) { switched.Add(name + (on ? " on" : " off")); }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
