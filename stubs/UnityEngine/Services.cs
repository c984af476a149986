// Stand-in of the Unity engine (not the engine itself): time, input, screen, application, saved prefs, resources, log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float dt, t, real;
		internal static float levelLoadTime;
		internal static bool inFixed;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float time { get { return t; } }
		public static float timeSinceLevelLoad { get { return t - levelLoadTime; } }
		public static float realtimeSinceStartup { get { return real; } }
		/// <summary>
		/// Time moves only when the host calls Advance, realtimeSinceStartup included, while Unity
		/// reads realtimeSinceStartup from the real clock; with timeScale 0, time stays put but
		/// real still grows.
		/// </summary>
		internal static void Advance(float d) { dt = d * timeScale; t += dt; real += d; }
		internal static void Reset() { dt = t = real = levelLoadTime = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId; public Vector2 position, deltaPosition; public float deltaTime; public TouchPhase phase; public int tapCount;
	}

	public static class Input
	{
		static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 lastMouse;
		static float scroll;
		/// <summary>Set by the host: the mouse in screen pixels, y up.</summary>
		public static Vector3 mousePosition;
		/// <summary>
		/// There are never touches in this stub, while Unity reports the fingers on a touch screen.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		/// <summary>
		/// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string a) { float v; return axes.TryGetValue(a, out v) ? v : 0f; }
		/// <summary>
		/// This gives the same value as GetAxis, while in Unity GetAxis is smoothed and GetAxisRaw
		/// is not.
		/// </summary>
		public static float GetAxisRaw(string a) { return GetAxis(a); }
		public static bool anyKey { get { return keys.Count > 0 || held.Any(h => h); } }

		/// <summary>Host: presses (true) or releases (false) a mouse button; it counts as down / up in the next frame.</summary>
		public static void SetButton(int b, bool pressed)
		{
			if (pressed && !held[b]) down[b] = true;
			if (!pressed && held[b]) up[b] = true;
			held[b] = pressed;
		}
		/// <summary>Host: presses or releases a key.</summary>
		public static void SetKey(KeyCode k, bool pressed)
		{
			if (pressed && keys.Add(k)) keysDown.Add(k);
			if (!pressed && keys.Remove(k)) keysUp.Add(k);
		}
		public static void SetAxis(string name, float v) { axes[name] = v; }
		public static void SetScroll(float delta) { scroll = delta; }

		internal static IEnumerable<Event> GuiEvents()
		{
			Vector2 gui = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
			List<Event> r = new List<Event>();
			for (int b = 0; b < 3; b++)
				if (down[b]) r.Add(new Event { type = EventType.MouseDown, button = b, mousePosition = gui });
			if (held[0] && mousePosition != lastMouse)
				r.Add(new Event { type = EventType.MouseDrag, mousePosition = gui, delta = new Vector2(mousePosition.x - lastMouse.x, lastMouse.y - mousePosition.y) });
			for (int b = 0; b < 3; b++)
				if (up[b]) r.Add(new Event { type = EventType.MouseUp, button = b, mousePosition = gui });
			foreach (KeyCode k in keysDown) r.Add(new Event { type = EventType.KeyDown, keyCode = k, mousePosition = gui });
			foreach (KeyCode k in keysUp) r.Add(new Event { type = EventType.KeyUp, keyCode = k, mousePosition = gui });
			if (scroll != 0) r.Add(new Event { type = EventType.ScrollWheel, delta = new Vector2(0, scroll), mousePosition = gui });
			List<Event> all = new List<Event>();
			foreach (Event e in r) { all.Add(new Event { type = EventType.Layout, mousePosition = gui }); all.Add(e); }
			all.Add(new Event { type = EventType.Layout, mousePosition = gui });
			all.Add(new Event { type = EventType.Repaint, mousePosition = gui });
			return all;
		}
		internal static void EndFrame()
		{
			for (int b = 0; b < 3; b++) down[b] = up[b] = false;
			keysDown.Clear(); keysUp.Clear();
			lastMouse = mousePosition;
			scroll = 0;
		}
		internal static void Reset()
		{
			held = new bool[3]; down = new bool[3]; up = new bool[3];
			keys.Clear(); keysDown.Clear(); keysUp.Clear(); axes.Clear();
			mousePosition = lastMouse = Vector3.zero; scroll = 0;
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11,
		mouseDown = 0, mouseUp = 1, mouseDrag = 3, keyDown = 4, keyUp = 5, scrollWheel = 6, repaint = 7, layout = 8, used = 12, ignore = 11 }

	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition, delta;
		public int button;
		public KeyCode keyCode;
		public Event() { }
		public Event(Event other) { type = other.type; mousePosition = other.mousePosition; delta = other.delta; button = other.button; keyCode = other.keyCode; }
		public void Use() { type = EventType.Used; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain numbers the host may overwrite, while in Unity they are read-only and
		/// give the real window size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }

	public class AsyncOperation { }

	public static class Application
	{
		public static int loadedLevel;
		public static int levelCount = 1;
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(int index) { Engine.RequestLoad(index); return new AsyncOperation(); }
		/// <summary>
		/// This only records the link and logs it, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// This only sets a flag and logs, while Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Quit"); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is fixed at 8192, while Unity reports the device's memory in megabytes.
		/// </summary>
		public static int systemMemorySize { get { return 8192; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only and are lost when the process ends, while Unity writes
		/// its prefs to storage.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string k) { return prefs.ContainsKey(k); }
		public static void DeleteKey(string k) { prefs.Remove(k); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetInt(string k, int v) { prefs[k] = v; }
		public static void SetFloat(string k, float v) { prefs[k] = v; }
		public static void SetString(string k, string v) { prefs[k] = v; }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { object v; return prefs.TryGetValue(k, out v) && v is int ? (int)v : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0f); }
		public static float GetFloat(string k, float d) { object v; return prefs.TryGetValue(k, out v) && v is float ? (float)v : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { object v; return prefs.TryGetValue(k, out v) && v is string ? (string)v : d; }
	}

	public class TextAsset : Object
	{
		internal byte[] data;
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		/// <summary>The folder Load reads: Resources beside the game's assembly.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>
		/// Any file named by path with some extension comes back as a TextAsset of its raw bytes,
		/// whatever its kind, while Unity loads built assets as their own types.
		/// </summary>
		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			return new TextAsset { name = Path.GetFileName(path), data = File.ReadAllBytes(file) };
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Debug
	{
		public static void Log(object m) { string s = m == null ? "Null" : m.ToString(); Engine.Log.Add(s); Console.WriteLine(s); }
		/// <summary>
		/// This goes through Log, so errors are not marked apart from plain messages as they are in
		/// Unity.
		/// </summary>
		public static void LogError(object m) { Log(m); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
	}

	public enum CursorMode { Auto }
	public static class Cursor
	{
		/// <summary>
		/// An empty body: the cursor never changes here, unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { }
	}
}
