// Stand-in for the Unity engine's input, GUI, time, application, screen, preferences and the
// Android bridge (UnityEngine), with the host calls that set what a player or device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's platform statics as plain state that the host sets. Input and GUI swap
	/// pending keys, buttons and clicks in at BeginFrame or BeginPass and clear them at the end, so
	/// a pressed key or click lasts one frame or pass. Time reads Engine's clock.
	/// </summary>
	public enum KeyCode { Space = 32, B = 98, UpArrow = 273, RightArrow = 275, F1 = 282 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool[] held = new bool[3], wasHeld = new bool[3], heldNow = new bool[3];
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return heldNow[button]; }
		public static bool GetMouseButtonDown(int button) { return heldNow[button] && !wasHeld[button]; }
		public static bool GetMouseButtonUp(int button) { return !heldNow[button] && wasHeld[button]; }

		/// <summary>
		/// An axis the host never set reads 0 here; Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			axes.TryGetValue(axisName, out v);
			return v;
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Host side: a key is down for the next frame; a button's down and up edges follow.
		public static void Press(KeyCode key) { pressed.Add(key); }
		public static void SetMouseButton(int button, bool isHeld) { held[button] = isHeld; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetTouches(params Touch[] current) { touches = current; }

		internal static void BeginFrame()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
			heldNow = (bool[])held.Clone();
		}

		internal static void EndFrame()
		{
			down.Clear();
			wasHeld = heldNow;
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			held = new bool[3];
			wasHeld = new bool[3];
			heldNow = new bool[3];
			axes.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static Vector2? click, clicking;
		static List<string> drawn = new List<string>();

		// Host side: the texts drawn in the last pass, and a click for the next pass.
		public static List<string> texts = new List<string>();
		public static void Click(Vector2 point) { click = point; }

		public static void Box(Rect position, string text) { drawn.Add(text); }
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static bool Button(Rect position, string text) { drawn.Add(text); return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }

		// The rect, mapped through the matrix, holds the click.
		static bool Clicked(Rect r)
		{
			if (clicking == null)
				return false;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y).Contains(clicking.Value);
		}

		internal static void BeginPass()
		{
			clicking = click;
			click = null;
			drawn = new List<string>();
			matrix = Matrix4x4.identity;
		}

		internal static void EndPass()
		{
			clicking = null;
			texts = drawn;
		}

		internal static void Reset()
		{
			click = clicking = null;
			texts = new List<string>();
			matrix = Matrix4x4.identity;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 every frame; in Unity it is the measured frame time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)Engine.now; } }
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static class SystemInfo
	{
		public static string operatingSystem = "Linux";
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		// Takes effect at the end of the frame; an unknown level changes nothing.
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.Key == name), name); }
		public static void LoadLevel(int index) { LoadLevel(index, "#" + index); }

		static void LoadLevel(int index, string name)
		{
			if (index < 0 || index >= Engine.scenes.Count)
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.levelToLoad = index;
		}

		// No store or browser here: the address is printed.
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	// In memory for the run; there is no device storage here.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	// The Android bridge reaches a device; here each call is printed.
	public class AndroidJavaObject : IDisposable
	{
		protected string className;

		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args) { Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		/// <summary>
		/// Returns a class object named after the field instead of reading the Java field as Unity
		/// does.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaClass(className + "." + fieldName); }
		public override string ToString() { return className; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
