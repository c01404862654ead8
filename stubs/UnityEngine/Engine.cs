// Stand-in for the Unity engine's player loop and its static services (Time, Input, Application, Random,
// Debug, PlayerPrefs): only what the game calls. Engine is the stand-in's own runner, not a Unity class:
// the start in example/ builds a scene, loads it and runs frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static int touches;

		/// One frame lasts this long, times Time.timeScale.
		public static float FrameTime = 1f / 30f;

		public static bool QuitRequested { get; internal set; }

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		/// Starts a new scene: objects made from now on wait for Load before they wake.
		public static void Begin()
		{
			objects = new List<GameObject>();
			loading = true;
			QuitRequested = false;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			PlayerPrefs.Load();
		}

		/// Wakes the loaded scene: Awake on every active object's scripts, then OnEnable.
		public static void Load()
		{
			loading = false;
			List<MonoBehaviour> scripts = Scripts(false);
			foreach (MonoBehaviour script in scripts)
			{
				script.awoken = true;
				Send(script, "Awake");
			}
			foreach (MonoBehaviour script in scripts.Where(s => s.enabled))
				Send(script, "OnEnable");
		}

		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		/// Runs one frame: Start for new scripts, then Update and LateUpdate of every enabled script on an active object.
		public static void Frame(bool touch)
		{
			keys = new HashSet<KeyCode>(pendingKeys);
			pendingKeys.Clear();
			touches = touch ? 1 : 0;
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour script in Scripts(true).Where(s => !s.started))
			{
				script.started = true;
				Send(script, "Start");
			}
			foreach (MonoBehaviour script in Scripts(true).Where(s => s.started))
				Send(script, "Update");
			foreach (MonoBehaviour script in Scripts(true).Where(s => s.started))
				Send(script, "LateUpdate");
			foreach (AudioSource source in objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<AudioSource>()))
			{
				if (source.isPlaying)
					source.time += Time.deltaTime;
			}
			keys.Clear();
		}

		/// Closes the scene as the engine does at the end: OnDisable and OnDestroy for every script.
		public static void Close()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
				Object.DestroyObject(go);
		}

		static List<MonoBehaviour> Scripts(bool enabledOnly)
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
				.Where(s => !enabledOnly || (s.enabled && s.awoken)).ToList();
		}

		internal static void Activated(GameObject go, bool active)
		{
			if (loading)
				return;
			List<MonoBehaviour> scripts = go.components.OfType<MonoBehaviour>().ToList();
			if (active)
			{
				foreach (MonoBehaviour script in scripts)
					Wake(script);
			}
			else
			{
				foreach (MonoBehaviour script in scripts.Where(s => s.enabled && s.awoken))
					Send(script, "OnDisable");
			}
		}

		internal static void Wake(MonoBehaviour script)
		{
			if (!script.awoken)
			{
				script.awoken = true;
				Send(script, "Awake");
			}
			if (script.enabled)
				Send(script, "OnEnable");
		}

		internal static void Destroy(Component component)
		{
			Behaviour script = component as Behaviour;
			if (script != null && script.awoken && !component.destroyed)
			{
				if (script.enabled && component.gameObject.activeInHierarchy)
					Send(script, "OnDisable");
				Send(script, "OnDestroy");
			}
			component.destroyed = true;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Send(Behaviour script, string message)
		{
			if (!(script is MonoBehaviour) || script.destroyed)
				return;
			Type type = script.GetType();
			string key = type.FullName + "." + message;
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method != null)
				Invoke(script, method, new object[0]);
		}

		/// A script's exception is logged and the frame goes on, as in the engine.
		internal static void Invoke(Behaviour script, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + script.GetType().Name + "." + method.Name + "\n" + e.InnerException.StackTrace);
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float smoothDeltaTime { get { return deltaTime; } }

		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode
	{
		Escape,
		Home
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}

		public static int touchCount { get { return Engine.touches; } }
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// Kept in the file that the environment variable PLAYERPREFS_FILE names (playerprefs.txt by default),
	/// written at each change so that it lasts from one run to the next.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		static void Save()
		{
			File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "\t" + pair.Value));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out string value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}
	}
}
