using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host example: does the engine's part of starting the game at 60 frames per second and
/// feeds it the input lines read from standard input, printing what happens.
///   down X Y | move X Y [frames] | up | tap X Y   pointer at screen pixels (1920x1080, origin bottom left)
///   wait SECONDS | key Escape | send OBJECT/PATH Method | # comment
/// </summary>
public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.SceneLoaded += name => Console.WriteLine("[scene] " + name + " loaded");
		Engine.LoadScene("Logo", false);
		Engine.Step();
		Vector2 pointer = Vector2.zero;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				case "down": pointer = Point(w); Input.SetPointer(pointer.x, pointer.y, true); Engine.Step(); break;
				case "up": Input.SetPointer(pointer.x, pointer.y, false); Engine.Step(); break;
				case "tap":
					pointer = Point(w);
					Input.SetPointer(pointer.x, pointer.y, true);
					Engine.Step();
					Input.SetPointer(pointer.x, pointer.y, false);
					Engine.Step();
					break;
				case "move":
					Vector2 to = Point(w);
					int frames = w.Length > 3 ? int.Parse(w[3]) : 10;
					for (int i = 1; i <= frames; i++)
					{
						Vector2 p = pointer + (to - pointer) * (i / (float)frames);
						Input.SetPointer(p.x, p.y, true);
						Engine.Step();
					}
					pointer = to;
					break;
				case "wait": Engine.Run(float.Parse(w[1])); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Step(); break;
				case "send": Find(w[1])?.SendMessage(w[2]); Engine.Step(); break;
				default: Console.WriteLine("unknown input: " + line); break;
			}
			Console.WriteLine(State());
		}
	}

	static Vector2 Point(string[] w) => new Vector2(float.Parse(w[1]), float.Parse(w[2]));

	/// <summary>A loaded object by its path, the first part naming a root object.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null && t.name == parts[0]))
		{
			Transform found = parts.Length == 1 ? root : root.Find(parts[1]);
			if (found != null) return found.gameObject;
		}
		Console.WriteLine("no object " + path);
		return null;
	}

	/// <summary>The current level, the camera, what is held and where the level's movable things are.</summary>
	static string State()
	{
		string text = "  t=" + Time.time.ToString("F2");
		JungangJojulja jungang = JungangJojulja._Instance;
		if (jungang == null || jungang.sceneJojulja.currentLevelNum < 0 || jungang.sceneJojulja.levelTrs == null
			|| jungang.sceneJojulja.levelTrs[jungang.sceneJojulja.currentLevelNum] == null)
			return text;
		Transform level = jungang.sceneJojulja.GetCurLevelTransform();
		text += (jungang.isInIntro ? " intro" : "") + (jungang.m_CharSelectionR.m_Opened ? " tray=open" : "") + " level=" + level.name + " cam.x=" + Camera.main.transform.position.x.ToString("F2")
			+ " held=" + string.Join(",", UnityEngine.Object.FindObjectsOfType(typeof(BaneungMulchae)).Cast<BaneungMulchae>().Where(b => b.m_Pressed).Select(b => b.name).Distinct());
		foreach (EdongMulchae m in level.GetComponentsInChildren<EdongMulchae>().Concat(jungang.CharInitHolder.GetComponentsInChildren<EdongMulchae>()))
			text += " | " + m.name + " " + m.transform.position;
		return text;
	}
}
