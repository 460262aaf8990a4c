/*
 * Builds in code each scene the game loads by name: trees of GameObjects whose components and
 * fields are set by hand. Register names the layers and maps every scene name to a builder
 * delegate through Engine.RegisterScene. The level builders nest: Level makes the root with its
 * SceneData, background and ground, and a per-level method (Robby, Garden, ElevatorFloor,
 * Restaurant) adds signs, buttons, props and characters under that root. MainScene builds the
 * shared Jungang object and wires its input, gravity, sound, GUI, camera, tray and elevator parts
 * into JungangJojulja's fields. Sprites are cached by name, so every builder that asks for the
 * same name gets one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes the game loads by name, built with the objects and values a Unity scene would hold
/// (art is a blank placeholder). The host example and the tests start from these.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer 8 matches the ground bit that IpryuckJojulja.m_Mask leaves out, so pointer presses
	/// never pick the ground.
	/// </summary>
	public const int GroundLayer = 8, CharacterLayer = 14, ElevatorLayer = 15, BlockToyLayer = 16;
	/// <summary>Height between two floors of the elevator levels.</summary>
	public const float FloorHeight = 11.28f;

	/// <summary>
	/// Static, so it outlives every scene load: asking for a name in two scenes returns the same
	/// Sprite object.
	/// </summary>
	static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();

	/// <summary>Registers every scene and the project's layer names.</summary>
	public static void Register()
	{
		// Program calls Register before its first LoadScene, so these names and builders exist
		// before any scene is built.
		LayerMask.SetLayerName(GroundLayer, "ground");
		LayerMask.SetLayerName(CharacterLayer, "character");
		LayerMask.SetLayerName(ElevatorLayer, "elevator");
		LayerMask.SetLayerName(BlockToyLayer, "blockToy");
		// Logo's fade starts fully transparent (alpha 0), while Loading's starts fully black
		// (alpha 1).
		Engine.RegisterScene("Logo", () => FadeScene<Logo>("Logo", 0f));
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("Loading", () => FadeScene<Loading>("Loading", 1f));
		Engine.RegisterScene("Scene", MainScene);
		// Level takes the floor base y, the width and the elevator flag; the third argument to
		// Robby's builder makes it an elevator level.
		Engine.RegisterScene("Robby", () => Robby(Level(SceneList.Robby, 0f, 40f, true)));
		Engine.RegisterScene("Garden", () => Garden(Level(SceneList.Garden, 0f, 30f, false)));
		// The elevator floors stack by FloorHeight: DoctorOffice sits at y 11.28 with Robby below
		// and XRay above, and XRay sits at 22.56 with nothing above, so its up button is built
		// disabled.
		Engine.RegisterScene("DoctorOffice", () => ElevatorFloor(Level(SceneList.DoctorOffice, FloorHeight, 40f, true), "Robby", "XRay"));
		Engine.RegisterScene("XRay", () => ElevatorFloor(Level(SceneList.XRay, 2 * FloorHeight, 40f, true), "DoctorOffice", null));
		Engine.RegisterScene("Restaurant", () => Restaurant(Level(SceneList.Restaurant, 0f, 30f, false)));
	}

	/// <summary>A placeholder sprite, one per name.</summary>
	public static Sprite Sprite(string name)
	{
		// On a miss the chained assignment stores the new sprite and returns it in one step.
		if (!s_Sprites.TryGetValue(name, out Sprite s)) s_Sprites[name] = s = new Sprite { name = name };
		return s;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		var go = new GameObject(name, components);
		// SetParent with false keeps local values, so the localPosition set next is measured from
		// the parent; a null parent leaves the object at the root.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A pickable prop: sprite, collider, kinematic body and a bottom at its feet.</summary>
	public static T Prop<T>(string name, Transform parent, Vector3 position, float width = 1f, float height = 1f) where T : SunserMulchae
	{
		// T is added last, after the renderer, collider, kinematic body and ObjectBottom, so all
		// of them are on the object by the time T exists.
		GameObject go = Obj(name, parent, position, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Sprite(name);
		Box(go, width, height);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		var bottom = go.AddComponent<ObjectBottom>();
		// The bottom sits half the height below the centre; for a 2-high character that is y -1,
		// its feet.
		bottom.m_Center = new Vector3(0f, -height / 2f, 0f);
		bottom.m_Width = width;
		bottom.m_Height = height;
		return go.AddComponent<T>();
	}

	public static T Button<T>(string name, Transform parent, Vector3 position) where T : BaneungMulchae
	{
		// No sprite is assigned here, unlike Prop.
		GameObject go = Obj(name, parent, position, typeof(SpriteRenderer));
		Box(go, 1f, 1f);
		var button = go.AddComponent<T>();
		button.m_CanOrder = false;
		return button;
	}

	/// <summary>A character with the children Juingong finds: its body trigger and sleep particle.</summary>
	public static Juingong Character(string name, Transform parent, Vector3 position)
	{
		// Characters are props 1 wide and 2 high, so their ObjectBottom is 1 below their pivot.
		Juingong c = Prop<Juingong>(name, parent, position, 1f, 2f);
		c.gameObject.layer = CharacterLayer;
		// The entry state matches Idle, the value ExpressionType and StateTypes both start with.
		var controller = new RuntimeAnimatorController { name = "Character", entryState = "Idle" };
		c.gameObject.AddComponent<Animator>().runtimeAnimatorController = controller;
		c.m_Animator = c.GetComponent<Animator>();
		c.guiScale = 0.7f;
		c.inGameScale = 1f;
		c.laughSound = SoriJongryu.Healing;
		GameObject body = Obj("Body", c.transform, Vector3.zero);
		GameObject trigger = Obj("BodyTrigger", body.transform, Vector3.zero);
		// Layer 2 is outside IpryuckJojulja.m_Mask, so a press ignores this trigger and picks the
		// character's own collider.
		trigger.layer = 2;
		Box(trigger, 1f, 2f, true);
		var bodyTrigger = trigger.AddComponent<JuingongTrigger>();
		bodyTrigger.m_Parent = c;
		bodyTrigger.m_CanOrder = false;
		// Each part becomes the child of the one before, so bone ends at the sixth part, "head",
		// at Body/root/bone2/hips2/hips3/hips4/head; the sleep particle and mouth point hang from
		// it.
		Transform bone = body.transform;
		foreach (string part in new[] { "root", "bone2", "hips2", "hips3", "hips4", "head" })
			bone = Obj(part, bone, Vector3.zero).transform;
		Obj("Particle_sleeping", bone, new Vector3(0f, 1f, 0f), typeof(ParticleSystem));
		c.mouthTrs = Obj("MouthPoint", bone, new Vector3(0f, 0.6f, 0f)).transform;
		c.gameObject.AddComponent<MeshRenderer>();
		c.gameObject.AddComponent<BodyData>();
		// Seven body triggers are made, one mount type each; only the right hand's is stored on
		// the character.
		c.handTrigger = BodyTrigger<CharacterTriggerHand>("RightHand", body.transform, new Vector3(0.5f, 0.1f, -0.1f), MountType.Hand);
		BodyTrigger<CharacterTriggerHand>("LeftHand", body.transform, new Vector3(-0.5f, 0.1f, -0.1f), MountType.Hand);
		BodyTrigger<JuingongTrigger>("Mouth", body.transform, new Vector3(0f, 0.55f, -0.1f), MountType.Mouth);
		BodyTrigger<EyeTrigger>("Eye", body.transform, new Vector3(0f, 0.75f, -0.1f), MountType.Eye);
		BodyTrigger<HatTrigger>("Hat", body.transform, new Vector3(0f, 1f, -0.1f), MountType.Head);
		BodyTrigger<CharacterTriggerFoot>("RightShoes", body.transform, new Vector3(0.2f, -0.85f, -0.1f), MountType.Foot);
		BodyTrigger<CharacterTriggerFoot>("LeftShoes", body.transform, new Vector3(-0.2f, -0.85f, -0.1f), MountType.Foot);
		return c;
	}

	/// <summary>A trigger on a character's body that takes the items of its mount type.</summary>
	public static T BodyTrigger<T>(string name, Transform body, Vector3 position, MountType type) where T : JuingongTrigger
	{
		GameObject go = Obj(name, body, position);
		// Like the body trigger, layer 2 keeps these out of pointer picks.
		go.layer = 2;
		Box(go, 0.4f, 0.4f, true);
		var trigger = go.AddComponent<T>();
		// The body is a child of the character, so this finds the Juingong that Prop added before;
		// building a trigger before that Juingong exists would leave m_Parent null.
		trigger.m_Parent = body.GetComponentInParent<Juingong>();
		trigger.m_CanOrder = false;
		// Adds the one mount type this trigger accepts, such as Foot for both shoes.
		trigger.m_AvailableTypes.Add(type);
		return trigger;
	}

	static void FadeScene<T>(string name, float alpha) where T : MonoBehaviour
	{
		// The root is named after the scene and carries T; its Fade child holds the starting
		// colour, with the tween switched off.
		GameObject root = Obj(name, null, Vector3.zero, typeof(T));
		GameObject fade = Obj("Fade", root.transform, Vector3.zero, typeof(SpriteRenderer), typeof(Fader), typeof(TweenColor));
		fade.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, alpha);
		fade.GetComponent<TweenColor>().enabled = false;
	}

	/// <summary>The intro with its Play button, and the services that outlive it.</summary>
	static void Intro()
	{
		// Each is a separate root object rather than a child of Intro.
		Obj("Intro", null, Vector3.zero, typeof(Intro));
		Obj("Services", null, Vector3.zero, typeof(LocalDataController), typeof(AdmobJojulja), typeof(IAPJojulja));
		Obj("Banner", null, Vector3.zero, typeof(AdmobJojuljaBanner));
	}

	static void MainScene()
	{
		GameObject root = Obj("Jungang", null, Vector3.zero);
		var jungang = root.AddComponent<JungangJojulja>();
		jungang.m_Inputs = root.AddComponent<IpryuckJojulja>();
		jungang.m_Gravity = root.AddComponent<JungryuckJojulja>();
		jungang.sceneJojulja = root.AddComponent<SceneJojulja>();
		jungang.m_Particles = root.AddComponent<Particles>();
		// The prefab array is built from the enum's names in declaration order, so index n holds
		// the prefab for ParticleJongryu value n.
		jungang.m_Particles.m_Particles = Enum.GetNames(typeof(ParticleJongryu)).Select(ParticlePrefab).ToArray();
		jungang.localData = Obj("LocalData", root.transform, Vector3.zero, typeof(LocalDataController)).GetComponent<LocalDataController>();
		GameObject zorder = Obj("Zorder", root.transform, Vector3.zero, typeof(Zorder));
		zorder.GetComponent<Zorder>().m_CanOrder = false;
		jungang.m_Zorder = zorder.GetComponent<Zorder>();

		GameObject sounds = Obj("Sounds", root.transform, Vector3.zero, typeof(AudioSource), typeof(SoriJojulja));
		jungang.m_Sounds = sounds.GetComponent<SoriJojulja>();
		// One clip per SoriJongryu name in declaration order, each 0.5 seconds long.
		jungang.m_Sounds.m_Sounds = Enum.GetNames(typeof(SoriJongryu)).Select(n => new AudioClip(n, 0.5f)).ToArray();
		jungang.m_Sounds.m_AudioShot = Engine.Prefab(new GameObject("AudioShot", typeof(AudioSource)));
		jungang.Bgm = Obj("BGM", root.transform, Vector3.zero, typeof(AudioSource), typeof(BackgroundMusic)).GetComponent<BackgroundMusic>();

		// These helpers fill jungang's guiHelper, m_Camera and m_CharSelectionR fields, which the
		// input code reads.
		BuildGUI(jungang, root.transform);
		BuildCamera(jungang, root.transform);
		BuildTray(jungang, root.transform);

		GameObject elevator = Obj("Elevator", root.transform, Vector3.zero, typeof(ElevatorJojulja));
		jungang.Elevator = elevator.GetComponent<ElevatorJojulja>();
		// The rig stands at x -6, the x where ElevatorFloor puts the closed doors.
		jungang.Elevator.rig = Obj("Rig", elevator.transform, new Vector3(-6f, 0f, 0f)).transform;
		// The rig's floor area stands behind the props that ride it, so the pointer still picks them.
		GameObject rigHolder = Obj("RigHolder", jungang.Elevator.rig, new Vector3(0f, 0.5f, 1f), typeof(ElevatorHolder));
		// A 3 by 4 trigger on the elevator layer marks the rig's floor area.
		rigHolder.layer = ElevatorLayer;
		Box(rigHolder, 3f, 4f, true);
		jungang.Elevator.rigHolder = rigHolder.transform;
		// Program.State lists the EdongMulchae objects under this holder along with the level's
		// own.
		jungang.CharInitHolder = Obj("CharInitHolder", root.transform, Vector3.zero).transform;

		Obj("UnityAds", root.transform, Vector3.zero, typeof(UnityAdsController));
		var helper = Obj("BGHelper", root.transform, Vector3.zero, typeof(BGHelper)).GetComponent<BGHelper>();
		GameObject adsButton = Engine.Prefab(Obj("PlayAdsButton", null, Vector3.zero, typeof(SpriteRenderer)));
		// A 100 by 100 box, sized in the same units as the GUI offsets such as -880.
		Box(adsButton, 100f, 100f);
		adsButton.AddComponent<PlayAdsButton>().m_CanOrder = false;
		helper.CharacterAdsButton = adsButton;
	}

	static GameObject ParticlePrefab(string name)
	{
		GameObject go = Engine.Prefab(new GameObject(name, typeof(ParticleSystem)));
		// Only the CookSmoke prefab gets a ParticleCook, and it is wired to that prefab's own
		// ParticleSystem.
		if (name == nameof(ParticleJongryu.CookSmoke)) go.AddComponent<ParticleCook>().ptc = go.GetComponent<ParticleSystem>();
		return go;
	}

	static void BuildGUI(JungangJojulja jungang, Transform root)
	{
		GameObject gui = Obj("GUI", root, Vector3.zero, typeof(GUIHelper));
		var helper = gui.GetComponent<GUIHelper>();
		helper.Gui = gui.transform;
		jungang.guiHelper = helper;
		GameObject buttons = Obj("Button", gui.transform, Vector3.zero);
		Obj("Home", buttons.transform, new Vector3(-880f, 480f, 0f));
		Obj("NoAds", buttons.transform, new Vector3(880f, 480f, 0f));
		jungang.bannerBar = Obj("BannerBar", gui.transform, new Vector3(0f, 500f, 0f)).transform;
		jungang.LeftHideButton = HideButton("LeftHideButton", gui.transform, new Vector3(-880f, -400f, 0f));
		jungang.RightHideButton = HideButton("RightHideButton", gui.transform, new Vector3(880f, -400f, 0f));

		GameObject locked = Obj("Lock", gui.transform, Vector3.zero);
		// Lock and SecretRoom start inactive, so every child made under them stays hidden until
		// one is activated.
		locked.SetActive(false);
		helper.NoAdsButton = Obj("NoAdsButton", locked.transform, new Vector3(-200f, 0f, 0f)).transform;
		helper.WatchButton = Obj("WatchButton", locked.transform, new Vector3(200f, 0f, 0f)).transform;
		helper.AdsExitButton = Obj("AdsExitButton", locked.transform, new Vector3(400f, 300f, 0f)).transform;
		helper.NoAdsText = Obj("NoAdsText", locked.transform, Vector3.zero, typeof(UILabel)).transform;
		helper.ADsLabel_NoAds = Label("ADsLabel_NoAds", locked.transform);
		helper.ADsLabel_WatchAds = Label("ADsLabel_WatchAds", locked.transform);
		helper.ADsLabel_NoAdsPrice = Label("ADsLabel_NoAdsPrice", locked.transform);
		helper.ADsLabel_Free = Label("ADsLabel_Free", locked.transform);
		GameObject secret = Obj("SecretRoom", gui.transform, Vector3.zero);
		secret.SetActive(false);
		helper.ADsLabel_SeceretScene = Label("ADsLabel_SeceretScene", secret.transform);
		helper.ADsLabel_CommingSoon = Label("ADsLabel_CommingSoon", secret.transform);
		foreach (string language in new[] { "Russia", "Egypt", "SaudiArabia", "Brazil", "Indonesia", "Turkey", "English", "Korean" })
		{
			// The field names are built from strings, so GUIHelper needs public fields ADsLabel_X
			// and SeceretLabel_X for each of the eight languages; a missing one makes GetField
			// return null and SetValue throw. Each ad field gets four sprites, such as
			// ADsLabel_Korean_0 to _3, and each secret field gets two.
			typeof(GUIHelper).GetField("ADsLabel_" + language).SetValue(helper, Sprites("ADsLabel_" + language, 4));
			typeof(GUIHelper).GetField("SeceretLabel_" + language).SetValue(helper, Sprites("SeceretLabel_" + language, 2));
		}

		GameObject timer = Obj("AdsTimer", gui.transform, Vector3.zero, typeof(Timer));
		timer.GetComponent<Timer>().timeText = Obj("Timer", timer.transform, new Vector3(-515f, -432f, 0f), typeof(UILabel)).GetComponent<UILabel>();
	}

	static ButtonResponser HideButton(string name, Transform parent, Vector3 position)
	{
		GameObject go = Obj(name, parent, position, typeof(TweenPosition), typeof(ButtonResponser));
		go.GetComponent<TweenPosition>().enabled = false;
		// The stored start position is the same local position the button was built at.
		go.GetComponent<ButtonResponser>().buttonInitPos = position;
		return go.GetComponent<ButtonResponser>();
	}

	static Transform Label(string name, Transform parent) => Obj(name, parent, Vector3.zero, typeof(UI2DSprite)).transform;

	/// <summary>
	/// Names run name_0 to name_(count-1), each taken from the shared cache.
	/// </summary>
	static List<Sprite> Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Sprite(name + "_" + i)).ToList();

	/// <summary>The main camera, with the pan controller, the full-screen fade and the lock blocker riding on it.</summary>
	static void BuildCamera(JungangJojulja jungang, Transform root)
	{
		GameObject world = Obj("World", root, Vector3.zero);
		// Orthographic size 5.9 shows 11.8 units of height, the height of each level's
		// m_FloorRects; centred at y 3.3, the view spans -2.6 to 9.2, exactly Robby's floor rect.
		GameObject cam = Obj("Main Camera", world.transform, new Vector3(0f, 3.3f, -30f), typeof(Camera), typeof(TweenPosition));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = 5.9f;
		cam.GetComponent<TweenPosition>().enabled = false;
		var controller = Obj("Controller", cam.transform, Vector3.zero, typeof(CamJojulja)).GetComponent<CamJojulja>();
		controller.m_SoftOffset = 1f;
		// 11.28 - 10 gives 1.28.
		controller.floorLineWidth = FloorHeight - 10f;
		jungang.m_Camera = controller;
		GameObject fade = Obj("FadeFrontSprite", cam.transform, new Vector3(0f, 0f, 0.5f), typeof(FaderInScene));
		var fader = fade.GetComponent<FaderInScene>();
		fader.FadeTransforms = FadePart("FadeA", fade.transform);
		fader.FadeTransformsB = FadePart("FadeB", fade.transform);
		GameObject blocker = Obj("LockCollider", cam.transform, new Vector3(0f, 0f, 1f));
		// A 30 by 15 solid box that starts inactive.
		Box(blocker, 30f, 15f);
		blocker.SetActive(false);
	}

	static Transform FadePart(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, Vector3.zero, typeof(SpriteRenderer), typeof(TweenColor));
		go.GetComponent<SpriteRenderer>().color = Color.white;
		go.GetComponent<TweenColor>().enabled = false;
		return go.transform;
	}

	/// <summary>The character tray: its own camera looking at a row of characters below the levels.</summary>
	static void BuildTray(JungangJojulja jungang, Transform root)
	{
		GameObject trayRoot = Obj("CharSelection", root, Vector3.zero, typeof(JuingongSeontakJojulja));
		var tray = trayRoot.GetComponent<JuingongSeontakJojulja>();
		tray.m_ClosedHeight = -3.4f;
		tray.m_OpenedHeight = -1.4f;
		// The tray camera starts at the closed height, -3.4; open is 2 units higher, at -1.4.
		GameObject cam = Obj("Camera", trayRoot.transform, new Vector3(0f, tray.m_ClosedHeight, -30f), typeof(Camera), typeof(TweenPosition));
		cam.GetComponent<Camera>().orthographicSize = 5.9f;
		cam.GetComponent<TweenPosition>().enabled = false;
		GameObject rig = Obj("Rig", trayRoot.transform, Vector3.zero, typeof(TweenPosition));
		rig.GetComponent<TweenPosition>().enabled = false;
		GameObject holder = Obj("RigHolder", rig.transform, Vector3.zero, typeof(TweenPosition));
		holder.GetComponent<TweenPosition>().enabled = false;
		GameObject panel = Obj("TrayPanel", trayRoot.transform, new Vector3(0f, -6f, 1f), typeof(SpriteRenderer));
		panel.SetActive(false);
		tray.RigTrs = panel.transform;
		jungang.m_CharSelectionR = tray;
		for (int i = 0; i < 3; i++)
		{
			// Three characters are placed 1.5 apart at x 0, 1.5 and 3, at local y -7.5, and are
			// scaled to guiScale, 0.7.
			Juingong c = Character("TrayCharacter" + i, holder.transform, new Vector3(i * 1.5f, -7.5f, 0f));
			c.m_InGUI = true;
			c.isPutIntoGui = true;
			c.m_CanOrder = false;
			c.m_UseGravity = false;
			c.m_CanOrderWhileDragging = false;
			c.m_PFloor = -1;
			c.transform.localScale = Vector3.one * c.guiScale;
			tray.m_CharactersInGUI.Add(c);
		}
		// The loop has just added three, so index 2 exists; the last tray character is the ad one.
		tray.m_CharactersInGUI[2].isAdsCharacter = true;
	}

	/// <summary>A level root at the origin: its SceneData, background and the floor's ground.</summary>
	static GameObject Level(SceneList level, float y, float width, bool elevator)
	{
		// The root takes the enum name, which is also the name the scene is registered under.
		GameObject root = Obj(level.ToString(), null, Vector3.zero);
		var data = root.AddComponent<SceneData>();
		// The level number is the enum position: Robby 0 up to Restaurant 4.
		data.levelNum = (int)level;
		data.levelName = level.ToString();
		// The rect starts 2.6 below the floor base and is 11.8 high; for XRay at 22.56 it covers y
		// 19.96 to 31.76, from x -10 over the full width.
		data.m_FloorRects = new Rect(-10f, y - 2.6f, width, 11.8f);
		data.bgGrp = Obj("BG", root.transform, new Vector3(0f, y, 5f), typeof(SpriteRenderer)).transform;
		data.bgGrp.gameObject.SetActive(false);
		data.audioClip = new AudioClip(level + "BGM", 60f);
		data.audioVolume = 0.6f;
		data.camStartPosition = SceneData.StartCamPosition.LeftStart;
		data.isElevatorLevel = elevator;
		data.buttonLst = new List<Transform>();
		// Centred at width/2 - 10, the ground spans x -10 to width - 10, the same span as the
		// floor rect; for Robby, width 40 gives a centre at 10 and a span of -10 to 30.
		GameObject ground = Obj("Ground", root.transform, new Vector3(width / 2f - 10f, y - 2f, 0f));
		ground.layer = GroundLayer;
		Box(ground, width, 1f);
		return root;
	}

	static NextSignButton Sign(GameObject level, string name, Vector3 position, SceneList to)
	{
		var sign = Button<NextSignButton>(name, level.transform, position);
		sign.sceneName = to.ToString();
		sign.nextLevel = (int)to;
		// buttonLst is created in Level, so Sign works only on a root that Level built.
		level.GetComponent<SceneData>().buttonLst.Add(sign.transform);
		return sign;
	}

	/// <summary>The elevator's doors and buttons on a floor; a null target leaves that button off.</summary>
	static void ElevatorFloor(GameObject level, string below, string above)
	{
		// This undoes the -2.6 offset that Level applied, recovering the floor base: 11.28 for
		// DoctorOffice.
		float y = level.GetComponent<SceneData>().m_FloorRects.y + 2.6f;
		// The doors' tweens take their world positions as local ones, so their parent sits at the
		// level's origin and the closed doors stand side by side at x -6.
		GameObject door = Obj("ElevatorDoor", level.transform, Vector3.zero, typeof(Elevator));
		var elevator = door.GetComponent<Elevator>();
		elevator.doorOffsetX = 1f;
		// The closed doors stand 1 apart at x -5.5 and -6.5; Robby opens its doors by moving each
		// one doorOffsetX further out.
		elevator.DoorR = Obj("DoorR", door.transform, new Vector3(-5.5f, y, -0.5f), typeof(SpriteRenderer)).transform;
		elevator.DoorL = Obj("DoorL", door.transform, new Vector3(-6.5f, y, -0.5f), typeof(SpriteRenderer)).transform;
		// A null target becomes an empty scene name, and ElevatorButton disables any button whose
		// scene is empty.
		elevator.UpBtn = ElevatorButton(door, "UpButton", elevator, above ?? "", true, y);
		elevator.DownBtn = ElevatorButton(door, "DownButton", elevator, below ?? "", false, y);
		level.GetComponent<SceneData>().elevaTor = elevator;
	}

	static ElevaBtn ElevatorButton(GameObject door, string name, Elevator elevator, string scene, bool up, float y)
	{
		// Buttons sit at x -4, 0.6 above the floor base for up and 0.6 below for down, at half
		// scale.
		var button = Button<ElevaBtn>(name, door.transform, new Vector3(-4f, y + (up ? 0.6f : -0.6f), -1f));
		button.transform.localScale = Vector3.one * 0.5f;
		button.eleVatorControl = elevator;
		button.sceneName = scene;
		button.isUpBtn = up;
		button.isDisableButton = scene == "";
		// Every elevator button shares the same two cached sprites.
		button.OnBtn = Sprite("ElevatorButtonOn");
		button.OffBtn = Sprite("ElevatorButtonOff");
		return button;
	}

	static void Robby(GameObject level)
	{
		// Robby is the bottom floor, so it has no down target.
		ElevatorFloor(level, null, "DoctorOffice");
		Elevator door = level.GetComponent<SceneData>().elevaTor;
		door.isDoorOpen = true;
		// The doors start open: the right one moves from -5.5 to -4.5 and the left from -6.5 to
		// -7.5.
		door.DoorR.localPosition += Vector3.right * door.doorOffsetX;
		door.DoorL.localPosition -= Vector3.right * door.doorOffsetX;
		// x 28 lies inside Robby's ground span of -10 to 30.
		Sign(level, "GardenSign", new Vector3(28f, 1f, -1f), SceneList.Garden);
		Prop<JungryuckMulchae>("Ball", level.transform, new Vector3(2f, 0f, 0f), 0.6f, 0.6f);
		Character("Juingong", level.transform, new Vector3(6f, 0f, 0f));
	}

	static void Garden(GameObject level)
	{
		// The sign leading back to Robby starts the camera at the right; the signs that lead
		// further on keep the default start.
		Sign(level, "RobbySign", new Vector3(-9f, 1f, -1f), SceneList.Robby).camStartPosition = SceneData.StartCamPosition.RightStart;
		Sign(level, "RestaurantSign", new Vector3(18f, 1f, -1f), SceneList.Restaurant);
		Button<SecretButton>("SecretDoor", level.transform, new Vector3(10f, 1f, -1f));
		// The box is made slidable right away.
		Prop<BwhalsungMulchae>("Box", level.transform, new Vector3(0f, 0f, 0f)).IsCanSlide = true;
	}

	static void Restaurant(GameObject level)
	{
		// Only Restaurant is marked as a non-free level.
		level.GetComponent<SceneData>().isNonFreeLevel = true;
		Sign(level, "GardenSign", new Vector3(-9f, 1f, -1f), SceneList.Garden).camStartPosition = SceneData.StartCamPosition.RightStart;
	}
}
