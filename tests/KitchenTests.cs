/*
 * Kitchen props are checked in the running engine. Each test calls StartGame, builds its props
 * under the Robby level inside Engine.Build, steps once, and then moves the pointer through the
 * GameTest helpers. It then asserts on parents, positions, sprites, legacy clips, particles and
 * the one-shots recorded on Jungang/Sounds. The local helpers give props the parts their
 * components look up: clips with end events, a pour spout above the body, nested liquid children
 * and trigger snap spots. Time passes only through Engine.Step and Engine.Run, so every wait sets
 * where a timed check falls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Toaster, microwave, stove, sink, drinks, coffee machine, vending, water purifier.</summary>
public class KitchenTests : GameTest
{
	/// <summary>
	/// Every prop is parented under Robby, the level object StartGame leaves loaded; the lookup
	/// runs again on each access.
	/// </summary>
	static Transform Level => Find("Robby").transform;
	/// <summary>
	/// Searches the whole one-shot history of the shared sound source, which this class never
	/// clears, so a sound played earlier in the same test still counts. Clips are matched by the
	/// enum member's name.
	/// </summary>
	static bool Played(SoriJongryu s) => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots.Any(c => c.name == s.ToString());
	static Vector3 V(float x, float y, float z = 0f) => new Vector3(x, y, z);
	/// <summary>
	/// The parent test uses Unity's bool conversion, so a null or destroyed parent gives a root
	/// object.
	/// </summary>
	static GameObject Obj(string name, Component parent, Vector3 at, params Type[] types) => Scenes.Obj(name, parent ? parent.transform : null, at, types);
	/// <summary>
	/// T is appended after the extra types, and the returned component is that T.
	/// </summary>
	static T Add<T>(string name, Component parent, Vector3 at = default(Vector3), params Type[] more) where T : Component
		=> Obj(name, parent, at, more.Append(typeof(T)).ToArray()).GetComponent<T>();
	/// <summary>
	/// Returns its argument so an object can be hidden inside the assignment that stores it.
	/// </summary>
	static T Hide<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

	/// <summary>Presses a prop's collider (plus grab), carries its pivot to a point and keeps holding.</summary>
	static void Carry(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		// Presses the collider's centre rather than the pivot, because pourers have their pivot
		// outside their body; grab shifts the press point further.
		Press(item.GetComponent<Collider2D>().bounds.center + grab);
		// The target is to plus the gap between the pointer's world point and the pivot, so the
		// pivot, not the pointer, ends at to. Example: with grab (0.55, 0) on a pan whose pivot
		// sits at its collider centre, the pointer sits 0.55 right of the pivot and is dragged to
		// to + (0.55, 0).
		DragTo(to + Camera.main.ScreenToWorldPoint(Input.mousePosition) - item.transform.position);
	}

	static void Drop(Component item, Vector3 to, Vector3 grab = default(Vector3))
	{
		Carry(item, to, grab);
		Release();
	}

	/// <summary>
	/// Holds the item 0.2 above the target's pivot, counting frames at 60 per second: 40 frames
	/// keep it there for about 0.67 s before the release.
	/// </summary>
	static void Pour(Component item, Component into, int frames)
	{
		Carry(item, into.transform.position + V(0f, 0.2f));
		Engine.Run(frames / 60f);
		Release();
	}

	/// <summary>Legacy clips of 0.5 s; an event name ends its clip with that call.</summary>
	static Animation Clips(Component c, params string[] clips)
	{
		var anim = c.gameObject.AddComponent<Animation>();
		// Each entry is "Clip" or "Clip:Function". For example, "ToasterPush:SetOn" adds a 0.5 s
		// clip ToasterPush whose event at 0.5 s calls SetOn, so the call lands as the clip ends.
		foreach (string[] clip in clips.Select(s => s.Split(':')))
		{
			anim.AddClip(new AnimationClip(clip[0], 0.5f), clip[0]);
			if (clip.Length > 1) anim.GetClip(clip[0]).AddEvent(new AnimationEvent { time = 0.5f, functionName = clip[1] });
		}
		return anim;
	}

	/// <summary>A prop that pours: its pivot is the spout, just above its body (the pour ray starts there).</summary>
	static T Pourer<T>(string name, Vector3 at, float width, float height) where T : SunserMulchae
	{
		T item = Scenes.Prop<T>(name, Level, at, width, height);
		// For a body 1 tall the offset is (0, -0.6): the collider's top edge lies 0.1 below the
		// pivot, so the spout stands just above the body.
		var offset = new Vector2(0f, -height / 2f - 0.1f);
		item.GetComponent<BoxCollider2D>().offset = offset;
		// The bottom point moves by the same offset so that resting on the ground is measured from
		// the moved body, not from the spout.
		item.GetComponent<ObjectBottom>().m_Center += (Vector3)offset;
		return item;
	}

	/// <summary>A cup whose child "liquid" holds the liquid sprite "liquid".</summary>
	static T Cup<T>(string name, Component parent, Vector3 at) where T : SunserMulchae
	{
		T cup = Scenes.Prop<T>(name, parent ? parent.transform : null, at, 0.6f, 0.8f);
		// The outer "liquid" child is the one tests scale for the fill level; the inner "liquid"
		// renderer is the one whose colour they read.
		Add<SpriteRenderer>("liquid", Obj("liquid", cup, V(0f, -0.1f, -0.01f), typeof(SpriteRenderer)).transform);
		return cup;
	}

	static T Holder<T>(string name, Component parent, Vector3 at) where T : SnapperHolder
	{
		// The holder gets a body and a box with its last flag set, and m_CanOrder off, as the
		// lab's trigger holders do.
		T holder = Add<T>(name, parent, at, typeof(Rigidbody2D));
		Scenes.Box(holder.gameObject, 0.8f, 0.8f, true);
		holder.m_CanOrder = false;
		return holder;
	}

	static float WorldY(Component c)
	{
		// Reads the "_worldY" float that the liquid code stores in the renderer's property block;
		// the tests compare it with world heights of the holder.
		var block = new MaterialPropertyBlock();
		c.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		return block.GetFloat("_worldY");
	}

	[Fact]
	public void ToasterCooksTwoToastsAndATakenToastFallsAgain()
	{
		StartGame();
		Toaster toaster = null;
		ToastLever lever = null;
		Toast a = null, b = null;
		// The toaster's push clip ends in SetOn and its pull clip in SetOff, so isOn follows the
		// clips rather than the tap.
		Engine.Build(() =>
		{
			toaster = Add<Toaster>("ToastMachine", Level, V(0f, 0f, -2f), typeof(SpriteRenderer));
			Scenes.Box(toaster.gameObject, 1.2f, 0.8f);
			toaster.anim = Clips(toaster, "ToasterPush:SetOn", "ToasterPull:SetOff");
			toaster.holderA = Obj("HolderA", toaster, V(-0.2f, 0.3f, -0.1f)).transform;
			toaster.holderB = Obj("HolderB", toaster, V(0.2f, 0.3f, -0.1f)).transform;
			lever = Scenes.Button<ToastLever>("Lever", toaster.transform, V(0.9f, 0f, -0.1f));
			lever.transform.localScale = Vector3.one * 0.4f;
			lever.toaster = toaster;
			a = Scenes.Prop<Toast>("ToastA", Level, V(3.5f, -1.25f), 0.5f, 0.5f);
			b = Scenes.Prop<Toast>("ToastB", Level, V(4.5f, -1.25f), 0.5f, 0.5f);
			a.cookedToast = b.cookedToast = Scenes.Sprite("CookedToast");
			a.UseAutoBgParent = b.UseAutoBgParent = true;
		});
		// One frame lets the new objects start before any pointer input reaches them.
		Engine.Step();
		// Both toasts go to the same point: the first takes holderA and the second holderB, as the
		// asserts that follow show.
		Drop(a, V(0f, 0.3f));
		Drop(b, V(0f, 0.3f));
		Engine.Run(1f);
		Assert.Same(toaster.holderB, b.transform.parent);
		Assert.Equal(toaster.holderA.position, a.transform.position);

		// The lever starts the push clip at once; SetOn fires 0.5 s later.
		Tap(lever.transform.position);
		Assert.True(Played(SoriJongryu.ToaterDown) && toaster.anim.IsPlaying("ToasterPush"));
		Engine.Run(2.4f);
		Assert.True(toaster.isOn);
		// At 2.4 s the toast is still raw; by 2.6 s both are cooked, the pull clip has started and
		// the ClothesWear effect has been spawned.
		Assert.NotSame(a.cookedToast, a.GetComponent<SpriteRenderer>().sprite);
		Engine.Run(0.2f);
		Assert.True(new[] { a, b }.All(t => t.GetComponent<SpriteRenderer>().sprite == t.cookedToast));
		Assert.True(Played(SoriJongryu.ToasterUp) && toaster.anim.IsPlaying("ToasterPull"));
		Assert.NotNull(Find("ClothesWear(Clone)"));
		Engine.Run(1f);
		Assert.False(toaster.isOn);

		// Taken out, the toast falls back onto the ground and takes its depth from it.
		Drop(a, V(3.5f, 2f));
		// Dropped at y 2, the toast falls back to its start height of -1.25 and rejoins the level.
		Engine.Run(1f);
		Assert.Same(Level, a.transform.parent);
		Assert.True(Vector3.Distance(V(3.5f, -1.25f), a.transform.position) < 1e-3f);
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
			microwave = Add<MicroWave>("MicroWave", Level, V(0f, 1f, -2f), typeof(SpriteRenderer));
			Scenes.Box(microwave.gameObject, 2f, 1.2f);
			microwave.lightImg = Hide(Obj("Light", microwave, Vector3.zero).transform);
			microwave.holder = Add<MicroWaveHolder>("Holder", microwave, V(0f, -0.3f, -0.1f), typeof(Rigidbody2D)).transform;
			microwave.holder.GetComponent<MicroWaveHolder>().m_CanOrder = false;
			// The door stands open to the left; the food holder shows only while it is open.
			door = microwave.microWaveDoor = Scenes.Button<MicrowaveDoor>("Door", microwave.transform, V(0f, 0f, -0.3f));
			// While open, the Opened look shows and the Closed look is hidden.
			door.OnTrs = Obj("Opened", door, Vector3.zero).transform;
			door.OffTrs = Hide(Obj("Closed", door, Vector3.zero).transform);
			door.isOpen = true;
			door.closedScale = V(2f, 1.2f);
			// The collider starts in its opened shape, 1.3 left of the door pivot, so every later
			// tap on the door is aimed at that spot.
			door.GetComponent<BoxCollider2D>().offset = door.openedOffset = V(-1.3f, 0f);
			door.GetComponent<BoxCollider2D>().size = door.openedScale = V(0.6f, 1.2f);
			// The food holder is the door's only gravity item; the asserts show it hidden while
			// the door is closed.
			door.gravityList = new System.Collections.Generic.List<Transform> { microwave.holder };
			button = microwave.microButton = Scenes.Button<MicroWaveButton>("Button", microwave.transform, V(1.3f, 0f, -0.1f));
			button.transform.localScale = Vector3.one * 0.4f;
			button.btnImg = Hide(Obj("ButtonOn", button, Vector3.zero).transform);
			button.microwave = microwave;
			food = Scenes.Prop<ArmsUpMount>("Food", Level, V(4f, -1.25f), 0.5f, 0.5f);
			food.gameObject.AddComponent<PantryFood>();
		});
		Engine.Step();
		// The holder sits at world y 0.7 (1 - 0.3), so food dropped at 0.8 lands in it.
		Drop(food, V(0f, 0.8f));
		Assert.Same(microwave.holder, food.transform.parent);
		// With the door open the button does nothing.
		Tap(button.transform.position);
		Assert.False(microwave.isOn);

		// Two full runs: each closes the door, cooks for about 2 s and reopens. After both, the
		// food still has exactly one ParticleCook, and it is not hot.
		for (int cook = 0; cook < 2; cook++)
		{
			Tap(door.transform.position + V(-1.3f, 0f));
			Assert.False(door.isOpen || food.gameObject.activeInHierarchy);
			Tap(button.transform.position);
			Assert.True(microwave.isOn && microwave.lightImg.gameObject.activeSelf);
			Engine.Run(2.1f);
			Assert.False(microwave.isOn);
			Assert.True(door.isOpen && food.gameObject.activeInHierarchy);
			Assert.False(Assert.Single(food.GetComponentsInChildren<ParticleCook>()).isTempHigh);
		}
		// A second tap on the button during a run starts it over: one run, whose end opens the door.
		Tap(door.transform.position + V(-1.3f, 0f));
		Tap(button.transform.position);
		// A run from the first tap would have ended at about 2 s. The door is still shut at 2.1 s
		// and opens only by 3.1 s, so the second tap restarted the timer.
		Engine.Run(1f);
		Tap(button.transform.position);
		Engine.Run(1.1f);
		Assert.True(microwave.isOn && !door.isOpen);
		Engine.Run(1f);
		Assert.True(door.isOpen && food.gameObject.activeInHierarchy);
	}

	static T Cookware<T>(string name, float x, float width, float height) where T : StoveObject
	{
		// The centre sits at -1.5 + height / 2, so every cookware's bottom rests at y -1.5.
		T pot = Scenes.Prop<T>(name, Level, V(x, -1.5f + height / 2f), width, height);
		// The "Cookware" tag is what the stove's snap tags accept; the AudioSource carries the
		// looping cook sound that the test checks.
		pot.tag = "Cookware";
		pot.gameObject.AddComponent<AudioSource>();
		pot.gameObject.AddComponent<Snapper>();
		return pot;
	}

	[Fact]
	public void PanOrKettleOnTheStoveCooksUntilTakenOff()
	{
		StartGame();
		StoveHolder stove = null;
		FryPan pan = null;
		Egg egg = null;
		Kettle kettle = null;
		KettleTop top = null;
		Engine.Build(() =>
		{
			stove = Holder<StoveHolder>("Stove", Level, V(0f, 0.5f, -2f));
			stove.m_SnapTags.Add("Cookware");
			pan = Cookware<FryPan>("FryPan", 9f, 1.4f, 0.6f);
			pan.holder = Obj("Holder", pan, V(0f, 0.1f, -0.05f)).transform;
			egg = Scenes.Prop<Egg>("Egg", Level, V(4f, -1.3f), 0.4f, 0.4f);
			egg.EggImgA = egg.EggImgB = Scenes.Sprite("FriedEgg");
			kettle = Cookware<Kettle>("Kettle", 10.3f, 0.8f, 0.8f);
			kettle.ptc = Add<ParticleSystem>("Steam", kettle);
			kettle.smokeHolder = kettle.ptc.transform;
			top = Scenes.Button<KettleTop>("KettleTop", kettle.transform, V(0f, 0.35f, -0.1f));
			top.transform.localScale = V(0.4f, 0.2f, 1f);
			top.anim = Clips(top, "KettleOpen", "KettleClose");
		});
		Engine.Step();
		AudioSource sizzle = pan.GetComponent<AudioSource>(), boil = kettle.GetComponent<AudioSource>();
		// An egg dropped on the pan becomes a child of the pan's holder point, plays the break
		// sound and shows EggImgA.
		Drop(egg, pan.transform.position);
		Assert.Same(pan.holder, egg.transform.parent);
		Assert.True(Played(SoriJongryu.EggBreake) && egg.GetComponent<SpriteRenderer>().sprite == egg.EggImgA);

		// The press lands 0.55 right of the pan's collider centre; Carry keeps that offset, so the
		// pan's pivot itself lands on the stove.
		Vector3 grab = V(0.55f, 0f);
		Drop(pan, stove.transform.position, grab);
		Engine.Run(0.5f);
		Assert.Same(stove.transform, pan.transform.parent);
		Assert.True(pan.isCooking && sizzle.isPlaying);
		// The egg's smoke is hot only while the pan cooks on the stove.
		ParticleCook smoke = egg.GetComponentInChildren<ParticleCook>();
		Assert.True(smoke.isTempHigh);
		Engine.Run(1.5f);

		// Taken out, the egg cools, falls, and the pan goes quiet; dropped back in the hot pan it sizzles.
		Drop(egg, V(3.5f, 2f));
		Assert.False(smoke.isTempHigh || sizzle.isPlaying);
		Engine.Run(1f);
		Assert.Equal(-1.3f, egg.transform.position.y, 2);
		Drop(egg, pan.transform.position);
		Assert.True(smoke.isTempHigh && sizzle.isPlaying);

		Drop(pan, V(9f, 0f), grab);
		Assert.False(pan.isCooking || sizzle.isPlaying);
		// Back on the stove, the egg keeps its one smoke.
		Drop(pan, stove.transform.position, grab);
		Engine.Run(0.5f);
		// Re-cooking must not add a second ParticleCook to the egg.
		Assert.Same(smoke, Assert.Single(egg.GetComponentsInChildren<ParticleCook>()));
		Drop(pan, V(9f, 0f), grab);

		grab = V(0f, -0.2f);
		// The kettle is pressed 0.2 below its centre.
		Drop(kettle, stove.transform.position, grab);
		Engine.Run(1f);
		Assert.True(boil.isPlaying && kettle.ptc.isPlaying);
		Drop(kettle, V(10.3f, 0f), grab);
		Assert.False(boil.isPlaying);
		// The boil sound stops the moment the kettle is lifted; the steam particles have stopped
		// within the next second.
		Engine.Run(1f);
		Assert.False(kettle.ptc.isPlaying);

		Tap(top.transform.position);
		Assert.True(top.isOpen && top.anim.IsPlaying("KettleOpen"));
		Tap(top.transform.position);
		Assert.True(!top.isOpen && top.anim.IsPlaying("KettleClose"));
	}

	[Fact]
	public void ValveAndFaucetRunWaterAndABucketUnderTheFaucetFills()
	{
		StartGame();
		SinkDae sink = null;
		SincDaeBubble bubble = null;
		PantryWaterValve valve = null;
		FaucetButton hot = null;
		Bucket bucket = null;
		Engine.Build(() =>
		{
			// The sink gets a bubble overlay whose alpha the valve drives; bubbleAddTime is kept
			// short so changes show within 0.5 s.
			sink = Add<SinkDae>("SinkDae", Level, V(0f, 1f, -2f));
			bubble = Add<SincDaeBubble>("Bubble", sink, V(0f, 0f, -0.1f), typeof(SpriteRenderer));
			bubble.sincdae = sink;
			bubble.bubbleAddTime = 0.05f;
			valve = Scenes.Button<PantryWaterValve>("Valve", Level, V(1f, 2f, -2f));
			valve.gameObject.AddComponent<AudioSource>();
			valve.ptcA = Add<ParticleSystem>("WaterA", valve);
			valve.ptcB = Add<ParticleSystem>("WaterB", valve);
			valve.Sincdae = sink;
			hot = Scenes.Button<FaucetButton>("HotButton", Level, V(9f, 2.5f, -2f));
			hot.gameObject.AddComponent<AudioSource>();
			hot.isHotButton = true;
			hot.ptcA = Add<ParticleSystem>("WaterA", hot);
			hot.ptcB = Add<ParticleSystem>("WaterB", hot);
			hot.ptcC = Add<ParticleSystem>("Steam", hot);
			hot.faucet = Add<Faucet>("Faucet", Level, V(8f, 2f, -2f));
			Scenes.Box(hot.faucet.gameObject, 0.5f, 0.5f);
			bucket = Scenes.Prop<Bucket>("Bucket", Level, V(4f, -1.1f), 0.8f, 0.8f);
			bucket.liquidTrs = Obj("Water", bucket, V(0f, -0.3f, -0.01f)).transform;
		});
		Engine.Step();
		AudioSource valveSound = valve.GetComponent<AudioSource>(), hotSound = hot.GetComponent<AudioSource>();
		SpriteRenderer bubbles = bubble.GetComponent<SpriteRenderer>();
		Tap(valve.transform.position);
		// Opening the valve plays the one-shot, sets the sink's water flag and starts both streams
		// plus the valve's own loop.
		Assert.True(Played(SoriJongryu.FaucetOpen) && sink.isWaterOn && valve.ptcA.isPlaying && valve.ptcB.isPlaying && valveSound.isPlaying);
		Engine.Run(0.5f);
		// While the water runs, the bubbles fade out (alpha below 0.01); after the valve closes
		// they are back above 0.99.
		Assert.True(bubbles.color.a < 0.01f);
		Tap(valve.transform.position);
		Assert.False(sink.isWaterOn || valve.ptcB.isPlaying || valveSound.isPlaying);
		Engine.Run(0.5f);
		Assert.True(bubbles.color.a > 0.99f);

		Tap(hot.transform.position);
		// The hot faucet adds steam, ptcC, to its two water streams.
		Assert.True(hot.faucet.isWaterOn && hot.ptcA.isPlaying && hot.ptcB.isPlaying && hot.ptcC.isPlaying && hotSound.isPlaying);
		// Held 1.5 below the faucet for 0.5 s, the bucket's water rises from its start height of
		// -0.3 to between -0.2 and -0.07.
		Carry(bucket, V(8f, 0.5f));
		Engine.Run(0.5f);
		Release();
		float level = bucket.liquidTrs.localPosition.y;
		Assert.InRange(level, -0.2f, -0.07f);
		Tap(hot.transform.position);
		Assert.False(hot.faucet.isWaterOn || hot.ptcC.isPlaying || hotSound.isPlaying);
		Carry(bucket, V(8f, 0.5f));
		Engine.Run(0.5f);
		Release();
		// With the faucet off, the same wait leaves the level unchanged.
		Assert.Equal(level, bucket.liquidTrs.localPosition.y);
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
			cup = Cup<JuiceCup>("JuiceCup", Level, V(0f, -1.1f));
			// A y scale of 0 makes the cup start empty.
			cup.transform.Find("liquid").localScale = V(1f, 0f, 1f);
			bottle = Pourer<ArmsUpMount>("JuiceBottle", V(3.5f, -0.4f), 0.5f, 1f).gameObject.AddComponent<JuiceBottle>();
			Add<SpriteRenderer>("juiceLiquid", bottle);
			bottle.liquidColor = new Color(1f, 0.8f, 0f);
			mixer = Pourer<JungryuckMulchae>("Mixer", V(8.5f, -0.3f), 0.8f, 1f).gameObject.AddComponent<MixerMachine>();
			mixer.gameObject.AddComponent<Animator>();
			Add<SpriteRenderer>("mixerMachineLiquid", mixer);
			fruit = Scenes.Prop<JungryuckMulchae>("Strawberry", Level, V(4.5f, -1.3f), 0.4f, 0.4f).gameObject.AddComponent<MixerFruits>();
			fruit.color = Color.red;
		});
		Engine.Step();
		Transform level = cup.transform.Find("liquid");
		SpriteRenderer juice = level.Find("liquid").GetComponent<SpriteRenderer>();
		Animator machine = mixer.GetComponent<Animator>();
		// Pouring for 40 frames, about 0.67 s, fills the cup to 0.35–0.45 of full with the
		// bottle's yellow (blue under 0.5, green over 0.7).
		Pour(bottle, cup, 40);
		Assert.True(Played(SoriJongryu.WaterPouring));
		Assert.InRange(level.localScale.y, 0.35f, 0.45f);
		Assert.True(juice.color.b < 0.5f && juice.color.g > 0.7f);
		Engine.Run(1f);
		Assert.InRange(bottle.transform.position.y + 0.5f - WorldY(bottle.transform.Find("juiceLiquid")), 0.035f, 0.045f);

		// The mixer's body is centred 0.6 below its pivot, so the fruit is dropped onto the body,
		// not the spout.
		Drop(fruit, mixer.transform.position + V(0f, -0.6f));
		// The fruit sets the mixer's colour, starts the "mixing" animator flag and spawns a
		// MixingParticle.
		Assert.True(Played(SoriJongryu.Mixing) && machine.GetBool("mixing") && mixer.curColor == Color.red);
		Assert.NotNull(Find("MixingParticle(Clone)"));
		Engine.Run(1.1f);
		// After 1.1 s the fruit has been destroyed, mixing has stopped and subtOffset is about
		// 0.7.
		Assert.False(fruit || machine.GetBool("mixing"));
		Assert.InRange(mixer.subtOffset, 0.7f, 0.73f);

		// The mixer's red blends into the yellow juice.
		float green = juice.color.g;
		// The red from the mixer flows for 20 frames: the level rises by about 0.2 and green drops
		// by at least 0.2 from its yellow value.
		Carry(mixer, cup.transform.position + V(0f, 0.2f));
		Engine.Run(20 / 60f);
		Assert.True(machine.GetBool("flowing"));
		Release();
		Assert.InRange(level.localScale.y, 0.55f, 0.65f);
		Assert.InRange(juice.color.g, 0.05f, green - 0.2f);
	}

	static CoffeeMachine Brewer()
	{
		var machine = Scenes.Button<CoffeeMachine>("CoffeeMachine", Level, V(0f, 1f, -2f));
		// The button gets a 1.6 × 1.6 collider, so taps at (0.5, 0.5) from its centre still hit
		// it.
		machine.GetComponent<BoxCollider2D>().size = V(1.6f, 1.6f);
		machine.anim = Clips(machine, "CoffeMachineOpen", "CoffeMachineClose", "CoffeMachineUsing");
		machine.coffemachineTopTrs = Obj("Top", machine, V(0f, 0.7f, -0.1f)).transform;
		machine.coffeeWonduTrs = Obj("Beans", machine, Vector3.zero).transform;
		machine.particleEmitPos = Obj("EmitPos", machine, V(0f, 0.8f, -0.5f)).transform;
		return machine;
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
			machine = Brewer();
			// The cup starts inside the machine at its holder's height. Because the holder's snap
			// object is preset to the cup's Snapper, the holder owns the cup from the first frame,
			// and CmCup is set.
			cup = Pourer<CoffeeMachineCup>("CoffeeMachineCup", V(0f, 0.5f, -2.25f), 0.5f, 0.5f);
			cup.liquidTrs = Add<SpriteRenderer>("Coffee", cup).transform;
			cup.liquidColor = new Color(0.4f, 0.2f, 0.1f);
			cup.Cm = machine;
			CoffeeHolder holder = Holder<CoffeeHolder>("CupHolder", machine, V(0f, -0.5f, -0.2f));
			holder.m_SnapName = cup.name;
			holder.Cm = machine;
			holder.m_SnapObject = cup.gameObject.AddComponent<Snapper>();
			beans = Scenes.Prop<CoffeeBeanPack>("CoffeeBeanPack", Level, V(4f, -1.1f), 0.5f, 0.8f);
			mug = Cup<CoffeeCup>("CoffeeCup", Level, V(8.5f, -1.1f));
			mug.liquid = mug.transform.Find("liquid");
			mug.liquid.localPosition = V(0f, -0.109f, -0.01f);
		});
		Engine.Step();
		Assert.Same(cup, machine.CmCup);
		// Holding the bean pack 0.5 above the machine for 0.2 s fills it and plays the bean sound.
		Carry(beans, machine.transform.position + V(0f, 0.5f));
		Engine.Run(0.2f);
		Release();
		Assert.True(machine.isFilled && Played(SoriJongryu.CoffeeBean));
		Assert.NotNull(Find("ClothesWear(Clone)"));

		Vector3 lid = machine.transform.position + V(0.5f, 0.5f);
		// The first tap opens the lid; the second, after the 0.5 s open clip, brews. By 2.2 s
		// later the beans are used, and the cup's coffee line is at its pivot height.
		Tap(lid);
		Assert.True(machine.anim.IsPlaying("CoffeMachineOpen"));
		Engine.Run(0.6f);
		Tap(lid);
		Engine.Run(2.2f);
		Assert.True(Played(SoriJongryu.CoffeeMachine) && !machine.isFilled);
		Assert.Equal(cup.transform.position.y, WorldY(cup.liquidTrs), 3);

		// Pouring for 20 frames lifts the cup out of the machine. The mug's liquid, which starts
		// at local y -0.109, rises to 0.08–0.11, and the cup's line drops 0.07–0.1 below its
		// pivot.
		Pour(cup, mug, 20);
		Assert.False(machine.cupIsIn);
		Assert.InRange(mug.liquid.localPosition.y, 0.08f, 0.11f);
		Assert.True(mug.liquid.GetComponent<SpriteRenderer>().color.b < 0.5f);
		Assert.InRange(cup.transform.position.y - WorldY(cup.liquidTrs), 0.07f, 0.1f);
	}

	[Fact]
	public void CoffeeMachineWithNoCupKeepsItsBeansAndThePackStandsUpAgain()
	{
		StartGame();
		CoffeeMachine machine = null;
		CoffeeBeanPack beans = null;
		Engine.Build(() =>
		{
			machine = Brewer();
			beans = Scenes.Prop<CoffeeBeanPack>("CoffeeBeanPack", Level, V(4f, -1.1f), 0.5f, 0.8f);
		});
		Engine.Step();
		// With no cup in the machine, the beans still fill it. Released, the pack turns back
		// upright within a second.
		Carry(beans, machine.transform.position + V(0f, 0.5f));
		Engine.Run(0.2f);
		Release();
		Engine.Run(1f);
		Assert.Equal(0f, beans.transform.localEulerAngles.z, 1);

		Vector3 lid = machine.transform.position + V(0.5f, 0.5f);
		Tap(lid);
		Engine.Run(0.6f);
		Tap(lid);
		Engine.Run(2.2f);
		// Brewing with no cup plays the machine sound but leaves the beans in.
		Assert.True(Played(SoriJongryu.CoffeeMachine) && machine.isFilled);
	}

	static T Vending<T>(string name, Vector3 at) where T : BaneungMulchae
	{
		var machine = Add<T>(name, Level, at, typeof(SpriteRenderer));
		Scenes.Box(machine.gameObject, 1.2f, 2f);
		// The machine components find these children by their names "holder" and "Buttons".
		Obj("holder", machine, V(0f, -0.3f, -0.2f));
		Obj("Buttons", machine, V(0.4f, 0.5f, -0.1f));
		machine.m_CanOrder = false;
		return machine;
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
			coffee = Vending<CoffeeVendingMachine>("CoffeeVendingMachine", V(0f, 1f, -1f));
			coffeeButton = Scenes.Button<CoffeeVendingMachineButton>("Button", coffee.transform.Find("Buttons"), Vector3.zero);
			// The emitted cup is built at the root and turned into a template by Engine.Prefab;
			// its liquid child starts at local y 0.1.
			VendingCoffeCup cup = Scenes.Prop<VendingCoffeCup>("VendingCoffeCup", null, Vector3.zero, 0.5f, 0.6f);
			cup.liquid = Obj("liquid", cup, V(0f, 0.1f)).transform;
			coffeeButton.emitObj = Engine.Prefab(cup.gameObject);
			snacks = Vending<VendingMachine>("VendingMachine", V(8.5f, 1f, -1f));
			snackButton = Scenes.Button<VendingMachineButton>("Button", snacks.transform.Find("Buttons"), Vector3.zero);
			snackButton.lightObj = Add<SpriteRenderer>("Light", snacks).gameObject;
			GameObject lit = Obj("ButtonOnImg", snacks, Vector3.zero);
			// Two transparent "On" sprites sit under ButtonOnImg; the first one's alpha tracks the
			// button light.
			for (int i = 0; i < 2; i++) Add<SpriteRenderer>("On" + i, lit.transform).color = Color.clear;
			snackButton.emitObj = Engine.Prefab(Scenes.Prop<VendingEatItem>("Snack", null, Vector3.zero, 0.4f, 0.4f).gameObject);
		});
		Engine.Step();
		// A coffee button beeps at once and places a cup in the holder. By 1.5 s the cup has moved
		// to local (0, -0.6), the brew sound has played and the liquid has risen to 0.17.
		Tap(coffeeButton.transform.position);
		Assert.True(Played(SoriJongryu.WaterpurifrierBeep));
		VendingCoffeCup coffeeCup = coffee.transform.Find("holder").GetComponentInChildren<VendingCoffeCup>();
		Engine.Run(1.5f);
		Assert.Equal(V(0f, -0.6f), coffeeCup.transform.localPosition);
		Assert.True(Played(SoriJongryu.CoffeeMachine));
		Assert.Equal(0.17f, coffeeCup.liquid.localPosition.y, 3);

		Tap(snackButton.transform.position);
		Assert.True(Played(SoriJongryu.AtmBeep));
		// At 0.9 s the light is fully on and nothing has dropped yet; by 1.4 s the light is off,
		// the drop sound has played and "Snack(Clone)" is the holder's first child.
		Engine.Run(0.9f);
		SpriteRenderer on = snacks.transform.Find("ButtonOnImg").GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Equal(1f, on.color.a);
		Assert.Null(snacks.transform.Find("holder").GetComponentInChildren<VendingEatItem>());
		Engine.Run(0.5f);
		Assert.True(on.color.a == 0f && Played(SoriJongryu.VendingDrop));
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
			purifier = Add<Waterpurifrier>("Waterpurifrier", Level, V(0f, 1.5f, -1f));
			purifier.waterSprite = Add<SpriteRenderer>("Water", purifier);
			purifier.waterLitSprite = Add<SpriteRenderer>("WaterLit", purifier);
			purifier.waterLitSprite.enabled = false;
			purifier.bubbleTrs = purifier.waterSprite.transform;
			WaterCup cup = Cup<WaterCup>("WaterCup", null, Vector3.zero);
			// The "WaterCup" tag is what the purifier holder's snap tags accept; the cup starts
			// with a liquid y scale of 0, that is, empty.
			cup.tag = "WaterCup";
			cup.liquidTrs = cup.transform.Find("liquid");
			cup.liquidTrs.localScale = V(1f, 0f, 1f);
			cup.frontImgTrs = Obj("front", cup, V(0f, 0f, -0.02f)).transform;
			cup.gameObject.AddComponent<JuiceCup>();
			cup.gameObject.AddComponent<Snapper>();
			purifier.cupObj = Engine.Prefab(cup.gameObject);
			// The first cup is a separate instance under cupHolder, not the template stored in
			// cupObj.
			first = UnityEngine.Object.Instantiate(cup, Obj("cupHolder", purifier, V(-1.5f, -0.5f, -0.2f)).transform);
			first.transform.localPosition = V(0f, -0.5f);
			holder = Holder<WaterpurifrierHolder>("WaterHolder", purifier, V(0.5f, -1.5f, -0.2f));
			holder.m_SnapTags.Add("WaterCup");
			holder.waterpurifrier = purifier;
		});
		Engine.Step();
		float water = WorldY(purifier.waterSprite);
		// Dropping the first cup on the holder moves it there and gives the isAtWallNapkain flag
		// to a newly emitted cup in cupHolder.
		Drop(first, holder.transform.position);
		Assert.True(Played(SoriJongryu.Tap) && Played(SoriJongryu.WaterpurifrierBeep));
		WaterCup next = Assert.Single(purifier.transform.Find("cupHolder").GetComponentsInChildren<WaterCup>());
		Assert.True(next != first && next.isAtWallNapkain && !first.isAtWallNapkain);
		Assert.Same(holder.transform, first.transform.parent);
		// At 1.1 s the lit water shows and the bubble sound plays. By 2.1 s the light is off, the
		// cup is full (scale 1), and the purifier's water line has dropped by more than 0.2.
		Engine.Run(1.1f);
		Assert.True(purifier.waterLitSprite.enabled && Played(SoriJongryu.Bubble));
		Assert.NotNull(Find("BubbleParticle(Clone)"));
		Engine.Run(1f);
		Assert.False(purifier.waterLitSprite.enabled);
		Assert.Equal(1f, first.liquidTrs.localScale.y, 3);
		Assert.True(WorldY(purifier.waterSprite) < water - 0.2f);
	}
}
