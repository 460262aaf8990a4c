/*
 * These tests drive the game through GameTest helpers: StartGame boots it, Press, DragTo, Release
 * and Input.SetTouches feed pointer input, and Engine.Step or Engine.Run advance one frame or a
 * span of seconds before the asserts read the shared Jungang object and scene objects. Each test
 * calls StartGame first and then checks one path: start-up scene data, click against long press,
 * touch drag, camera pan and its limits, falling onto the ground, and going to the intro and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start-up, touch input, camera pan, drag and fall, home and back.</summary>
public class StartTests : GameTest
{
	/// <summary>
	/// Counts the live Intro objects; the home and back-key tests expect one while the intro is
	/// shown and none after Play.
	/// </summary>
	static int IntroCount => Object.FindObjectsOfType(typeof(Intro)).Length;

	[Fact]
	public void StartUpReachesRobbyWithItsSceneData()
	{
		StartGame();
		SceneData robby = Find("Robby").GetComponent<SceneData>();
		Assert.Equal((int)SceneList.Robby, Jungang.sceneJojulja.currentLevelNum);
		Assert.Equal(robby.m_FloorRects, Jungang.m_Camera.m_FloorRects);
		Assert.Equal(-10f, Jungang.m_Camera.m_MinX);
		Assert.Equal(30f, Jungang.m_Camera.m_MaxX);
		// The expected x is the left limit plus 5.9 × 1920 / 1080, so -10 + 10.489 ≈ 0.489,
		// compared to 3 decimals.
		Assert.Equal(-10f + 5.9f * 1920f / 1080f, Camera.main.transform.position.x, 3);
		Assert.False(Jungang.guiHelper.isLockOpen);
		Assert.True(Jungang.bannerBar.gameObject.activeSelf);
		Assert.Same(robby.audioClip, Find("Jungang/BGM").GetComponent<AudioSource>().clip);
		Assert.True(LocalDataController.Instance != null && AdmobJojuljaBanner.Instance != null);
		Assert.Null(Find("Logo") ?? Find("Loading"));
	}

	[Fact]
	public void TapCallsTheClickEventAndSlowPressDoesNot()
	{
		StartGame();
		var ball = Find("Robby/Ball").GetComponent<JungryuckMulchae>();
		int clicks = 0;
		ball.AddEvent(ActionType.Click, ball.gameObject, () => clicks++);
		Press(ball.transform.position);
		Assert.True(ball.m_Pressed);
		Release();
		Assert.False(ball.m_Pressed);
		Assert.Equal(1, clicks);
		Press(ball.transform.position);
		// Holding for 0.6 s before the release means it is not a click, so the count stays at 1.
		Engine.Run(0.6f);
		Release();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void TouchDragsAPropAsThePointerDoes()
	{
		StartGame();
		GameObject ball = Find("Robby/Ball");
		Vector3 from = Screen(ball.transform.position), to = Screen(new Vector3(5f, 4f, 0f));
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Engine.Step();
		// i / 10 runs 0.1 to 1.0, so the last Moved touch is already at the target before Ended.
		for (int i = 1; i <= 10; i++)
		{
			Input.SetTouches(new Touch { position = Vector3.Lerp(from, to, i / 10f), phase = TouchPhase.Moved });
			Engine.Step();
		}
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Engine.Step();
		// Clearing the touches leaves later frames with no pointer, so the ball is free to fall
		// during the next second.
		Input.SetTouches();
		Engine.Run(1f);
		Assert.Equal(5f, ball.transform.position.x, 2);
		// -1.2 is the ground's top -1.5 plus half the ball's 0.6 height.
		Assert.Equal(-1.2f, ball.transform.position.y, 2);
	}

	[Fact]
	public void DragOnEmptyFloorPansTheCameraWithinItsLimits()
	{
		StartGame();
		float start = Camera.main.transform.position.x;
		Press(new Vector3(start + 5f, 7f, 0f));
		// The pointer moves 10 units left over 30 steps, and the camera pans the other way.
		DragTo(new Vector3(start - 5f, 7f, 0f), 30);
		Release();
		Engine.Run(1f);
		Assert.True(Camera.main.transform.position.x > start + 2f);
		// A long drag past the left border comes back to the hard limit.
		Press(new Vector3(Camera.main.transform.position.x - 8f, 7f, 0f));
		DragTo(Camera.main.transform.position + new Vector3(9f, 0f, 0f), 10);
		Release();
		Engine.Run(3f);
		Assert.Equal(start, Camera.main.transform.position.x, 2);
		Assert.True(Jungang.LeftHideButton.isDown);
		Assert.Equal(2f, Find("Robby/Ball").transform.position.x);
		// A slow drag pans with less power: the power follows the pointer's speed.
		Press(new Vector3(start + 3f, 7f, 0f));
		DragTo(new Vector3(start + 1f, 7f, 0f), 60);
		// The power is read while the pointer is still held, before Release.
		Assert.InRange(Jungang.m_Camera.m_DragPower, 0.2f, 0.4f);
		Release();
	}

	[Fact]
	public void DroppedPropFallsOntoTheGround()
	{
		StartGame();
		GameObject ball = Find("Robby/Ball");
		Transform ground = Find("Robby/Ground").transform;
		Press(ball.transform.position);
		DragTo(new Vector3(3f, 4f, 0f));
		// While held, the prop sits at z -17; on landing it takes the ground's z instead.
		Assert.Equal(-17f, ball.transform.position.z);
		Release();
		Engine.Run(0.25f);
		float midFall = ball.transform.position.y;
		Engine.Run(1f);
		// The ground's top is at y -1.5 and the ball is 0.6 high; it lands on the ground's plane.
		Assert.InRange(midFall, -1.1f, 4f);
		Assert.Equal(-1.2f, ball.transform.position.y, 3);
		Assert.Equal(ground.position.z, ball.transform.position.z, 3);
		Assert.Empty(Jungang.m_Gravity.m_FallingObjects);
	}

	[Fact]
	public void HomeBringsTheIntroAndPlayReturnsToTheScene()
	{
		StartGame();
		AudioSource bgm = Find("Jungang/BGM").GetComponent<AudioSource>();
		Jungang.PushHomeButton();
		Engine.Run(1f);
		Assert.True(Jungang.isInIntro);
		Assert.Equal(1, IntroCount);
		Assert.False(bgm.isPlaying);
		Assert.False(Find("Jungang/GUI/Button").activeSelf);
		// SendMessage calls Play on the Intro object's components, and one frame is enough for the
		// scene to come back.
		Find("Intro").SendMessage("Play");
		Engine.Step();
		Assert.False(Jungang.isInIntro);
		Assert.Equal(0, IntroCount);
		Assert.True(bgm.isPlaying);
		Assert.True(Find("Jungang/GUI/Button").activeSelf);
	}

	[Fact]
	public void BackKeyWhileTheIntroIsShownLoadsNothingMore()
	{
		StartGame();
		Input.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Assert.True(Jungang.isInIntro);
		// A second Escape while the intro is up must not add another intro.
		Input.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal(1, IntroCount);
	}
}
