// Stand-in for the Unity engine, which can't run here: only the members the scripts and the start
// call, doing for them what the engine does (activation, script messages, frames, Invoke,
// coroutines, input). PlayerPrefs are kept in the file PlayerPrefs.txt of the current folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a GameObject can be passed here, since a component fails the cast, unlike Unity,
		/// which also destroys components. As in Unity, the object is removed at the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }

		/// <summary>
		/// Does nothing in this stub, whereas Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();

		public void SetParent(Transform newParent)
		{
			parent = newParent;
			newParent.children.Add(this);
			gameObject.Refresh();
		}
	}

	public class RectTransform : Transform { }

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.realtimeSinceStartup + time));
		}

		public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		public Transform transform;
		bool activeSelf = true, told = true; // told: the state the scripts last heard

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Of the types passed, only RectTransform is used here, whereas Unity adds a component
			// for every type given.
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T script = new T { gameObject = this };
			scripts.Add(script);
			if (activeInHierarchy) Engine.Enable(script);
			return script;
		}

		public T GetComponent<T>() where T : Component => transform as T ?? scripts.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		// Awake once, OnEnable and OnDisable on each change, for this object and its children.
		internal void Refresh()
		{
			bool now = activeInHierarchy;
			if (now == told) return;
			told = now;
			foreach (MonoBehaviour s in scripts.ToList())
			{
				if (now) Engine.Enable(s);
				else Engine.Message(s, "OnDisable");
			}
			foreach (Transform child in transform.children.ToList()) child.gameObject.Refresh();
		}

		public void SendMessage(string methodName, object value) { Call(methodName, value); }

		// Calls the method on each script that has it, each argument converted to its parameter's type.
		internal object Call(string methodName, params object[] args)
		{
			object result = null;
			bool found = false;
			foreach (MonoBehaviour s in scripts.ToList())
			{
				MethodInfo m = Engine.Method(s.GetType(), methodName, args.Length);
				if (m == null) continue;
				found = true;
				result = m.Invoke(s, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			}
			if (!found) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
			return result;
		}
	}

	// The host's side: runs the frames and hands the scripts their messages.
	internal static class Engine
	{
		const float frameTime = 1f / 64;
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(MonoBehaviour script, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		internal static MethodInfo Method(Type type, string name, int count)
		{
			for (; type != null; type = type.BaseType)
			{
				MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
				if (m != null) return m;
			}
			return null;
		}

		internal static void Message(MonoBehaviour script, string name, params object[] args)
		{
			Method(script.GetType(), name, args.Length)?.Invoke(script, args);
		}

		internal static void Enable(MonoBehaviour script)
		{
			if (!script.awoken)
			{
				script.awoken = true;
				Message(script, "Awake");
			}
			Message(script, "OnEnable");
		}

		static List<MonoBehaviour> Active() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.scripts).ToList();

		internal static void Frame()
		{
			Time.realtimeSinceStartup += frameTime;
			foreach (MonoBehaviour s in Active())
			{
				if (!s.started && s.gameObject.activeInHierarchy)
				{
					s.started = true;
					Message(s, "Start");
				}
			}
			foreach (MonoBehaviour s in Active())
			{
				if (s.started && s.gameObject.activeInHierarchy) Message(s, "Update");
			}
			foreach (var i in invokes.Where(i => i.at <= Time.realtimeSinceStartup).ToList())
			{
				invokes.Remove(i);
				if (GameObject.all.Contains(i.script.gameObject)) Message(i.script, i.method);
			}
			foreach (var r in routines.Where(r => r.at <= Time.realtimeSinceStartup).ToList())
			{
				routines.Remove(r);
				if (r.script.gameObject.activeInHierarchy) Step(r.script, r.routine);
			}
			Input.released = null;
			doomed.ForEach(Remove);
			doomed.Clear();
		}

		internal static void Step(MonoBehaviour script, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				float wait = routine.Current is WaitForSeconds w ? w.seconds : frameTime;
				routines.Add((script, routine, Time.realtimeSinceStartup + wait));
			}
		}

		internal static void Pause(bool paused)
		{
			foreach (MonoBehaviour s in Active()) Message(s, "OnApplicationPause", paused);
		}

		static void Remove(GameObject g)
		{
			g.SetActive(false);
			foreach (Transform child in g.transform.children) Remove(child.gameObject);
			GameObject.all.Remove(g);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
	}

	public static class Time
	{
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class AudioListener
	{
		static float current = 1;

		public static float volume
		{
			get => current;
			set { current = value; Console.WriteLine("AudioListener.volume = " + value); }
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static KeyCode? released;

		public static bool GetKeyUp(KeyCode key) => released == key;
	}

	public static class Application
	{
		internal static bool quit;

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			quit = true;
		}
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			// Each set writes the whole file at once in this stub, whereas Unity keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

		public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out string v) ? v : defaultValue;

		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
			Save();
		}
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);

		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

// GPlaySkripta imports this namespace and calls nothing in it.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}
