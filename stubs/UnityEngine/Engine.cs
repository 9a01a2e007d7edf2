// Plain stand-in of the Unity engine: the frame loop and the scene list, which the host (the example)
// fills and drives, and the engine's small static services that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Scene name to the code that builds its objects; filled by the host.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static event Action<string> SceneBuilt;
		public static float time;
		/// <summary>
		/// Every frame advances time by exactly 0.02 s, so Run(1) runs 50 frames. In Unity,
		/// Time.deltaTime instead varies with real frame time.
		/// </summary>
		public const float deltaTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		static List<MonoBehaviour> building;
		internal static int frame;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
			public int lastFrame;
		}

		// Replaces the current scene: its objects go, the builder makes the new ones, then every
		// new script gets Awake once all objects exist.
		public static void LoadScene(string name)
		{
			foreach (var go in objects.ToList())
				go.Kill();
			destroys.Clear();
			routines.Clear();
			pendingLevel = null;
			Application.loadedLevelName = name;
			building = new List<MonoBehaviour>();
			Scenes[name]();
			var scripts = building;
			building = null;
			foreach (var script in scripts)
				Call(script, "Awake");
			SceneBuilt?.Invoke(name);
		}

		// Takes an object out of the scene, as a prefab that Instantiate copies.
		public static GameObject Asset(GameObject go)
		{
			objects.Remove(go);
			foreach (var child in go.transform.children)
				Asset(child.gameObject);
			return go;
		}

		public static void Frame()
		{
			frame++;
			time += deltaTime;
			Input.BeginFrame();
			var scripts = Scripts();
			foreach (var script in scripts.Where(s => !s.started && s.enabled && s.Alive))
			{
				script.started = true;
				Call(script, "Start");
			}
			foreach (var message in new[] { "Update", "OnGUI" })
				foreach (var script in scripts.Where(s => s.started && s.enabled && s.Alive))
					Call(script, message);
			foreach (var routine in routines.ToList())
				if (routine.lastFrame < frame && time >= routine.resumeAt - 0.0001f)
					Step(routine);
			foreach (var go in objects.ToList())
				foreach (var component in go.components.ToList())
					if (component is Animation animation) animation.Tick(deltaTime);
					else if (component is Rigidbody body) body.Tick(deltaTime);
			Physics.CheckTriggers();
			foreach (var d in destroys.ToList())
				if (d.at <= time + 0.0001f)
				{
					destroys.Remove(d);
					if (d.target is GameObject go) go.Kill();
					else d.target.destroyed = true;
				}
			Input.EndFrame();
			if (pendingLevel != null)
				LoadScene(pendingLevel);
		}

		public static void Run(float seconds)
		{
			for (var i = 0; i < Math.Round(seconds / deltaTime) && !Application.quitRequested; i++)
				Frame();
		}

		static List<MonoBehaviour> Scripts() => objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

		internal static void Awaken(MonoBehaviour script)
		{
			if (building != null) building.Add(script);
			else Call(script, "Awake");
		}

		internal static void Awaken(GameObject go)
		{
			foreach (var script in go.components.OfType<MonoBehaviour>())
				Awaken(script);
			foreach (var child in go.transform.children)
				Awaken(child.gameObject);
		}

		internal static void Destroy(Object target, float seconds)
		{
			if (target) destroys.Add((target, time + seconds));
		}

		internal static void Start(MonoBehaviour owner, IEnumerator steps) =>
			Step(new Routine { owner = owner, steps = steps });

		static void Step(Routine routine)
		{
			routines.Remove(routine);
			if (!routine.owner.Alive) return;
			try
			{
				if (!routine.steps.MoveNext()) return;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return;
			}
			routine.lastFrame = frame;
			routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? time + wait.seconds : time;
			routines.Add(routine);
		}

		// Calls a script's method by name, as Unity does; an error is reported and the game goes on.
		internal static void Call(MonoBehaviour script, string name, object[] args = null)
		{
			var key = (script.GetType(), name, args?.Length ?? 0);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == key.Item3);
			try
			{
				var result = method?.Invoke(script, args);
				if (result is IEnumerator routine) Start(script, routine);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
		public static int frameCount => Engine.frame;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static bool quitRequested;

		// The named scene replaces this one at the end of the frame.
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static void Quit() => quitRequested = true;
	}

	public static class Screen
	{
		/// <summary>
		/// Plain writable fields, set by the host; in Unity, Screen.width and height are read-only.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		/// <summary>
		/// Only stored. Unlike Unity, setting it has no effect on screen dimming.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Writable here so that the host can pick the device; in Unity these are read-only.
		/// </summary>
		public static string deviceModel = "PC";
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class QualitySettings
	{
		static int level = 3;
		/// <summary>
		/// The applyExpensiveChanges argument is ignored, unlike in Unity.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
		public static int GetQualityLevel() => level;
	}

	// Kept in memory for the run; a key never set reads 0.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}
}
