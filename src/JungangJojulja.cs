/*
 * Acts as the scene's central controller: it exposes itself through a static _Instance and holds
 * references to the camera, input, sound, gravity, data and GUI helpers that other components
 * reach through it. Awake initialises those helpers and requests the starting level. Start and
 * InitScene then show or hide ad UI based on the stored ads mode, where 0 means ads are active.
 * The Home button and the back key run Load, which adds the "Intro" scene and hides buttons, music
 * and banner. InitScene turns them back on. Button handlers play a click and then defer the real
 * work to short coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class JungangJojulja : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake. JungryuckMulchae and LadderSnapper reach the gravity controller and
	/// CharInitHolder through it, so it is null for anything that runs before this Awake.
	/// </summary>
	public static JungangJojulja _Instance;
	public IpryuckJojulja m_Inputs;
	public CamJojulja m_Camera;
	public JuingongSeontakJojulja m_CharSelectionR;
	public JungryuckJojulja m_Gravity;
	public Zorder m_Zorder;
	public Particles m_Particles;
	public SoriJojulja m_Sounds;
	public LocalDataController localData;
	public SceneJojulja sceneJojulja;
	public Transform Gui;
	public ElevatorJojulja Elevator;
	public Transform CharInitHolder;
	public BackgroundMusic Bgm;

	/// <summary>
	/// Start replaces any inspector value with an empty list, and OpenAdsSet sets it to null once
	/// the buttons are consumed.
	/// </summary>
	public List<PlayAdsButton> PlayAdsButtonList = null;
	public ButtonResponser LeftHideButton;
	public ButtonResponser RightHideButton;
	public int AdCounter = 0;

	public Transform bannerBar;
	public GUIHelper guiHelper;

	/// <summary>
	/// Set by Load; while true, Update ignores the back key.
	/// </summary>
	public bool isInIntro = false;

	/// <summary>
	/// _Instance is assigned before the helpers are initialised and the level is requested, so any
	/// of them that reads _Instance during these calls finds it set.
	/// </summary>
	void Awake ()
	{
		Application.targetFrameRate = 60;

		_Instance = this;
		m_Camera.Init ();
		m_Inputs.Init ();
		m_Sounds.Init ();
		sceneJojulja.LoadLevelStart ("Robby");
	}

	void Start ()
	{
		// Overwrites the inspector reference with the child named "GUI", so the hierarchy must
		// keep that name.
		this.Gui = this.transform.Find("GUI");
		this.PlayAdsButtonList = new List<PlayAdsButton>();
		// Ads mode 0 shows the banner bar and starts the ad routine; any other value only hides
		// the bar.
		if (this.localData.GetAdsMode() == 0) {
			AdmobJojulja.Instance.ShowAdRoutine();
			this.SetUIAdsMode();
		} else {
			this.SetUINoneAdsMode();
		}
	}

	/// <summary>
	/// Undoes what Load turns off: it re-enables the buttons, restarts the BGM child, releases the
	/// lock popup through OpenScene, and shows the banner again in ads mode.
	/// </summary>
	public void InitScene ()
	{
		this.Gui.Find("Button").gameObject.SetActive(true);
		this.transform.Find("BGM").GetComponent<AudioSource>().Play();
		_Instance.OpenScene();
		if (this.localData.GetAdsMode() == 0) {
			this.SetUIAdsMode();
			AdmobJojuljaBanner.Instance.gameObject.SetActive(true);
			AdmobJojuljaBanner.Instance.ShowBanner();
		} else {
			this.SetUINoneAdsMode();
		}
	}

	public void LockScene ()
	{
		// The price sprites are refreshed before the lock popup opens, so it uses the current
		// system language.
		this.SetPriceText();
		this.guiHelper.LockOpen();
	}

	public void OpenScene ()
	{
		this.guiHelper.LockOff();
	}

	public void SecretUIOpen ()
	{
		// The popup is positioned and its labels are set while it is still inactive, so it appears
		// already laid out.
		this.Gui.Find("SecretRoom").localPosition = new Vector3(9f, 86f, 86f);
		this.SetSecretPopUpLabel();
		this.Gui.Find("SecretRoom").gameObject.SetActive( true );
	}

	public void SecretUIClose ()
	{
		this.StartCoroutine(this.PushSecretExitButtonCo());
	}

	/// <summary>
	/// Switches the game to no-ads mode. It hides the bar and puts the camera into ads mode, then
	/// unlocks the character slot tied to each remaining ad button, removes those buttons and hides
	/// the banner.
	/// </summary>
	public void OpenAdsSet ()
	{
		this.SetUINoneAdsMode();
		this.m_Camera.SetAdsMode();

		if (this.PlayAdsButtonList.Count > 0) {
			for (int i = this.PlayAdsButtonList.Count - 1; i >= 0; i--) {
				// Slot i must match list position i; for example, a list of 3 buttons unlocks
				// slots 2, 1 and 0 in that order. A button already rewarded is destroyed and its
				// slot saved, so it is passed over.
				if (this.PlayAdsButtonList[i] == null) continue;
				_Instance.localData.SetCharacterPossible(i);
				Destroy(this.PlayAdsButtonList[i].gameObject);
				this.PlayAdsButtonList[i].character.isLocked = false;
			}
		}
		// Only Start creates a new list, so from here on the list is null until Start runs again.
		this.PlayAdsButtonList = null;
		AdmobJojuljaBanner.Instance.gameObject.SetActive(false);
	}

	/// <summary>
	/// 비밀공간(붙이기)에 표시될 문구를 언어에 맞게 설정함
	/// </summary>
	public void SetSecretPopUpLabel ()
	{
		// Each SeceretLabel array holds the secret-scene sprite at index 0 and the coming-soon
		// sprite at index 1.
		UI2DSprite secretSceneLabel = this.guiHelper.ADsLabel_SeceretScene.GetComponent<UI2DSprite>();
		UI2DSprite comingSoonLabel = this.guiHelper.ADsLabel_CommingSoon.GetComponent<UI2DSprite>();

		// Each label array needs at least two entries; languages not listed fall back to the
		// English secret labels.
		switch (Application.systemLanguage) {
		case SystemLanguage.Arabic:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_SaudiArabia[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_SaudiArabia[1];
			break;
		case SystemLanguage.Korean:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_Korean[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_Korean[1];
			break;
		case SystemLanguage.English:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_English[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_English[1];
			break;
		case SystemLanguage.Russian:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_Russia[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_Russia[1];
			break;
		case SystemLanguage.Indonesian:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_Indonesia[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_Indonesia[1];
			break;
		case SystemLanguage.Turkish:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_Turkey[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_Turkey[1];
			break;
		case SystemLanguage.Portuguese:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_Brazil[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_Brazil[1];
			break;
		default:
			secretSceneLabel.sprite2D = this.guiHelper.SeceretLabel_English[0];
			comingSoonLabel.sprite2D = this.guiHelper.SeceretLabel_English[1];
			break;
		}
	}

	/// <summary>
	/// 광고 4종의 문구를 언어에 맞춰 설정함
	/// </summary>
	public void SetPriceText ()
	{		
		// Each ADsLabel array is read at four indexes: 0 no-ads, 1 watch-ads, 2 price and 3 free.
		// Some languages borrow from other sets; for example, Russian uses the English set
		// throughout, and Arabic takes its price sprite from English.
		UI2DSprite noAdsLabel = this.guiHelper.ADsLabel_NoAds.GetComponent<UI2DSprite>();
		UI2DSprite watchAdsLabel = this.guiHelper.ADsLabel_WatchAds.GetComponent<UI2DSprite>();
		UI2DSprite noAdsPriceLabel = this.guiHelper.ADsLabel_NoAdsPrice.GetComponent<UI2DSprite>();
		UI2DSprite freeLabel = this.guiHelper.ADsLabel_Free.GetComponent<UI2DSprite>();
		UILabel noAdsText = this.guiHelper.NoAdsText.GetComponent<UILabel>();
				
		switch (Application.systemLanguage) {
		case SystemLanguage.English:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_English[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_English[3];
			break;
		case SystemLanguage.Russian:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_English[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_English[3];
			break;
		case SystemLanguage.Indonesian:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_Indonesia[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_Indonesia[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_Indonesia[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_Indonesia[3];
			break;
		case SystemLanguage.Arabic:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_SaudiArabia[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_SaudiArabia[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_English[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_SaudiArabia[3];
			break;
		case SystemLanguage.Turkish:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_Turkey[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_Turkey[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_Turkey[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_Turkey[3];
			break;
		case SystemLanguage.Portuguese:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_Korean[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_English[3];
			break;
		case SystemLanguage.Korean:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_Korean[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_English[3];
			break;
		default:
			noAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[0];
			watchAdsLabel.sprite2D = this.guiHelper.ADsLabel_English[1];
			noAdsPriceLabel.sprite2D = this.guiHelper.ADsLabel_English[2];
			freeLabel.sprite2D = this.guiHelper.ADsLabel_English[3];
			break;
		}
	}

	public int GetCurrentFloor ()
	{
		// Reads the floor number the camera currently tracks; the camera owns this value.
		return this.m_Camera.m_CurrentFloor;
	}

	public GameObject GetCurrentFloorObject ()
	{
		return this.m_Camera.m_FloorObjects;
	}

	public void PushHomeButton ()
	{
		// While the lock popup is open, Home does nothing, just as the back key is ignored in
		// Update.
		if(this.guiHelper.isLockOpen) return;
		// All audio is stopped before the click is played, so the click itself is not cut off.
		this.StopAllSounds();
		
		this.Gui.Find("Lock").gameObject.SetActive( false );
		
		_Instance.m_Sounds.PlayOneShot( SoriJongryu.ButtonClick );
		StartCoroutine(this.Load());

		if (_Instance.localData.GetAdsMode() == 0) {
			// The ad routine is skipped if its instance is gone; InitScene and Start call their ad
			// objects without this check.
			if(AdmobJojulja.Instance != null) AdmobJojulja.Instance.ShowAdRoutine();
		}
	}

	public void PushWatchAdButton ()
	{
		_Instance.m_Sounds.PlayOneShot( SoriJongryu.ButtonClick );
		StartCoroutine(this.PushWatchAdButtonCo());
	}

	public void PushNoAdsButton ()
	{
		_Instance.m_Sounds.PlayOneShot( SoriJongryu.ButtonClick );
		StartCoroutine(this.PushNoAdsButtonCo());
	}

	public void PushExitButton ()
	{
		// Unlike the other buttons, no click sound is played, and the wait is only 0.1 s.
		StartCoroutine(this.PushExitButtonCo());
	}

	public void SetUIAdsMode ()
	{
		this.bannerBar.gameObject.SetActive(true);
	}

	public void SetUINoneAdsMode ()
	{
		this.bannerBar.gameObject.SetActive(false);
	}

	public void StopAllSounds ()
	{
		// Stops every active AudioSource in the loaded scenes, including the BGM child.
		AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource c in audios) {
			c.Stop();
		}
	}
	
	void Update ()
	{
		// The back key returns to the intro; isInIntro blocks loading it again while it is already
		// shown, and an open lock popup ignores it as Home does.
		if(Input.GetKeyDown( KeyCode.Escape ) == false) return;
		if(this.isInIntro) return;
		if(this.guiHelper.isLockOpen) return;

		StartCoroutine(this.Load());
		// 인트로 Scene으로 이동
	}

	public IEnumerator PushWatchAdButtonCo ()
	{
		// The reward ad is requested half a second after the click.
		yield return new WaitForSeconds(0.5f);
		UnityAdsController.Instance.ShowRewardOpenScene();
		yield return 0;
	}

	public IEnumerator PushExitButtonCo ()
	{
		yield return new WaitForSeconds(0.1f);
		// Advances the level through the current level's SceneData: its first entry in buttonLst
		// must carry a NextSignButton.
		this.sceneJojulja.GetCurLevelTransform().GetComponent<SceneData>().buttonLst[0].GetComponent<NextSignButton>().MoveNextLevel();
		yield return 0;
	}

	public IEnumerator PushSecretExitButtonCo ()
	{
		yield return new WaitForSeconds(0.5f);
		this.Gui.Find("SecretRoom").gameObject.SetActive( false );
		yield return 0;
	}

	public IEnumerator PushNoAdsButtonCo ()
	{
		yield return new WaitForSeconds(0.5f);
		// The ads mode is checked again after the delay, so the purchase only starts while ads are
		// still on.
		if (LocalDataController.Instance.GetAdsMode() == 0) {
			IAPJojulja.Instance.BuyNoAds();
		}
		yield return 0;
	}

	IEnumerator Load ()
	{
		// The intro is loaded additively, so this controller and the current level stay loaded
		// underneath it.
		Application.LoadLevelAdditive("Intro");
		this.isInIntro = true;
		// The banner, bar and lock are only hidden in ads mode; in no-ads mode they are already
		// off.
		if (this.localData.GetAdsMode() == 0) {
			AdmobJojuljaBanner.Instance.gameObject.SetActive(false);
			this.bannerBar.gameObject.SetActive(false);
			this.Gui.Find("Lock").gameObject.SetActive( false );
		}
		// The BGM and buttons are turned off half a second after the intro load is requested.
		yield return new WaitForSeconds(0.5f);

		this.transform.Find("BGM").GetComponent<AudioSource>().Stop();
		this.Gui.Find("Button").gameObject.SetActive(false);
	}
}
