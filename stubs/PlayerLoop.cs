// Stand-in for Unity's player loop and its frame-bound services (Time, Input, Screen, Application,
// PlayerPrefs, Resources, Debug): the host registers a level builder and steps the frames.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(System.Type, string), MethodInfo[]> methods = new Dictionary<(System.Type, string), MethodInfo[]>();
		internal static int frame;
		internal static int levelToLoad = -1;
		static bool building;

		/// <summary>
		/// Set by the host: builds the objects of the given level.
		/// </summary>
		public static System.Action<int> levelBuilder;

		/// <summary>
		/// One frame of the given real length: Start, physics, Update, coroutines, LateUpdate, then
		/// destruction and level loading.
		/// </summary>
		public static void Frame (float seconds)
		{
			Time.Advance(seconds);
			frame++;
			for (int i = 0; i < objects.Count; i++)
			{
				foreach (Component c in objects[i].components.ToArray())
				{
					if (c.live && !c.started)
					{
						c.started = true;
						IEnumerator routine = Send(c, "Start") as IEnumerator;
						if (routine != null)
							((MonoBehaviour)c).StartCoroutine(routine);
					}
				}
			}
			Physics.Step();
			Call("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.ready)
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			Call("LateUpdate");

			foreach (GameObject go in doomed.ToArray())
				DestroyNow(go);
			doomed.Clear();
			if (levelToLoad >= 0)
				Load();
			Input.EndFrame();
		}

		// Only behaviours running when the pass begins take part in it.
		static void Call (string message)
		{
			List<Component> running = new List<Component>();
			foreach (GameObject go in objects)
				running.AddRange(go.components.FindAll(c => c.live && c.started));
			foreach (Component c in running)
			{
				if (c.live)
					Send(c, message);
			}
		}

		static void Load ()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.kept)
					DestroyNow(go);
			}
			building = true;
			levelBuilder(levelToLoad);
			levelToLoad = -1;
			building = false;
			// The level's objects are awakened once all of them are built.
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && go.activeSelf)
					Toggle(go, true);
			}
		}

		static void DestroyNow (GameObject go)
		{
			if (go.destroyed)
				return;
			if (go.activeInHierarchy)
				Toggle(go, false);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken)
					Send(c, "OnDestroy");
				c.destroyed = true;
			}
			foreach (Transform child in go.transform)
				DestroyNow(child.gameObject);
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		// Runs Awake on first activation, then OnEnable; or OnDisable and stops the coroutines.
		internal static void Toggle (GameObject go, bool on)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (on)
					Enable(c);
				else if (c.live)
				{
					c.live = false;
					Send(c, "OnDisable");
					Stop(c, null);
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					Toggle(child.gameObject, on);
			}
		}

		internal static void Enable (Component c)
		{
			if (building || c.live || !(c is MonoBehaviour))
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c.gameObject.activeInHierarchy)
			{
				c.live = true;
				Send(c, "OnEnable");
			}
		}

		/// <summary>
		/// Calls the named method, private ones included, with the value where it takes one and without
		/// where it takes none; a method whose parameters don't fit is not called.
		/// </summary>
		internal static object Send (Component target, string name, params object[] args)
		{
			if (!(target is MonoBehaviour))
				return null;
			System.Type type = target.GetType();
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (System.Type t = type; t != null && list.Count == 0; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name)
							list.Add(m);
					}
				}
				methods[(type, name)] = found = list.ToArray();
			}
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0)
					return Invoke(m, target, null);
				if (p.Length == 1 && args.Length == 1 && (args[0] == null || p[0].ParameterType.IsInstanceOfType(args[0])))
					return Invoke(m, target, args);
			}
			return null;
		}

		static object Invoke (MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static Coroutine Run (Coroutine c)
		{
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void Stop (Component owner, string name)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner) && (name == null || c.name == name))
					c.done = true;
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		internal bool done;
		readonly IEnumerator routine;
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.routine = routine;
			this.name = name;
		}

		internal bool ready
		{
			get { return !done && PlayerLoop.frame >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); }
		}

		// null or a number waits a frame, WaitForSeconds scaled time, a Coroutine its end.
		internal void Step ()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			resumeFrame = PlayerLoop.frame + 1;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0f : Time.time + wait.seconds;
			waitFor = routine.Current as Coroutine;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Advances with the frames, not with the wall clock.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static float unscaledDeltaTime;

		internal static void Advance (float seconds)
		{
			unscaledDeltaTime = seconds;
			realtimeSinceStartup += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	/// <summary>
	/// Set by the host for the frames that follow: the device's tilt, and a finger on the screen.
	/// </summary>
	public static class Input
	{
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static bool touching { get; set; }
		static bool wasTouching;

		public static bool GetMouseButtonDown (int button) { return touching && !wasTouching; }
		public static bool GetMouseButtonUp (int button) { return !touching && wasTouching; }

		internal static void EndFrame ()
		{
			wasTouching = touching;
		}
	}

	/// <summary>
	/// The 960x640 layout the scripts assume.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Application
	{
		public static int targetFrameRate;

		// At the end of the frame, the scene's objects but those kept are destroyed and the level is built.
		public static void LoadLevel (int index)
		{
			PlayerLoop.levelToLoad = index;
		}
	}

	/// <summary>
	/// Ints kept in a file, a "key value" line each: the one the environment variable PLAYERPREFS_FILE
	/// names, else playerprefs.txt beside the program.
	/// </summary>
	public static class PlayerPrefs
	{
		static string path
		{
			get { return System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(System.AppContext.BaseDirectory, "playerprefs.txt"); }
		}

		static Dictionary<string, int> Read ()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split(' ');
					prefs[parts[0]] = int.Parse(parts[1]);
				}
			}
			return prefs;
		}

		public static int GetInt (string key, int defaultValue)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in prefs)
				lines.Add(p.Key + " " + p.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		// A Sprite named after the file when Resources/<path>.png lies beside the program.
		public static Object Load (string path, System.Type type)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) ? new Sprite { name = Path.GetFileName(path) } : null;
		}

		public static void UnloadUnusedAssets ()
		{
		}
	}

	// There is no editor view to draw in.
	public static class Debug
	{
		public static void DrawLine (Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}
}
