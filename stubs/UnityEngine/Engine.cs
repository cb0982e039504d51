// Stand-in for the Unity engine's loop and services (UnityEngine): scenes, frames, coroutines,
// time, saved preferences, input, the GUI labels and the log. Host holds the calls that the
// engine itself would make: the example and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>One frame is 1/30 s of unscaled time.</summary>
		public const float Step = 1 / 30f;

		public static void Register(string name, int buildIndex, Action build) => Engine.scenes[buildIndex] = (name, build);
		public static void LoadFirst() => Engine.Load(0);
		public static void Frame() => Engine.Frame();
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Step) && !Engine.quit; i++) Engine.Frame();
		}
		/// <summary>The key is down in the next frame.</summary>
		public static void Press(KeyCode key) => Input.next.Add(key);
		public static bool HasQuit => Engine.quit;
		public static IReadOnlyList<GameObject> Objects => Engine.objects;
		public static IReadOnlyList<string> Labels => Engine.labels;
		public static IReadOnlyDictionary<string, int> Prefs => PlayerPrefs.ints;

		/// <summary>Keeps PlayerPrefs in this file from one start to the next, as Unity does: loads it now, writes it on each change.</summary>
		public static void SavePrefsIn(string path)
		{
			PlayerPrefs.file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.LastIndexOf('=');
				PlayerPrefs.ints[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
			}
		}

		/// <summary>Forgets every object, scene, saved preference and signed-in player.</summary>
		public static void Clear()
		{
			foreach (GameObject g in Engine.objects.ToArray()) Object.Destroy(g);
			Engine.routines.Clear();
			Engine.scenes.Clear();
			Engine.labels.Clear();
			Engine.pending = null;
			Engine.loading = null;
			Engine.loaded = -1;
			Engine.quit = false;
			PlayerPrefs.ints.Clear();
			PlayerPrefs.file = null;
			Input.next.Clear();
			Input.down.Clear();
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Screen.width = 2560;
			Screen.height = 1440;
			Social.Active = new SocialPlatforms.Local();
		}
	}

	internal static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public string name; public float wait; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		internal static List<string> labels = new List<string>();
		internal static bool building, quit;
		internal static int frame, loaded = -1;
		internal static int? pending;
		internal static AsyncOperation loading;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = found;
			}
			return found;
		}

		internal static void Invoke(MethodInfo method, object target, object[] args)
		{
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static int Index(string sceneName) => scenes.First(s => s.Value.name == sceneName).Key;

		/// <summary>Awake (once) then OnEnable, on the scripts of an object that has just become active and its active children.</summary>
		internal static void Enable(GameObject g)
		{
			if (building || !g.activeInHierarchy) return;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Wake(m);
			foreach (Transform child in g.transform.children.ToArray()) Enable(child.gameObject);
		}

		internal static void Wake(MonoBehaviour m)
		{
			if (building) return;
			if (!m.awoken) { m.awoken = true; m.Call("Awake"); }
			if (!m.destroyed && m.enabled) m.Call("OnEnable");
		}

		/// <summary>Destroys all but the objects kept with DontDestroyOnLoad, builds the scene, then wakes its objects.</summary>
		internal static void Load(int index)
		{
			pending = null;
			if (loading != null) { loading.isDone = true; loading.progress = 1; loading = null; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.keep && g.transform.parent == null) Object.Destroy(g);
			loaded = index;
			building = true;
			scenes[index].build();
			building = false;
			Debug.Log("[scene " + index + " " + scenes[index].name + " loaded]");
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray()) Wake(m);
		}

		internal static List<MonoBehaviour> ActiveScripts() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

		internal static void Resume(Routine r)
		{
			if (!r.steps.MoveNext()) { routines.Remove(r); return; }
			r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
			r.frame = frame;
			if (!routines.Contains(r)) routines.Add(r);
		}

		internal static void Frame()
		{
			frame++;
			// Each frame here advances a fixed 1/30 s times timeScale, unlike Unity, where
			// deltaTime follows the real time between frames.
			Time.deltaTime = Host.Step * Time.timeScale;
			Input.down = Input.next;
			Input.next = new HashSet<KeyCode>();
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToArray())
			{
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic) g.transform.position += body.velocity * Time.deltaTime;
			}
			List<MonoBehaviour> scripts = ActiveScripts();
			foreach (MonoBehaviour m in scripts)
				if (!m.started && Runs(m)) { m.started = true; m.Call("Start"); }
			foreach (MonoBehaviour m in scripts)
				if (m.started && Runs(m)) m.Call("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !routines.Contains(r)) { routines.Remove(r); continue; }
				if (r.frame == frame || (r.wait -= Time.deltaTime) > 1e-4f) continue;
				Resume(r);
			}
			labels.Clear();
			foreach (MonoBehaviour m in ActiveScripts())
				if (Runs(m)) m.Call("OnGUI");
			if (pending != null) Load(pending.Value);
			else if (loading != null && loading.allowSceneActivation) Load(loading.index);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The frame's step times timeScale.</summary>
		public static float deltaTime;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		internal static string file;
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			// Only ints are kept, and each SetInt rewrites the whole file at once, unlike Unity,
			// which writes on PlayerPrefs.Save or on quit.
			if (file != null) File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class AsyncOperation
	{
		internal int index;
		public bool allowSceneActivation = true, isDone;
		/// <summary>Stops at 0.9 while activation is held; 1 once the scene has loaded.</summary>
		public float progress = 0.9f;
	}

	public static class Application
	{
		public static void LoadLevel(int index) => Engine.pending = index;
		public static void LoadLevel(string name) => Engine.pending = Engine.Index(name);
		public static int loadedLevel => Engine.loaded;
		public static AsyncOperation LoadLevelAsync(string name) => Engine.loading = new AsyncOperation { index = Engine.Index(name) };
		/// <summary>
		/// This stub only logs the address, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("[open " + url + "]");
		/// <summary>
		/// Quit here only logs and sets a flag that stops Host.Run and the example's input loop,
		/// unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() { Debug.Log("[application quit]"); Engine.quit = true; }
		/// <summary>
		/// This is a fixed value here, unlike Unity, which reports the device's actual network
		/// state.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Screen
	{
		/// <summary>The screen's size in pixels: 2560x1440 unless a test sets another.</summary>
		public static int width = 2560, height = 1440;
	}

	public static class QualitySettings
	{
		/// <summary>
		/// This stub always returns 2, unlike Unity, which returns the current quality level index.
		/// </summary>
		public static int GetQualityLevel() => 2;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	/// <summary>
	/// Label ignores the position and only records the text in Host.Labels, which each frame clears
	/// before OnGUI runs; Unity draws it.
	/// </summary>
	public static class GUI
	{
		/// <summary>Draws the text on the screen for this frame.</summary>
		public static void Label(Rect position, string text) => Engine.labels.Add(text);
	}

	public static class Resources
	{
		/// <summary>
		/// This does nothing here, unlike Unity, which unloads assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; }

	public static class SceneManager
	{
		public static void LoadScene(int buildIndex) => Engine.pending = buildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.loaded };
	}
}
