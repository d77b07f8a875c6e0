// Stand-in for the rest of Unity's runtime API (UnityEngine.dll) that the scripts use: application,
// screen, input, time, saved prefs, resources, logging, immediate GUI, camera and audio.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape }
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
	public enum RuntimePlatform { WindowsEditor, Android }
	public enum ScreenOrientation { Unknown, Portrait }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// The type argument is dropped, so AddComponent in this stub never adds the required component
	/// the way Unity does.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioClip : Object { }
	public class Texture : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		public static RuntimePlatform platform;
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static ScreenOrientation orientation;
	}

	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		static void Send(object message, string trace, LogType type)
		{
			// With no callback registered, the message is dropped, and Log and LogError pass an
			// empty stack trace. Unity still writes every message to its console and log and
			// supplies a trace.
			if (Application.logCallback != null) Application.logCallback(message == null ? "Null" : message.ToString(), trace, type);
		}

		public static void Log(object message) { Send(message, "", LogType.Log); }
		public static void LogError(object message) { Send(message, "", LogType.Error); }
		public static void LogException(Exception e) { Send(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
	}

	/// <summary>
	/// Kept in the file named by PLAYERPREFS_FILE, else playerprefs.txt in the working directory;
	/// a new file name is read afresh.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static Dictionary<string, string> Prefs
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
				if (prefs == null || file != loadedFrom)
				{
					loadedFrom = file;
					prefs = File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			// Each change is written to the file at once in this stub, while Unity writes prefs to
			// disk on Save or when the application quits.
			File.WriteAllLines(loadedFrom, prefs.Select(p => p.Key + "=" + p.Value));
		}

		static string Get(string key, char type)
		{
			string v;
			return Prefs.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.WriteAllLines(loadedFrom, new string[0]);
		}
	}

	/// <summary>
	/// Reads text assets from Resources/&lt;path&gt;.txt beside the program, where the build copies
	/// src/Resources.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}

		/// <summary>
		/// Text assets are not cached, so there is nothing to unload.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>
	/// Immediate-mode controls: one is pressed when the start names the start of its text.
	/// </summary>
	public static class GUI
	{
		static bool Pressed(string text) { return Engine.guiPress != null && text.StartsWith(Engine.guiPress); }

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Toggle(Rect position, bool value, string text) { return Pressed(text) ? !value : value; }
	}

	/// <summary>
	/// An orthographic camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			// A disabled camera can still be returned in this stub, while Unity's Camera.main only
			// considers enabled cameras.
			get { return Engine.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.camera).FirstOrDefault(c => c != null); }
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / (Screen.height * rect.height); } }
		Vector3 Center { get { return new Vector3(Screen.width * (rect.x + rect.width / 2), Screen.height * (rect.y + rect.height / 2), 0); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 w = transform.position + (p - Center) * UnitsPerPixel;
			return new Vector3(w.x, w.y, transform.position.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 s = Center + (p - transform.position) / UnitsPerPixel;
			return new Vector3(s.x, s.y, p.z - transform.position.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;

		/// <summary>
		/// Playback is not simulated in this stub: isPlaying stays true until Stop. In Unity,
		/// isPlaying is read-only and turns false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}
