/*
 * Drives the game's service layers and checks the state they leave behind: level locks, rewarded
 * ads, the no-ads purchase, interstitials and the banner, saved progress, the ad timer, sound,
 * particles and snapping. Each test starts the game and queues canned answers through
 * Advertisement.Fill, InterstitialAd.Fill or Billing.Store.AnswerPaid before pressing the matching
 * button. It then advances time with Engine.Run or Engine.Step so coroutines and fades finish
 * before it asserts. NewRun rebuilds the game so a test can check what survives through
 * PlayerPrefs and LocalDataController, and the snapping helpers build holders and items inside
 * Engine.Build and drag them with Press, DragTo and Release.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Locked levels and rewarded ads, no-ads purchase, interstitial and banner,
/// saved progress, sound, particles and snapping.</summary>
public class ServiceTests : GameTest
{
	/// <summary>
	/// Every ad outcome that must not grant a reward: no answer at all (null), a skipped ad and a
	/// failed ad. The lock and character tests loop over all three before trying the single
	/// Finished case that does unlock.
	/// </summary>
	static readonly ShowResult?[] s_NoReward = { null, ShowResult.Skipped, ShowResult.Failed };

	/// <summary>Moves through a level's sign (the call its tap makes) and waits for the fades.</summary>
	static void Go(string sign)
	{
		Find(sign).GetComponent<NextSignButton>().MoveNextLevel();
		// Every third open move waits 1.5 s more for an interstitial.
		Engine.Run(3f);
	}

	/// <summary>A new run of the game: everything is built again and the saved file read again.</summary>
	static void NewRun()
	{
		Engine.Reset();
		Scenes.Register();
		StartGame();
	}

	/// <summary>Opens the tray and returns its ad character (the third one).</summary>
	static Juingong OpenTray()
	{
		JuingongSeontakJojulja tray = Jungang.m_CharSelectionR;
		tray.TogglePanel();
		// The 1.5 s run lets the panel finish opening before any character in it is read or
		// tapped.
		Engine.Run(1.5f);
		return tray.m_CharactersInGUI[2];
	}

	/// <summary>
	/// Yields no live button once the character is unlocked, which the saved-progress test checks
	/// with Assert.Null.
	/// </summary>
	static PlayAdsButton AdsButton(Juingong c) => c.GetComponentInChildren<PlayAdsButton>();

	/// <summary>
	/// Reads the sprite name a UI2DSprite shows, so the lock popup's labels can be compared by name
	/// for the chosen language.
	/// </summary>
	static string Label(Transform t) => t.GetComponent<UI2DSprite>().sprite2D.name;

	[Fact]
	public void LockedLevelShowsThePopupAndOnlyAFinishedAdOpensItForGood()
	{
		// The language is set before StartGame so the GUI is built with the Turkish label sprites.
		Application.systemLanguage = SystemLanguage.Turkish;
		StartGame();
		Go("Robby/GardenSign");
		// Robby to Garden is open from the start; Garden to Restaurant lands on a level that is
		// locked until a rewarded ad finishes.
		Go("Garden/RestaurantSign");
		GUIHelper gui = Jungang.guiHelper;
		Assert.True(gui.isLockOpen && Find("Jungang/GUI/Lock").activeSelf && Jungang.m_Camera.curSceneLocked);
		// The expected names run 0 to 3 in the same order as the fields: no-ads, watch-ads, no-ads
		// price, free.
		Assert.Equal(new[] { "ADsLabel_Turkey_0", "ADsLabel_Turkey_1", "ADsLabel_Turkey_2", "ADsLabel_Turkey_3" },
			new[] { gui.ADsLabel_NoAds, gui.ADsLabel_WatchAds, gui.ADsLabel_NoAdsPrice, gui.ADsLabel_Free }.Select(Label));
		foreach (ShowResult? result in s_NoReward)
		{
			Advertisement.Fill = result;
			Jungang.PushWatchAdButton();
			// The 1 s run gives the ad answer time to reach the game before the lock is checked.
			Engine.Run(1f);
			Assert.True(gui.isLockOpen);
			Assert.False(LocalDataController.Instance.IsScenePossible("Restaurant"));
		}
		Advertisement.Fill = ShowResult.Finished;
		Jungang.PushWatchAdButton();
		Engine.Run(1f);
		Assert.False(gui.isLockOpen || Find("Jungang/GUI/Lock").activeSelf || Jungang.m_Camera.curSceneLocked);
		Assert.True(LocalDataController.Instance.IsScenePossible("Restaurant"));
		// Left and entered again, the level stays open.
		Advertisement.Fill = null;
		Go("Restaurant/GardenSign");
		Go("Garden/RestaurantSign");
		// currentLevelNum is an int, so the SceneList value is cast for the comparison.
		Assert.Equal((int)SceneList.Restaurant, Jungang.sceneJojulja.currentLevelNum);
		Assert.False(gui.isLockOpen);
	}

	[Fact]
	public void AdCharacterButtonUnlocksOnlyOnAFinishedAd()
	{
		StartGame();
		Juingong c = OpenTray();
		Camera trayCam = Jungang.m_CharSelectionR.m_Camera;
		PlayAdsButton button = AdsButton(c);
		Assert.True(c.isLocked);
		// cNum 0 is the index later checked with IsCharacterPossible(0), and this button is the
		// only entry in PlayAdsButtonList.
		Assert.Equal(0, button.cNum);
		Assert.Equal(new[] { button }, Jungang.PlayAdsButtonList);
		foreach (ShowResult? result in s_NoReward)
		{
			Advertisement.Fill = result;
			// The tap is cast through the tray's own camera because the button is drawn in the
			// tray's view rather than the main camera's.
			Tap(button.transform.position, trayCam);
			Engine.Step();
			// A Unity object used as a bool is true only while it has not been destroyed, so this
			// also checks the button survives each non-rewarding answer.
			Assert.True(c.isLocked && button);
		}
		Advertisement.Fill = ShowResult.Finished;
		Tap(button.transform.position, trayCam);
		Engine.Step();
		Assert.False(c.isLocked);
		// False here means the button object was destroyed by the unlock.
		Assert.False(button);
		Assert.True(LocalDataController.Instance.IsCharacterPossible(0));
		// The destroyed button stays in PlayAdsButtonList; a purchase afterwards
		// still unlocks, drops the banner and logs nothing.
		Assert.Single(Jungang.PlayAdsButtonList);
		// The paid answer is queued before the press so this purchase goes through.
		Billing.Store.AnswerPaid(true);
		Jungang.PushNoAdsButton();
		Engine.Run(1f);
		Assert.False(AdmobJojuljaBanner.Instance.gameObject.activeSelf);
		Assert.False(c.isLocked);
	}

	[Fact]
	public void NoAdsIsBoughtOnlyOnAPaidAnswer()
	{
		StartGame();
		// The tray is not opened; the third character's ad button still exists and must vanish
		// with the purchase.
		Juingong c = Jungang.m_CharSelectionR.m_CharactersInGUI[2];
		PlayAdsButton button = AdsButton(c);
		BannerView banner = AdmobJojuljaBanner.Instance.bannerView;
		// No paid answer is queued for this first press, so nothing is bought and ads mode stays
		// 0.
		Jungang.PushNoAdsButton();
		Engine.Run(1f);
		Assert.Equal(0, LocalDataController.Instance.GetAdsMode());
		Assert.True(banner.isShowing && Jungang.bannerBar.gameObject.activeSelf && c.isLocked && button);
		Billing.Store.AnswerPaid(true);
		Jungang.PushNoAdsButton();
		Engine.Run(1f);
		Assert.Equal(1, LocalDataController.Instance.GetAdsMode());
		Assert.False(banner.isShowing || Jungang.bannerBar.gameObject.activeSelf || c.isLocked);
		Assert.False(button);
		Assert.True(LocalDataController.Instance.IsCharacterPossible(0));
		// Once the banner bar is gone, the main camera is expected at orthographic size 5.
		Assert.Equal(5f, Camera.main.orthographicSize);
	}

	[Fact]
	public void InterstitialShowsOnEverySecondCallWhenLoadedAndOnlyInAdsMode0()
	{
		StartGame();
		AdmobJojulja admob = AdmobJojulja.Instance;
		BannerView banner = AdmobJojuljaBanner.Instance.bannerView;
		// Start requests one ad and the scene's first show, finding none loaded, requests again.
		Assert.Equal(2, InterstitialAd.Requests);
		Assert.True(banner.isShowing);
		// From here each new request loads an ad. Traced: call 1 is an off turn; call 2 is a
		// showing turn but nothing from the earlier unfilled requests is loaded, so it only
		// requests (3); call 3 is off; call 4 finds the ad from request 3 loaded, shows it and
		// requests again (4).
		InterstitialAd.Fill = true;
		admob.ShowAdRoutineAccum();
		Assert.Equal(2, InterstitialAd.Requests);
		admob.ShowAdRoutineAccum();
		Assert.Equal((0, 3), (InterstitialAd.Shown, InterstitialAd.Requests));
		admob.ShowAdRoutineAccum();
		Assert.Equal(0, InterstitialAd.Shown);
		admob.ShowAdRoutineAccum();
		Assert.Equal((1, 4), (InterstitialAd.Shown, InterstitialAd.Requests));
		// Home hides the banner, Play shows it again.
		Jungang.PushHomeButton();
		Engine.Run(1f);
		Assert.False(banner.isShowing);
		// SendMessage calls the Intro object's Play method, the same handler its button uses.
		Find("Intro").SendMessage("Play");
		Engine.Step();
		Assert.True(banner.isShowing);
		// In ads mode 1 a new run requests nothing and has no banner.
		LocalDataController.Instance.SetAdsMode(1);
		InterstitialAd.Requests = InterstitialAd.Shown = 0;
		NewRun();
		AdmobJojulja.Instance.ShowAdRoutineAccum();
		AdmobJojulja.Instance.ShowAdRoutineAccum();
		Assert.Equal((0, 0), (InterstitialAd.Shown, InterstitialAd.Requests));
		// In mode 1 no banner view is ever created, not merely hidden.
		Assert.Null(AdmobJojuljaBanner.Instance.bannerView);
		Assert.False(Jungang.bannerBar.gameObject.activeSelf);
	}

	[Fact]
	public void SavedProgressIsReadByANewRunButAnEditedValueIsNot()
	{
		StartGame();
		LocalDataController data = LocalDataController.Instance;
		data.SetScenePossible("Restaurant");
		data.SetCharacterPossible(0);
		// Writing the raw key changes neither the running game nor the next run, which both still
		// report mode 0.
		PlayerPrefs.SetString("AdsSet", "1");
		Assert.Equal(0, data.GetAdsMode());
		NewRun();
		Assert.Equal(0, LocalDataController.Instance.GetAdsMode());
		// Mode 0 is unchanged, so the new run still shows the banner bar.
		Assert.True(Jungang.bannerBar.gameObject.activeSelf);
		Juingong c = OpenTray();
		Assert.False(c.isLocked);
		// The saved character unlock removes the ad button when the tray is built.
		Assert.Null(AdsButton(c));
		// The tray is closed again and given 1.5 s so the level signs can be used.
		Jungang.m_CharSelectionR.TogglePanel();
		Engine.Run(1.5f);
		Go("Robby/GardenSign");
		Go("Garden/RestaurantSign");
		Assert.Equal((int)SceneList.Restaurant, Jungang.sceneJojulja.currentLevelNum);
		Assert.False(Jungang.guiHelper.isLockOpen);
	}

	[Fact]
	public void AdTimerUnlocksForFifteenMinutesAcrossRunsThenLocks()
	{
		StartGame();
		Timer timer = Find("Jungang/GUI/AdsTimer").GetComponent<Timer>();
		Assert.False(timer.IsUnlockedWithAds());
		// TimerOn starts a fifteen-minute window, so after 1.5 s the text reads 14:5 followed by
		// one more digit, for example 14:58.
		timer.TimerOn();
		Engine.Run(1.5f);
		Assert.True(timer.IsUnlockedWithAds());
		Assert.StartsWith("14:5", timer.timeText.text);
		// The countdown text sits at y -339 while the unlock runs and at -432 once it has expired.
		Assert.Equal(-339f, timer.timeText.transform.localPosition.y, 3);
		NewRun();
		// The new run rebuilt the GUI, so the timer component is fetched again.
		timer = Find("Jungang/GUI/AdsTimer").GetComponent<Timer>();
		Assert.True(timer.IsUnlockedWithAds());
		// Watched sixteen minutes ago: expired, and a running countdown locks the scene once.
		timer.TimerOn();
		Engine.Step();
		// The saved time is overwritten after TimerOn has started, so the running countdown itself
		// meets the expired value and locks the scene.
		PlayerPrefs.SetString("AdsTimer", DateTime.Now.AddMinutes(-16).ToString());
		Assert.False(timer.IsUnlockedWithAds());
		Engine.Run(1.5f);
		Assert.False(timer.m_CurrentlyUnlockedWithAds);
		Assert.True(Jungang.guiHelper.isLockOpen);
		Assert.Equal(-432f, timer.timeText.transform.localPosition.y, 3);
	}

	[Fact]
	public void SoundsPlayTheirClipBgmFollowsTheLevelAndStopAllStopsEverySource()
	{
		StartGame();
		AudioSource sounds = Find("Jungang/Sounds").GetComponent<AudioSource>();
		AudioSource bgm = Find("Jungang/BGM").GetComponent<AudioSource>();
		// StartGame may already have played one-shots, so the count is taken as a baseline.
		int played = sounds.playedOneShots.Count;
		Jungang.m_Sounds.PlayOneShot(SoriJongryu.Drop);
		// None plays nothing, so the two calls together add exactly one shot.
		Jungang.m_Sounds.PlayOneShot(SoriJongryu.None);
		Assert.Equal(played + 1, sounds.playedOneShots.Count);
		Assert.Equal("Drop", sounds.playedOneShots.Last().name);
		Go("Robby/GardenSign");
		// Entering the Garden switches the BGM source to that level's clip at volume 0.6.
		Assert.Equal("GardenBGM", bgm.clip.name);
		Assert.Equal(0.6f, bgm.volume);
		// CreateAudioShot gives the clip its own object and AudioSource, so StopAllSounds is also
		// checked against a source outside Sounds and BGM.
		AudioSource shot = Jungang.m_Sounds.CreateAudioShot(SoriJongryu.Bubble).GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying && shot.isPlaying);
		Jungang.StopAllSounds();
		Assert.False(bgm.isPlaying || shot.isPlaying);
	}

	[Fact]
	public void ParticlesAppearAtThePointForTheirTimeAndCookSmokeFollowsTheHeat()
	{
		StartGame();
		Transform robby = Find("Robby").transform;
		// The last argument is the lifetime: spawned at the given point, the particle is gone
		// after one second.
		Jungang.m_Particles.CreateParticle(ParticleJongryu.HealingParticle, new Vector3(1f, 2f, -3f), 1f);
		Engine.Step();
		Assert.Equal(new Vector3(1f, 2f, -3f), Find("HealingParticle(Clone)").transform.position);
		Engine.Run(1f);
		Assert.Null(Find("HealingParticle(Clone)"));
		GameObject hot = null, cold = null;
		Engine.Build(() =>
		{
			hot = Scenes.Obj("Pan", robby, new Vector3(4f, 0f, 0f));
			cold = Scenes.Prop<PantryFood>("Food", robby, new Vector3(6f, 0f, 0f)).gameObject;
			cold.GetComponent<PantryFood>().particleSize = 0.5f;
		});
		// true makes the smoke a heating one on the pan, false a cooling one on the food.
		Jungang.m_Particles.CreateLocalParticle(ParticleJongryu.CookSmoke, hot.transform, true);
		Jungang.m_Particles.CreateLocalParticle(ParticleJongryu.CookSmoke, cold.transform, false);
		ParticleCook heating = hot.GetComponentInChildren<ParticleCook>(), cooling = cold.GetComponentInChildren<ParticleCook>();
		// The heating smoke sits 0.3 in front of the pan in local space.
		Assert.Equal(new Vector3(0f, 0f, -0.3f), heating.transform.localPosition);
		Engine.Run(0.5f);
		// Emission ramps over time: after 0.5 s heating is between 0.8 and 1 and cooling between 1
		// and 1.2; 2 s later heating has reached about 2 and cooling about 0.
		Assert.InRange(heating.ptc.emission.rate.constant, 0.8f, 1f);
		Assert.InRange(cooling.ptc.emission.rate.constant, 1f, 1.2f);
		// The food's particleSize of 0.5 becomes the cooling smoke's local scale.
		Assert.Equal(Vector3.one * 0.5f, cooling.transform.localScale);
		Engine.Run(2f);
		Assert.InRange(heating.ptc.emission.rate.constant, 2f, 2.03f);
		Assert.InRange(cooling.ptc.emission.rate.constant, -0.03f, 0f);
	}

	/// <summary>A holder that counts its hooks, as the holders that override them would react.</summary>
	class HookedHolder : SnapperHolder
	{
		/// <summary>
		/// Counts of each hook call, so tests can check that a hook ran exactly once.
		/// </summary>
		public int snapped, released;
		public override void OnSnapped(GameObject g) => snapped++;
		public override void OnReleased(GameObject g) => released++;
	}

	static T Holder<T>(string name, Transform level, Vector3 pos) where T : SnapperHolder
	{
		// Each holder gets a Rigidbody2D and a 1.5 by 1.5 box, and m_CanOrder is switched off.
		GameObject go = Scenes.Obj(name, level, pos, typeof(Rigidbody2D));
		Scenes.Box(go, 1.5f, 1.5f, true);
		T holder = go.AddComponent<T>();
		holder.m_CanOrder = false;
		return holder;
	}

	static Snapper Item(string name, Transform level, Vector3 pos)
	{
		JungryuckMulchae item = Scenes.Prop<JungryuckMulchae>(name, level, pos, 0.6f, 0.6f);
		return item.gameObject.AddComponent<Snapper>();
	}

	static void Drop(Component item, Vector3 to)
	{
		Press(item.transform.position);
		DragTo(to);
		Release();
		// One second after release lets the item settle or snap before the caller asserts.
		Engine.Run(1f);
	}

	[Fact]
	public void SnapperSnapsIntoAMatchingHolderAndComesOutWhenPressed()
	{
		StartGame();
		Transform robby = Find("Robby").transform;
		HookedHolder byName = null;
		SnapperHolder byTag = null, preset = null;
		Snapper cup = null, plate = null, spoon = null;
		Engine.Build(() =>
		{
			byName = Holder<HookedHolder>("CupHolder", robby, new Vector3(4f, 2f, 0f));
			byName.m_SnapName = "Cup";
			byTag = Holder<SnapperHolder>("DishHolder", robby, new Vector3(-4f, 2f, 0f));
			byTag.m_SnapTags.Add("Dish");
			cup = Item("Cup", robby, new Vector3(0f, -1.2f, 0f));
			plate = Item("Plate", robby, new Vector3(-2f, -1.2f, 0f));
			plate.tag = "Dish";
			preset = Holder<SnapperHolder>("SpoonHolder", robby, new Vector3(8f, 2f, 0f));
			preset.m_SnapName = "Spoon";
			// The preset spoon is assigned before the first frame, so the holder takes it without
			// any drag.
			preset.m_SnapObject = spoon = Item("Spoon", robby, new Vector3(8f, -1.2f, 0f));
		});
		Engine.Run(0.5f);
		Assert.Same(preset.transform, spoon.transform.parent);
		// Snapped objects sit 0.05 in front of the holder: the holder at (8, 2, 0) puts the spoon
		// at (8, 2, -0.05).
		Assert.Equal(new Vector3(8f, 2f, -0.05f), spoon.transform.position);
		Drop(cup, byName.transform.position);
		Assert.Same(byName.transform, cup.transform.parent);
		Assert.Equal(new Vector3(0f, 0f, -0.05f), cup.transform.localPosition);
		// While snapped, the item has gravity and m_CanOrder off.
		Assert.False(cup.GetComponent<JungryuckMulchae>().m_UseGravity || cup.m_CanOrder);
		Assert.Equal((cup, true, 1), (byName.m_SnapObject, byName.m_HoldingObject, byName.snapped));
		// A name that is not the holder's does not snap; the tag holder takes it by its tag.
		Drop(plate, byName.transform.position);
		Assert.Same(robby, plate.transform.parent);
		// The plate falls back to y -1.2, where it started.
		Assert.Equal(-1.2f, plate.transform.position.y, 3);
		Drop(plate, byTag.transform.position);
		Assert.Same(byTag, plate.m_Parent);
		// Pressed again, the cup comes out to the level and falls when let go.
		Press(cup.transform.position);
		// The cup leaves the holder on the press itself, before any drag.
		Assert.Same(robby, cup.transform.parent);
		Assert.Equal((null, false, 1), (byName.m_SnapObject, byName.m_HoldingObject, byName.released));
		Assert.True(cup.GetComponent<JungryuckMulchae>().m_UseGravity);
		DragTo(new Vector3(2f, 3f, 0f));
		Release();
		Engine.Run(1f);
		Assert.Same(robby, cup.transform.parent);
		// Let go at (2, 3), the cup falls back down to y -1.2.
		Assert.Equal(-1.2f, cup.transform.position.y, 3);
	}
}
