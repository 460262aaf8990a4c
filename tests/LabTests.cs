using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J23-J28: beds and vehicles, tap switches, microscope, liquid machine, test table, alcohol lamp.</summary>
public class LabTests : GameTest
{
	static readonly Color Green = new Color(0f, 1f, 0f);
	static Transform Level => Find("Robby").transform;
	static List<AudioClip> Shots => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots;
	static string LastSound => Shots.Last().name;

	/// <summary>A legacy Animation on the object holding the named clips.</summary>
	static Animation Clips(GameObject go, params (string name, float length)[] clips)
	{
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (var (name, length) in clips) anim.AddClip(new AnimationClip(name, length), name);
		return anim;
	}

	static string Playing(Animation anim, params string[] names) => names.FirstOrDefault(anim.IsPlaying) ?? "none";

	static Transform Child(string name, Transform parent, Vector3 pos, bool active = true)
	{
		GameObject go = Scenes.Obj(name, parent, pos, typeof(SpriteRenderer));
		go.SetActive(active);
		return go.transform;
	}

	/// <summary>A snap spot: a trigger with a kinematic body, not ordered by depth.</summary>
	static T Holder<T>(string name, Transform parent, Vector3 pos, float w, float h) where T : SnapperHolder
	{
		GameObject go = Scenes.Obj(name, parent, pos);
		Scenes.Box(go, w, h, true);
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
		Transform group = Scenes.Obj("LiquidGroup", drag.transform, Vector3.zero).transform;
		group.localScale = new Vector3(1f, fill, 1f);
		beaker.lqdTrs = Child("Liquid", group, Vector3.zero);
		beaker.lqdTrs.GetComponent<SpriteRenderer>().color = liquid;
		if (snaps) drag.gameObject.AddComponent<Snapper>();
		return beaker;
	}

	static Color Liquid(BeakerBottle b) => b.lqdTrs.GetComponent<SpriteRenderer>().color;

	/// <summary>Taps each switch twice: the first tap turns it on, the second off, each with its sound.</summary>
	static void TapOnAndOff(params (BaneungMulchae target, Func<string> state, string on, string off, SoriJongryu? onSound, SoriJongryu? offSound)[] cases)
	{
		foreach (var c in cases)
		{
			foreach (var (expected, sound) in new[] { (c.on, c.onSound), (c.off, c.offSound) })
			{
				Shots.Clear();
				Tap(c.target.GetComponent<Collider2D>().bounds.center);
				Engine.Run(0.3f);
				Assert.Equal(expected, c.state());
				Assert.Equal(sound?.ToString(), Shots.LastOrDefault()?.name);
			}
		}
	}

