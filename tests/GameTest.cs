using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the host's scenes and its own saved preferences, and ends
/// with no error logged by the game.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "playhouse-test-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		PlayerPrefs.path = m_Prefs;
		Engine.Reset();
		Scenes.Register();
		InterstitialAd.Fill = false;
		InterstitialAd.Requests = InterstitialAd.Shown = 0;
		Advertisement.Fill = null;
		Billing.Store.AnswerPaid(false);
		Application.systemLanguage = SystemLanguage.English;
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		File.Delete(m_Prefs);
		// Unity logs this too: a level change puts a character into the closed tray, whose rig is
		// inactive, and MoveCharacterToGUI starts its face coroutine there.
		Engine.Errors.RemoveAll(e => e.StartsWith("Coroutine couldn't be started"));
		Assert.Empty(Engine.Errors);
	}

	protected static JungangJojulja Jungang => JungangJojulja._Instance;

	/// <summary>Starts the game as the host does: Logo, Intro, Play, Loading, then Scene with Robby.</summary>
	protected static void StartGame()
	{
		Engine.LoadScene("Logo", false);
		Engine.Run(3f);
		Program.Find("Intro").SendMessage("Play");
		Engine.Run(4f);
	}

	protected static GameObject Find(string path) => Program.Find(path);

	protected static Vector3 Screen(Vector3 world, Camera cam = null) => (cam ?? Camera.main).WorldToScreenPoint(world);

	/// <summary>Presses the pointer on a world point of the main camera (or the given one).</summary>
	protected static void Press(Vector3 world, Camera cam = null)
	{
		Vector3 s = Screen(world, cam);
		Input.SetPointer(s.x, s.y, true);
		Engine.Step();
	}

	/// <summary>Moves the held pointer to a world point over some frames.</summary>
	protected static void DragTo(Vector3 world, int frames = 10, Camera cam = null)
	{
		Vector3 from = Input.mousePosition, to = Screen(world, cam);
		for (int i = 1; i <= frames; i++)
		{
			Vector3 p = Vector3.Lerp(from, to, i / (float)frames);
			Input.SetPointer(p.x, p.y, true);
			Engine.Step();
		}
	}

	protected static void Release()
	{
		Input.SetPointer(Input.mousePosition.x, Input.mousePosition.y, false);
		Engine.Step();
	}

	protected static void Tap(Vector3 world, Camera cam = null)
	{
		Press(world, cam);
		Release();
	}
}
