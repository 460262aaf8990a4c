using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J29-J36: toaster, microwave, stove, sink, drinks, coffee machine, vending, water purifier.</summary>
public class KitchenTests : GameTest
{
	static Transform Level => Find("Robby").transform;
	static AudioSource SoundSource => Find("Jungang/Sounds").GetComponent<AudioSource>();
	static bool Played(SoriJongryu sound) => SoundSource.playedOneShots.Any(c => c.name == sound.ToString());

	/// <summary>Picks a prop (at an offset from its collider's centre), carries its pivot to a point and keeps holding it.</summary>
	static void Carry(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		Press(item.GetComponent<Collider2D>().bounds.center + grab);
		Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - item.transform.position;
		DragTo(to + offset);
	}

	static void Drop(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		Carry(item, to, grab);
		Release();
	}

	static Animation Clips(GameObject go, params (string name, string evt)[] clips)
	{
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (var (name, evt) in clips)
		{
			var clip = new AnimationClip(name, 0.5f);
			if (evt != null) clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = evt });
			anim.AddClip(clip, name);
		}
		return anim;
	}

	[Fact]
	public void ToasterCooksTwoToastsAndATakenToastFallsAgain()
	{
		StartGame();
		Toaster toaster = null;
		ToastLever lever = null;
		Toast a = null, b = null;
		Engine.Build(() =>
		{
			GameObject go = Scenes.Obj("ToastMachine", Level, new Vector3(0f, 0f, -2f), typeof(SpriteRenderer), typeof(Toaster));
			Scenes.Box(go, 1.2f, 0.8f);
			toaster = go.GetComponent<Toaster>();
			// The push clip ends with SetOn, the pull clip with SetOff (animation events).
			toaster.anim = Clips(go, ("ToasterPush", "SetOn"), ("ToasterPull", "SetOff"));
			toaster.holderA = Scenes.Obj("HolderA", go.transform, new Vector3(-0.2f, 0.3f, -0.1f)).transform;
			toaster.holderB = Scenes.Obj("HolderB", go.transform, new Vector3(0.2f, 0.3f, -0.1f)).transform;
			lever = Scenes.Button<ToastLever>("Lever", go.transform, new Vector3(0.9f, 0f, -0.1f));
			lever.transform.localScale = Vector3.one * 0.4f;
			lever.toaster = toaster;
			a = Scenes.Prop<Toast>("ToastA", Level, new Vector3(3.5f, -1.25f, 0f), 0.5f, 0.5f);
			b = Scenes.Prop<Toast>("ToastB", Level, new Vector3(4.5f, -1.25f, 0f), 0.5f, 0.5f);
			a.cookedToast = b.cookedToast = Scenes.Sprite("CookedToast");
			a.UseAutoBgParent = b.UseAutoBgParent = true;
		});
		Engine.Step();
		Drop(a, new Vector3(0f, 0.3f, 0f));
		Drop(b, new Vector3(0f, 0.3f, 0f));
		Assert.Same(toaster.holderA, a.transform.parent);
		Assert.Same(toaster.holderB, b.transform.parent);
		Engine.Run(1f);
		Assert.Equal(toaster.holderA.position, a.transform.position);

		Tap(lever.transform.position);
		Assert.True(Played(SoriJongryu.ToaterDown) && toaster.anim.IsPlaying("ToasterPush"));
		Engine.Run(2.4f);
		Assert.True(toaster.isOn);
		Assert.NotSame(a.cookedToast, a.GetComponent<SpriteRenderer>().sprite);
		Engine.Run(0.2f);
		Assert.Same(a.cookedToast, a.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(b.cookedToast, b.GetComponent<SpriteRenderer>().sprite);
		Assert.True(Played(SoriJongryu.ToasterUp) && toaster.anim.IsPlaying("ToasterPull"));
		Assert.NotNull(Find("ClothesWear(Clone)"));
		Engine.Run(1f);
		Assert.False(toaster.isOn);

		// Taken out, the toast falls back onto the ground and takes its depth from the floor.
		Drop(a, new Vector3(3.5f, 2f, 0f));
		Engine.Run(1f);
		Assert.Same(Level, a.transform.parent);
		Assert.Equal(-1.25f, a.transform.position.y, 3);
		Assert.Equal(0f, a.transform.position.z, 3);
	}

	[Fact]
	public void MicrowaveCooksTheFoodInsideWithOneSmokeAndOpens()
	{
		StartGame();
		MicroWave microwave = null;
		MicrowaveDoor door = null;
		MicroWaveButton button = null;
		ArmsUpMount food = null;
		Engine.Build(() =>
		{
			GameObject go = Scenes.Obj("MicroWave", Level, new Vector3(0f, 1f, -2f), typeof(SpriteRenderer), typeof(MicroWave));
			Scenes.Box(go, 2f, 1.2f);
			microwave = go.GetComponent<MicroWave>();
			microwave.lightImg = Scenes.Obj("Light", go.transform, Vector3.zero).transform;
			microwave.lightImg.gameObject.SetActive(false);
			GameObject holder = Scenes.Obj("Holder", go.transform, new Vector3(0f, -0.3f, -0.1f), typeof(Rigidbody2D), typeof(MicroWaveHolder));
			holder.GetComponent<MicroWaveHolder>().m_CanOrder = false;
			microwave.holder = holder.transform;
			// The door stands open to the left; the food holder shows only while it is open.
			door = Scenes.Button<MicrowaveDoor>("Door", go.transform, new Vector3(0f, 0f, -0.3f));
			door.OnTrs = Scenes.Obj("Opened", door.transform, Vector3.zero).transform;
			door.OffTrs = Scenes.Obj("Closed", door.transform, Vector3.zero).transform;
			door.OffTrs.gameObject.SetActive(false);
			door.isOpen = true;
			door.closedScale = new Vector2(2f, 1.2f);
			door.openedOffset = new Vector2(-1.3f, 0f);
			door.openedScale = new Vector2(0.6f, 1.2f);
			door.GetComponent<BoxCollider2D>().offset = door.openedOffset;
			door.GetComponent<BoxCollider2D>().size = door.openedScale;
			door.gravityList = new System.Collections.Generic.List<Transform> { holder.transform };
			microwave.microWaveDoor = door;
			button = Scenes.Button<MicroWaveButton>("Button", go.transform, new Vector3(1.3f, 0f, -0.1f));
			button.transform.localScale = Vector3.one * 0.4f;
			button.btnImg = Scenes.Obj("ButtonOn", button.transform, Vector3.zero).transform;
			button.btnImg.gameObject.SetActive(false);
			button.microwave = microwave;
			microwave.microButton = button;
			food = Scenes.Prop<ArmsUpMount>("Food", Level, new Vector3(4f, -1.25f, 0f), 0.5f, 0.5f);
			food.gameObject.AddComponent<PantryFood>();
		});
		Engine.Step();
		Drop(food, new Vector3(0f, 0.8f, 0f));
		Assert.Same(microwave.holder, food.transform.parent);
		// With the door open the button does nothing.
		Tap(button.transform.position);
		Assert.False(microwave.isOn);

		for (int cook = 0; cook < 2; cook++)
		{
			Tap(door.transform.position + new Vector3(-1.3f, 0f, 0f));
			Assert.False(door.isOpen || food.gameObject.activeInHierarchy);
			Tap(button.transform.position);
			Assert.True(microwave.isOn && microwave.lightImg.gameObject.activeSelf);
			Engine.Run(2.1f);
			Assert.False(microwave.isOn);
			Assert.True(door.isOpen);
			Assert.True(food.gameObject.activeInHierarchy);
			ParticleCook smoke = Assert.Single(food.GetComponentsInChildren<ParticleCook>());
			Assert.False(smoke.isTempHigh);
		}
	}

	static StoveHolder Stove()
	{
		GameObject go = Scenes.Obj("Stove", Level, new Vector3(0f, 0.5f, -2f), typeof(Rigidbody2D), typeof(StoveHolder));
		Scenes.Box(go, 1.5f, 0.6f, true);
		var stove = go.GetComponent<StoveHolder>();
		stove.m_CanOrder = false;
		stove.m_SnapTags.Add("Cookware");
		return stove;
	}

	static T Cookware<T>(string name, Vector3 position, float width, float height) where T : StoveObject
	{
		T pot = Scenes.Prop<T>(name, Level, position, width, height);
		pot.tag = "Cookware";
		pot.gameObject.AddComponent<AudioSource>();
		pot.gameObject.AddComponent<Snapper>();
		return pot;
	}

	[Fact]
	public void PanOnTheStoveCooksTheEggAndStopsWhenTakenOff()
	{
		StartGame();
		StoveHolder stove = null;
		FryPan pan = null;
		Egg egg = null;
		Engine.Build(() =>
		{
			stove = Stove();
			pan = Cookware<FryPan>("FryPan", new Vector3(9f, -1.2f, 0f), 1.4f, 0.6f);
			pan.m_MusicSound = new AudioClip("Sizzle", 2f);
			pan.holder = Scenes.Obj("Holder", pan.transform, new Vector3(0f, 0.1f, -0.05f)).transform;
			egg = Scenes.Prop<Egg>("Egg", Level, new Vector3(4f, -1.3f, 0f), 0.4f, 0.4f);
			egg.EggImgA = Scenes.Sprite("EggA");
			egg.EggImgB = Scenes.Sprite("EggB");
		});
		Engine.Step();
		AudioSource sizzle = pan.GetComponent<AudioSource>();
		Drop(egg, pan.transform.position);
		Assert.Same(pan.holder, egg.transform.parent);
		Assert.True(Played(SoriJongryu.EggBreake));
		Assert.Contains(egg.GetComponent<SpriteRenderer>().sprite, new[] { egg.EggImgA, egg.EggImgB });

		var grab = new Vector3(0.55f, 0f, 0f);
		Drop(pan, stove.transform.position, grab);
		Engine.Run(0.5f);
		Assert.Same(stove.transform, pan.transform.parent);
		Assert.True(pan.isCooking && sizzle.isPlaying);
		ParticleCook smoke = egg.GetComponentInChildren<ParticleCook>();
		Assert.True(smoke.isTempHigh);
		Engine.Run(1.5f);

		// Taken out, the egg cools and the pan goes quiet; dropped back in the hot pan it sizzles.
		Drop(egg, new Vector3(3.5f, 2f, 0f));
		Assert.False(smoke.isTempHigh || sizzle.isPlaying);
		Drop(egg, pan.transform.position);
		Assert.True(smoke.isTempHigh && sizzle.isPlaying);

		Drop(pan, new Vector3(9f, 0f, 0f), grab);
		Assert.False(pan.isCooking || sizzle.isPlaying);
		Engine.Run(1f);
		Assert.Same(Level, pan.transform.parent);
		Assert.Equal(-1.2f, pan.transform.position.y, 3);
	}

	[Fact]
	public void KettleOnTheStoveSteamsAndItsLidOpensAndCloses()
	{
		StartGame();
		StoveHolder stove = null;
		Kettle kettle = null;
		KettleTop top = null;
		Engine.Build(() =>
		{
			stove = Stove();
			kettle = Cookware<Kettle>("Kettle", new Vector3(9f, -1.1f, 0f), 0.8f, 0.8f);
			kettle.m_MusicSound = new AudioClip("Boil", 2f);
			kettle.smokeHolder = Scenes.Obj("Steam", kettle.transform, new Vector3(0.3f, 0.4f, -0.1f), typeof(ParticleSystem)).transform;
			kettle.ptc = kettle.smokeHolder.GetComponent<ParticleSystem>();
			top = Scenes.Button<KettleTop>("KettleTop", kettle.transform, new Vector3(0f, 0.35f, -0.1f));
			top.transform.localScale = new Vector3(0.4f, 0.2f, 1f);
			top.anim = Clips(top.gameObject, ("KettleOpen", null), ("KettleClose", null));
		});
		Engine.Step();
		AudioSource boil = kettle.GetComponent<AudioSource>();
		var grab = new Vector3(0f, -0.2f, 0f);
		Drop(kettle, stove.transform.position, grab);
		Engine.Run(1f);
		Assert.Same(stove.transform, kettle.transform.parent);
		Assert.True(boil.isPlaying && kettle.ptc.isPlaying);

		Drop(kettle, new Vector3(9f, 0f, 0f), grab);
		Assert.False(boil.isPlaying);
		Engine.Run(1f);
		Assert.False(kettle.ptc.isPlaying);

		Tap(top.transform.position);
		Assert.True(top.isOpen && top.anim.IsPlaying("KettleOpen"));
		Tap(top.transform.position);
		Assert.True(!top.isOpen && top.anim.IsPlaying("KettleClose"));
	}

	static ParticleSystem Particle(string name, Component parent) => Scenes.Obj(name, parent.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

	[Fact]
	public void ValveAndFaucetRunWaterAndABucketUnderTheFaucetFills()
	{
		StartGame();
		SinkDae sink = null;
		SpriteRenderer bubbles = null;
		PantryWaterValve valve = null;
		FaucetButton hot = null;
		Bucket bucket = null;
		Engine.Build(() =>
		{
			sink = Scenes.Obj("SinkDae", Level, new Vector3(0f, 1f, -2f), typeof(SinkDae)).GetComponent<SinkDae>();
			GameObject bubble = Scenes.Obj("Bubble", sink.transform, new Vector3(0f, 0f, -0.1f), typeof(SpriteRenderer), typeof(SincDaeBubble));
			bubble.GetComponent<SincDaeBubble>().sincdae = sink;
			bubble.GetComponent<SincDaeBubble>().bubbleAddTime = 0.05f;
			bubbles = bubble.GetComponent<SpriteRenderer>();
			valve = Scenes.Button<PantryWaterValve>("Valve", Level, new Vector3(1f, 2f, -2f));
			valve.gameObject.AddComponent<AudioSource>();
			valve.m_MusicSound = new AudioClip("Water", 2f);
			valve.ptcA = Particle("WaterA", valve);
			valve.ptcB = Particle("WaterB", valve);
			valve.Sincdae = sink;
			GameObject faucet = Scenes.Obj("Faucet", Level, new Vector3(8f, 2f, -2f), typeof(Faucet));
			Scenes.Box(faucet, 0.5f, 0.5f);
			hot = Scenes.Button<FaucetButton>("HotButton", Level, new Vector3(9f, 2.5f, -2f));
			hot.gameObject.AddComponent<AudioSource>();
			hot.m_MusicSound = valve.m_MusicSound;
			hot.isHotButton = true;
			hot.ptcA = Particle("WaterA", hot);
			hot.ptcB = Particle("WaterB", hot);
			hot.ptcC = Particle("Steam", hot);
			hot.faucet = faucet.GetComponent<Faucet>();
			bucket = Scenes.Prop<Bucket>("Bucket", Level, new Vector3(4f, -1.1f, 0f), 0.8f, 0.8f);
			bucket.liquidTrs = Scenes.Obj("Water", bucket.transform, new Vector3(0f, -0.3f, -0.01f)).transform;
		});
		Engine.Step();
		AudioSource valveSound = valve.GetComponent<AudioSource>(), hotSound = hot.GetComponent<AudioSource>();
		Tap(valve.transform.position);
		Assert.True(Played(SoriJongryu.FaucetOpen));
		Assert.True(sink.isWaterOn && valve.ptcA.isPlaying && valve.ptcB.isPlaying && valveSound.isPlaying);
		Engine.Run(0.5f);
		Assert.True(bubbles.color.a < 0.01f);
		Tap(valve.transform.position);
		Assert.False(sink.isWaterOn || valve.ptcA.isPlaying || valve.ptcB.isPlaying || valveSound.isPlaying);
		Engine.Run(0.5f);
		Assert.True(bubbles.color.a > 0.99f);

		Tap(hot.transform.position);
		Assert.True(hot.faucet.isWaterOn && hot.ptcA.isPlaying && hot.ptcB.isPlaying && hot.ptcC.isPlaying && hotSound.isPlaying);
		Carry(bucket, new Vector3(8f, 0.5f, 0f));
		Engine.Run(0.5f);
		Release();
		float level = bucket.liquidTrs.localPosition.y;
		Assert.InRange(level, -0.2f, -0.07f);
		Tap(hot.transform.position);
		Assert.False(hot.faucet.isWaterOn || hot.ptcC.isPlaying || hotSound.isPlaying);
		Carry(bucket, new Vector3(8f, 0.5f, 0f));
		Engine.Run(0.5f);
		Release();
		Assert.Equal(level, bucket.liquidTrs.localPosition.y);
	}

	/// <summary>A prop that pours: its pivot is the spout, just above its body (the pour ray starts there).</summary>
	static T Pourer<T>(string name, Vector3 position, float width, float height) where T : SunserMulchae
	{
		T item = Scenes.Prop<T>(name, Level, position, width, height);
		var offset = new Vector2(0f, -height / 2f - 0.1f);
		item.GetComponent<BoxCollider2D>().offset = offset;
		item.GetComponent<ObjectBottom>().m_Center += (Vector3)offset;
		return item;
	}

	static T Cup<T>(string name, Vector3 position) where T : SunserMulchae
	{
		T cup = Scenes.Prop<T>(name, Level, position, 0.6f, 0.8f);
		Transform liquid = Scenes.Obj("liquid", cup.transform, new Vector3(0f, -0.1f, -0.01f), typeof(SpriteRenderer)).transform;
		Scenes.Obj("liquid", liquid, Vector3.zero, typeof(SpriteRenderer));
		return cup;
	}

	static float WorldY(Component c) 
	{
		var block = new MaterialPropertyBlock();
		c.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		return block.GetFloat("_worldY");
	}

	[Fact]
	public void JuiceBottleAndMixerPourIntoACupAndFruitMixes()
	{
		StartGame();
		JuiceCup cup = null;
		JuiceBottle bottle = null;
		MixerMachine mixer = null;
		MixerFruits fruit = null;
		Engine.Build(() =>
		{
			cup = Cup<JuiceCup>("JuiceCup", new Vector3(0f, -1.1f, 0f));
			cup.transform.Find("liquid").localScale = new Vector3(1f, 0f, 1f);
			bottle = Pourer<ArmsUpMount>("JuiceBottle", new Vector3(3.5f, -0.4f, 0f), 0.5f, 1f).gameObject.AddComponent<JuiceBottle>();
			Scenes.Obj("juiceLiquid", bottle.transform, new Vector3(0f, -0.6f, -0.01f), typeof(SpriteRenderer));
			bottle.liquidColor = new Color(1f, 0.8f, 0f);
			mixer = Pourer<JungryuckMulchae>("Mixer", new Vector3(8.5f, -0.3f, 0f), 0.8f, 1f).gameObject.AddComponent<MixerMachine>();
			mixer.gameObject.AddComponent<Animator>();
			Scenes.Obj("mixerMachineLiquid", mixer.transform, new Vector3(0f, -0.6f, -0.01f), typeof(SpriteRenderer));
			fruit = Scenes.Prop<JungryuckMulchae>("Strawberry", Level, new Vector3(4.5f, -1.3f, 0f), 0.4f, 0.4f).gameObject.AddComponent<MixerFruits>();
			fruit.color = Color.red;
		});
		Engine.Step();
		Transform level = cup.transform.Find("liquid");
		SpriteRenderer juice = level.Find("liquid").GetComponent<SpriteRenderer>();
		Carry(bottle, cup.transform.position + new Vector3(0f, 0.2f, 0f));
		Engine.Run(40 / 60f);
		Release();
		Assert.True(Played(SoriJongryu.WaterPouring));
		Assert.InRange(level.localScale.y, 0.35f, 0.45f);
		Assert.True(juice.color.b < 0.5f && juice.color.g > 0.7f);
		Engine.Run(1f);
		Assert.InRange(bottle.transform.position.y + 0.5f - WorldY(bottle.transform.Find("juiceLiquid")), 0.035f, 0.045f);

		Drop(fruit, mixer.transform.position + new Vector3(0f, -0.6f, 0f));
		Assert.True(Played(SoriJongryu.Mixing) && mixer.GetComponent<Animator>().GetBool("mixing"));
		Assert.NotNull(Find("MixingParticle(Clone)"));
		Assert.Equal(Color.red, mixer.curColor);
		Engine.Run(1.1f);
		Assert.False(fruit || mixer.GetComponent<Animator>().GetBool("mixing"));
		Assert.InRange(mixer.subtOffset, 0.7f, 0.73f);

		// The mixer's red blends into the yellow juice.
		float green = juice.color.g;
		Carry(mixer, cup.transform.position + new Vector3(0f, 0.2f, 0f));
		Engine.Run(20 / 60f);
		Assert.True(mixer.GetComponent<Animator>().GetBool("flowing"));
		Release();
		Assert.InRange(level.localScale.y, 0.55f, 0.65f);
		Assert.InRange(juice.color.g, 0.05f, green - 0.2f);
		Assert.InRange(mixer.subtOffset, 0.6f, 0.65f);
	}

	[Fact]
	public void CoffeeMachineFillsTheCupWithBeansAndTheCupPours()
	{
		StartGame();
		CoffeeMachine machine = null;
		CoffeeMachineCup cup = null;
		CoffeeBeanPack beans = null;
		CoffeeCup mug = null;
		Engine.Build(() =>
		{
			machine = Scenes.Button<CoffeeMachine>("CoffeeMachine", Level, new Vector3(0f, 1f, -2f));
			machine.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.6f);
			machine.anim = Clips(machine.gameObject, ("CoffeMachineOpen", null), ("CoffeMachineClose", null), ("CoffeMachineUsing", null));
			machine.coffemachineTopTrs = Scenes.Obj("Top", machine.transform, new Vector3(0f, 0.7f, -0.1f)).transform;
			machine.coffeeWonduTrs = Scenes.Obj("Beans", machine.transform, Vector3.zero).transform;
			machine.particleEmitPos = Scenes.Obj("EmitPos", machine.transform, new Vector3(0f, 0.8f, -0.5f)).transform;
			cup = Pourer<CoffeeMachineCup>("CoffeeMachineCup", new Vector3(0f, 0.5f, -2.25f), 0.5f, 0.5f);
			cup.liquidTrs = Scenes.Obj("Coffee", cup.transform, new Vector3(0f, -0.3f, -0.01f), typeof(SpriteRenderer)).transform;
			cup.liquidColor = new Color(0.4f, 0.2f, 0.1f);
			cup.Cm = machine;
			GameObject holder = Scenes.Obj("CupHolder", machine.transform, new Vector3(0f, -0.5f, -0.2f), typeof(Rigidbody2D), typeof(CoffeeHolder));
			Scenes.Box(holder, 0.8f, 0.6f, true);
			var coffeeHolder = holder.GetComponent<CoffeeHolder>();
			coffeeHolder.m_CanOrder = false;
			coffeeHolder.m_SnapName = cup.name;
			coffeeHolder.Cm = machine;
			coffeeHolder.m_SnapObject = cup.gameObject.AddComponent<Snapper>();
			beans = Scenes.Prop<CoffeeBeanPack>("CoffeeBeanPack", Level, new Vector3(4f, -1.1f, 0f), 0.5f, 0.8f);
			mug = Cup<CoffeeCup>("CoffeeCup", new Vector3(8.5f, -1.1f, 0f));
			mug.liquid = mug.transform.Find("liquid");
			mug.liquid.localPosition = new Vector3(0f, -0.109f, -0.01f);
		});
		Engine.Step();
		Assert.Same(cup, machine.CmCup);
		Carry(beans, machine.transform.position + new Vector3(0f, 0.5f, 0f));
		Engine.Run(0.2f);
		Release();
		Assert.True(machine.isFilled && Played(SoriJongryu.CoffeeBean));
		Assert.NotNull(Find("ClothesWear(Clone)"));

		Vector3 lid = machine.transform.position + new Vector3(0.5f, 0.5f, 0f);
		Tap(lid);
		Assert.True(machine.anim.IsPlaying("CoffeMachineOpen"));
		Engine.Run(0.6f);
		Tap(lid);
		Engine.Run(2.2f);
		Assert.True(Played(SoriJongryu.CoffeeMachine) && !machine.isFilled);
		Assert.Equal(cup.transform.position.y, WorldY(cup.liquidTrs), 3);

		Carry(cup, mug.transform.position + new Vector3(0f, 0.2f, 0f));
		Assert.False(machine.cupIsIn);
		Engine.Run(20 / 60f);
		Release();
		Assert.InRange(mug.liquid.localPosition.y, 0.08f, 0.11f);
		Assert.True(mug.liquid.GetComponent<SpriteRenderer>().color.b < 0.5f);
		Assert.InRange(cup.transform.position.y - WorldY(cup.liquidTrs), 0.07f, 0.1f);
	}

	static T Vending<T>(string name, Vector3 position) where T : BaneungMulchae
	{
		GameObject go = Scenes.Obj(name, Level, position, typeof(SpriteRenderer), typeof(T));
		Scenes.Box(go, 1.2f, 2f);
		Scenes.Obj("holder", go.transform, new Vector3(0f, -0.3f, -0.2f));
		Scenes.Obj("Buttons", go.transform, new Vector3(0.4f, 0.5f, -0.1f));
		go.GetComponent<T>().m_CanOrder = false;
		return go.GetComponent<T>();
	}

	[Fact]
	public void VendingButtonsEmitTheirItemsAndTheCoffeeFills()
	{
		StartGame();
		CoffeeVendingMachine coffee = null;
		VendingMachine snacks = null;
		CoffeeVendingMachineButton coffeeButton = null;
		VendingMachineButton snackButton = null;
		Engine.Build(() =>
		{
			coffee = Vending<CoffeeVendingMachine>("CoffeeVendingMachine", new Vector3(0f, 1f, -1f));
			coffeeButton = Scenes.Button<CoffeeVendingMachineButton>("Button", coffee.transform.Find("Buttons"), Vector3.zero);
			VendingCoffeCup cup = Scenes.Prop<VendingCoffeCup>("VendingCoffeCup", null, Vector3.zero, 0.5f, 0.6f);
			cup.liquid = Scenes.Obj("liquid", cup.transform, new Vector3(0f, 0.1f, -0.01f)).transform;
			coffeeButton.emitObj = Engine.Prefab(cup.gameObject);
			snacks = Vending<VendingMachine>("VendingMachine", new Vector3(8.5f, 1f, -1f));
			snackButton = Scenes.Button<VendingMachineButton>("Button", snacks.transform.Find("Buttons"), Vector3.zero);
			snackButton.lightObj = Scenes.Obj("Light", snacks.transform, new Vector3(0f, 0.8f, -0.1f), typeof(SpriteRenderer));
			GameObject lit = Scenes.Obj("ButtonOnImg", snacks.transform, Vector3.zero);
			for (int i = 0; i < 2; i++) Scenes.Obj("On" + i, lit.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = Color.clear;
			snackButton.emitObj = Engine.Prefab(Scenes.Prop<VendingEatItem>("Snack", null, Vector3.zero, 0.4f, 0.4f).gameObject);
		});
		Engine.Step();
		Tap(coffeeButton.transform.position);
		Assert.True(Played(SoriJongryu.WaterpurifrierBeep));
		VendingCoffeCup coffeeCup = coffee.transform.Find("holder").GetComponentInChildren<VendingCoffeCup>();
		Assert.Equal(Vector3.one * 1.3f, coffeeCup.transform.localScale);
		Engine.Run(1.5f);
		Assert.Equal(new Vector3(0f, -0.6f, 0f), coffeeCup.transform.localPosition);
		Assert.True(Played(SoriJongryu.CoffeeMachine));
		Assert.Equal(0.17f, coffeeCup.liquid.localPosition.y, 3);

		Tap(snackButton.transform.position);
		Assert.True(Played(SoriJongryu.AtmBeep));
		Engine.Run(0.9f);
		SpriteRenderer on = snacks.transform.Find("ButtonOnImg").GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Equal(1f, on.color.a);
		Assert.Null(snacks.transform.Find("holder").GetComponentInChildren<VendingEatItem>());
		Engine.Run(0.5f);
		Assert.Equal(0f, on.color.a);
		Assert.True(Played(SoriJongryu.VendingDrop));
		Assert.Equal("Snack(Clone)", snacks.transform.Find("holder").GetChild(0).name);
	}

	[Fact]
	public void TakingTheFirstWaterCupEmitsTheNextAndACupUnderThePurifierFills()
	{
		StartGame();
		Waterpurifrier purifier = null;
		WaterpurifrierHolder holder = null;
		WaterCup first = null;
		Engine.Build(() =>
		{
			purifier = Scenes.Obj("Waterpurifrier", Level, new Vector3(0f, 1.5f, -1f), typeof(Waterpurifrier)).GetComponent<Waterpurifrier>();
			purifier.waterSprite = Scenes.Obj("Water", purifier.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			purifier.waterLitSprite = Scenes.Obj("WaterLit", purifier.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			purifier.waterLitSprite.enabled = false;
			purifier.bubbleTrs = purifier.waterSprite.transform;
			Transform cups = Scenes.Obj("cupHolder", purifier.transform, new Vector3(-1.5f, -0.5f, -0.2f)).transform;
			WaterCup cup = Scenes.Prop<WaterCup>("WaterCup", null, Vector3.zero, 0.5f, 0.6f);
			cup.tag = "WaterCup";
			cup.liquidTrs = Scenes.Obj("liquid", cup.transform, new Vector3(0f, -0.1f, -0.01f)).transform;
			cup.liquidTrs.localScale = new Vector3(1f, 0f, 1f);
			Scenes.Obj("liquid", cup.liquidTrs, Vector3.zero, typeof(SpriteRenderer));
			cup.frontImgTrs = Scenes.Obj("front", cup.transform, new Vector3(0f, 0f, -0.02f)).transform;
			cup.gameObject.AddComponent<JuiceCup>();
			cup.gameObject.AddComponent<Snapper>();
			purifier.cupObj = Engine.Prefab(cup.gameObject);
			first = Object.Instantiate(cup, cups);
			first.transform.localPosition = new Vector3(0f, -0.5f, 0f);
			holder = Scenes.Obj("WaterHolder", purifier.transform, new Vector3(0.5f, -1.5f, -0.2f), typeof(Rigidbody2D), typeof(WaterpurifrierHolder)).GetComponent<WaterpurifrierHolder>();
			Scenes.Box(holder.gameObject, 0.8f, 0.8f, true);
			holder.m_CanOrder = false;
			holder.m_SnapTags.Add("WaterCup");
			holder.waterpurifrier = purifier;
		});
		Engine.Step();
		float water = WorldY(purifier.waterSprite);
		Drop(first, holder.transform.position);
		Assert.True(Played(SoriJongryu.Tap) && Played(SoriJongryu.WaterpurifrierBeep));
		WaterCup next = Assert.Single(purifier.transform.Find("cupHolder").GetComponentsInChildren<WaterCup>());
		Assert.True(next != first && next.isAtWallNapkain && !first.isAtWallNapkain);
		Assert.Same(holder.transform, first.transform.parent);
		Engine.Run(1.1f);
		Assert.True(purifier.waterLitSprite.enabled && Played(SoriJongryu.Bubble));
		Assert.NotNull(Find("BubbleParticle(Clone)"));
		Engine.Run(1f);
		Assert.False(purifier.waterLitSprite.enabled);
		Assert.Equal(1f, first.liquidTrs.localScale.y, 3);
		Assert.True(WorldY(purifier.waterSprite) < water - 0.2f);
	}
}
