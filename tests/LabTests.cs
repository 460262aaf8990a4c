/*
 * Hospital and lab props are checked the same way as the kitchen ones: built under Robby, driven
 * by pointer helpers, and judged by parents, clips, active flags, particles and one-shots. A
 * Switch bundles a target, a state reader, the expected on and off strings and optional sounds,
 * and TapOnAndOff drives any number of them. The state readers come from Playing, Clip and Active,
 * which turn clip names, active flags and numbers into strings compared with literals such as
 * "True False2". Shots is cleared before steps that read LastSound or count sounds, so those
 * checks cover only that step. BuildLiquidMachine and OnHolder are shared by several tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using S = SoriJongryu;
using Switch = (BaneungMulchae target, System.Func<string> state, string on, string off, SoriJongryu? onSound, SoriJongryu? offSound);

/// <summary>Beds and vehicles, tap switches, microscope, liquid machine, test table, alcohol lamp.</summary>
public class LabTests : GameTest
{
	/// <summary>
	/// The machine's colour list and the assertions use this same value, so the colour comparisons
	/// are exact.
	/// </summary>
	static readonly Color Green = new Color(0f, 1f, 0f);
	static Transform Level => Find("Robby").transform;
	/// <summary>
	/// The live one-shot list of the shared sound source; clearing it limits later reads to what
	/// plays after.
	/// </summary>
	static List<AudioClip> Shots => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots;
	/// <summary>
	/// Throws if nothing has played since the last clear.
	/// </summary>
	static string LastSound => Shots.Last().name;

	static T Btn<T>(string name, float x, float y) where T : BaneungMulchae => Scenes.Button<T>(name, Level, new Vector3(x, y, 0f));

	/// <summary>A legacy Animation on the object holding the named clips.</summary>
	static Animation Clips(Component c, float length, params string[] names)
	{
		// Reuses an existing Animation, so repeated calls add clips of different lengths to one
		// component.
		var anim = c.GetComponent<Animation>() ?? c.gameObject.AddComponent<Animation>();
		foreach (string name in names) anim.AddClip(new AnimationClip(name, length), name);
		return anim;
	}

	/// <summary>
	/// Gives the first of the names, in the order given, whose clip is playing, or "none".
	/// </summary>
	static string Playing(Animation anim, params string[] names) => names.FirstOrDefault(anim.IsPlaying) ?? "none";
	static Func<string> Clip(Animation anim, params string[] names) => () => Playing(anim, names);
	/// <summary>
	/// For example, two transforms give "True False" when only the first is active.
	/// </summary>
	static Func<string> Active(params Transform[] ts) => () => string.Join(" ", ts.Select(t => t.gameObject.activeSelf));

	static Transform Child(string name, Component parent, bool active = true, float y = 0f)
	{
		GameObject go = Scenes.Obj(name, parent.transform, new Vector3(0f, y, 0f), typeof(SpriteRenderer));
		go.SetActive(active);
		return go.transform;
	}

	static ParticleSystem Particle(Component parent) => Scenes.Obj("Particle", parent.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

	/// <summary>A snap spot: a trigger with a kinematic body, not ordered by depth.</summary>
	static T Holder<T>(string name, Transform parent, Vector3 pos, float w, float h) where T : SnapperHolder
	{
		GameObject go = Scenes.Obj(name, parent, pos);
		Scenes.Box(go, w, h, true);
		// The body is kinematic so the snap spot stays where it was placed.
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		var holder = go.AddComponent<T>();
		holder.m_CanOrder = false;
		return holder;
	}

	/// <summary>A draggable beaker whose liquid sits in a group that empties and fills by its y scale.</summary>
	static T Beaker<T>(string name, Vector3 pos, Color liquid, bool snaps = false, float fill = 1f) where T : BeakerBottle
	{
		var drag = Scenes.Prop<JungryuckMulchae>(name, Level, pos, 0.6f, 1f);
		var beaker = drag.gameObject.AddComponent<T>();
		beaker.lqdTrs = Child("Liquid", Scenes.Obj("LiquidGroup", drag.transform, Vector3.zero).transform);
		// The liquid group's y scale is the fill: 0 is empty and 1 is full.
		beaker.lqdTrs.parent.localScale = new Vector3(1f, fill, 1f);
		beaker.lqdTrs.GetComponent<SpriteRenderer>().color = liquid;
		if (snaps) drag.gameObject.AddComponent<Snapper>();
		return beaker;
	}

	static Color Liquid(BeakerBottle b) => b.lqdTrs.GetComponent<SpriteRenderer>().color;

	/// <summary>Taps each switch twice: the first tap turns it on, the second off, each with its sound.</summary>
	static void TapOnAndOff(params Switch[] switches)
	{
		// Each switch gets two taps with a 0.3 s wait after each. Shots is cleared first, so the
		// sound check sees only that tap's one-shots; a null expected sound demands that none
		// played.
		foreach (Switch s in switches)
			foreach (var (expected, sound) in new[] { (s.on, s.onSound), (s.off, s.offSound) })
			{
				Shots.Clear();
				Tap(s.target.GetComponent<Collider2D>().bounds.center);
				Engine.Run(0.3f);
				Assert.Equal(expected, s.state());
				Assert.Equal(sound?.ToString(), Shots.LastOrDefault()?.name);
			}
	}

	[Fact]
	public void RollingBedRidesTheAmbulanceAndAPatientLiesOnItUntilPicked()
	{
		StartGame();
		RollingBed bed = null;
		RollingBedSnapper spot = null;
		Juingong patient = null;
		Transform area = null;
		Engine.Build(() =>
		{
			// The ambulance sits at z 2, behind the props.
			GameObject ambulance = Scenes.Obj("Embulance", Level, new Vector3(-1f, 1f, 2f));
			area = Scenes.Obj("EmbulanceArea", ambulance.transform, Vector3.zero).transform;
			Scenes.Box(area.gameObject, 3f, 2f);
			bed = Scenes.Prop<RollingBed>("RollingBed", Level, new Vector3(4f, 3f, 0f), 2f, 1f);
			bed.IsCanSlide = true;
			bed.ambulanceHolder = Scenes.Obj("BedHolder", ambulance.transform, new Vector3(0f, 0f, -1f)).transform;
			spot = Holder<RollingBedSnapper>("CharacterHolder", bed.transform, new Vector3(0f, 0.5f, 0f), 1.5f, 1f);
			(spot.rollingBed, spot.m_SnapName, spot.m_StateName, spot.m_LockAnimation) = (bed, "Patient", "LieOnMat", true);
			bed.characterHolder = spot.transform;
			patient = Scenes.Character("Patient", Level, new Vector3(9f, 0f, 0f));
			patient.gameObject.AddComponent<Snapper>();
		});
		// One second lets the props settle before any input.
		Engine.Run(1f);

		// Dragged onto the ambulance's area, the bed is reparented to the ambulance holder at
		// local zero and scaled to 0.795.
		Press(bed.transform.position + new Vector3(0f, -0.3f, 0f));
		DragTo(area.position);
		Release();
		Assert.Same(bed.ambulanceHolder, bed.transform.parent);
		Assert.Equal(new Vector3(0.795f, 0.795f, 0.795f), bed.transform.localScale);
		Assert.Equal(Vector3.zero, bed.transform.localPosition);

		Press(bed.transform.position + new Vector3(0f, -0.2f, 0f));
		// A press alone takes the bed off the ambulance, back under the level; dropped at (4, 3),
		// it then falls to y -1.
		Assert.Same(Level, bed.transform.parent);
		DragTo(new Vector3(4f, 3f, 0f));
		Release();
		Engine.Run(2f);
		Assert.Equal(-1f, bed.transform.position.y, 2);

		// The patient dropped on the bed lies down asleep, and gets up when picked.
		Press(patient.transform.position);
		DragTo(spot.transform.position);
		Release();
		Engine.Run(0.5f);
		BoxCollider2D body = patient.GetComponent<BoxCollider2D>();
		Assert.Same(spot.transform, patient.transform.parent);
		// Lying down sets the animator flag, locks the animation, switches to LieOnMat and resizes
		// the collider to (7, 20).
		Assert.True(patient.m_Animator.GetBool("LieOnMat") && patient.m_LockedAnimation);
		Assert.Equal((StateTypes.LieOnMat, new Vector2(7f, 20f)), (patient.curStateTypes, body.size));

		// A tap gets the patient up: the collider is back to (1, 2), the spot lets go and the
		// patient falls to y -0.5.
		Tap(patient.transform.position);
		Engine.Run(1.5f);
		Assert.False(patient.m_Animator.GetBool("LieOnMat") || patient.m_LockedAnimation);
		Assert.Equal((StateTypes.Idle, new Vector2(1f, 2f)), (patient.curStateTypes, body.size));
		Assert.Null(spot.m_SnapObject);
		Assert.Equal(-0.5f, patient.transform.position.y, 2);
	}

	[Fact]
	public void AmbulanceAndTruckPartsSwitchWithTheirClipsAndSounds()
	{
		StartGame();
		EmbulanceDoor door = null;
		EmbulanceLight light = null;
		TruckLight truckLight = null;
		TruckBackSmoke smoke = null;
		Truck truck = null;
		WheelChair chair = null;
		Engine.Build(() =>
		{
			door = Btn<EmbulanceDoor>("EmbulanceDoor", -8f, 6f);
			door.anim = Clips(door, 1f, "OpenAmbulance", "CloseAmbulance");
			light = Btn<EmbulanceLight>("EmbulanceLight", -5f, 6f);
			Clips(light, 1f, "AmbulanceLightOn", "AmbulanceLightOff");
			truckLight = Btn<TruckLight>("TruckLight", -2f, 6f);
			Clips(truckLight, 1f, "TruckLightOn", "TruckLightOff");
			light.gameObject.AddComponent<AudioSource>();
			truckLight.gameObject.AddComponent<AudioSource>();
			// Both lights share one 3 s clip; it plays on their own AudioSources, not as
			// one-shots, which is why their switch entries expect no sound.
			light.m_MusicSound = truckLight.m_MusicSound = new AudioClip("Siren", 3f);
			smoke = Btn<TruckBackSmoke>("TruckBackSmoke", 1f, 6f);
			smoke.ptc = Particle(smoke);
			// The truck's clip lasts 2 s.
			Clips(truck = Btn<Truck>("Truck", 4f, 6f), 2f, "TruckAnim");
			chair = Scenes.Prop<WheelChair>("WheelChair", Level, new Vector3(-2f, 2f, 0f), 1f, 1.5f);
			chair.anim = Clips(chair, 1f, "WheelchairDragging", "WheelchairIdle");
		});
		Engine.Run(0.5f);
		AudioSource siren = light.GetComponent<AudioSource>(), truckSiren = truckLight.GetComponent<AudioSource>();
		Animation lightAnim = light.GetComponent<Animation>();
		// The reader joins the clip name and the siren's playing flag, for example
		// "AmbulanceLightOn" + "True".
		Func<string> lightState = Clip(lightAnim, "AmbulanceLightOn", "AmbulanceLightOff");
		Func<string> truckLightState = Clip(truckLight.GetComponent<Animation>(), "TruckLightOn", "TruckLightOff");
		TapOnAndOff(
			(door, Clip(door.anim, "OpenAmbulance", "CloseAmbulance"), "OpenAmbulance", "CloseAmbulance", S.EmbulanceOpen, S.EmbulanceClose),
			(light, () => lightState() + siren.isPlaying, "AmbulanceLightOnTrue", "AmbulanceLightOffFalse", null, null),
			(truckLight, () => truckLightState() + truckSiren.isPlaying, "TruckLightOnTrue", "TruckLightOffFalse", null, null),
			(smoke, () => smoke.ptc.isPlaying.ToString(), "True", "False", S.SteamTrain, S.SteamTrain));

		// A light left on plays its on-clip again when the level shows it again.
		Tap(light.transform.position);
		// Deactivating and reactivating a light that was left on restarts its on-clip and keeps
		// the siren looping.
		Engine.Run(1.5f);
		light.gameObject.SetActive(false);
		light.gameObject.SetActive(true);
		Assert.True(lightAnim.IsPlaying("AmbulanceLightOn") && siren.loop);

		// A tap during the truck's run sounds but does not restart it.
		Shots.Clear();
		// The taps come at 0 s and 1 s. The clip from the first tap ends by 2.1 s, so the second
		// tap did not restart it, yet each tap played TruckStart.
		Tap(truck.transform.position);
		Engine.Run(1f);
		Tap(truck.transform.position);
		Engine.Run(1.1f);
		Assert.False(truck.GetComponent<Animation>().isPlaying);
		Assert.Equal(2, Shots.Count(s => s.name == nameof(S.TruckStart)));

		// Pressing the chair plays the dragging clip and TouchMetal; releasing it plays the idle
		// clip and TouchUpWheelChair.
		Press(chair.transform.position);
		Assert.Equal(("WheelchairDragging", nameof(S.TouchMetal)), (Playing(chair.anim, "WheelchairDragging"), LastSound));
		Release();
		Assert.Equal(("WheelchairIdle", nameof(S.TouchUpWheelChair)), (Playing(chair.anim, "WheelchairIdle"), LastSound));
	}

	[Fact]
	public void TapSwitchesOpenAndCloseWithTheirSounds()
	{
		StartGame();
		var switches = new List<Switch>();
		// Reads the GardenSign that StartGame's level already holds; the fridge and the room door
		// both hide it while open.
		Func<string> sign = Active(Find("Robby/GardenSign").transform);
		Engine.Build(() =>
		{
			var lamp = Btn<TherasLamp>("TherasLamp", -8f, 7f);
			// Lamp on shows LampOn and hides LampOff.
			switches.Add((lamp, Active(Child("LampOn", lamp, false), Child("LampOff", lamp)), "True False", "False True", S.LightClick, S.LightClick));

			var curtain = Btn<BedCurtain>("BedCurtain", -5f, 7f);
			curtain.anim = Clips(curtain, 1f, "bedCurtainOpen", "bedCurtainClose");
			switches.Add((curtain, Clip(curtain.anim, "bedCurtainOpen", "bedCurtainClose"), "bedCurtainOpen", "bedCurtainClose", S.VerticalSliding, S.VerticalSliding));

			var drawer = Btn<Drawer>("Drawer", -2f, 7f);
			(drawer.openAnimName, drawer.closeAnimName) = ("DrawerOpen", "DrawerClose");
			drawer.anim = Clips(drawer, 1f, "DrawerOpen", "DrawerClose");
			switches.Add((drawer, Clip(drawer.anim, "DrawerOpen", "DrawerClose"), "DrawerOpen", "DrawerClose", S.EmbulanceOpen, S.EmbulanceClose));

			// The cabinet and the fridge swap their look and collider, and show what is inside only while open.
			var cabinet = Btn<CabinetDoor>("CabinetDoor", -8f, 3.5f);
			(cabinet.OnTrs, cabinet.OffTrs) = (Child("Opened", cabinet, false), Child("Closed", cabinet));
			(cabinet.closedScale, cabinet.openedOffset, cabinet.openedScale) = (Vector2.one, new Vector2(0.5f, 0f), new Vector2(2f, 1f));
			// The expected strings end in the collider width: 2 (openedScale.x) while open and 1
			// (closedScale.x) while closed.
			cabinet.gravityList = new List<Transform> { Child("Shelf", cabinet, false) };
			Func<string> cabinetLook = Active(cabinet.OnTrs, cabinet.gravityList[0]);
			switches.Add((cabinet, () => cabinetLook() + cabinet.GetComponent<BoxCollider2D>().size.x, "True True2", "False False1", S.DoorOpen, S.DoorClose));

			var fridge = Btn<Refrigerator>("Refrigerator", -4f, 3.5f);
			(fridge.OnTrs, fridge.OffTrs) = (Child("Opened", fridge, false), Child("Closed", fridge));
			(fridge.closedScale, fridge.openedScale, fridge.interactWithSceneButton) = (Vector2.one, new Vector2(1.5f, 1f), true);
			fridge.gravityList = new List<Transform> { Child("Food", fridge, false) };
			Func<string> fridgeLook = Active(fridge.OnTrs, fridge.gravityList[0]);
			switches.Add((fridge, () => fridgeLook() + sign(), "True TrueFalse", "False FalseTrue", S.FridgeOpen, S.FridgeClose));

			// The door hides the level's sign once its clip has played.
			var room = Btn<OpenDoor>("OpenDoor", 2f, 3.5f);
			// The 0.2 s clips end inside TapOnAndOff's 0.3 s wait. The collider offset moves from
			// -1.7 to 1.58 while the door is open.
			room.anim = Clips(room, 0.2f, "Open", "Close");
			BoxCollider2D doorBox = room.GetComponent<BoxCollider2D>();
			(doorBox.offset, doorBox.size) = (new Vector2(-1.7f, 0f), new Vector2(3.37f, 5.78f));
			room.gravityList = new List<Transform> { Child("Room", room, false) };
			Func<string> roomLook = Active(room.gravityList[0]);
			switches.Add((room, () => roomLook() + sign() + doorBox.offset.x, "TrueFalse1.58", "FalseTrue-1.7", S.DoorOpen, S.DoorClose));

			var note = Btn<NoteBook>("NoteBook", 1f, 7f);
			// The notebook and the schedule each show their view child on the first tap and hide
			// it on the second, with the same paper sound both times.
			switches.Add((note, Active(Child("ViewA", note, false)), "True", "False", S.ReserVationPaper, S.ReserVationPaper));
			var schedule = Btn<SchedularNote>("SchedularNote", 4f, 7f);
			switches.Add((schedule, Active(Child("drawEasel", schedule, false)), "True", "False", S.ReserVationPaper, S.ReserVationPaper));

			// The surgery light replays its clip on each tap, the candle stays lit.
			var surgeryLight = Btn<OperatingLightMachine>("OperatingLight", 7f, 7f);
			(surgeryLight.anim, surgeryLight.animString, surgeryLight.pushSound) = (Clips(surgeryLight, 0.5f, "LightTurn"), "LightTurn", S.LightClick);
			// Both taps expect LightTurn playing and the click sound.
			switches.Add((surgeryLight, Clip(surgeryLight.anim, "LightTurn"), "LightTurn", "LightTurn", S.LightClick, S.LightClick));
			var candle = Btn<Candle>("Candle", 7f, 3.5f);
			// The candle's fire is still active after the second tap, and neither tap plays a
			// one-shot.
			switches.Add((candle, Active(Child("fire", candle, false)), "True", "True", null, null));
		});
		Engine.Run(0.5f);
		TapOnAndOff(switches.ToArray());
	}

	[Fact]
	public void SoupSteamsForASecondAndTheAutoDoorClosesItself()
	{
		StartGame();
		WaterSoup soup = null;
		AutoDoor auto = null;
		Engine.Build(() =>
		{
			(soup = Btn<WaterSoup>("WaterSoup", -2f, 6f)).ptc = Particle(soup);
			auto = Btn<AutoDoor>("AutoDoor", 3f, 3f);
			auto.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
			// Each leaf moves doorOffsetX outward: the right leaf from x 3.5 to 4.5 and the left
			// from 2.5 to 1.5.
			auto.doorOffsetX = 1f;
			// The doors' tween targets are world positions, so the leaves sit under the level root.
			auto.DoorR = Scenes.Obj("AutoDoorR", Level, new Vector3(3.5f, 3f, -0.1f)).transform;
			auto.DoorL = Scenes.Obj("AutoDoorL", Level, new Vector3(2.5f, 3f, -0.1f)).transform;
		});
		Engine.Run(0.5f);

		Tap(soup.transform.position);
		Assert.True(soup.ptc.isPlaying);
		Assert.Equal(nameof(S.ReserVationPaper), LastSound);
		Engine.Run(1.1f);
		Assert.False(soup.ptc.isPlaying);

		// The automatic door opens on a tap, takes no tap while open and closes itself after 6 s.
		Tap(auto.transform.position);
		// Opening plays ElevatorDoor and turns the collider off, so the door takes no tap until it
		// has closed again and turned it back on.
		Engine.Run(1f);
		Assert.Equal(nameof(S.ElevatorDoor), LastSound);
		Assert.Equal((4.5f, 1.5f), (auto.DoorR.position.x, auto.DoorL.position.x));
		Assert.False(auto.GetComponent<BoxCollider2D>().enabled);
		Engine.Run(6f);
		Assert.False(auto.isDoorOpen);
		Assert.Equal((3.5f, 2.5f), (auto.DoorR.position.x, auto.DoorL.position.x));
		Assert.True(auto.GetComponent<BoxCollider2D>().enabled);

		// A tap while it closes opens it to the same spots, and it closes back to its start.
		Tap(auto.transform.position);
		// A tap 6.3 s after opening lands while the doors are closing; the next tap sends them
		// back to 4.5 and 1.5 and, 6 s later, to their start.
		Engine.Run(6.3f);
		Tap(auto.transform.position);
		Engine.Run(1f);
		Assert.Equal((4.5f, 1.5f), (auto.DoorR.position.x, auto.DoorL.position.x));
		Engine.Run(6f);
		Assert.Equal((3.5f, 2.5f), (auto.DoorR.position.x, auto.DoorL.position.x));
	}

	[Fact]
	public void BeakerDroppedOnThePanFillsItAndTheTopRunsTheClips()
	{
		StartGame();
		MicroScope scope = null;
		BeakerBottle beaker = null;
		MicroScopeTop top = null;
		// Clip order: going down, held down, going up.
		string[] clips = { "MicroScope_PutDown_v01", "MicroScope_PutDownIng_v01", "MicroScope_PutUp_v01" };
		Engine.Build(() =>
		{
			scope = Scenes.Obj("MicroScope", Level, new Vector3(4f, 0f, 1f), typeof(MicroScope)).GetComponent<MicroScope>();
			scope.anim = Clips(scope, 1f, clips);
			(scope.tvTrs, scope.closeLit) = (Child("TV", scope, false, 3f), Child("Light", scope, false, 0.5f));
			GameObject pan = Scenes.Obj("Pan", scope.transform, new Vector3(0f, -1f, 0f), typeof(MicroScopePan));
			Scenes.Box(pan, 1.5f, 1f);
			// This hidden liquid is the pan's first child, which the test later reads as the
			// slide.
			pan.GetComponent<MicroScopePan>().lqd = Child("Liquid", pan.transform, false);
			scope.scopePanTrs = pan.transform;
			top = Scenes.Button<MicroScopeTop>("Top", scope.transform, new Vector3(0f, 1.5f, 0f));
			top.microScope = scope;
			beaker = Beaker<BeakerBottle>("Beaker", new Vector3(0f, 2f, 0f), Color.blue);
		});
		Engine.Run(0.5f);
		Func<string> shows = Active(scope.tvTrs, scope.closeLit);
		Transform slide = scope.scopePanTrs.GetChild(0);

		// With nothing on the pan the scope goes down and up without showing a slide.
		Tap(top.transform.position);
		// A tap on an empty pan plays MicroscopeOff, and after the clips nothing shows.
		Assert.Equal(nameof(S.MicroscopeOff), LastSound);
		Engine.Run(1.5f);
		Assert.Equal("False False", shows());
		Tap(top.transform.position);
		Engine.Run(1.5f);

		Press(beaker.transform.position);
		DragTo(scope.scopePanTrs.position + new Vector3(0f, 0.2f, 0f));
		// Dropped 0.2 above the pan, the beaker empties into it: the slide shows the beaker's blue
		// and the splash plays.
		Release();
		Assert.True(slide.gameObject.activeSelf);
		Assert.Equal(Color.blue, slide.GetComponent<SpriteRenderer>().color);
		Assert.Equal(0f, beaker.lqdTrs.parent.localScale.y);
		Assert.Contains(nameof(S.WaterSplash), Shots.Select(s => s.name));

		// Down clip, then after 1.2 s the held clip with screen and light on; the next tap raises
		// the scope, turns both off and plays MicroscopeOn.
		Tap(top.transform.position);
		Assert.Equal((clips[0], "False False"), (Playing(scope.anim, clips), shows()));
		Engine.Run(1.2f);
		Assert.Equal((clips[1], "True True"), (Playing(scope.anim, clips), shows()));
		Tap(top.transform.position);
		Assert.Equal((clips[2], "False False"), (Playing(scope.anim, clips), shows()));
		Assert.Equal(nameof(S.MicroscopeOn), LastSound);

		// Raised again while it is still going down, the scope stays up with the light and screen off.
		Tap(top.transform.position);
		// The second tap comes 0.5 s into the 1 s down clip; 0.7 s later the scope is still going
		// up with both off.
		Engine.Run(0.5f);
		Tap(top.transform.position);
		Engine.Run(0.7f);
		Assert.Equal((clips[2], "False False"), (Playing(scope.anim, clips), shows()));
	}

	/// <summary>The machine with four slots on a turning carousel and its three buttons (stage, slot, colour).</summary>
	static LiquidMachine BuildLiquidMachine(out LiquidMachineButton[] buttons)
	{
		LiquidMachine machine = null;
		// An out parameter cannot be used inside a lambda, so the lambda fills the local made,
		// which points to the same array.
		var made = buttons = new LiquidMachineButton[3];
		Engine.Build(() =>
		{
			machine = Scenes.Obj("LiquidMachine", Level, new Vector3(-2f, 3f, 1f), typeof(LiquidMachine)).GetComponent<LiquidMachine>();
			machine.anim = Clips(machine, 1f, "LiquidMachineAnim_v01");
			// A second, 2 s clip on the same Animation; the tests see it play after the fill and
			// before the machine returns to StageA.
			Clips(machine, 2f, "LiquidMachineAnimB_v01");
			machine.colorList = new List<Color> { Color.red, Green, Color.blue };
			machine.SyringeLiquidTrs = Child("SyringeLiquid", machine, true, 4f);
			// The drip group holds its own DripLiquid child and starts hidden; the tests see it
			// only during the fill.
			Child("DripLiquid", machine.DripLiquidTrs = Child("Drip", machine, true, 1.5f));
			machine.DripLiquidTrs.gameObject.SetActive(false);
			machine.slotParent = Scenes.Obj("Carousel", machine.transform, Vector3.zero).transform;
			machine.LongBeakerSlotHolderTrs = Scenes.Obj("Slots", machine.transform, Vector3.zero).transform;
			// Four points on a ring in the x–z plane: front (z -1.5), right, back and left. Each
			// slot under Slots has a matching target under Carousel.
			Vector3[] ring = { new Vector3(0f, 0f, -1.5f), new Vector3(1.5f, 0f, 0f), new Vector3(0f, 0f, 1.5f), new Vector3(-1.5f, 0f, 0f) };
			for (int i = 0; i < 4; i++)
			{
				var hole = Scenes.Obj("Slot" + i, machine.LongBeakerSlotHolderTrs, ring[i]).AddComponent<LiquidMachineSlotHole>();
				hole.TargetTrs = Scenes.Obj("Target" + i, machine.slotParent, ring[i]).transform;
				// Each slot hole holds a snap spot that accepts only objects named "LongBeaker".
				var holder = Holder<LongBeakerSnapperHolder>("BeakerHolder", hole.transform, Vector3.zero, 1f, 1.5f);
				holder.m_SnapName = "LongBeaker";
				hole.longBeakerHolderTrs = holder.transform;
			}
			// Slot 0 is the front slot at the start.
			machine.curLongBeakerSlot = machine.LongBeakerSlotHolderTrs.GetChild(0);
			for (int i = 0; i < 3; i++)
			{
				var b = made[i] = Scenes.Button<LiquidMachineButton>("Button" + i, machine.transform, new Vector3(-1f + 1.2f * i, 2.5f, 0f));
				(b.buttonType, b.lqdMachine, b.ButtonOn, b.ButtonOff) = ((LiquidMachineButton.ButtonType)i, machine, Child("On", b, false), Child("Off", b));
			}
			// The waiting clip lives on the stage button, which the machine also keeps as
			// lqdMachineButton.
			Clips(machine.lqdMachineButton = made[0], 1f, "LqdAnimWating");
		});
		return machine;
	}

	[Fact]
	public void LiquidMachineButtonsTurnTheSlotPickTheColourAndFillTheLongBeaker()
	{
		StartGame();
		LiquidMachine machine = BuildLiquidMachine(out LiquidMachineButton[] buttons);
		LongBeaker beaker = null;
		LargeBeaker large = null;
		BeakerBottle small = null;
		Engine.Build(() =>
		{
			// The long beaker starts empty and snaps; only its NonEquipped look shows.
			beaker = Beaker<LongBeaker>("LongBeaker", new Vector3(3.5f, 3f, 0f), Color.white, true, 0f);
			(beaker.equippedTrs, beaker.nonEquippedTrs) = (Child("Equipped", beaker, false), Child("NonEquipped", beaker));
			large = Scenes.Obj("LargeBeaker", Level, new Vector3(7.5f, 4f, 0f), typeof(LargeBeaker)).GetComponent<LargeBeaker>();
			Scenes.Box(large.gameObject, 1.5f, 2f);
			(large.ptc, large.lqdTrs, large.trailObj, large.SmallBeakerPackHolder) = (Particle(large), Child("Liquid", large), Child("Trail", large), Child("Pack", large, true, -2.5f));
			Clips((large.trailPrefab = Engine.Prefab(new GameObject("Flow", typeof(TrailRenderer)))).transform, 1f, "SecretLiquidAnim_v01");
			(small = Beaker<BeakerBottle>("SmallBeaker", Vector3.zero, Color.white, false, 0f)).transform.SetParent(large.SmallBeakerPackHolder, false);
		});
		Engine.Run(0.5f);
		Transform slot1 = machine.LongBeakerSlotHolderTrs.GetChild(1);
		Func<string> look = () => Active(beaker.equippedTrs, beaker.nonEquippedTrs)() + beaker.lqdTrs.localPosition.y;
		Animation waiting = buttons[0].GetComponent<Animation>();

		Press(beaker.transform.position);
		DragTo(slot1.position);
		Release();
		Engine.Run(0.5f);
		Assert.Same(slot1.GetChild(0), beaker.transform.parent);
		// Seated in a slot, the beaker shows Equipped and its liquid sits at local y 0.45.
		Assert.Equal("True False0.45", look());

		// The slot button turns the loaded slot to the front, the colour button picks green.
		Tap(buttons[1].transform.position);
		Engine.Run(0.5f);
		Assert.Same(slot1, machine.curLongBeakerSlot);
		// Turning the loaded slot to the front puts the beaker at the machine's x.
		Assert.Equal(machine.transform.position.x, beaker.transform.position.x, 2);
		// One tap on the colour button moves from red to green and plays VendingDrop.
		Tap(buttons[2].transform.position);
		Assert.Equal(Green, machine.SyringeLiquidTrs.GetComponent<SpriteRenderer>().color);
		Assert.Equal(nameof(S.VendingDrop), LastSound);

		Tap(buttons[0].transform.position);
		// The first stage tap reaches StageB in about 1 s and starts the waiting clip. The second
		// stops it, shows the drip and fills the beaker full with green.
		Engine.Run(1.1f);
		Assert.True(machine.curAnimStage == LiquidMachine.LiquidAnimStage.StageB && waiting.IsPlaying("LqdAnimWating"));
		Tap(buttons[0].transform.position);
		Engine.Run(1.1f);
		Assert.True(machine.DripLiquidTrs.gameObject.activeSelf && !waiting.isPlaying);
		Assert.Equal((Green, Vector3.one), (Liquid(beaker), beaker.lqdTrs.parent.localScale));
		// A second later the drip is gone and the 2 s return clip plays; once it ends the machine
		// is back in StageA.
		Engine.Run(1f);
		Assert.False(machine.DripLiquidTrs.gameObject.activeSelf);
		Assert.True(machine.anim.IsPlaying("LiquidMachineAnimB_v01"));
		Engine.Run(2.1f);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageA, machine.curAnimStage);

		// Taken out of its holder, the beaker is loose again.
		Press(beaker.transform.position);
		DragTo(new Vector3(3.5f, 3f, 0f));
		Release();
		Assert.Same(Level, beaker.transform.parent);
		// Out of the slot the beaker shows NonEquipped, with its liquid at local y 0.11.
		Assert.Equal("False True0.11", look());

		// Let go while pouring into the large beaker, it ends the pour: the flow runs and fills the pack's beaker.
		Engine.Run(1f);
		Press(beaker.transform.position);
		DragTo(large.transform.position);
		Release();
		Engine.Run(2.1f);
		// After the pour, one flow object sits under trailObj, the long beaker is empty and the
		// pack's beaker is full.
		Assert.Equal(1, large.trailObj.childCount);
		Assert.Equal((0f, 1f), (beaker.lqdTrs.parent.localScale.y, small.lqdTrs.parent.localScale.y));
	}

	[Fact]
	public void LiquidMachineTakesNoTapWhileItsClipsOrTurnRunAndWrapsTheColour()
	{
		StartGame();
		LiquidMachine machine = BuildLiquidMachine(out LiquidMachineButton[] buttons);
		Engine.Run(0.5f);

		// The second tap comes while the carousel is turning and is refused, so only one slot
		// advances.
		Tap(buttons[1].transform.position);
		Tap(buttons[1].transform.position);
		Engine.Run(0.5f);
		Assert.Same(machine.LongBeakerSlotHolderTrs.GetChild(1), machine.curLongBeakerSlot);
		// Three taps starting from red wrap through the three-colour list: green, blue, then red.
		for (int i = 0; i < 3; i++) Tap(buttons[2].transform.position);
		Assert.Equal(Color.red, machine.SyringeLiquidTrs.GetComponent<SpriteRenderer>().color);

		Tap(buttons[0].transform.position);
		Engine.Run(0.5f);
		// Sent 0.5 s into the 1 s stage clip, this tap is refused; the machine still reaches
		// StageB.
		Tap(buttons[0].transform.position);
		Engine.Run(0.6f);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageB, machine.curAnimStage);
		Tap(buttons[0].transform.position);
		Engine.Run(3.5f);
		// 1.5 s into the 2 s return clip a tap is still refused.
		Tap(buttons[0].transform.position);
		Assert.True(machine.anim.IsPlaying("LiquidMachineAnimB_v01"));
		// The 2 s return clip ends within 0.6 s more, and the stage is back to A.
		Engine.Run(0.6f);
		Assert.False(machine.anim.isPlaying);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageA, machine.curAnimStage);
	}

	/// <summary>A holder with its beaker assigned in the scene.</summary>
	static THolder OnHolder<THolder, TBeaker>(Vector3 pos, List<BeakerBottle> beakers) where THolder : SnapperHolder where TBeaker : BeakerBottle
	{
		var holder = Holder<THolder>(typeof(THolder).Name, Level, pos, 1f, 1f);
		// The beaker starts empty, 0.3 right of and 0.5 above the holder. Naming it in the holder
		// and presetting the holder's snap object makes the holder hold it from the start.
		var beaker = Beaker<TBeaker>(typeof(TBeaker).Name, pos + new Vector3(0.3f, 0.5f, 0f), Color.white, true, 0f);
		(holder.m_SnapName, holder.m_SnapObject) = (beaker.name, beaker.GetComponent<Snapper>());
		// Only bowl bottles get particles; the lamp test expects them playing while the bowl sits
		// on its holder.
		if (beaker is BowlBeakerBottle bowl) bowl.ptc = Particle(bowl);
		beakers.Add(beaker);
		return holder;
	}

	[Fact]
	public void ArmTapFillsTheTableBeakersWithOneColour()
	{
		StartGame();
		// Both table groups are built and run in the same scene, one after the other: A at x -6
		// and B at x 3.
		foreach (Type group in new[] { typeof(TestTableGroupA), typeof(TestTableGroupB) })
		{
			MachineArm arm = null;
			// The two groups have different fields (machinSplatterTrs only on A,
			// smallBeakerSnapperHolerB only on B), so member access is resolved at run time.
			dynamic table = null;
			var beakers = new List<BeakerBottle>();
			Engine.Build(() =>
			{
				float x = group == typeof(TestTableGroupB) ? 3f : -6f;
				table = Scenes.Obj("TestTable", Level, new Vector3(x, 5f, 1f), group).GetComponent<TestTableGroup>();
				// Group B's flow is a sprite with a trail-renderer child; group A's flow is a
				// trail renderer and comes with a splatter sprite.
				GameObject trail = Engine.Prefab(new GameObject("Trail", table is TestTableGroupB ? typeof(SpriteRenderer) : typeof(TrailRenderer)));
				if (table is TestTableGroupB) Scenes.Obj("Line", trail.transform, Vector3.zero, typeof(TrailRenderer));
				else table.machinSplatterTrs = Child("Splatter", table, true, 1f);
				Clips(trail.transform, 1f, "TrailFlow");
				(table.trailTrs, table.trailPrefab, table.trailAnimName) = (Scenes.Obj("Trail", table.transform, Vector3.zero).transform, trail, "TrailFlow");
				table.targetColorList = new List<Color> { Color.red, Green };
				table.bowlBeakerSnapperHolder = OnHolder<BowlBeakerSnapperHolder, BowlBeakerBottle>(new Vector3(x, 1f, 0f), beakers);
				table.smallBeakerSnapperHoler = OnHolder<SmallBeakerSnapperHolder, BeakerBottle>(new Vector3(x + 1.5f, 1f, 0f), beakers);
				if (table is TestTableGroupB) table.smallBeakerSnapperHolerB = OnHolder<SmallBeakerSnapperHolder, BeakerBottle>(new Vector3(x + 3f, 1f, 0f), beakers);
				arm = Btn<MachineArm>("MachineArm", x, 7f);
				(arm.animString, arm.anim) = (new List<string> { "ArmDown", "ArmSwing" }, Clips(arm, 1f, "ArmDown", "ArmSwing"));
				foreach (string clip in arm.animString)
				{
					// Each arm clip calls DoAnim at 0.4 s and DoAdditionalSound at 0.6 s.
					arm.anim.GetClip(clip).AddEvent(new AnimationEvent { time = 0.4f, functionName = "DoAnim" });
					arm.anim.GetClip(clip).AddEvent(new AnimationEvent { time = 0.6f, functionName = "DoAdditionalSound" });
				}
				(arm.pushSound, arm.additionalSound, arm.testTableGrp) = (S.AtmBeep, S.Bubble, (TestTableGroup)table);
			});
			Engine.Run(0.5f);
			Shots.Clear();
			Transform trailParent = table.trailTrs;

			Tap(arm.transform.position);
			Assert.Contains(arm.animString, arm.anim.IsPlaying);
			Engine.Run(1.5f);
			// The push sound plays first and the additional one second.
			Assert.Equal(new[] { "AtmBeep", "Bubble" }, Shots.Select(s => s.name));
			Color colour = Liquid(beakers[0]);
			Assert.Contains(colour, new[] { Color.red, Green });
			// Only the bowl, the first beaker, is filled so far. Take matches the group's beaker
			// count: [1, 0] for A and [1, 0, 0] for B.
			Assert.Equal(new[] { 1f, 0f, 0f }.Take(beakers.Count), beakers.Select(b => b.lqdTrs.parent.localScale.y));
			Engine.Run(1.4f);
			// By 2.9 s the flow carries the chosen colour; by 4.9 s every beaker is full of it and
			// A's splatter matches; by 5.9 s the flow is removed.
			Assert.Equal(colour, trailParent.GetComponentInChildren<TrailRenderer>().startColor);
			Engine.Run(2f);
			Assert.All(beakers, b => Assert.Equal((colour, 1f), (Liquid(b), b.lqdTrs.parent.localScale.y)));
			if (table is TestTableGroupA) Assert.Equal(colour, ((Transform)table.machinSplatterTrs).GetComponent<SpriteRenderer>().color);
			Engine.Run(1f);
			Assert.Equal(0, trailParent.childCount);
		}
	}

	[Fact]
	public void BowlHolderHoldsItsBottleFromTheStartUntilTakenAway()
	{
		StartGame();
		BowlBeakerSnapperHolder holder = null;
		var beakers = new List<BeakerBottle>();
		Engine.Build(() => holder = OnHolder<BowlBeakerSnapperHolder, BowlBeakerBottle>(new Vector3(-2f, 2f, 0f), beakers));
		Engine.Run(0.5f);
		Transform bowl = beakers[0].transform;
		Assert.Same(holder.transform, bowl.parent);
		// The holder pulls the bottle to its own spot (-2, 2), not the point where the bottle was
		// built.
		Assert.Equal(new Vector2(-2f, 2f), (Vector2)bowl.position);
		Assert.True(holder.m_HoldingObject);

		Press(bowl.position);
		DragTo(new Vector3(-5f, 3f, 0f));
		Release();
		// Dragged away, the holder lets go and the bottle falls back under the level to y -1.
		Engine.Run(1.5f);
		Assert.Null(holder.m_SnapObject);
		Assert.False(holder.m_HoldingObject);
		Assert.Same(Level, bowl.parent);
		Assert.Equal(-1f, bowl.position.y, 2);
	}

	[Fact]
	public void LampFlameTogglesAndFoodOnTheBigFlameBakes()
	{
		StartGame();
		BeakerRamp lamp = null;
		BakableFood food = null;
		var beakers = new List<BeakerBottle>();
		Engine.Build(() =>
		{
			lamp = Scenes.Prop<BeakerRamp>("AlcoholLamp", Level, new Vector3(-2f, 1f, 0f), 1f, 1f);
			// The lamp's collider is a trigger.
			lamp.GetComponent<BoxCollider2D>().isTrigger = true;
			lamp.bowlBeakerSnapperHolder = OnHolder<BowlBeakerSnapperHolder, BowlBeakerBottle>(new Vector3(-2f, 2f, 0f), beakers);
			// A fire scale of 0.2 is the small flame; the asserts show a tap setting it to 0.8 and
			// the next tap setting it back.
			Scenes.Obj("fireGrp", lamp.transform, new Vector3(0f, 0.5f, 0f)).transform.localScale = Vector3.one * 0.2f;
			lamp.gameObject.AddComponent<AudioSource>();
			lamp.m_MusicSound = new AudioClip("Flame", 2f);
			food = Scenes.Prop<JungryuckMulchae>("Sausage", Level, new Vector3(3f, 3f, 0f), 0.6f, 0.4f).gameObject.AddComponent<BakableFood>();
			// Raw shows and Baked is hidden until the food bakes; smokePoint sits 0.3 above the
			// food.
			Child("Raw", food);
			Child("Baked", food, false);
			Child("smokePoint", food, true, 0.3f);
		});
		Engine.Run(0.5f);
		Transform fire = lamp.transform.Find("fireGrp");
		AudioSource flame = lamp.GetComponent<AudioSource>();
		Func<string> look = Active(food.transform.Find("Raw"), food.transform.Find("Baked"));
		Assert.True(((BowlBeakerBottle)beakers[0]).ptc.isPlaying);

		// Over the small flame the food stays raw.
		Press(food.transform.position);
		// Passed over the small flame and carried away, the food stays raw.
		DragTo(lamp.transform.position);
		DragTo(new Vector3(3f, 3f, 0f));
		Release();
		Engine.Run(1f);
		Assert.Equal("True False", look());

		Tap(lamp.transform.position);
		Engine.Run(1f);
		Assert.Equal(0.8f, fire.localScale.x, 3);
		// The big flame loops the lamp's own flame clip on its AudioSource.
		Assert.True(flame.isPlaying && flame.loop && flame.clip == lamp.m_MusicSound);

		Press(food.transform.position);
		DragTo(lamp.transform.position);
		// Released over the big flame, the food bakes within 0.2 s, plays Bang and spawns the
		// ClothesWear effect.
		Release();
		Engine.Run(0.2f);
		Assert.Equal("False True", look());
		Assert.Contains(nameof(S.Bang), Shots.Select(s => s.name));
		Assert.NotNull(Find("ClothesWear(Clone)"));

		Tap(lamp.transform.position);
		Engine.Run(1f);
		Assert.Equal(0.2f, fire.localScale.x, 3);
		Assert.False(flame.isPlaying);
	}
}
