// Stand-in for the Unity engine (UnityEngine): time, input, screen, application and scene loading,
// saved preferences and the console. Not Unity: written from the scripts' calls. The members marked
// "host" are how the example and the tests play the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			deltaTime = unscaledDeltaTime = time = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector3 s_Pointer, s_Previous;
		static bool s_Pressed, s_WasPressed, s_Down, s_Up;
		static readonly HashSet<KeyCode> s_KeysQueued = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
		static Touch[] s_TouchesQueued = new Touch[0], s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 mouseDelta => mousePosition - s_Previous;
		public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
		public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
		public static int touchCount => s_Touches.Length;
		public static Touch GetTouch(int index) => s_Touches[index];

		/// <summary>"Mouse X"/"Mouse Y": this frame's pointer movement in pixels times the axis sensitivity 0.1.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			return 0f;
		}

		/// <summary>Host: where the pointer is and whether its button is held, from the next frame on.</summary>
		public static void SetPointer(float x, float y, bool pressed)
		{
			s_Pointer = new Vector3(x, y, 0);
			s_Pressed = pressed;
		}

		/// <summary>Host: a key pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) => s_KeysQueued.Add(key);

		/// <summary>Host: the touches of the next frames.</summary>
		public static void SetTouches(params Touch[] touches) => s_TouchesQueued = touches;

		internal static void BeginFrame()
		{
			s_Previous = mousePosition;
			mousePosition = s_Pointer;
			s_Down = s_Pressed && !s_WasPressed;
			s_Up = !s_Pressed && s_WasPressed;
			s_WasPressed = s_Pressed;
			s_KeysDown.Clear();
			s_KeysDown.UnionWith(s_KeysQueued);
			s_KeysQueued.Clear();
			s_Touches = s_TouchesQueued;
		}

		internal static void Reset()
		{
			s_Pointer = s_Previous = mousePosition = Vector3.zero;
			s_Pressed = s_WasPressed = s_Down = s_Up = false;
			s_KeysQueued.Clear();
			s_KeysDown.Clear();
			s_TouchesQueued = s_Touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static DeviceType deviceType => DeviceType.Desktop;
	}

	public enum SystemLanguage { Arabic, English, Indonesian, Korean, Portuguese, Russian, Turkish, Unknown }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The device's language; the host may set it.</summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static void LoadLevel(string name) => new AsyncOperation(name, false, false);
		public static void LoadLevelAdditive(string name) => new AsyncOperation(name, true, false);
		public static AsyncOperation LoadLevelAsync(string name) => new AsyncOperation(name, false, true);
	}

	/// <summary>A scene load: it happens at the end of a frame; an async one reports progress up to 0.9 until activation is allowed.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly string m_Scene;
		readonly bool m_Additive;
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation(string scene, bool additive, bool async)
		{
			m_Scene = scene;
			m_Additive = additive;
			progress = async ? 0f : 0.9f;
			Engine.s_Loads.Add(this);
		}

		internal void Tick()
		{
			if (progress < 0.9f)
			{
				progress = Math.Min(0.9f, progress + 0.1f);
				return;
			}
			if (!allowSceneActivation) return;
			Engine.s_Loads.Remove(this);
			Engine.LoadScene(m_Scene, m_Additive);
			progress = 1f;
			isDone = true;
		}
	}

	/// <summary>Saved preferences, kept in a file (path from the PLAYERPREFS_PATH setting).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		/// <summary>Host: the file the preferences live in.</summary>
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playhouse", "PlayerPrefs.txt");

		static Dictionary<string, string> Values => s_Values ?? Load();

		/// <summary>Host: reads the file again, as a new run of the game would.</summary>
		public static Dictionary<string, string> Load()
		{
			s_Values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
				}
			return s_Values;
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, s_Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
			Engine.Errors.Add(message?.ToString());
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
