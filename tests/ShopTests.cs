/*
 * Builds small shop setups inside the Robby level and checks how each prop answers pressing,
 * dragging, tapping and elapsed time. It covers food counters and fruit baskets that hand out
 * copies, stacked burger parts, plates and the dishwasher, dessert toppings and bread sauce,
 * napkin and paper dispensers, cleaning tools, the ATM with the bill machine, and the fire
 * extinguisher. Each test starts the game and creates its props in Engine.Build with the Scenes
 * helpers. It then drives input with Press, DragTo, Release and Tap and runs Engine time so
 * movements and timed steps finish before positions, parents, active flags and played sounds are
 * asserted. Played counts one-shot clips by name on the shared sound source, so sound checks
 * compare counts of a single clip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Food counters, burgers and dishes, toppings, napkins, cleaning, ATM, fire extinguisher.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Every prop here is built under the Robby level object.
	/// </summary>
	static Transform Level => Find("Robby").transform;

	/// <summary>
	/// Counts every matching one-shot since the game started, so counts grow through a test and
	/// never reset.
	/// </summary>
	static int Played(string sound) => Jungang.m_Sounds.GetComponent<AudioSource>().playedOneShots.Count(c => c.name == sound);

	/// <summary>
	/// Unlike the snapping Drop, this one runs no time; callers run the engine themselves when a
	/// result needs it.
	/// </summary>
	static void Drop(Vector3 from, Vector3 to)
	{
		Press(from);
		DragTo(to);
		Release();
	}

	/// <summary>
	/// A Transform is a Component, so calls can nest, as in Child(Child(bun, ...), ...); passing
	/// false builds a hidden child.
	/// </summary>
	static Transform Child(Component parent, string name, bool active = true, params System.Type[] components)
	{
		GameObject go = Scenes.Obj(name, parent.transform, Vector3.zero, components);
		go.SetActive(active);
		return go.transform;
	}

	/// <summary>A prop with two scripts in this order.</summary>
	static T Held<T, U>(string name, Vector3 position, float width, float height) where T : SunserMulchae where U : Component
	{
		T first = Scenes.Prop<T>(name, Level, position, width, height);
		first.gameObject.AddComponent<U>();
		return first;
	}

	[Fact]
	public void CounterFoodIsTakenOneCopyAtATimeUntilNoneAreLeft()
	{
		StartGame();
		Transform display = null, spawners = null;
		Engine.Build(() =>
		{
			// The counter holds two display donuts that count what is left, and one hidden donut
			// under Spawners that is the spot players take from.
			GameObject counter = Scenes.Obj("FoodCounter", Level, new Vector3(8f, 0f, 0f), typeof(RestaurantFoodLimiter));
			display = Scenes.Obj("Display", counter.transform, Vector3.zero).transform;
			for (int i = 0; i < 2; i++)
				Scenes.Obj("Donut" + i, display, new Vector3(i * 0.5f, 0f, 0f), typeof(SpriteRenderer));
			spawners = Scenes.Obj("Spawners", counter.transform, Vector3.zero).transform;
			var donut = Scenes.Prop<JungryuckMulchae>("Donut", spawners, new Vector3(0f, 0.5f, 0f), 0.6f, 0.4f);
			// The spawner donut starts hidden and becomes visible only once it is taken.
			donut.GetComponent<SpriteRenderer>().enabled = false;
			donut.gameObject.AddComponent<RestaurantFoodGenerator>();
		});
		Vector3 spot = spawners.GetChild(0).position;
		Drop(spot, new Vector3(4f, 2f, 0f));
		Engine.Run(1f);
		// Exactly one donut named Donut now sits directly under the level, and it has landed at y
		// -1.3.
		GameObject first = Level.Cast<Transform>().Single(t => t.name == "Donut").gameObject;
		Assert.True(first.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-1.3f, first.transform.position.y, 3);
		// Taking one hides the last display donut, leaving only index 0 visible.
		Assert.False(display.GetChild(1).gameObject.activeSelf);
		Assert.True(display.GetChild(0).gameObject.activeSelf);
		// The copy left behind is hidden at the spot and gives the next one.
		Transform next = spawners.GetChild(0);
		Assert.False(next.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(spot.x, next.position.x, 3);
		// Taking the first again makes no more copies.
		Tap(first.transform.position);
		Tap(spot);
		Tap(spot);
		Engine.Run(1f);
		Assert.False(display.GetChild(0).gameObject.activeSelf);
		// Three generators remain: the two copies taken and the hidden one left at the spot, which
		// gives no more once the display is empty.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(RestaurantFoodGenerator)).Length);
	}

	[Fact]
	public void BasketFruitCopiesItselfAndKeepsAtMostItsLimit()
	{
		StartGame();
		ObjectInstanceLimiter basket = null;
		Engine.Build(() =>
		{
			basket = Scenes.Obj("Basket", Level, new Vector3(8f, 1f, 0f), typeof(ObjectInstanceLimiter)).GetComponent<ObjectInstanceLimiter>();
			// With a limit of 2, each copy beyond the limit removes the oldest one.
			basket.m_MaxCount = 2;
			Scenes.Prop<JungryuckMulchae>("Apple", basket.transform, Vector3.zero, 0.4f, 0.4f).gameObject.AddComponent<ObjectInstanceCreator>();
		});
		GameObject first = basket.transform.GetChild(0).gameObject;
		Vector3 spot = first.transform.position;
		for (int i = 0; i < 3; i++)
		{
			Tap(spot);
			Engine.Run(1f);
		}
		// Three copies taken, the oldest gone; the spawner left at the spot is hidden.
		Assert.True(first == null);
		Assert.Equal(2, basket.m_FruitList.Count);
		Assert.All(basket.m_FruitList, f => Assert.True(f != null && f.GetComponent<SpriteRenderer>().enabled));
		Assert.All(basket.m_FruitList, f => Assert.Equal(-1.3f, f.transform.position.y, 3));
		Transform spawner = basket.transform.Cast<Transform>().Single(t => !basket.m_FruitList.Contains(t.gameObject));
		Assert.False(spawner.GetComponent<SpriteRenderer>().enabled);
		// Only x and y are compared, so a different depth for the spawner does not matter.
		Assert.Equal((Vector2)spot, (Vector2)spawner.position);
	}

	[Fact]
	public void BurgerPartsStackInTheHolder()
	{
		StartGame();
		BurgerHolder bun = null;
		BurgerSnapper patty = null, cheese = null;
		BurgerCup cup = null;
		Engine.Build(() =>
		{
			cup = Scenes.Prop<BurgerCup>("Cola", Level, new Vector3(0f, -1.2f, 0f), 0.4f, 0.6f);
			// The cup's image holder has two hidden children, A for the full image and B for the
			// empty one.
			Transform cupImg = Child(cup, "spriteImg");
			Child(cupImg, "A", false);
			Child(cupImg, "B", false);
			bun = Scenes.Prop<BurgerHolder>("Bun", Level, new Vector3(8f, -1.2f, 0f), 1f, 0.6f);
			// The bun's image holder starts hidden, with its top image A inside it.
			Child(Child(bun, "spriteImg", false), "A", true, typeof(SpriteRenderer));
			Child(bun, "childHolder");
			// The snapper comes first: it switches the mount off before the mount would let the part fall.
			patty = Held<BurgerSnapper, ArmsUpMount>("Patty", new Vector3(-2f, -1.35f, 0f), 0.8f, 0.3f);
			cheese = Held<BurgerSnapper, ArmsUpMount>("Cheese", new Vector3(-1f, -1.35f, 0f), 0.8f, 0.3f);
		});
		foreach (BurgerSnapper part in new[] { patty, cheese })
		{
			// Each part is released 0.2 above the bun's centre so it lands on the stack.
			Drop(part.transform.position, bun.transform.position + new Vector3(0f, 0.2f, 0f));
			Engine.Run(1f);
		}
		Transform img = bun.transform.Find("spriteImg");
		Assert.True(img.gameObject.activeSelf);
		Assert.False(bun.GetComponent<SpriteRenderer>().enabled);
		Assert.Same(bun.childHolder, cheese.transform.parent);
		// Each part adds 0.25 up and 0.05 forward: patty at y 0.8, cheese at 1.05 and z -0.05, and
		// the bun top at 1.3 and z -0.1.
		Assert.Equal(new Vector3(0f, 0.8f, 0f), patty.transform.localPosition);
		Assert.Equal(new Vector3(0f, 1.05f, -0.05f), cheese.transform.localPosition);
		Assert.Equal(new Vector3(0f, 1.3f, -0.1f), img.Find("A").localPosition);
		// The bun's collider has grown from 0.6 to 1.4 high to cover the stack.
		Assert.Equal(1.4f, bun.GetComponent<BoxCollider2D>().size.y, 3);
		// The part stacked on top no longer has an active collider of its own.
		Assert.False(cheese.GetComponent<BoxCollider2D>().enabled);
		// The cup shows its full image once touched and the empty one after the eating event.
		Transform full = cup.transform.Find("spriteImg").Find("A"), empty = full.parent.Find("B");
		Tap(cup.transform.position);
		Assert.True(full.gameObject.activeSelf && !cup.GetComponent<SpriteRenderer>().enabled);
		// Called directly, as the eating animation's event would call it.
		cup.EatFinished();
		Assert.True(empty.gameObject.activeSelf && !full.gameObject.activeSelf);
	}

	static DishesHolder Plate(Vector3 position)
	{
		// The holder comes first: on the dishwasher it switches the plate's mount off before it falls.
		var plate = Held<DishesHolder, Dishes>("Plate", position, 1.2f, 0.3f);
		// Food placed on the plate is parented under this foods child.
		Child(plate, "foods");
		return plate;
	}

	[Fact]
	public void FoodGoesOnAPickedPlateAndTheDishwasherTakesThePlate()
	{
		StartGame();
		DishesHolder plate = null;
		ArmsUpMount fries = null;
		DishingMachine washer = null;
		Engine.Build(() =>
		{
			plate = Plate(new Vector3(8f, -1.35f, 0f));
			fries = Held<ArmsUpMount, DishesSnapper>("Fries", new Vector3(-2f, -1.25f, 0f), 0.5f, 0.5f);
			washer = Scenes.Prop<DishingMachine>("Dishwasher", Level, new Vector3(0f, -0.75f, 0f), 2f, 1.5f);
			Child(washer, "dishingMachineTrail");
		});
		// Tapping picks the plate; food only lands on a picked plate.
		Tap(plate.transform.position);
		Engine.Run(1f);
		Drop(fries.transform.position, plate.transform.position + new Vector3(0.2f, 0f, 0f));
		Engine.Run(1f);
		Assert.Same(plate.transform.Find("foods"), fries.transform.parent);
		Assert.False(fries.enabled || fries.GetComponent<BoxCollider2D>().enabled);
		// Food sits 0.2 in front of the plate on the z axis.
		Assert.Equal(plate.transform.position.z - 0.2f, fries.transform.position.z, 3);
		Vector3 onPlate = fries.transform.localPosition;
		Engine.Run(1f);
		// A second later the food has not drifted on the plate.
		Assert.Equal(onPlate, fries.transform.localPosition);
		// The eating animation's event clears the plate.
		plate.EatFinished();
		Engine.Step();
		Assert.True(fries == null);
		// Released on the dishwasher, the plate slides 4 to the right and is gone after 2 s.
		Drop(plate.transform.position, washer.transform.position);
		float x = plate.transform.localPosition.x;
		Engine.Run(1f);
		// After 1 s the plate has slid 2 of its 4 units, checked to one decimal place, and sits at
		// z 0.35.
		Assert.Equal(x + 2f, plate.transform.localPosition.x, 1);
		Assert.Equal(0.35f, plate.transform.localPosition.z, 3);
		Assert.Equal(1, Played("Dishing"));
		// The extra 1.1 s takes the total past 2 s, after which the plate is destroyed.
		Engine.Run(1.1f);
		Assert.True(plate == null);
	}

	[Fact]
	public void FoodStaysOffAPlateNotYetPickedOrLeftBeforeRelease()
	{
		StartGame();
		DishesHolder plate = null;
		ArmsUpMount fries = null;
		Engine.Build(() =>
		{
			plate = Plate(new Vector3(8f, -1.35f, 0f));
			fries = Held<ArmsUpMount, DishesSnapper>("Fries", new Vector3(-2f, -1.25f, 0f), 0.5f, 0.5f);
		});
		// The plate has not been picked, so food released just beside it stays on the level.
		Drop(fries.transform.position, plate.transform.position + new Vector3(0.7f, 0f, 0f));
		Engine.Run(1f);
		Assert.Same(Level, fries.transform.parent);
		// Once the plate is picked, food passing over it but let go elsewhere falls to the ground.
		Tap(plate.transform.position);
		Press(fries.transform.position);
		DragTo(plate.transform.position);
		DragTo(new Vector3(4f, 1f, 0f));
		Release();
		Engine.Run(1f);
		Assert.Same(Level, fries.transform.parent);
		// The fries land at x 4, back at their starting height of -1.25.
		Assert.Equal(new Vector2(4f, -1.25f), (Vector2)fries.transform.position);
	}

	static PillingDessert Dessert(string name, Vector3 position)
	{
		GameObject go = Scenes.Obj(name, Level, position, typeof(SpriteRenderer));
		Scenes.Box(go, 0.6f, 0.5f);
		var dessert = go.AddComponent<PillingDessert>();
		// Each dessert gets its own strawberry and orange sprites, named from its own name.
		dessert.strawBerry = Scenes.Sprite(name + "Strawberry");
		dessert.orange = Scenes.Sprite(name + "Orange");
		return dessert;
	}

	static PillingJumoney Topping(string name, Vector3 position, bool orange)
	{
		var topping = Held<ArmsUpMount, PillingJumoney>(name, position, 0.3f, 0.8f).GetComponent<PillingJumoney>();
		topping.orange = orange;
		topping.strawBerry = !orange;
		// The point child 0.4 below the spoon is what must be over the dessert.
		Child(topping, "point").localPosition = new Vector3(0f, -0.4f, 0f);
		return topping;
	}

	[Fact]
	public void ToppingsChangeTheDessertAndTheBread()
	{
		StartGame();
		PillingDessert cake = null, pudding = null;
		PillingJumoney strawberry = null, orange = null;
		StickBread bread = null;
		GameObject sauce = null;
		Engine.Build(() =>
		{
			cake = Dessert("Cake", new Vector3(8f, -1.25f, 0f));
			pudding = Dessert("Pudding", new Vector3(9.5f, -1.25f, 0f));
			strawberry = Topping("StrawberrySpoon", new Vector3(-3f, -1.1f, 0f), false);
			orange = Topping("OrangeSpoon", new Vector3(-2f, -1.1f, 0f), true);
			bread = Held<ArmsUpMount, StickBread>("StickBread", new Vector3(-1f, -1f, 0f), 0.2f, 1f).GetComponent<StickBread>();
			bread.choco = Scenes.Sprite("ChocoBread");
			bread.butter = Scenes.Sprite("ButterBread");
			sauce = Scenes.Obj("ButterSauce", Level, new Vector3(0f, -1.25f, 0f), typeof(StickBreadSauce));
			Scenes.Box(sauce, 0.5f, 0.5f);
			sauce.GetComponent<StickBreadSauce>().butter = true;
		});
		// The spoon's point (0.4 below it) is held over the dessert.
		Drop(strawberry.transform.position, cake.transform.position + new Vector3(0f, 0.2f, 0f));
		Drop(orange.transform.position, pudding.transform.position + new Vector3(0f, 0.2f, 0f));
		Drop(bread.transform.position, sauce.transform.position);
		Assert.Same(cake.strawBerry, cake.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(pudding.orange, pudding.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(bread.butter, bread.GetComponent<SpriteRenderer>().sprite);
		// Each of the three successful toppings plays one Bang.
		Assert.Equal(3, Played("Bang"));
	}

	[Fact]
	public void TakingANapkinOrAPrintedPaperGivesTheNext()
	{
		StartGame();
		Transform napkins = null, papers = null;
		PaperMachine printer = null;
		Engine.Build(() =>
		{
			var wall = Scenes.Obj("NapkinWall", Level, new Vector3(8f, 1f, 0f), typeof(WallNapkain)).GetComponent<WallNapkain>();
			wall.m_CanOrder = false;
			napkins = Child(wall, "holder");
			// The wall copies napkins from this prefab; a single napkin starts in the holder at y
			// -0.18.
			wall.napkainObj = Engine.Prefab(Scenes.Prop<Napkain>("Napkin", null, Vector3.zero, 0.5f, 0.5f).gameObject);
			Scenes.Prop<Napkain>("Napkin", napkins, new Vector3(0f, -0.18f, 0f), 0.5f, 0.5f);
			printer = Scenes.Obj("Printer", Level, new Vector3(-2f, 1f, 0f), typeof(Animation), typeof(PaperMachine)).GetComponent<PaperMachine>();
			printer.m_CanOrder = false;
			printer.anim = printer.GetComponent<Animation>();
			printer.anim.AddClip(new AnimationClip("PrintAnim", 1f), "PrintAnim");
			printer.anim.AddClip(new AnimationClip("PrintAnimOff", 0.5f), "PrintAnimOff");
			papers = Child(printer, "holder");
			printer.napkainObj = Engine.Prefab(Scenes.Prop<MachinePaper>("Paper", null, Vector3.zero, 0.5f, 0.5f).gameObject);
			Scenes.Prop<MachinePaper>("Paper", papers, new Vector3(0f, -0.71f, 0f), 0.5f, 0.5f);
		});
		Napkain first = napkins.GetComponentInChildren<Napkain>();
		Drop(first.transform.position, new Vector3(7f, 0f, 0f));
		Engine.Run(1f);
		Assert.Same(Level, first.transform.parent);
		Napkain second = napkins.GetComponentInChildren<Napkain>();
		// The replacement takes the same local spot the first napkin left.
		Assert.Equal(new Vector3(0f, -0.18f, 0f), second.transform.localPosition);
		// The napkin already taken gives no more; the next one on the wall does.
		Tap(first.transform.position);
		Tap(second.transform.position);
		Engine.Run(1f);
		// Three napkins exist and only one sits in the holder, so the tap on the taken napkin made
		// no copy.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Napkain)).Length);
		Assert.Single(napkins.GetComponentsInChildren<Napkain>());

		MachinePaper paper = papers.GetComponentInChildren<MachinePaper>();
		Drop(paper.transform.position, new Vector3(-1f, 0f, 0f));
		// Taking the paper starts the print animation and plays one Printer sound.
		Assert.True(printer.anim.IsPlaying("PrintAnim"));
		Assert.Equal(1, Played("Printer"));
		// After 5 s a new paper sits at the holder's spot and the off animation is playing.
		Engine.Run(5f);
		MachinePaper printed = papers.GetComponentsInChildren<MachinePaper>().Single(p => p != paper);
		Assert.Equal(new Vector3(0f, -0.71f, 0f), printed.transform.localPosition);
		Assert.True(printer.anim.IsPlaying("PrintAnimOff"));
		Tap(paper.transform.position);
		// Tapping the paper already taken plays no second Printer sound.
		Assert.Equal(1, Played("Printer"));
	}

	[Fact]
	public void TowelAndMopsPlayWhileHeldAndTheMopGetsWetInTheBucket()
	{
		StartGame();
		Towel towel = null;
		SmallMappe broom = null;
		Mappe mop = null;
		Bucket bucket = null;
		Engine.Build(() =>
		{
			towel = Scenes.Prop<Towel>("Towel", Level, new Vector3(-3f, -1.25f, 0f), 0.5f, 0.5f);
			towel.ptc = Child(towel, "Dust", true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			broom = Scenes.Prop<SmallMappe>("SmallMop", Level, new Vector3(-2f, -1f, 0f), 0.3f, 1f);
			broom.gameObject.AddComponent<AudioSource>();
			broom.m_MusicSound = new AudioClip("Sweep", 1f);
			broom.mappeImg = Child(broom, "Image");
			broom.dustPtc = Child(broom, "Dust", true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			mop = Scenes.Prop<Mappe>("Mop", Level, new Vector3(-1f, -0.75f, 0f), 0.3f, 1.5f);
			mop.gameObject.AddComponent<AudioSource>();
			mop.m_MusicSound = new AudioClip("Mopping", 1f);
			mop.headTrs = Child(mop, "Head");
			mop.headTrs.localPosition = new Vector3(0f, -0.6f, 0f);
			mop.headDry = Child(mop.headTrs, "Dry");
			mop.headliquid = Child(mop.headTrs, "Wet", false);
			mop.liquidA = Child(mop, "Drops", true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			bucket = Scenes.Prop<Bucket>("MopBucket", Level, new Vector3(8f, -1.1f, 0f), 1f, 0.8f);
			// A stool beside it is also under the mop's head there.
			Scenes.Prop<JungryuckMulchae>("Stool", Level, new Vector3(8.8f, -1.25f, 0f), 0.5f, 0.5f);
		});
		Press(towel.transform.position);
		// The towel's dust plays only while it is held.
		Assert.True(towel.ptc.isPlaying);
		Release();
		Assert.False(towel.ptc.isPlaying);
		AudioSource broomSound = broom.GetComponent<AudioSource>();
		Press(broom.transform.position);
		Engine.Run(0.5f);
		Assert.True(broom.dustPtc.isPlaying && broomSound.isPlaying && broomSound.loop);
		// While held, the broom image is turned 180 degrees on z, checked to whole degrees.
		Assert.Equal(180f, broom.mappeImg.localEulerAngles.z, 0);
		Release();
		Assert.False(broom.dustPtc.isPlaying || broomSound.isPlaying);

		// Dipped in the bucket, the mop stays there wet; lifted out it drips while held.
		Drop(mop.transform.position, bucket.transform.position + new Vector3(0f, 1f, 0f));
		Engine.Run(1f);
		Assert.Same(bucket.transform, mop.transform.parent);
		Assert.True(mop.headliquid.gameObject.activeSelf);
		Assert.Equal(1, Played("WaterSplash"));
		AudioSource mopSound = mop.GetComponent<AudioSource>();
		for (int i = 0; i < 4; i++)
		{
			// Taken by its handle, above the bucket that stands in front of it.
			Press(mop.transform.position + new Vector3(0f, 0.5f, 0f));
			Assert.True(mop.liquidA.isPlaying && mopSound.isPlaying);
			// Each lift drops the mop at a different spot along x: 0, 0.5, 1 and 1.5.
			DragTo(new Vector3(0.5f * i, 0f, 0f));
			Release();
			Assert.False(mop.liquidA.isPlaying || mopSound.isPlaying);
			Engine.Run(1f);
		}
		Assert.Same(Level, mop.transform.parent);
		Press(mop.transform.position);
		// After four lifts, a press starts neither drips nor the mop sound.
		Assert.False(mop.liquidA.isPlaying || mopSound.isPlaying);
		Release();
	}

	[Fact]
	public void TheAtmGivesMoneyAndTheBillMachineTakesIt()
	{
		StartGame();
		ATM atm = null;
		BillMachineSnapper machine = null;
		Engine.Build(() =>
		{
			atm = Scenes.Button<ATM>("ATM", Level, new Vector3(8f, 1f, 0f));
			atm.holder = Child(atm, "holder");
			// Money is dispensed into this holder, set 0.6 below the ATM and 0.1 in front of it.
			atm.holder.localPosition = new Vector3(0f, -0.6f, -0.1f);
			atm.asteriskTrs = Child(atm, "Asterisks");
			// Four hidden asterisks appear one by one as the ATM works.
			for (int i = 0; i < 4; i++) Child(atm.asteriskTrs, "Asterisk" + i, false);
			atm.lightSpriteTrs = Child(atm, "Light");
			var money = Scenes.Prop<ArmsUpMount>("Money", null, Vector3.zero, 0.6f, 0.3f);
			money.gameObject.AddComponent<Snapper>();
			money.tag = "Money";
			atm.moneyObj = Engine.Prefab(money.gameObject);
			machine = Scenes.Prop<BillMachineSnapper>("BillMachine", Level, new Vector3(-2f, -1f, 0f), 1f, 1f);
			// The bill machine accepts money by the Money tag through a trigger collider.
			machine.GetComponent<BoxCollider2D>().isTrigger = true;
			machine.m_SnapTags.Add("Money");
		});
		Tap(atm.transform.position);
		Engine.Run(1.2f);
		// At 1.2 s the third asterisk is showing, and at 2.4 s no money has been given yet.
		Assert.True(atm.asteriskTrs.GetChild(2).gameObject.activeSelf);
		Engine.Run(1.2f);
		Assert.Equal(0, atm.holder.childCount);
		Engine.Run(0.7f);
		// By 3.1 s the four asterisks have each beeped, the ATM sound has played once, the light
		// is on, and the money sits 0.5 below the holder.
		Assert.Equal(4, Played("AtmBeep"));
		Assert.Equal(1, Played("AtmIng"));
		Assert.True(atm.lightSpriteTrs.gameObject.activeSelf);
		Transform money = atm.holder.GetChild(0);
		Assert.Equal(new Vector3(0f, -0.5f, 0f), money.localPosition);

		Drop(money.position, machine.transform.position);
		Assert.Same(machine.transform, money.parent);
		Engine.Run(1.2f);
		// The Cashier sound plays about 1.2 s after the money is taken in.
		Assert.Equal(1, Played("Cashier"));
		Assert.NotNull(money);
		Engine.Run(0.5f);
		// Half a second later the money is gone, a coin particle has appeared and the machine
		// holds nothing.
		Assert.True(money == null);
		Assert.NotNull(Find("CoinParticle(Clone)"));
		Assert.False(machine.m_HoldingObject);
	}

	[Fact]
	public void FireExtinguisherInAHandSpraysAndOthersFrown()
	{
		StartGame();
		Juingong holder = Find("Robby/Juingong").GetComponent<Juingong>(), other = null, far = null;
		FireExtinguish extinguisher = null;
		Engine.Build(() =>
		{
			other = Scenes.Character("Other", Level, new Vector3(8f, 0f, 0f));
			// Other stands near the extinguisher at x 9.5; Far stands well away at x -3.
			far = Scenes.Character("Far", Level, new Vector3(-3f, 0f, 0f));
			extinguisher = Scenes.Prop<FireExtinguish>("FireExtinguisher", Level, new Vector3(9.5f, -1.2f, 0f), 0.4f, 0.6f);
			extinguisher.gameObject.AddComponent<AudioSource>();
			extinguisher.m_MusicSound = new AudioClip("Spray", 1f);
			Child(extinguisher, "Idle");
			Child(extinguisher, "Spraying", false);
			// Children are Idle, Spraying and Nozzle in that order, so GetChild(1) is the spraying
			// image.
			Child(extinguisher, "Nozzle").localPosition = new Vector3(0.5f, 0f, 0f);
		});
		Vector3 hand = holder.handTrigger.transform.position;
		// Released just below the hand, the extinguisher is taken into the hand trigger.
		Drop(extinguisher.transform.position, hand - new Vector3(0f, 0.2f, 0f));
		AudioSource spray = extinguisher.GetComponent<AudioSource>();
		Assert.Same(holder.handTrigger.transform, extinguisher.transform.parent);
		Assert.True(extinguisher.transform.GetChild(1).gameObject.activeSelf && spray.isPlaying);
		Engine.Step();
		// One frame later only the nearby character frowns; the one holding it and the far one do
		// not.
		Assert.True(State(other, "Frown"));
		Assert.False(State(holder, "Frown") || State(far, "Frown"));
		// A character still in the spray frowns once, not again every frame.
		Engine.Run(1f);
		Assert.True(State(other, "Neutral"));
		// Taken out of the hand it stops.
		Drop(extinguisher.transform.position, new Vector3(9f, 0f, 0f));
		Assert.False(extinguisher.transform.GetChild(1).gameObject.activeSelf || spray.isPlaying);
	}

	/// <summary>
	/// Checks the current state of animator layer 0 by name.
	/// </summary>
	static bool State(Juingong c, string name) => c.m_Animator.GetCurrentAnimatorStateInfo(0).IsName(name);
}
