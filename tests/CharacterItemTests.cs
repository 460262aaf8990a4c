/*
 * Drives the character's item handling through drag-and-drop input and asserts on what results.
 * Each test starts the game and builds its props inside Engine.Build, assigning locals declared
 * before the lambda. It then presses, drags and releases, and advances time with Engine.Run or
 * Engine.Step. Assertions cover parents, positions, skeleton attachments, recorded sounds and the
 * hero's animator state. The static helpers locate Robby, the Juingong hero and its body parts.
 * Item, Drop, Outfits, BandagePrefabs and Injector build the fixtures that several tests share.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Holding and wearing, dress-up, bandages and illness, syringe, thermometer, IV ringer.</summary>
public class CharacterItemTests : GameTest
{
	/// <summary>
	/// Loose items are parented here; tests check that an item leaving a hand, holder or stand
	/// comes back under this transform.
	/// </summary>
	static Transform Robby => Find("Robby").transform;
	static Juingong Hero => Find("Robby/Juingong").GetComponent<Juingong>();
	/// <summary>
	/// Parts are looked up under the hero's "Body" child by exact name, and Hero is resolved again
	/// on every call.
	/// </summary>
	static Transform Part(string name) => Hero.transform.Find("Body/" + name);
	/// <summary>
	/// Matches recorded one-shot clips by name against the enum member's name, so clip names must
	/// equal those names exactly. The check is cumulative: once a sound has played, it stays true
	/// for the rest of the test.
	/// </summary>
	static bool Played(SoriJongryu sound) => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots.Any(c => c.name == sound.ToString());
	/// <summary>
	/// Compares the state currently running on animator layer 0 with the enum member's name. It
	/// reads the state at the moment of the call.
	/// </summary>
	static bool Shows(ExpressionType face) => Hero.m_Animator.GetCurrentAnimatorStateInfo(0).IsName(face.ToString());
	/// <summary>
	/// The y at which falling items come to rest; every assertion compares against it to two
	/// decimals.
	/// </summary>
	const float OnGround = -1.35f;

	/// <summary>A small item of the level that the given trigger type takes.</summary>
	static T Item<T>(string name, Vector3 pos, MountType type = MountType.Hand) where T : MountRefactor
	{
		T item = Scenes.Prop<T>(name, Robby, pos, 0.3f, 0.3f);
		// The default Hand type suits hand triggers; passing Head, Foot or Eye makes the item fit
		// only a trigger of that type. The hat test shows a hand refusing a Head item.
		item.m_Type = type;
		return item;
	}

	/// <summary>Drags an object by its centre onto a point (the pick lifts it 0.2) and releases it there.</summary>
	static void Drop(Component item, Vector3 to)
	{
		Press(item.transform.position);
		// The target is lowered by 0.2 to cancel the pick's lift, so the centre ends on `to`. For
		// example, to = (1, 3) drags to (1, 2.8) and the lifted item lands at (1, 3).
		DragTo(to - new Vector3(0f, 0.2f, 0f));
		Release();
	}

	[Fact]
	public void ItemWithAnInputChildHandsItsPressOnToItsChildren()
	{
		StartGame();
		ArmsUpMount lamp = null;
		BaneungMulchae knob = null;
		Engine.Build(() =>
		{
			lamp = Item<ArmsUpMount>("Lamp", new Vector3(1f, 3f, 0f));
			// The InputChildComponent is on the lamp itself, while the BaneungMulchae that must
			// react sits on a child.
			lamp.gameObject.AddComponent<InputChildComponent>();
			knob = Scenes.Obj("Knob", lamp.transform, Vector3.zero).AddComponent<BaneungMulchae>();
			knob.m_CanOrder = false;
		});
		// The press on the lamp reaches the knob's m_Pressed and the release clears it, so both
		// ends of the gesture are passed down.
		Press(lamp.transform.position);
		Assert.True(knob.m_Pressed);
		Release();
		Assert.False(knob.m_Pressed);
	}

	[Fact]
	public void HandHoldsAnItemInItsPoseMirroredOnTheLeftAndSwapsItForAnother()
	{
		StartGame();
		ArmsUpMount cup = null, spoon = null, hat = null;
		Engine.Build(() =>
		{
			cup = Item<ArmsUpMount>("Cup", new Vector3(1f, 3f, 0f));
			// addCustomInitTrs makes m_Position and m_Rotation the local pose inside the hand, as
			// the asserts on localPosition and the z angle check.
			cup.addCustomInitTrs = true;
			cup.m_Position = new Vector3(0.1f, 0.2f, 0f);
			cup.m_Rotation = new Vector3(0f, 0f, 30f);
			spoon = Item<ArmsUpMount>("Spoon", new Vector3(3f, 3f, 0f));
			hat = Item<ArmsUpMount>("Hat", new Vector3(4f, 3f, 0f), MountType.Head);
		});
		CharacterTriggerHand right = Part("RightHand").GetComponent<CharacterTriggerHand>();
		Drop(cup, right.transform.position);
		Assert.Same(right.transform, cup.transform.parent);
		Assert.Same(cup, right.m_MountedObject);
		Assert.Equal(new Vector3(0.1f, 0.2f, 0f), cup.transform.localPosition);
		Assert.Equal(30f, cup.transform.localEulerAngles.z, 3);
		Assert.True(Played(SoriJongryu.Pick));

		// A second hand item takes the place; the first drops to the floor.
		Drop(spoon, right.transform.position);
		Engine.Run(1f);
		Assert.Same(spoon, right.m_MountedObject);
		Assert.Equal(OnGround, cup.transform.position.y, 2);
		Assert.Same(Robby, cup.transform.parent);
		Assert.False(cup.isMounted);
		// It is an ordinary item again: released in the air, it falls.
		Drop(cup, new Vector3(2f, 3f, 0f));
		Engine.Run(1f);
		Assert.Equal(OnGround, cup.transform.position.y, 2);

		// The left hand mirrors the pose: local y is negated (0.2 becomes -0.2), the y angle
		// becomes 180, and the z angle becomes 30 + 180 = 210.
		Drop(cup, Part("LeftHand").position);
		Assert.Same(Part("LeftHand"), cup.transform.parent);
		Assert.Equal(new Vector3(0.1f, -0.2f, 0f), cup.transform.localPosition);
		Assert.Equal(new Vector3(0f, 180f, 210f), cup.transform.localEulerAngles);

		// Pressing the held spoon takes it out of the hand; let go away from it, it falls.
		Drop(spoon, new Vector3(3f, 2f, 0f));
		Engine.Run(1f);
		Assert.Null(right.m_MountedObject);
		Assert.Same(Robby, spoon.transform.parent);
		// The spoon keeps the x of the release point (3) and only falls vertically to the floor.
		Assert.Equal(3f, spoon.transform.position.x, 2);
		Assert.Equal(OnGround, spoon.transform.position.y, 2);

		// A hand does not take a hat; the head does, with a smile.
		Drop(hat, right.transform.position);
		Engine.Run(1f);
		// The hat ends on the floor, so the hand refused it instead of mounting it.
		Assert.Equal(OnGround, hat.transform.position.y, 2);
		Drop(hat, Part("Hat").position);
		Assert.Same(Part("Hat"), hat.transform.parent);
		Assert.True(Played(SoriJongryu.HatTrigger));
		Assert.True(Shows(ExpressionType.Smile));
	}

	[Fact]
	public void PlainHandTurnsItsSpriteForAnArmsUpItemAndBackWhenItIsBumped()
	{
		StartGame();
		JuingongTrigger hand = null;
		ArmsUpMount bat = null;
		MountRefactor pen = null;
		Engine.Build(() =>
		{
			// A character rigged with plain hand triggers that carry a hand sprite.
			Part("RightHand").gameObject.SetActive(false);
			hand = Scenes.BodyTrigger<JuingongTrigger>("RightHand", Part("RightHand").parent, new Vector3(0.5f, 0.1f, -0.1f), MountType.Hand);
			Scenes.Obj("Hand", hand.transform, Vector3.zero, typeof(SpriteRenderer));
			bat = Item<ArmsUpMount>("Bat", new Vector3(1f, 3f, 0f));
			pen = Item<MountRefactor>("Pen", new Vector3(3f, 3f, 0f));
		});
		SpriteRenderer sprite = hand.transform.Find("Hand").GetComponent<SpriteRenderer>();
		Drop(bat, hand.transform.position);
		Assert.Same(bat, hand.m_MountedObject);
		// An ArmsUpMount flips the hand sprite's Y. The plain MountRefactor pen then bumps the bat
		// out and the flip is cleared.
		Assert.True(sprite.flipY);
		Drop(pen, hand.transform.position);
		Assert.Same(pen, hand.m_MountedObject);
		Assert.False(sprite.flipY);
	}

	[Fact]
	public void ItemsWithTheirOwnStartKeepTheirSizeWhenTheyLeaveTheHand()
	{
		StartGame();
		MountRefactor[] items = null;
		Engine.Build(() =>
		{
			var cup = Item<CoffeeMachineCup>("CoffeeMachineCup", new Vector3(-2f, 3f, 0f));
			cup.liquidTrs = Scenes.Obj("Liquid", cup.transform, Vector3.zero, typeof(SpriteRenderer)).transform;
			cup.Cm = Scenes.Prop<CoffeeMachine>("CoffeeMachine", Robby, new Vector3(-6f, 0f, 0f));
			var extinguisher = Item<FireExtinguish>("FireExtinguish", new Vector3(-1f, 3f, 0f));
			foreach (string part in new[] { "Idle", "Spray", "Nozzle" })
				Scenes.Obj(part, extinguisher.transform, Vector3.right, typeof(SpriteRenderer));
			var kettle = Item<Kettle>("Kettle", new Vector3(0f, 3f, 0f));
			kettle.ptc = kettle.gameObject.AddComponent<ParticleSystem>();
			var mop = Item<Mappe>("Mappe", new Vector3(1f, 3f, 0f));
			mop.headTrs = Scenes.Obj("Head", mop.transform, new Vector3(0f, -1f, 0f), typeof(SpriteRenderer)).transform;
			mop.liquidA = mop.headTrs.gameObject.AddComponent<ParticleSystem>();
			items = new MountRefactor[] { cup, extinguisher, kettle, mop, Item<Bucket>("Bucket", new Vector3(2f, 3f, 0f)), Item<ArmsUpMount>("Spoon", new Vector3(3f, 3f, 0f)) };
			foreach (MountRefactor item in items) item.gameObject.AddComponent<AudioSource>();
		});
		// Each one held in turn is bumped out of the hand by the next.
		Transform hand = Part("RightHand");
		for (int i = 0; i < items.Length; i++)
		{
			Drop(items[i], hand.position);
			Assert.Same(hand, items[i].transform.parent);
			// Each iteration checks the item just bumped out by the current one, so the first item
			// has no predecessor to check. The last item is never bumped and so is never checked.
			if (i > 0) Assert.True(items[i - 1].transform.localScale == Vector3.one, items[i - 1].name + " shrank");
		}
	}

	[Fact]
	public void ToolStaysOnItsStandAndFallsWhenTakenOffAndTrashSwallowsWhatLandsOnIt()
	{
		StartGame();
		ArmsUpMount tool = null, junk = null;
		Transform holder = null;
		Engine.Build(() =>
		{
			tool = Item<ArmsUpMount>("Scalpel", new Vector3(1f, 3f, 0f));
			// Only the scalpel carries the "Tool" tag, which separates it from the junk that goes
			// to the bin.
			tool.tag = "Tool";
			junk = Item<ArmsUpMount>("Junk", new Vector3(3f, 3f, 0f));
			Transform stand = Scenes.Obj("ToolStand", Robby, new Vector3(-4f, 1f, -2f), typeof(SpriteRenderer)).transform;
			holder = Scenes.Obj("ToolBaseHolder", stand, Vector3.zero, typeof(ToolBaseHolder)).transform;
			Scenes.Box(holder.gameObject, 2f, 1f);
			// The bin stands just behind the floor's plane.
			Scenes.Prop<Trash>("Trash", Robby, new Vector3(-1f, -1f, 0.3f)).m_CanOrder = false;
		});
		Drop(tool, holder.position);
		Engine.Run(1f);
		Assert.Same(holder, tool.transform.parent);
		// On the holder the tool takes the holder's y instead of falling to OnGround.
		Assert.Equal(holder.position.y, tool.transform.position.y, 3);
		// Dragging the tool off the stand to empty air hands it back to Robby, and it falls.
		Drop(tool, new Vector3(1f, 3f, 0f));
		Engine.Run(1f);
		Assert.Same(Robby, tool.transform.parent);
		Assert.Equal(OnGround, tool.transform.position.y, 2);

		Drop(junk, new Vector3(-1f, 1f, 0f));
		Engine.Run(1f);
		Assert.True(Played(SoriJongryu.Trash));
		// The bin stands at z 0.3; the swallowed junk is expected at local z 0.35, 0.05 further
		// back.
		Assert.Equal(0.35f, junk.transform.localPosition.z, 3);
		Engine.Run(1.5f);
		// After another 1.5 s the junk is destroyed; a destroyed Unity object converts to false.
		Assert.False(junk);
	}

	/// <summary>Skeleton data whose skins origin, custom and customB each dress every slot; the shirt is a mesh.</summary>
	static SkeletonDataAsset Outfits()
	{
		var data = new SkeletonData();
		data.slotNames.AddRange(new[] { "top", "pants", "shirt", "glove", "shoe" });
		foreach (string name in new[] { "origin", "custom", "customB" })
		{
			var skin = new Skin(name);
			for (int i = 0; i < data.slotNames.Count; i++)
				skin.SetAttachment(i, data.slotNames[i], i == 2 ? (Attachment)new MeshAttachment(name + "/shirt") : new RegionAttachment(name + "/" + data.slotNames[i]));
			data.skins.Add(skin);
		}
		// The first skin, origin, is the default the character wears before any change.
		data.defaultSkin = data.skins[0];
		SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		asset.skeletonData = data;
		return asset;
	}

	[Fact]
	public void WorkingClothesGlovesAndShoesChangeTheCharactersAttachments()
	{
		StartGame();
		SpineChangeObj dress = null;
		MountRefactor clothes = null, gloveB = null, gloveA = null, shoes = null;
		ArmsUpMount goggles = null;
		Engine.Build(() =>
		{
			SkeletonDataAsset outfits = Outfits();
			Hero.gameObject.AddComponent<SkeletonAnimator>().skeletonDataAsset = outfits;
			dress = Hero.gameObject.AddComponent<SpineChangeObj>();
			dress.Exskel = outfits;
			dress.slotNameLst = new List<string> { "top", "pants" };
			dress.attachmentNameLst = new List<string> { "top", "pants" };
			// The glove slot and attachment name lists are one shared list instance; so are the
			// shoe lists.
			dress.globeSlotNameLst = dress.globeAttachnameLst = new List<string> { "glove" };
			dress.shoesSlotNameLst = dress.shoesAttachnameLst = new List<string> { "shoe" };
			dress.topClothColor = Color.red;
			var linked = Hero.gameObject.AddComponent<LinkedMesh>();
			linked.Exskel = outfits;
			linked.atlasAsset = ScriptableObject.CreateInstance<AtlasAsset>();
			linked.atlasAsset.atlas = new Atlas();
			// LinkedMesh points the pants slot at the customB skin, which the first assertion
			// expects after one step.
			linked.slotName2 = linked.parentAttachment2 = "pants";
			linked.skinOfParent = "customB";

			clothes = Item<MountRefactor>("WorkingClothes", new Vector3(0f, 3f, 0f));
			var work = clothes.gameObject.AddComponent<WorkingClothes>();
			work.originSprite = Scenes.Sprite("OwnClothes");
			work.top = Scenes.Obj("Top", clothes.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			work.bottom = Scenes.Obj("Bottom", clothes.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			gloveB = Item<MountRefactor>("GlovesB", new Vector3(1f, 3f, 0f));
			gloveB.gameObject.AddComponent<WorkingGlobe>().isTypeA = false;
			gloveA = Item<MountRefactor>("GlovesA", new Vector3(2f, 3f, 0f));
			gloveA.gameObject.AddComponent<WorkingGlobe>();
			shoes = Item<MountRefactor>("Shoes", new Vector3(3f, 3f, 0f), MountType.Foot);
			shoes.gameObject.AddComponent<WorkingShoes>();
			goggles = Item<ArmsUpMount>("Goggles", new Vector3(4f, 3f, 0f), MountType.Eye);
			goggles.gameObject.AddComponent<WorkingGoggle>().wornSprite = Scenes.Sprite("GogglesOn");
		});
		// One step runs before the skeleton is read, and the pants are already expected on
		// customB.
		Engine.Step();
		Skeleton skeleton = Hero.GetComponent<SkeletonAnimator>().skeleton;
		// Yields null rather than throwing when the slot has no attachment.
		string Worn(string slot) => skeleton.FindSlot(slot).Attachment?.Name;
		Assert.Equal("customB/pants", Worn("pants"));

		// The clothes are released 0.3 below the hero's origin, over its body.
		Drop(clothes, Hero.transform.position + new Vector3(0f, -0.3f, 0f));
		// The work clothes move top, pants and shirt to the custom skin, overriding the customB
		// link on the pants.
		Assert.Equal(new[] { "custom/top", "custom/pants", "custom/shirt" }, new[] { Worn("top"), Worn("pants"), Worn("shirt") });
		Assert.True(clothes.GetComponent<WorkingClothes>().isChanged);
		// The clothes item now shows originSprite, and its top renderer takes the topClothColor
		// given to SpineChangeObj.
		Assert.Same(Scenes.Sprite("OwnClothes"), clothes.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(Color.red, clothes.GetComponent<WorkingClothes>().top.color);
		Assert.NotNull(Find("ClothesWear(Clone)"));

		Drop(gloveB, Part("RightHand").position);
		// Gloves with isTypeA false put on the customB glove; the glove item is hidden rather than
		// destroyed.
		Assert.Equal("customB/glove", Worn("glove"));
		Assert.False(gloveB.gameObject.activeSelf);
		// New gloves put the worn pair back at the hand, from where it falls.
		Drop(gloveA, Part("RightHand").position);
		Engine.Run(1f);
		Assert.Equal("custom/glove", Worn("glove"));
		Assert.False(gloveA.gameObject.activeSelf);
		Assert.True(gloveB.gameObject.activeSelf);
		// The returned pair keeps the hand's x and then falls to the floor.
		Assert.Equal(Part("RightHand").position.x, gloveB.transform.position.x, 3);
		Assert.Equal(OnGround, gloveB.transform.position.y, 2);
		Drop(shoes, Part("RightShoes").position);
		Assert.Equal("custom/shoe", Worn("shoe"));
		Assert.False(shoes.gameObject.activeSelf);
		Drop(goggles, Part("Eye").position);
		Assert.Same(Part("Eye"), goggles.transform.parent);
		Assert.Same(Scenes.Sprite("GogglesOn"), goggles.GetComponent<SpriteRenderer>().sprite);

		// The work clothes dropped again give back the character's own, and the gloves and shoes
		// fall at its feet.
		Drop(clothes, Hero.transform.position + new Vector3(0f, -0.3f, 0f));
		Engine.Run(1f);
		// All five slots return to origin; gloveB is left out of the loop below because it was
		// already lying on the floor.
		Assert.Equal(new[] { "origin/top", "origin/pants", "origin/shirt", "origin/glove", "origin/shoe" },
			new[] { Worn("top"), Worn("pants"), Worn("shirt"), Worn("glove"), Worn("shoe") });
		Assert.False(clothes.GetComponent<WorkingClothes>().isChanged);
		foreach (MountRefactor worn in new[] { gloveA, shoes })
		{
			Assert.True(worn.gameObject.activeSelf);
			Assert.Equal(Hero.transform.position.x, worn.transform.position.x, 3);
			Assert.Equal(OnGround, worn.transform.position.y, 2);
		}
	}
	/// <summary>The bandage prefabs BGHelper hands out, as the main scene holds them.</summary>
	static void BandagePrefabs()
	{
		BGHelper helper = Find("Jungang/BGHelper").GetComponent<BGHelper>();
		// Each bandage prefab is a bare object with a SpriteRenderer, registered through
		// Engine.Prefab and assigned to the BGHelper field of the same role.
		GameObject Prefab(string name) => Engine.Prefab(new GameObject(name, typeof(SpriteRenderer)));
		helper.BandageHand = Prefab("BandageHand");
		helper.BandageFoot = Prefab("BandageFoot");
		helper.BandageHead = Prefab("BandageHead");
		helper.BandageEye = Prefab("BandageEye");
		helper.BandageB = Prefab("BandAidPatch");
	}

	[Fact]
	public void BandagesMakeTheCharacterFrownAndABandAidHealsThem()
	{
		StartGame();
		// Each tuple holds the body part name, the name of the child the bandage leaves there, and
		// the mount type the bandage item needs.
		var spots = new[] { ("RightHand", "BandageHand", MountType.Hand), ("RightShoes", "BandageFoot", MountType.Foot), ("Hat", "BandageHead", MountType.Head), ("Eye", "BandageEye", MountType.Eye) };
		Bandage[] bandages = null;
		Medicine[] bandAids = null;
		Engine.Build(() =>
		{
			BandagePrefabs();
			bandages = spots.Select((s, i) => Item<Bandage>("Bandage" + i, new Vector3(i, 3f, 0f), s.Item3)).ToArray();
			// Only the first three spots get a band-aid, placed at x -3, -2 and -1 with the
			// default Hand type. The eye bandage is never removed.
			bandAids = spots.Take(3).Select((s, i) => Item<Medicine>("BandAid" + i, new Vector3(i - 3f, 3f, 0f))).ToArray();
			foreach (Medicine m in bandAids) m.medicineType = MedicineType.BandageB;
		});
		for (int i = 0; i < spots.Length; i++)
		{
			Drop(bandages[i], Part(spots[i].Item1).position);
			Assert.True(Shows(ExpressionType.Frown));
			Engine.Step();
			Assert.False(bandages[i]);
			// The child is found under the prefab's plain name, without a "(Clone)" suffix. The
			// bandage item itself is gone after one step.
			Assert.NotNull(Part(spots[i].Item1).Find(spots[i].Item2));
		}
		Assert.True(Played(SoriJongryu.Swing));
		Assert.Equal(4, Hero.GetComponent<BodyData>().curBandageList.Count);
		// The foot bandage must sit within 0.01 of the foot part's position.
		Assert.True(Vector3.Distance(Part("RightShoes").position, Part("RightShoes").Find("BandageFoot").position) < 0.01f);

		// A band-aid on a bandaged hand, foot or head takes the bandage off.
		for (int i = 0; i < bandAids.Length; i++)
		{
			Drop(bandAids[i], Part(spots[i].Item1).position);
			Assert.True(Shows(ExpressionType.Smile));
			Engine.Step();
			Assert.False(bandAids[i]);
			Assert.Null(Part(spots[i].Item1).Find(spots[i].Item2));
		}
		Assert.True(Played(SoriJongryu.Healing));
	}

	[Fact]
	public void IllnessTintsAndHeatsTheCharacterAndHealingCoolsIt()
	{
		StartGame();
		BodyData body = Hero.GetComponent<BodyData>();
		// Reads _FillColor from the renderer's property block, where the illness tint is read back
		// from.
		Color Tint()
		{
			var block = new MaterialPropertyBlock();
			Hero.GetComponent<MeshRenderer>().GetPropertyBlock(block);
			return block.GetColor("_FillColor");
		}
		// Each tuple pairs a disease call with its expected tint and the particle whose clone must
		// appear.
		var illnesses = new (System.Action, Color, ParticleJongryu)[]
		{
			(body.DoDiseaseCold, Color.red, ParticleJongryu.Dodisease),
			(body.DoDiseaseVirusA, new Color(0f, 1f, 0f, 1f), ParticleJongryu.DodiseaseB),
			(body.DoDiseaseVirusB, Color.blue, ParticleJongryu.DodiseaseC),
			(body.DoDiseaseVirusD, Color.blue, ParticleJongryu.DodiseaseD),
		};
		foreach (var (fallIll, tint, particle) in illnesses)
		{
			// Each pass starts from the state DoHealing left in the previous pass: 30 degrees, not
			// a patient, white tint.
			fallIll();
			Assert.Equal(tint, Tint());
			Assert.Equal(40f, body.temperature);
			Assert.True(body.isPatient);
			Assert.NotNull(Find(particle + "(Clone)"));
			Assert.True(Shows(ExpressionType.Frown));
			body.DoHealing();
			Assert.Equal(Color.white, Tint());
			Assert.Equal(30f, body.temperature);
			Assert.False(body.isPatient);
			Assert.True(Shows(ExpressionType.Smile));
		}
		// The healing particle's clone is still present after the four heals.
		Assert.NotNull(Find("HealingParticle(Clone)"));
	}
	/// <summary>A syringe-like tool: child 0 turns toward the patient, its child plays "syringeAnim" (1 s).</summary>
	static T Injector<T>(string name, Vector3 pos) where T : ArmsUpMount
	{
		T tool = Item<T>(name, pos);
		Transform tilt = Scenes.Obj("Tilt", tool.transform, Vector3.zero).transform;
		// The layout matters: tests reach the Animation through GetChild(0).GetChild(0), and the
		// clip lasts 1 s.
		Scenes.Obj("Body", tilt, Vector3.zero, typeof(Animation)).GetComponent<Animation>().AddClip(new AnimationClip("syringeAnim", 1f), "syringeAnim");
		return tool;
	}

	[Fact]
	public void SyringeReleasedOnASickCharacterHealsIt()
	{
		StartGame();
		Syringe syringe = null;
		Bandage bandage = null;
		Engine.Build(() =>
		{
			syringe = Injector<Syringe>("Syringe", new Vector3(1f, 3f, 0f));
			syringe.ptc = syringe.gameObject.AddComponent<ParticleSystem>();
			BandagePrefabs();
			bandage = Item<Bandage>("Bandage", new Vector3(3f, 3f, 0f));
		});
		BodyData body = Hero.GetComponent<BodyData>();
		// The cold comes before the bandage, so the bandage has to leave the illness in place for
		// the syringe.
		body.DoDiseaseCold();
		// A bandage on the sick character leaves the illness for the syringe to cure.
		Drop(bandage, Part("RightHand").position);
		// The start is recorded to check that the syringe goes back there after use.
		Vector3 start = syringe.transform.position;
		Drop(syringe, Hero.transform.position + new Vector3(0f, -0.3f, 0f));
		Assert.Equal(-20f, syringe.transform.position.z);
		Assert.True(syringe.transform.GetChild(0).GetChild(0).GetComponent<Animation>().IsPlaying("syringeAnim"));
		// At 0.6 s the syringe's ParticleSystem is playing but the temperature is still 40; by 1.1
		// s it has fallen to 30.
		Engine.Run(0.6f);
		Assert.True(syringe.ptc.isPlaying);
		Assert.Equal(40f, body.temperature);
		Engine.Run(0.5f);
		Assert.Equal(30f, body.temperature);
		Assert.False(body.isPatient);
		Assert.True(Shows(ExpressionType.Smile));
		Assert.True(Played(SoriJongryu.Healing));
		Engine.Run(1f);
		// Only x and y are compared, because z was moved to -20 while the syringe was in use.
		Assert.Equal((Vector2)start, (Vector2)syringe.transform.position);
		Assert.Same(Robby, syringe.transform.parent);
		Assert.True(Shows(ExpressionType.Neutral));
	}

	[Fact]
	public void ThermometerOnASickCharacterCountsUpToItsTemperature()
	{
		StartGame();
		Thermometer thermometer = null;
		Engine.Build(() =>
		{
			thermometer = Injector<Thermometer>("Thermometer", new Vector3(1f, 3f, 0f));
			// Bar must be child 0 and Reading child 1, since the test reads both by index.
			GameObject ui = Engine.Prefab(new GameObject("ThermometerUI"));
			Scenes.Obj("Bar", ui.transform, Vector3.zero, typeof(SpriteRenderer));
			Scenes.Obj("Reading", ui.transform, Vector3.zero, typeof(TextMesh));
			thermometer.thermometerUIObject = ui;
		});
		Hero.GetComponent<BodyData>().DoDiseaseCold();
		Drop(thermometer, Hero.transform.position + new Vector3(0f, -0.3f, 0f));
		Assert.True(Shows(ExpressionType.Open));
		Transform ui = Hero.transform.Find("ThermometerUI(Clone)");
		TextMesh reading = ui.GetChild(1).GetComponent<TextMesh>();
		Engine.Run(0.75f);
		// The "ºC" suffix is stripped before parsing. At 0.75 s the count is between 10 and 30; at
		// 1.25 s it reads "40ºC".
		Assert.InRange(float.Parse(reading.text.Replace("ºC", "")), 10f, 30f);
		Engine.Run(0.5f);
		Assert.Equal("40ºC", reading.text);
		// The bar's y scale must equal 4 × 30 / 35 ≈ 3.429, to three decimals.
		Assert.Equal(4f * 30f / 35f, ui.GetChild(0).localScale.y, 3);
		Engine.Run(1.5f);
		// By 2.75 s the UI instance has been destroyed.
		Assert.False(ui);
		Assert.Equal(new Vector2(1f, 3.2f), (Vector2)thermometer.transform.position);
		Assert.True(Shows(ExpressionType.Neutral));
	}
	[Fact]
	public void RingerMountsRecolourAndConnectTheIVAndTheGraphBeepsWhenTapped()
	{
		StartGame();
		RingerPack pack = null;
		RingerPackMount colour = null;
		RingerLineMount line = null;
		RingerGraph graph = null;
		Engine.Build(() =>
		{
			pack = Scenes.Prop<RingerPack>("RingerPack", Robby, new Vector3(-4f, 1f, 0f), 1f, 2f);
			// This local Part hides the class's static Part inside the lambda and creates sprite
			// children of the pack instead.
			Transform Part(string name) => Scenes.Obj(name, pack.transform, Vector3.zero, typeof(SpriteRenderer)).transform;
			(pack.ringerA, pack.ringerB, pack.ringerLine_B, pack.ringerLineB, pack.ringerLineB_B) = (Part("A"), Part("B"), Part("Line_B"), Part("LineB"), Part("LineB_B"));
			pack.ringerLine = Part("Line");
			// The line starts hidden, and only the line mount shows it.
			pack.ringerLine.gameObject.SetActive(false);
			colour = Item<RingerPackMount>("RedRinger", new Vector3(0f, 3f, 0f));
			colour.tgColor = Color.red;
			line = Item<RingerLineMount>("RingerLine", new Vector3(1f, 3f, 0f));
			graph = Scenes.Button<RingerGraph>("RingerGraph", Robby, new Vector3(-7f, 4f, -1f));
			graph.rootTrs = Scenes.Obj("Root", graph.transform, new Vector3(-0.5f, 0f, 0f)).transform;
			graph.linePoint = Engine.Prefab(new GameObject("Point", typeof(SpriteRenderer)));
			graph.lineLen = 2f;
			// lineLen 2 over pointNum 4 spaces the points 0.5 apart, at root x + 0, 0.5, 1.0 and
			// 1.5.
			graph.pointNum = 4;
		});
		// Dragged over the bag and away, a mount released in empty space stays and changes nothing.
		foreach (ArmsUpMount mount in new ArmsUpMount[] { colour, line })
		{
			// The mount passes over the bag but is released at (-1, 3), away from it.
			Press(mount.transform.position);
			DragTo(pack.transform.position);
			DragTo(new Vector3(-1f, 3f, 0f));
			Release();
			Engine.Run(1f);
			Assert.True(mount);
		}
		// The pack is still white and its line still hidden, so neither pass over the bag changed
		// anything.
		Assert.Equal((Color.white, false), (pack.ringerA.GetComponent<SpriteRenderer>().color, pack.ringerLine.gameObject.activeSelf));
		Drop(colour, pack.transform.position);
		Engine.Step();
		Assert.False(colour);
		Assert.True(Played(SoriJongryu.RingerPack));
		// The red mount is consumed after one step and tints all six pack parts red.
		Assert.All(new[] { pack.ringerA, pack.ringerB, pack.ringerLine, pack.ringerLine_B, pack.ringerLineB, pack.ringerLineB_B },
			part => Assert.Equal(Color.red, part.GetComponent<SpriteRenderer>().color));
		Drop(line, pack.transform.position);
		Engine.Step();
		Assert.False(line);
		Assert.True(Played(SoriJongryu.RingerPacKLine));
		// The line mount shows ringerLine and hides ringerLineB.
		Assert.True(pack.ringerLine.gameObject.activeSelf);
		Assert.False(pack.ringerLineB.gameObject.activeSelf);

		// The graph's points stand lineLen / pointNum apart and wave within half a unit above the root.
		Transform root = graph.rootTrs;
		Assert.Equal(4, root.childCount);
		// The last of four points sits at 3 × 0.5 = 1.5 right of the root.
		Assert.Equal(root.position.x + 1.5f, root.GetChild(3).position.x, 3);
		float before = root.GetChild(0).position.y;
		Engine.Run(0.5f);
		Assert.NotEqual(before, root.GetChild(0).position.y);
		// The first point moves within 0.5 s, and every point stays between the root's y and half
		// a unit above it.
		Assert.All(Enumerable.Range(0, 4), i => Assert.InRange(root.GetChild(i).position.y, root.position.y, root.position.y + 0.5f));
		Tap(graph.transform.position);
		// A tap on the graph plays the Beef sound.
		Assert.True(Played(SoriJongryu.Beef));
	}
}
