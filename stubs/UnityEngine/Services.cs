// Stand-in for the Unity engine's static services: time, input, screen, IMGUI, prefs, resources, application,
// log and the device. Not Unity's code; values that the player would read off the device are set by EngineHost.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled time, as Invoke and WaitForSeconds count it.</summary>
		public static float time, deltaTime = 1 / 60f, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static Vector3 mousePosition => EngineHost.mouse;
		public static bool GetKeyDown (KeyCode key) => EngineHost.keys.Contains (key);
		public static bool GetMouseButtonDown (int button) => button == 0 && EngineHost.tapped;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class GUIStyle
	{
		public int fontSize;
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle horizontalSlider = new GUIStyle (), horizontalSliderThumb = new GUIStyle ();
	}

	/// <summary>Immediate-mode GUI: what is drawn is recorded in EngineHost.Drawn (origin top left).</summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static void DrawTexture (Rect position, Texture image) => EngineHost.Drawn.Add ((position, image));
		public static void Label (Rect position, string text, GUIStyle style) => EngineHost.Drawn.Add ((position, text));
		/// <summary>True when this frame's tap falls inside the button.</summary>
		public static bool Button (Rect position, string text, GUIStyle style)
			=> Input.GetMouseButtonDown (0) && position.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static string GetString (string key) => prefs.TryGetValue (key, out var v) && v is string s ? s : "";
		public static void SetString (string key, string value) => prefs[key] = value;
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static void Save () { }
	}

	public static class Resources
	{
		/// <summary>A PNG of that name in the Resources folder beside this library, as a Texture2D of its size.</summary>
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists (file)) return null;
			byte[] png = File.ReadAllBytes (file);
			int Int (int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
			return new Texture2D { name = path, width = Int (16), height = Int (20) };
		}
		public static Object Load (string path, Type systemTypeInstance) => Load (path);
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor;
		public static void LoadLevel (string name) => EngineHost.Load (name);
		public static void LoadLevel (int index) => EngineHost.Load (index);
		public static void OpenURL (string url) => EngineHost.UrlsOpened.Add (url);
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			EngineHost.Log.Add (message?.ToString ());
			Console.WriteLine (message);
		}
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public enum AndroidActivityIndicatorStyle { Large = 0 }

	/// <summary>The phone's activity indicator: nothing to show it on.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator () { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) => EngineHost.Load (sceneName);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
