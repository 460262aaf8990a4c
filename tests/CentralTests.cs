/*
 * Plays the game through the GameTest helpers: StartGame, then Press, DragTo, Release and Tap at
 * world positions, optionally through the tray's camera. Engine.Run advances the game by a span of
 * time between assertions. Each test checks what the scripts leave behind, such as parents,
 * layers, positions, animator states, the one-shot sounds heard and the level, floor and ad
 * counters. Checks on sounds read the clips played by Jungang/Sounds, so tests clear that list
 * before the step they want to isolate.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Characters, the character tray, level navigation and the elevator.</summary>
public class CentralTests : GameTest
{
	static JuingongSeontakJojulja Tray => Jungang.m_CharSelectionR;
	static Camera TrayCamera => Find("Jungang/CharSelection/Camera").GetComponent<Camera>();
	static List<AudioClip> Played => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots;
	/// <summary>
	/// A sound counts as heard when a played clip is named exactly like the enum value.
	/// </summary>
	static bool Heard(SoriJongryu s) => Played.Any(c => c.name == s.ToString());
	/// <summary>
	/// levelTrs is indexed by the SceneList value cast to int.
	/// </summary>
	static Transform Level(SceneList level) => Jungang.sceneJojulja.levelTrs[(int)level];
	static float FadeAlpha => Find("Jungang/World/Main Camera/FadeFrontSprite/FadeA").GetComponent<SpriteRenderer>().color.a;
	static bool InState(Juingong c, string state) => c.m_Animator.GetCurrentAnimatorStateInfo(0).IsName(state);

	[Fact]
	public void CharacterIsPickedUpDraggedAndFallsOnRelease()
	{
		StartGame();
		Juingong c = Find("Robby/Juingong").GetComponent<Juingong>();
		GameObject body = Find("Robby/Juingong/Body"), held = null;
		Engine.Build(() => held = Scenes.Obj("HeldCup", c.handTrigger.transform, Vector3.zero));
		held.layer = 22;
		Press(c.transform.position);
		// While held, the character, its body and the held object move to layer 21 and the hand
		// trigger to layer 2. Layer 2 is the one Physics2D.DefaultRaycastLayers leaves out, so
		// default queries skip the hand trigger.
		Assert.Equal(new[] { 21, 21, 21, 2 }, new[] { c.gameObject.layer, body.layer, held.layer, c.handTrigger.gameObject.layer });
		DragTo(new Vector3(3f, 4f, 0f), 20);
		// A dragged character is brought forward to z -17.
		Assert.Equal(-17f, c.transform.position.z);
		// Dragging toward +x gives animator layer 3 weight and a negative DragPowerHorizontal.
		Assert.True(c.m_Animator.GetLayerWeight(3) > 0f && c.m_Animator.GetFloat("DragPowerHorizontal") < 0f);
		Played.Clear();
		Release();
		Assert.True(Heard(SoriJongryu.ActionUp));
		// On release the character and body go to layer 14, and the held object returns to the
		// layer 22 it was given above.
		Assert.Equal(new[] { 14, 14, 22 }, new[] { c.gameObject.layer, body.layer, held.layer });
		Engine.Run(1f);
		// The ground's top is at -1.5 and the character is 2 high.
		Assert.Equal(-0.5f, c.transform.position.y, 3);
		Assert.Equal(0f, c.m_Animator.GetLayerWeight(3));
	}

	[Fact]
	public void ExpressionsAndMomentStatesReturnToRest()
	{
		StartGame();
		Juingong c = Find("Robby/Juingong").GetComponent<Juingong>();
		// Supplies a SitDown clip lasting 1 s, which sets how long the moment state later in this
		// test lasts.
		c.m_Animator.runtimeAnimatorController.animationClips = new[] { new AnimationClip("SitDown", 1f) };
		c.PlayFacialMomentExpression(ExpressionType.Smile);
		Assert.True(InState(c, "Smile") && Heard(c.laughSound));
		Engine.Run(0.55f);
		// The smile is still showing after 0.55 s and back to Neutral by 0.65 s.
		Assert.True(InState(c, "Smile"));
		Engine.Run(0.1f);
		Assert.True(InState(c, "Neutral"));

		c.PlayFacialExpressionFast(ExpressionType.Eat);
		Assert.Equal(ExpressionType.Eat, c.m_CurrentEmotion);
		// Instantiated copies carry the "(Clone)" suffix, so this finds the spawned eating
		// particle.
		Assert.NotNull(Find("EatingParticle(Clone)"));
		Engine.Run(0.05f);
		// The emotion value resets within 0.05 s, while the animator still shows Eat.
		Assert.Equal(ExpressionType.Neutral, c.m_CurrentEmotion);
		Assert.True(InState(c, "Eat"));

		// A moment state lasts the length of the clip named like it.
		c.SetAnimatorStateMoment("SitDown");
		Assert.True(c.m_Animator.GetBool("SitDown"));
		Assert.Equal(StateTypes.SitDown, c.curStateTypes);
		// 1.05 s is just past the 1 s SitDown clip, so the state has ended and the character is
		// Idle again.
		Engine.Run(1.05f);
		Assert.False(c.m_Animator.GetBool("SitDown"));
		Assert.Equal(StateTypes.Idle, c.curStateTypes);
	}

	[Fact]
	public void SpineEventsPlaySoundsAndStatesSetSpineTracks()
	{
		StartGame();
		Juingong c = null;
		Engine.Build(() =>
		{
			c = Scenes.Character("SpineKid", Find("Robby").transform, new Vector3(8f, 0f, 0f));
			c.gameObject.AddComponent<SkeletonAnimation>();
			var events = c.gameObject.AddComponent<SpineEventHandler>();
			events.pain = SoriJongryu.Healing;
			events.laughNameList = new List<SoriJongryu> { SoriJongryu.ButtonClick };
			var drink = new AnimationClip("Drink", 1f);
			// Events fire at 0.1 s and 0.3 s. After 0.2 s only DrinkActionA has fired, giving the
			// Drink sound; after 0.4 s DrinkActionB has also fired, playing the pain sound, which
			// is set to Healing here.
			drink.AddEvent(new AnimationEvent { time = 0.1f, functionName = "DrinkActionA" });
			drink.AddEvent(new AnimationEvent { time = 0.3f, functionName = "DrinkActionB" });
			RuntimeAnimatorController controller = c.GetComponent<Animator>().runtimeAnimatorController;
			controller.animationClips = new[] { drink };
			var dance = ScriptableObject.CreateInstance<SpineAnimationPlayer>();
			dance.animationName = "Dance";
			dance.speed = 0.8f;
			dance.track = 2;
			// Behaviours are keyed by state name, so playing Dance runs the SpineAnimationPlayer,
			// which sets track 2 with the speed 0.8 as its timeScale.
			controller.stateBehaviours["Dance"] = new StateMachineBehaviour[] { dance };
			c.gameObject.AddComponent<testSpine>();
		});
		Engine.Run(1f);
		Spine.AnimationState state = c.GetComponent<SkeletonAnimation>().state;
		Assert.True(state.GetCurrent(0).AnimationName == "Idle" && state.GetCurrent(0).loop);
		Spine.TrackEntry drag = state.GetCurrent(5);
		// The drag pose is expected on track 5 as a one-shot, with a mixTime of 0.5 and a
		// mixDuration of 1.
		Assert.Equal(("DragHorizontalRight", false, 0.5f, 1f), (drag.AnimationName, drag.loop, drag.mixTime, drag.mixDuration));

		c.m_Animator.Play("Drink");
		Engine.Run(0.2f);
		Assert.True(Heard(SoriJongryu.Drink) && !Heard(SoriJongryu.Healing));
		Engine.Run(0.2f);
		Assert.True(Heard(SoriJongryu.Healing));

		c.m_Animator.Play("Dance");
		Spine.TrackEntry entry = state.GetCurrent(2);
		Assert.Equal(("Dance", true, 0.8f, 1f), (entry.AnimationName, entry.loop, entry.timeScale, entry.mixDuration));

		// A laugh event laughs only about half the time, with a sound of the list.
		Played.Clear();
		for (int i = 0; i < 40; i++) c.SendMessage("LaughA");
		// At about one in two, 40 calls average 20 laughs; the band from 8 to 32 leaves room for
		// chance.
		Assert.InRange(Played.Count, 8, 32);
		Assert.All(Played, clip => Assert.Equal("ButtonClick", clip.name));
	}

	[Fact]
	public void TrayOpensAndACharacterIsDraggedIntoTheLevelAndBack()
	{
		StartGame();
		Tray.TogglePanel();
		Engine.Run(1f);
		Assert.True(Tray.m_Opened && Find("Jungang/CharSelection/TrayPanel").activeSelf);
		Assert.Equal(Tray.m_OpenedHeight, TrayCamera.transform.position.y, 3);
		// With the tray open the main camera sits at y 1.3, against 3.3 with the tray closed.
		Assert.Equal(1.3f, Camera.main.transform.position.y, 3);
		Juingong c = Tray.m_CharactersInGUI[0];
		// A quick tap lifts it into the drag pose and lets it fade back out.
		Tap(c.transform.position, TrayCamera);
		Engine.Run(1f);
		Assert.Equal(0f, c.m_Animator.GetLayerWeight(3));
		Press(c.transform.position, TrayCamera);
		DragTo(c.transform.position + new Vector3(2f, 0.5f, 0f), 10, TrayCamera);
		// The first drag moves within the tray camera's view; the second continues in main-camera
		// coordinates and brings the character into the level.
		DragTo(new Vector3(2f, 3f, 0f), 20);
		Assert.Same(Jungang.CharInitHolder, c.transform.parent);
		Assert.True(!c.m_InGUI && c.m_UseGravity && c.m_Floor == Jungang.GetCurrentFloor());
		Assert.Contains(c, Tray.m_CharactersInScene);
		Engine.Run(0.4f);
		// After 0.4 s the character has grown from its tray scale to inGameScale.
		Assert.Equal(Vector3.one * c.inGameScale, c.transform.localScale);
		Release();
		Engine.Run(1f);
		Assert.Equal(-0.5f, c.transform.position.y, 3);

		Press(c.transform.position);
		// Dragging down to y -3.5 puts the character back into the tray.
		DragTo(new Vector3(0f, -3.5f, 0f), 20);
		Assert.True(c.m_InGUI);
		Release();
		Engine.Run(1.5f);
		Assert.Same(Find("Jungang/CharSelection/Rig/RigHolder").transform, c.transform.parent);
		Assert.Equal(Vector3.one * c.guiScale, c.transform.localScale);
		// Three characters stand one slot apart, centred on the holder.
		Assert.Equal(new[] { -2.25f, -0.75f, 0.75f }, Tray.m_CharactersInGUI.Select(t => t.transform.localPosition.x));
		Assert.All(Tray.m_CharactersInGUI, t => Assert.Equal(-7.5f, t.transform.localPosition.y));
	}

	[Fact]
	public void TrayClosesItselfWhenIdleAndItsLockedAdCharacterIgnoresInput()
	{
		StartGame();
		Tray.TogglePanel();
		Engine.Run(1f);
		// The third tray character is the locked ad character.
		Juingong ad = Tray.m_CharactersInGUI[2];
		Assert.True(ad.isLocked);
		Vector3 start = ad.transform.position;
		Press(start + new Vector3(0f, 0.6f, 0f), TrayCamera);
		DragTo(new Vector3(2f, 3f, 0f), 10);
		Release();
		Assert.False(ad.m_Pressed);
		// The press 0.6 above it and the drag leave it unpressed, unmoved and on layer 14.
		Assert.Equal(start, ad.transform.position);
		Assert.Equal(14, ad.gameObject.layer);

		// A drag on the tray's empty part scrolls the row, no further than its limit, and keeps it open.
		Engine.Run(5f);
		Transform holder = Tray.transform.Find("Rig/RigHolder");
		Press(new Vector3(8f, -6f, 0f), TrayCamera);
		DragTo(new Vector3(-5f, -6f, 0f), 10, TrayCamera);
		Release();
		// The drag moved 13 units left, but the holder stops at x -3.
		Assert.Equal(-3f, holder.position.x, 3);
		Engine.Run(9.5f);
		Assert.True(Tray.m_Opened);
		Engine.Run(0.6f);
		// The tray stays open 9.5 s after the scroll and has closed by 10.1 s.
		Assert.False(Tray.m_Opened);
		Engine.Run(1.1f);
		Assert.Equal(Tray.m_ClosedHeight, TrayCamera.transform.position.y, 3);
		Assert.Equal(3.3f, Camera.main.transform.position.y, 3);
		// Once closed, both the Rig object and RigTrs are hidden.
		Assert.False(Tray.transform.Find("Rig").gameObject.activeSelf || Tray.RigTrs.gameObject.activeSelf);
	}

	[Fact]
	public void TrayOpenedAgainShowsItsRigAndACharacterTakenOutAtOnceStillLowersTheCamera()
	{
		StartGame();
		GameObject rig = Find("Jungang/CharSelection/Rig");
		Tray.TogglePanel();
		Engine.Run(1f);
		Tray.TogglePanel();
		Engine.Run(1.5f);
		// Opened again, a character dragged out at once: the level camera still goes down.
		Tray.TogglePanel();
		Engine.Run(0.1f);
		Juingong c = Tray.m_CharactersInGUI[0];
		Press(c.transform.position, TrayCamera);
		DragTo(c.transform.position + new Vector3(2f, 0.5f, 0f), 5, TrayCamera);
		DragTo(new Vector3(2f, 3f, 0f), 10);
		Release();
		Engine.Run(1f);
		Assert.Contains(c, Tray.m_CharactersInScene);
		Assert.Equal(1.3f, Camera.main.transform.position.y, 3);
		// Reopening shows the rig that closing hid.
		Assert.True(rig.activeSelf && Tray.RigTrs.gameObject.activeSelf);
	}

	[Fact]
	public void SignTapsSwitchLevelsAndEveryThirdMoveAsksForAnAd()
	{
		// Fill makes an interstitial ad available, and Shown counts the ads displayed.
		InterstitialAd.Fill = true;
		StartGame();
		int shown = InterstitialAd.Shown;
		Juingong hero = Find("Robby/Juingong").GetComponent<Juingong>();
		Vector3 spot = hero.transform.position;
		Camera.main.transform.position = new Vector3(19.51f, 3.3f, -30f);
		Tap(Find("Robby/GardenSign").transform.position);
		Engine.Run(0.25f);
		Assert.InRange(FadeAlpha, 0.3f, 0.7f);
		Assert.True(Level(SceneList.Robby).gameObject.activeSelf);
		Engine.Run(1f);
		Assert.False(Level(SceneList.Robby).gameObject.activeSelf);
		Assert.Equal((int)SceneList.Garden, Jungang.sceneJojulja.currentLevelNum);
		Assert.Equal(Find("Garden").GetComponent<SceneData>().m_FloorRects, Jungang.m_Camera.m_FloorRects);
		// 5.9 × 1920/1080 ≈ 10.49 with the default 1920×1080 screen, so the camera lands at x ≈
		// 0.49. Likewise 30 - 10.49 = 19.51, the x the camera started at in Robby.
		Assert.Equal(-10f + 5.9f * 1920f / 1080f, Camera.main.transform.position.x, 3);
		Assert.Equal(0f, FadeAlpha);
		// Robby's character waits in the tray and comes back to its spot with its level.
		Assert.True(hero.m_InGUI && Tray.m_CharactersInGUI.Contains(hero));

		Tap(Find("Garden/RobbySign").transform.position);
		Engine.Run(1.5f);
		Assert.False(Level(SceneList.Garden).gameObject.activeSelf);
		Assert.True(!hero.m_InGUI && Tray.m_CharactersInScene.Contains(hero));
		Assert.Equal(spot, hero.transform.position);
		Assert.Equal(30f - 5.9f * 1920f / 1080f, Camera.main.transform.position.x, 3);
		Assert.Equal(shown, InterstitialAd.Shown);
		Tap(Find("Robby/GardenSign").transform.position);
		Engine.Run(3f);
		// Robby→Garden, Garden→Robby, then Robby→Garden again makes the third move, which shows
		// one ad and resets AdCounter to 0.
		Assert.Equal(shown + 1, InterstitialAd.Shown);
		Assert.Equal(0, Jungang.AdCounter);
		Assert.Equal((int)SceneList.Garden, Jungang.sceneJojulja.currentLevelNum);
	}

	[Fact]
	public void LockedLevelExitsThroughItsFirstSignAndTheSecretPopupOpensAndCloses()
	{
		StartGame();
		Camera.main.transform.position = new Vector3(19.51f, 3.3f, -30f);
		Tap(Find("Robby/GardenSign").transform.position);
		Engine.Run(1.5f);
		GameObject secret = Find("Jungang/GUI").transform.Find("SecretRoom").gameObject;
		Tap(Find("Garden/SecretDoor").transform.position);
		// Tapping the secret door opens the SecretRoom popup and plays a click.
		Assert.True(secret.activeSelf && Heard(SoriJongryu.ButtonClick));
		Jungang.SecretUIClose();
		Engine.Run(0.4f);
		Assert.True(secret.activeSelf);
		Engine.Run(0.2f);
		// The popup closes between 0.4 s and 0.6 s after SecretUIClose.
		Assert.False(secret.activeSelf);

		Camera.main.transform.position = new Vector3(9.51f, 3.3f, -30f);
		Tap(Find("Garden/RestaurantSign").transform.position);
		Engine.Run(1.5f);
		Assert.Equal((int)SceneList.Restaurant, Jungang.sceneJojulja.currentLevelNum);
		Assert.True(Jungang.guiHelper.isLockOpen && Find("Jungang/GUI/Lock").activeSelf);
		// A locked level counts no move toward the ad, and the tray stays shut over its lock.
		Assert.Equal(1, Jungang.AdCounter);
		Tray.TogglePanel();
		Assert.False(Tray.m_Opened);
		// The back key, like Home, does not pass the lock.
		Input.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Assert.False(Jungang.isInIntro);

		// The exit button returns to Garden, the level this locked level's first sign leads to.
		Jungang.PushExitButton();
		Engine.Run(1.5f);
		Assert.Equal((int)SceneList.Garden, Jungang.sceneJojulja.currentLevelNum);
		Assert.False(Jungang.guiHelper.isLockOpen || Level(SceneList.Restaurant).gameObject.activeSelf);
		// 20 - 10.49 = 9.51, the camera x used for the Restaurant sign tap.
		Assert.Equal(20f - 5.9f * 1920f / 1080f, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void ElevatorRidesUpAFloorWithAPropDroppedOnIt()
	{
		StartGame();
		GameObject ball = Find("Robby/Ball");
		Transform rigHolder = Find("Jungang/Elevator/Rig/RigHolder").transform;
		Press(ball.transform.position);
		// The ball is dropped onto the elevator at (-6, 1); after 1 s it hangs under the rig's
		// holder.
		DragTo(new Vector3(-6f, 1f, 0f));
		Release();
		Engine.Run(1f);
		Assert.Same(rigHolder, ball.transform.parent);

		Tap(Find("Robby/ElevatorDoor/UpButton").transform.position);
		Assert.True(Heard(SoriJongryu.ElevatorDoor));
		Engine.Run(1f);
		Assert.True(Heard(SoriJongryu.ElevatorIng));
		Assert.Equal((int)SceneList.DoctorOffice, Jungang.sceneJojulja.currentLevelNum);
		Engine.Run(3f);
		Assert.True(Heard(SoriJongryu.ElevatorBell));
		Assert.False(Level(SceneList.Robby).gameObject.activeSelf);
		// Camera and ball both rise by exactly one FloorHeight, the ball from y -1.2.
		Assert.Equal(3.3f + Scenes.FloorHeight, Camera.main.transform.position.y, 3);
		Assert.Equal(-1.2f + Scenes.FloorHeight, ball.transform.position.y, 3);
		Elevator door = Find("DoctorOffice/ElevatorDoor").GetComponent<Elevator>();
		Engine.Run(0.7f);
		Assert.True(door.isDoorOpen && Jungang.Elevator.curElevatorDoor == door);
		// The office door's right panel has slid open to x -4.5.
		Assert.Equal(-4.5f, door.DoorR.position.x, 3);

		// The next press takes the prop off the rig into the level.
		Press(ball.transform.position);
		// Pressing the ball moves it from the rig to the office level at once, before any drag.
		Assert.Same(Level(SceneList.DoctorOffice), ball.transform.parent);
		DragTo(ball.transform.position + new Vector3(5f, 0f, 0f));
		Release();
		Assert.Same(Level(SceneList.DoctorOffice), ball.transform.parent);
	}

	[Fact]
	public void ElevatorButtonsDoNothingWithDoorsShutOrMovingOrWhenDisabled()
	{
		StartGame();
		Transform rig = Find("Jungang/Elevator/Rig").transform;
		ElevaBtn down = Find("Robby/ElevatorDoor/DownButton").GetComponent<ElevaBtn>();
		Press(down.transform.position);
		Assert.Same(down.OnBtn, down.GetComponent<SpriteRenderer>().sprite);
		Release();
		// The button shows its On sprite while held and switches back to Off on release.
		Assert.Same(down.OffBtn, down.GetComponent<SpriteRenderer>().sprite);
		Engine.Run(1.5f);
		// On the bottom floor, a down press opens Robby's own elevator door within 1.5 s.
		Assert.True(Find("Robby/ElevatorDoor").GetComponent<Elevator>().isDoorOpen);

		Tap(Find("Robby/ElevatorDoor/UpButton").transform.position);
		Engine.Run(1.5f);
		// On the way up Robby's doors are shut; on arrival the office's doors are still opening.
		Tap(Find("Robby/ElevatorDoor/UpButton").transform.position);
		Engine.Run(2.6f);
		Elevator office = Find("DoctorOffice/ElevatorDoor").GetComponent<Elevator>();
		Assert.True(office.isAimIng && office.isDoorOpen);
		// The office's doors are still opening on arrival (isAimIng), so this down tap is ignored
		// as well.
		Tap(Find("DoctorOffice/ElevatorDoor/DownButton").transform.position);
		Engine.Run(4.5f);
		Assert.Equal(Scenes.FloorHeight, rig.localPosition.y, 3);
		Assert.Equal((int)SceneList.DoctorOffice, Jungang.sceneJojulja.currentLevelNum);
		// After 4.5 s the rig is still one FloorHeight up, at the DoctorOffice on floor 2.
		Assert.Equal(2, Jungang.sceneJojulja.currentFloor);
	}
}