	// J23 -----------------------------------------------------------------------------------------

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
			GameObject ambulance = Scenes.Obj("Embulance", Level, new Vector3(-1f, 1f, 2f));
			area = Scenes.Obj("EmbulanceArea", ambulance.transform, Vector3.zero).transform;
			Scenes.Box(area.gameObject, 3f, 2f);
			bed = Scenes.Prop<RollingBed>("RollingBed", Level, new Vector3(4f, 3f, 0f), 2f, 1f);
			bed.IsCanSlide = true;
			bed.ambulanceHolder = Scenes.Obj("BedHolder", ambulance.transform, new Vector3(0f, 0f, -1f)).transform;
			spot = Holder<RollingBedSnapper>("CharacterHolder", bed.transform, new Vector3(0f, 0.5f, 0f), 1.5f, 1f);
			spot.rollingBed = bed;
			spot.m_SnapName = "Patient";
			spot.m_StateName = "LieOnMat";
			spot.m_LockAnimation = true;
			spot.m_Emotion = ExpressionType.Sleep;
			spot.doScaleDown = true;
			spot.downScale = 0.8f;
			bed.characterHolder = spot.transform;
			patient = Scenes.Character("Patient", Level, new Vector3(9f, 0f, 0f));
			patient.gameObject.AddComponent<Snapper>();
		});
		Engine.Run(1f);

		Press(bed.transform.position + new Vector3(0f, -0.3f, 0f));
		DragTo(area.position);
		Release();
		Assert.Same(bed.ambulanceHolder, bed.transform.parent);
		Assert.Equal(0.795f, bed.transform.localScale.x, 3);
		Assert.Equal(Vector3.zero, bed.transform.localPosition);
		Assert.Equal(nameof(SoriJongryu.TouchUpWheelChair), LastSound);

		Press(bed.transform.position + new Vector3(0f, -0.2f, 0f));
		Assert.Same(Level, bed.transform.parent);
		Assert.Equal(Vector3.one, bed.transform.localScale);
		DragTo(new Vector3(4f, 3f, 0f));
		Release();
		Engine.Run(2f);
		Assert.Equal(-1f, bed.transform.position.y, 2);

		// The patient dropped on the bed lies down asleep, and gets up when picked.
		Press(patient.transform.position);
		DragTo(spot.transform.position);
		Release();
		Engine.Run(0.5f);
		Assert.Same(spot.transform, patient.transform.parent);
		Assert.True(patient.m_Animator.GetBool("LieOnMat") && patient.m_LockedAnimation);
		Assert.Equal(StateTypes.LieOnMat, patient.curStateTypes);
		Assert.Equal(ExpressionType.Sleep, patient.curStateMotionTypes);
		Assert.Equal(new Vector2(7f, 20f), patient.GetComponent<BoxCollider2D>().size);
		Assert.Equal(0.8f, patient.transform.localScale.x, 3);

		Tap(patient.transform.position);
		Engine.Run(1.5f);
		Assert.False(patient.m_Animator.GetBool("LieOnMat") || patient.m_LockedAnimation);
		Assert.Equal(StateTypes.Idle, patient.curStateTypes);
		Assert.Equal(new Vector2(1f, 2f), patient.GetComponent<BoxCollider2D>().size);
		Assert.Equal(1f, patient.transform.localScale.x, 3);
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
			door = Scenes.Button<EmbulanceDoor>("EmbulanceDoor", Level, new Vector3(-8f, 6f, 0f));
			door.anim = Clips(door.gameObject, ("OpenAmbulance", 1f), ("CloseAmbulance", 1f));
			light = Scenes.Button<EmbulanceLight>("EmbulanceLight", Level, new Vector3(-5f, 6f, 0f));
			truckLight = Scenes.Button<TruckLight>("TruckLight", Level, new Vector3(-2f, 6f, 0f));
			foreach (BaneungMulchae l in new BaneungMulchae[] { light, truckLight })
			{
				string n = l is TruckLight ? "TruckLight" : "AmbulanceLight";
				Clips(l.gameObject, (n + "On", 1f), (n + "Off", 1f));
				l.gameObject.AddComponent<AudioSource>();
			}
			light.m_MusicSound = truckLight.m_MusicSound = new AudioClip("Siren", 3f);
			smoke = Scenes.Button<TruckBackSmoke>("TruckBackSmoke", Level, new Vector3(1f, 6f, 0f));
			smoke.ptc = Scenes.Obj("Smoke", smoke.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			truck = Scenes.Button<Truck>("Truck", Level, new Vector3(4f, 6f, 0f));
			Clips(truck.gameObject, ("TruckAnim", 2f));
			chair = Scenes.Prop<WheelChair>("WheelChair", Level, new Vector3(-2f, 2f, 0f), 1f, 1.5f);
			chair.anim = Clips(chair.gameObject, ("WheelchairDragging", 1f), ("WheelchairIdle", 1f));
		});
		Engine.Run(0.5f);
		AudioSource siren = light.GetComponent<AudioSource>(), truckSiren = truckLight.GetComponent<AudioSource>();
		Animation lightAnim = light.GetComponent<Animation>(), truckLightAnim = truckLight.GetComponent<Animation>();
		TapOnAndOff(
			(door, () => Playing(door.anim, "OpenAmbulance", "CloseAmbulance"), "OpenAmbulance", "CloseAmbulance", SoriJongryu.EmbulanceOpen, SoriJongryu.EmbulanceClose),
			(light, () => Playing(lightAnim, "AmbulanceLightOn", "AmbulanceLightOff") + siren.isPlaying, "AmbulanceLightOnTrue", "AmbulanceLightOffFalse", null, null),
			(truckLight, () => Playing(truckLightAnim, "TruckLightOn", "TruckLightOff") + truckSiren.isPlaying, "TruckLightOnTrue", "TruckLightOffFalse", null, null),
			(smoke, () => smoke.ptc.isPlaying.ToString(), "True", "False", SoriJongryu.SteamTrain, SoriJongryu.SteamTrain));

		// A light left on plays its on-clip again when the level shows it again.
		Tap(light.transform.position);
		Engine.Run(1.5f);
		light.gameObject.SetActive(false);
		light.gameObject.SetActive(true);
		Assert.True(lightAnim.IsPlaying("AmbulanceLightOn") && siren.loop);

		// A tap during the truck's run sounds but does not restart it.
		Shots.Clear();
		Tap(truck.transform.position);
		Engine.Run(1f);
		Tap(truck.transform.position);
		Engine.Run(1.1f);
		Assert.False(truck.GetComponent<Animation>().isPlaying);
		Assert.Equal(2, Shots.Count(s => s.name == nameof(SoriJongryu.TruckStart)));

		Press(chair.transform.position);
		Assert.Equal("WheelchairDragging", Playing(chair.anim, "WheelchairDragging", "WheelchairIdle"));
		Assert.Equal(nameof(SoriJongryu.TouchMetal), LastSound);
		Release();
		Assert.Equal("WheelchairIdle", Playing(chair.anim, "WheelchairDragging", "WheelchairIdle"));
		Assert.Equal(nameof(SoriJongryu.TouchUpWheelChair), LastSound);
	}

	// J24 -----------------------------------------------------------------------------------------

	[Fact]
	public void TapSwitchesOpenAndCloseWithTheirSounds()
	{
		StartGame();
		var built = new List<(BaneungMulchae, Func<string>, string, string, SoriJongryu?, SoriJongryu?)>();
		GameObject sign = Find("Robby/GardenSign");
		Engine.Build(() =>
		{
			var lamp = Scenes.Button<TherasLamp>("TherasLamp", Level, new Vector3(-8f, 7f, 0f));
			Transform lampOn = Child("LampOn", lamp.transform, Vector3.zero, false), lampOff = Child("LampOff", lamp.transform, Vector3.zero);
			built.Add((lamp, () => $"{lampOn.gameObject.activeSelf} {lampOff.gameObject.activeSelf}", "True False", "False True", SoriJongryu.LightClick, SoriJongryu.LightClick));

			var curtain = Scenes.Button<BedCurtain>("BedCurtain", Level, new Vector3(-5f, 7f, 0f));
			curtain.anim = Clips(curtain.gameObject, ("bedCurtainOpen", 1f), ("bedCurtainClose", 1f));
			built.Add((curtain, () => Playing(curtain.anim, "bedCurtainOpen", "bedCurtainClose"), "bedCurtainOpen", "bedCurtainClose", SoriJongryu.VerticalSliding, SoriJongryu.VerticalSliding));

			var drawer = Scenes.Button<Drawer>("Drawer", Level, new Vector3(-2f, 7f, 0f));
			drawer.openAnimName = "DrawerOpen";
			drawer.closeAnimName = "DrawerClose";
			drawer.anim = Clips(drawer.gameObject, ("DrawerOpen", 1f), ("DrawerClose", 1f));
			built.Add((drawer, () => Playing(drawer.anim, "DrawerOpen", "DrawerClose"), "DrawerOpen", "DrawerClose", SoriJongryu.EmbulanceOpen, SoriJongryu.EmbulanceClose));

			var cabinet = Scenes.Button<CabinetDoor>("CabinetDoor", Level, new Vector3(-8f, 3.5f, 0f));
			cabinet.OnTrs = Child("Opened", cabinet.transform, Vector3.zero, false);
			cabinet.OffTrs = Child("Closed", cabinet.transform, Vector3.zero);
			cabinet.closedScale = new Vector2(1f, 1f);
			cabinet.openedOffset = new Vector2(0.5f, 0f);
			cabinet.openedScale = new Vector2(2f, 1f);
			Transform shelf = Child("Shelf", cabinet.transform, Vector3.zero, false);
			cabinet.gravityList = new List<Transform> { shelf };
			BoxCollider2D cabinetBox = cabinet.GetComponent<BoxCollider2D>();
			built.Add((cabinet, () => $"{cabinet.OnTrs.gameObject.activeSelf} {shelf.gameObject.activeSelf} {cabinetBox.size.x}", "True True 2", "False False 1", SoriJongryu.DoorOpen, SoriJongryu.DoorClose));

			var fridge = Scenes.Button<Refrigerator>("Refrigerator", Level, new Vector3(-4f, 3.5f, 0f));
			fridge.OnTrs = Child("Opened", fridge.transform, Vector3.zero, false);
			fridge.OffTrs = Child("Closed", fridge.transform, Vector3.zero);
			fridge.closedScale = new Vector2(1f, 1f);
			fridge.openedScale = new Vector2(1.5f, 1f);
			fridge.interactWithSceneButton = true;
			Transform food = Child("Food", fridge.transform, Vector3.zero, false);
			fridge.gravityList = new List<Transform> { food };
			built.Add((fridge, () => $"{fridge.OnTrs.gameObject.activeSelf} {sign.activeSelf} {food.gameObject.activeSelf}", "True False True", "False True False", SoriJongryu.FridgeOpen, SoriJongryu.FridgeClose));

			var openDoor = Scenes.Button<OpenDoor>("OpenDoor", Level, new Vector3(2f, 3.5f, 0f));
			openDoor.anim = Clips(openDoor.gameObject, ("Open", 0.2f), ("Close", 0.2f));
			BoxCollider2D doorBox = openDoor.GetComponent<BoxCollider2D>();
			doorBox.offset = new Vector2(-1.7f, 0f);
			doorBox.size = new Vector2(3.37f, 5.78f);
			Transform room = Child("Room", openDoor.transform, Vector3.zero, false);
			openDoor.gravityList = new List<Transform> { room };
			built.Add((openDoor, () => $"{sign.activeSelf} {doorBox.offset.x} {room.gameObject.activeSelf}", "False 1.58 True", "True -1.7 False", SoriJongryu.DoorOpen, SoriJongryu.DoorClose));

			var note = Scenes.Button<NoteBook>("NoteBook", Level, new Vector3(1f, 7f, 0f));
			Transform view = Child("ViewA", note.transform, Vector3.zero, false);
			built.Add((note, () => view.gameObject.activeSelf.ToString(), "True", "False", SoriJongryu.ReserVationPaper, SoriJongryu.ReserVationPaper));

			var schedule = Scenes.Button<SchedularNote>("SchedularNote", Level, new Vector3(4f, 7f, 0f));
			Transform easel = Child("drawEasel", schedule.transform, Vector3.zero, false);
			built.Add((schedule, () => easel.gameObject.activeSelf.ToString(), "True", "False", SoriJongryu.ReserVationPaper, SoriJongryu.ReserVationPaper));
		});
		Engine.Run(0.5f);
		TapOnAndOff(built.ToArray());
	}

	[Fact]
	public void OneWaySwitchesActOnEachTapOrUndoThemselves()
	{
		StartGame();
		OperatingLightMachine surgeryLight = null;
		Candle candle = null;
		WaterSoup soup = null;
		AutoDoor auto = null;
		Engine.Build(() =>
		{
			surgeryLight = Scenes.Button<OperatingLightMachine>("OperatingLight", Level, new Vector3(-8f, 6f, 0f));
			surgeryLight.anim = Clips(surgeryLight.gameObject, ("LightTurn", 1f));
			surgeryLight.animString = "LightTurn";
			surgeryLight.pushSound = SoriJongryu.LightClick;
			candle = Scenes.Button<Candle>("Candle", Level, new Vector3(-5f, 6f, 0f));
			Child("fire", candle.transform, new Vector3(0f, 0.5f, 0f), false);
			soup = Scenes.Button<WaterSoup>("WaterSoup", Level, new Vector3(-2f, 6f, 0f));
			soup.ptc = Scenes.Obj("Steam", soup.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			auto = Scenes.Button<AutoDoor>("AutoDoor", Level, new Vector3(3f, 3f, 0f));
			auto.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
			auto.doorOffsetX = 1f;
			// The doors' tween targets are world positions, so the leaves sit under the level root.
			auto.DoorR = Child("AutoDoorR", Level, new Vector3(3.5f, 3f, -0.1f));
			auto.DoorL = Child("AutoDoorL", Level, new Vector3(2.5f, 3f, -0.1f));
		});
		Engine.Run(0.5f);

		for (int i = 0; i < 2; i++)
		{
			Shots.Clear();
			Tap(surgeryLight.transform.position);
			Assert.True(surgeryLight.anim.IsPlaying("LightTurn"));
			Assert.Equal(nameof(SoriJongryu.LightClick), LastSound);
			Tap(candle.transform.position);
			Assert.True(candle.transform.Find("fire").gameObject.activeSelf);
			Engine.Run(1.2f);
		}

		Tap(soup.transform.position);
		Assert.True(soup.ptc.isPlaying);
		Assert.Equal(nameof(SoriJongryu.ReserVationPaper), LastSound);
		Engine.Run(1.1f);
		Assert.False(soup.ptc.isPlaying);

		// The automatic door opens on a tap, takes no tap while open and closes itself after 6 s.
		Tap(auto.transform.position);
		Engine.Run(1f);
		Assert.Equal(nameof(SoriJongryu.ElevatorDoor), LastSound);
		Assert.Equal(4.5f, auto.DoorR.position.x, 3);
		Assert.Equal(1.5f, auto.DoorL.position.x, 3);
		Assert.False(auto.GetComponent<BoxCollider2D>().enabled);
		Engine.Run(6f);
		Assert.False(auto.isDoorOpen);
		Assert.Equal(3.5f, auto.DoorR.position.x, 3);
		Assert.Equal(2.5f, auto.DoorL.position.x, 3);
		Assert.True(auto.GetComponent<BoxCollider2D>().enabled);
	}

	// J25 -----------------------------------------------------------------------------------------

	[Fact]
	public void BeakerDroppedOnThePanFillsItAndTheTopRunsTheClips()
	{
		StartGame();
		MicroScope scope = null;
		BeakerBottle beaker = null;
		MicroScopeTop top = null;
		Engine.Build(() =>
		{
			GameObject root = Scenes.Obj("MicroScope", Level, new Vector3(4f, 0f, 1f), typeof(MicroScope));
			scope = root.GetComponent<MicroScope>();
			scope.anim = Clips(root, ("MicroScope_PutDown_v01", 1f), ("MicroScope_PutDownIng_v01", 2f), ("MicroScope_PutUp_v01", 1f));
			scope.tvTrs = Child("TV", root.transform, new Vector3(0f, 3f, 0f), false);
			scope.closeLit = Child("Light", root.transform, new Vector3(0f, 0.5f, 0f), false);
			GameObject pan = Scenes.Obj("Pan", root.transform, new Vector3(0f, -1f, 0f), typeof(MicroScopePan));
			Scenes.Box(pan, 1.5f, 1f);
			pan.GetComponent<MicroScopePan>().lqd = Child("Liquid", pan.transform, Vector3.zero, false);
			scope.scopePanTrs = pan.transform;
			top = Scenes.Button<MicroScopeTop>("Top", root.transform, new Vector3(0f, 1.5f, 0f));
			top.microScope = scope;
			beaker = Beaker<BeakerBottle>("Beaker", new Vector3(0f, 2f, 0f), Color.blue);
		});
		Engine.Run(0.5f);
		string[] clips = { "MicroScope_PutDown_v01", "MicroScope_PutDownIng_v01", "MicroScope_PutUp_v01" };
		bool Shows() => scope.tvTrs.gameObject.activeSelf && scope.closeLit.gameObject.activeSelf;

		// With nothing on the pan the scope goes down and up without showing a slide.
		Tap(top.transform.position);
		Assert.Equal(nameof(SoriJongryu.MicroscopeOff), LastSound);
		Engine.Run(1.5f);
		Assert.False(Shows());
		Tap(top.transform.position);
		Assert.Equal("MicroScope_PutUp_v01", Playing(scope.anim, clips));
		Engine.Run(1.5f);

		Press(beaker.transform.position);
		DragTo(scope.scopePanTrs.position + new Vector3(0f, 0.2f, 0f));
		Release();
		Assert.True(scope.scopePanTrs.GetChild(0).gameObject.activeSelf);
		Assert.Equal(Color.blue, scope.scopePanTrs.GetChild(0).GetComponent<SpriteRenderer>().color);
		Assert.Equal(0f, beaker.lqdTrs.parent.localScale.y);
		Assert.Contains(nameof(SoriJongryu.WaterSplash), Shots.Select(s => s.name));

		Tap(top.transform.position);
		Assert.Equal("MicroScope_PutDown_v01", Playing(scope.anim, clips));
		Assert.False(Shows());
		Engine.Run(1.2f);
		Assert.Equal("MicroScope_PutDownIng_v01", Playing(scope.anim, clips));
		Assert.True(Shows());
		Tap(top.transform.position);
		Assert.Equal("MicroScope_PutUp_v01", Playing(scope.anim, clips));
		Assert.Equal(nameof(SoriJongryu.MicroscopeOn), LastSound);
		Assert.False(Shows());
	}

	// J26 -----------------------------------------------------------------------------------------

	/// <summary>The machine with four slots on a turning carousel and its three buttons (stage, slot, colour).</summary>
	static LiquidMachine BuildLiquidMachine(out LiquidMachineButton[] buttons)
	{
		LiquidMachine machine = null;
		var made = new LiquidMachineButton[3];
		Engine.Build(() =>
		{
			GameObject root = Scenes.Obj("LiquidMachine", Level, new Vector3(-2f, 3f, 1f), typeof(LiquidMachine));
			machine = root.GetComponent<LiquidMachine>();
			machine.anim = Clips(root, ("LiquidMachineAnim_v01", 1f), ("LiquidMachineAnimB_v01", 2f));
			machine.colorList = new List<Color> { Color.red, Green, Color.blue };
			machine.SyringeLiquidTrs = Child("SyringeLiquid", root.transform, new Vector3(0f, 4f, 0f));
			machine.DripLiquidTrs = Scenes.Obj("Drip", root.transform, new Vector3(0f, 1.5f, 0f)).transform;
			Child("DripLiquid", machine.DripLiquidTrs, Vector3.zero);
			machine.DripLiquidTrs.gameObject.SetActive(false);
			machine.slotParent = Scenes.Obj("Carousel", root.transform, Vector3.zero).transform;
			machine.LongBeakerSlotHolderTrs = Scenes.Obj("Slots", root.transform, Vector3.zero).transform;
			Vector3[] ring = { new Vector3(0f, 0f, -1.5f), new Vector3(1.5f, 0f, 0f), new Vector3(0f, 0f, 1.5f), new Vector3(-1.5f, 0f, 0f) };
			for (int i = 0; i < 4; i++)
			{
				GameObject hole = Scenes.Obj("Slot" + i, machine.LongBeakerSlotHolderTrs, ring[i], typeof(LiquidMachineSlotHole));
				hole.GetComponent<LiquidMachineSlotHole>().TargetTrs = Scenes.Obj("Target" + i, machine.slotParent, ring[i]).transform;
				var holder = Holder<LongBeakerSnapperHolder>("BeakerHolder", hole.transform, Vector3.zero, 1f, 1.5f);
				holder.m_SnapName = "LongBeaker";
				hole.GetComponent<LiquidMachineSlotHole>().longBeakerHolderTrs = holder.transform;
			}
			machine.curLongBeakerSlot = machine.LongBeakerSlotHolderTrs.GetChild(0);
			for (int i = 0; i < 3; i++)
			{
				var b = made[i] = Scenes.Button<LiquidMachineButton>("Button" + i, root.transform, new Vector3(-1f + 1.2f * i, 2.5f, 0f));
				b.buttonType = (LiquidMachineButton.ButtonType)i;
				b.lqdMachine = machine;
				b.ButtonOn = Child("On", b.transform, Vector3.zero, false);
				b.ButtonOff = Child("Off", b.transform, Vector3.zero);
			}
			machine.lqdMachineButton = made[0];
			Clips(made[0].gameObject, ("LqdAnimWating", 1f));
		});
		buttons = made;
		return machine;
	}

	[Fact]
	public void LiquidMachineButtonsTurnTheSlotPickTheColourAndFillTheLongBeaker()
	{
		StartGame();
		LiquidMachine machine = BuildLiquidMachine(out LiquidMachineButton[] buttons);
		LongBeaker beaker = null;
		Engine.Build(() =>
		{
			beaker = Beaker<LongBeaker>("LongBeaker", new Vector3(3.5f, 3f, 0f), Color.white, true, 0f);
			beaker.equippedTrs = Child("Equipped", beaker.transform, Vector3.zero, false);
			beaker.nonEquippedTrs = Child("NonEquipped", beaker.transform, Vector3.zero);
		});
		Engine.Run(0.5f);
		Transform slot1 = machine.LongBeakerSlotHolderTrs.GetChild(1);

		Press(beaker.transform.position);
		DragTo(slot1.position);
		Release();
		Engine.Run(0.5f);
		Assert.Same(slot1.GetChild(0), beaker.transform.parent);
		Assert.True(beaker.equippedTrs.gameObject.activeSelf && !beaker.nonEquippedTrs.gameObject.activeSelf);
		Assert.Equal(0.45f, beaker.lqdTrs.localPosition.y, 3);

		// The slot button turns the loaded slot to the front, the colour button picks green.
		Tap(buttons[1].transform.position);
		Engine.Run(0.5f);
		Assert.Same(slot1, machine.curLongBeakerSlot);
		Assert.Equal(machine.transform.position.x, beaker.transform.position.x, 2);
		Tap(buttons[2].transform.position);
		Assert.Equal(Green, machine.SyringeLiquidTrs.GetComponent<SpriteRenderer>().color);
		Assert.Equal(nameof(SoriJongryu.VendingDrop), LastSound);

		Tap(buttons[0].transform.position);
		Assert.True(machine.anim.IsPlaying("LiquidMachineAnim_v01"));
		Engine.Run(1.1f);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageB, machine.curAnimStage);
		Assert.True(buttons[0].GetComponent<Animation>().IsPlaying("LqdAnimWating"));
		Tap(buttons[0].transform.position);
		Assert.False(buttons[0].GetComponent<Animation>().isPlaying);
		Engine.Run(1.1f);
		Assert.True(machine.DripLiquidTrs.gameObject.activeSelf);
		Assert.Equal(Green, machine.DripLiquidTrs.GetChild(0).GetComponent<SpriteRenderer>().color);
		Assert.Equal(Green, Liquid(beaker));
		Assert.Equal(Vector3.one, beaker.lqdTrs.parent.localScale);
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
		Assert.True(!beaker.equippedTrs.gameObject.activeSelf && beaker.nonEquippedTrs.gameObject.activeSelf);
		Assert.Equal(0.11f, beaker.lqdTrs.localPosition.y, 3);
	}

	[Fact]
	public void LiquidMachineTakesNoTapWhileItsClipsOrTurnRunAndWrapsTheColour()
	{
		StartGame();
		LiquidMachine machine = BuildLiquidMachine(out LiquidMachineButton[] buttons);
		Engine.Run(0.5f);

		Tap(buttons[1].transform.position);
		Tap(buttons[1].transform.position);
		Engine.Run(0.5f);
		Assert.Same(machine.LongBeakerSlotHolderTrs.GetChild(1), machine.curLongBeakerSlot);
		for (int i = 0; i < 3; i++) Tap(buttons[2].transform.position);
		Assert.Equal(Color.red, machine.SyringeLiquidTrs.GetComponent<SpriteRenderer>().color);

		Tap(buttons[0].transform.position);
		Engine.Run(0.5f);
		Tap(buttons[0].transform.position);
		Engine.Run(0.6f);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageB, machine.curAnimStage);
		Tap(buttons[0].transform.position);
		Engine.Run(3.5f);
		// 1.5 s into the 2 s return clip a tap is still refused.
		Tap(buttons[0].transform.position);
		Assert.True(machine.anim.IsPlaying("LiquidMachineAnimB_v01"));
		Engine.Run(0.6f);
		Assert.False(machine.anim.isPlaying);
		Assert.Equal(LiquidMachine.LiquidAnimStage.StageA, machine.curAnimStage);
	}

	[Fact]
	public void PouringIntoTheLargeBeakerFillsTheSmallBeakerInThePack()
	{
		StartGame();
		LargeBeaker large = null;
		BeakerBottle bottle = null, small = null;
		SamllBeakerPack pack = null;
		Engine.Build(() =>
		{
			GameObject root = Scenes.Obj("LargeBeaker", Level, new Vector3(-3f, 3f, 1f), typeof(LargeBeaker));
			Scenes.Box(root, 1.5f, 2f);
			large = root.GetComponent<LargeBeaker>();
			large.ptc = Scenes.Obj("Bubbles", root.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			large.lqdTrs = Child("Liquid", root.transform, Vector3.zero);
			large.trailObj = Scenes.Obj("Trail", root.transform, new Vector3(2f, 0f, 0f)).transform;
			GameObject trail = Engine.Prefab(new GameObject("SecretLiquid", typeof(TrailRenderer)));
			Clips(trail, ("SecretLiquidAnim_v01", 1f));
			large.trailPrefab = trail;
			pack = Scenes.Button<SamllBeakerPack>("SmallBeakerPack", Level, new Vector3(1f, 6f, 0f));
			pack.openAnimName = "PackOpen";
			pack.closeAnimName = "PackClose";
			pack.anim = Clips(pack.gameObject, ("PackOpen", 1f), ("PackClose", 1f));
			large.SmallBeakerPackHolder = Scenes.Obj("Holder", pack.transform, Vector3.zero).transform;
			small = Beaker<BeakerBottle>("SmallBeaker", new Vector3(1f, 6f, 0f), Color.white, false, 0f);
			small.transform.SetParent(large.SmallBeakerPackHolder, true);
			bottle = Beaker<BeakerBottle>("Bottle", new Vector3(3.5f, 3f, 0f), Color.red);
			bottle.curColor = Color.red;
		});
		Engine.Run(0.5f);
		Tap(pack.transform.position + new Vector3(0.4f, 0.4f, 0f));
		Assert.True(pack.anim.IsPlaying("PackOpen"));
		Assert.Equal(nameof(SoriJongryu.VendingDrop), LastSound);

		Press(bottle.transform.position);
		DragTo(large.transform.position, 10);
		DragTo(large.transform.position + new Vector3(0f, 0.1f, 0f), 60);
		Assert.Contains(nameof(SoriJongryu.WaterPouring), Shots.Select(s => s.name));
		Assert.Equal(0f, bottle.lqdTrs.parent.localScale.y);
		DragTo(new Vector3(3.5f, 3f, 0f));
		Release();
		Color poured = large.lqdTrs.GetComponent<SpriteRenderer>().color;
		Assert.True(poured.g < 0.2f && poured.r == 1f);
		Assert.Equal(nameof(SoriJongryu.Bubble), Shots.Last(s => s.name != nameof(SoriJongryu.ActionUp)).name);
		Engine.Run(2.2f);
		Assert.Equal(poured, Liquid(small));
		Assert.Equal(Vector3.one, small.lqdTrs.parent.localScale);
		Engine.Run(1f);
		Assert.Equal(0, large.trailObj.childCount);
	}

	// J27 -----------------------------------------------------------------------------------------

	/// <summary>A holder with its bowl beaker assigned in the scene.</summary>
	static BowlBeakerSnapperHolder BowlOnHolder(Vector3 pos, out BowlBeakerBottle bowl)
	{
		var holder = Holder<BowlBeakerSnapperHolder>("BowlHolder", Level, pos, 1f, 1f);
		bowl = Beaker<BowlBeakerBottle>("BowlBeaker", pos + new Vector3(0.3f, 0.5f, 0f), Color.white, true, 0f);
		bowl.ptc = Scenes.Obj("Boil", bowl.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		holder.m_SnapName = "BowlBeaker";
		holder.m_SnapObject = bowl.GetComponent<Snapper>();
		return holder;
	}

	static SmallBeakerSnapperHolder SmallOnHolder(Vector3 pos, TestTableGroup table, List<BeakerBottle> beakers)
	{
		var holder = Holder<SmallBeakerSnapperHolder>("SmallHolder", Level, pos, 0.6f, 1f);
		holder.testTable = table;
		BeakerBottle small = Beaker<BeakerBottle>("SmallBeaker", pos, Color.white, true, 0f);
		holder.m_SnapObject = small.GetComponent<Snapper>();
		beakers.Add(small);
		return holder;
	}

	[Fact]
	public void ArmTapFillsTheTableBeakersWithOneColour()
	{
		StartGame();
		foreach (bool groupB in new[] { false, true })
		{
			MachineArm arm = null;
			TestTableGroup table = null;
			Transform trailParent = null;
			var beakers = new List<BeakerBottle>();
			Engine.Build(() =>
			{
				float x = groupB ? 3f : -6f;
				table = Scenes.Obj("TestTable", Level, new Vector3(x, 5f, 1f), groupB ? typeof(TestTableGroupB) : typeof(TestTableGroupA)).GetComponent<TestTableGroup>();
				trailParent = Scenes.Obj("Trail", table.transform, Vector3.zero).transform;
				GameObject trail = Engine.Prefab(new GameObject("Trail", groupB ? typeof(SpriteRenderer) : typeof(TrailRenderer)));
				if (groupB) Scenes.Obj("Line", trail.transform, Vector3.zero, typeof(TrailRenderer));
				Clips(trail, ("TrailFlow", 1f));
				var colours = new List<Color> { Color.red, Green };
				var bowlHolder = BowlOnHolder(new Vector3(x, 1f, 0f), out BowlBeakerBottle bowl);
				beakers.Add(bowl);
				if (table is TestTableGroupB b)
				{
					(b.trailTrs, b.trailPrefab, b.trailAnimName, b.targetColorList, b.bowlBeakerSnapperHolder) = (trailParent, trail, "TrailFlow", colours, bowlHolder);
					b.smallBeakerSnapperHoler = SmallOnHolder(new Vector3(x + 1.5f, 1f, 0f), b, beakers);
					b.smallBeakerSnapperHolerB = SmallOnHolder(new Vector3(x + 3f, 1f, 0f), b, beakers);
				}
				else
				{
					var a = (TestTableGroupA)table;
					(a.trailTrs, a.trailPrefab, a.trailAnimName, a.targetColorList, a.bowlBeakerSnapperHolder) = (trailParent, trail, "TrailFlow", colours, bowlHolder);
					a.smallBeakerSnapperHoler = SmallOnHolder(new Vector3(x + 1.5f, 1f, 0f), a, beakers);
					a.machinSplatterTrs = Child("Splatter", table.transform, new Vector3(0f, 1f, 0f));
				}
				arm = Scenes.Button<MachineArm>("MachineArm", Level, new Vector3(x, 7f, 0f));
				arm.animString = new List<string> { "ArmDown", "ArmSwing" };
				arm.anim = Clips(arm.gameObject, ("ArmDown", 1f), ("ArmSwing", 1f));
				foreach (string clip in arm.animString)
				{
					arm.anim.GetClip(clip).AddEvent(new AnimationEvent { time = 0.4f, functionName = "DoAnim" });
					arm.anim.GetClip(clip).AddEvent(new AnimationEvent { time = 0.6f, functionName = "DoAdditionalSound" });
				}
				arm.pushSound = SoriJongryu.AtmBeep;
				arm.additionalSound = SoriJongryu.Bubble;
				arm.testTableGrp = table;
			});
			Engine.Run(0.5f);
			Shots.Clear();

			Tap(arm.transform.position);
			Assert.True(arm.animString.Any(arm.anim.IsPlaying));
			Engine.Run(1.5f);
			Assert.Equal(new[] { "AtmBeep", "Bubble" }, Shots.Select(s => s.name));
			Color colour = Liquid(beakers[0]);
			Assert.Contains(colour, new[] { Color.red, Green });
			Assert.Equal(1f, beakers[0].lqdTrs.parent.localScale.y);
			Assert.True(beakers.Skip(1).All(s => s.lqdTrs.parent.localScale.y == 0f));
			Engine.Run(1.4f);
			TrailRenderer line = trailParent.GetComponentInChildren<TrailRenderer>();
			Assert.Equal(colour, line.startColor);
			Engine.Run(2f);
			Assert.All(beakers, s => Assert.Equal(colour, Liquid(s)));
			Assert.All(beakers, s => Assert.Equal(1f, s.lqdTrs.parent.localScale.y));
			if (table is TestTableGroupA a) Assert.Equal(colour, a.machinSplatterTrs.GetComponent<SpriteRenderer>().color);
			Engine.Run(1f);
			Assert.Equal(0, trailParent.childCount);
		}
	}

	[Fact]
	public void BowlHolderHoldsItsBottleFromTheStartUntilTakenAway()
	{
		StartGame();
		BowlBeakerSnapperHolder holder = null;
		BowlBeakerBottle bowl = null;
		Engine.Build(() => holder = BowlOnHolder(new Vector3(-2f, 2f, 0f), out bowl));
		Engine.Run(0.5f);
		Assert.Same(holder.transform, bowl.transform.parent);
		Assert.Equal(new Vector2(-2f, 2f), (Vector2)bowl.transform.position);
		Assert.True(holder.m_HoldingObject);

		Press(bowl.transform.position);
		DragTo(new Vector3(-5f, 3f, 0f));
		Release();
		Engine.Run(1.5f);
		Assert.Null(holder.m_SnapObject);
		Assert.False(holder.m_HoldingObject);
		Assert.Same(Level, bowl.transform.parent);
		Assert.Equal(-1f, bowl.transform.position.y, 2);
	}

	// J28 -----------------------------------------------------------------------------------------

	[Fact]
	public void LampFlameTogglesAndFoodOnTheBigFlameBakes()
	{
		StartGame();
		BeakerRamp lamp = null;
		BowlBeakerBottle bowl = null;
		BakableFood food = null;
		Engine.Build(() =>
		{
			BowlBeakerSnapperHolder holder = BowlOnHolder(new Vector3(-2f, 2f, 0f), out bowl);
			lamp = Scenes.Prop<BeakerRamp>("AlcoholLamp", Level, new Vector3(-2f, 1f, 0f), 1f, 1f);
			lamp.GetComponent<BoxCollider2D>().isTrigger = true;
			lamp.bowlBeakerSnapperHolder = holder;
			Scenes.Obj("fireGrp", lamp.transform, new Vector3(0f, 0.5f, 0f)).transform.localScale = Vector3.one * 0.2f;
			lamp.gameObject.AddComponent<AudioSource>();
			lamp.m_MusicSound = new AudioClip("Flame", 2f);
			food = Scenes.Prop<JungryuckMulchae>("Sausage", Level, new Vector3(3f, 3f, 0f), 0.6f, 0.4f).gameObject.AddComponent<BakableFood>();
			Child("Raw", food.transform, Vector3.zero);
			Child("Baked", food.transform, Vector3.zero, false);
			Scenes.Obj("smokePoint", food.transform, new Vector3(0f, 0.3f, 0f));
		});
		Engine.Run(0.5f);
		Transform fire = lamp.transform.Find("fireGrp");
		AudioSource flame = lamp.GetComponent<AudioSource>();
		bool Baked() => food.transform.Find("Baked").gameObject.activeSelf && !food.transform.Find("Raw").gameObject.activeSelf;
		Assert.True(bowl.ptc.isPlaying);

		// Over the small flame the food stays raw.
		Press(food.transform.position);
		DragTo(lamp.transform.position);
		DragTo(new Vector3(3f, 3f, 0f));
		Release();
		Engine.Run(1f);
		Assert.False(Baked());

		Tap(lamp.transform.position);
		Engine.Run(1f);
		Assert.Equal(0.8f, fire.localScale.x, 3);
		Assert.True(flame.isPlaying && flame.loop && flame.clip == lamp.m_MusicSound);

		Press(food.transform.position);
		DragTo(lamp.transform.position);
		Release();
		Engine.Run(0.2f);
		Assert.True(Baked());
		Assert.Contains(nameof(SoriJongryu.Bang), Shots.Select(s => s.name));
		Assert.NotNull(Find("ClothesWear(Clone)"));

		Tap(lamp.transform.position + new Vector3(0f, 0.4f, 0f));
		Engine.Run(1f);
		Assert.Equal(0.2f, fire.localScale.x, 3);
		Assert.False(flame.isPlaying);
	}
}
