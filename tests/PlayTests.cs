/*
 * Drives a live game scene through xUnit: each test calls StartGame, assembles play objects under
 * the "Robby" level inside Engine.Build, lets frames pass with Engine.Step or Engine.Run, then
 * feeds pointer input with Press, DragTo, Release and Tap. The static helpers share how objects
 * are built, so every test creates its props the same way and only sets the fields its case needs.
 * Results are read from the scene itself: transform parents and positions, animator bools, playing
 * animation clips, and the names of one-shot sounds recorded on the Jungang/Sounds source. Tests
 * only check something after at least one Step or Run has followed Build.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Toys, pool and slide, small house, boards, ladder, easel, drawer, weather, clock.</summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Every prop and character is parented here, so the assertions about a parent going back to
	/// Level mean the object was released back into the level.
	/// </summary>
	static Transform Level => Find("Robby").transform;

	/// <summary>
	/// Re-queried on every read, so it returns the one-shot clip names played so far and an
	/// assertion sees sounds up to that moment.
	/// </summary>
	static string[] Shots => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots.Select(c => c.name).ToArray();

	/// <summary>
	/// Hands the object made inside Engine.Build back to the test through a captured local; if the
	/// lambda is never run, the caller gets default(T).
	/// </summary>
	static T Build<T>(Func<T> build)
	{
		T made = default(T);
		Engine.Build(() => made = build());
		return made;
	}

	/// <summary>A level character with the Snapper the slide, ladder and board look for.</summary>
	static Juingong Kid(string name, Vector3 position)
	{
		Juingong kid = Scenes.Character(name, Level, position);
		kid.gameObject.AddComponent<Snapper>();
		return kid;
	}

	/// <summary>
	/// Adds one empty clip of each given name to a new Animation, so tests can assert which clip
	/// IsPlaying without any real keyframes.
	/// </summary>
	static Animation Clips(GameObject go, params string[] names)
	{
		var anim = go.AddComponent<Animation>();
		foreach (string name in names) anim.AddClip(new AnimationClip(name, 5f), name);
		return anim;
	}

	/// <summary>A trigger area with component T (not depth-ordered).</summary>
	static T Area<T>(string name, Transform parent, Vector3 position, float width, float height) where T : Component
	{
		GameObject go = Scenes.Obj(name, parent, position);
		// Builds a trigger box of the given size, and a kinematic Rigidbody2D so the area can
		// report overlaps without being moved by physics.
		Scenes.Box(go, width, height, true);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		T t = go.AddComponent<T>();
		// Only components that derive from SunserMulchae have this flag, so it is switched off
		// here and not for other types.
		if (t is SunserMulchae s) s.m_CanOrder = false;
		return t;
	}

	/// <summary>
	/// Compares with a tolerance of 0.001 in vector length, since positions come out of physics and
	/// interpolation; Vector2 arguments convert to Vector3 with z 0.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);

	/// <summary>
	/// A complete gesture: the pointer is held down at from, moved to to, then let go, so any drop
	/// logic runs on the release.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		Press(from);
		DragTo(to);
		Release();
	}

	[Fact]
	public void BallInAHandPlaysBallUntilPickedAgain()
	{
		StartGame();
		Juingong kid = Find("Robby/Juingong").GetComponent<Juingong>();
		// A hand-mountable ball placed at (3, 0), away from the character, so it must be carried
		// to the hand.
		Ball ball = Build(() => Scenes.Prop<Ball>("PlayBall", Level, new Vector3(3f, 0f, 0f), 0.6f, 0.6f));
		ball.m_Type = MountType.Hand;
		Engine.Step();
		// Aims slightly off the hand trigger's centre, so the ball snaps to the hand because the
		// trigger overlaps it, not because it was dropped on the exact point.
		Drag(ball.transform.position, kid.handTrigger.transform.position + new Vector3(0.1f, -0.1f, 0f));
		Assert.Same(kid.handTrigger.transform, ball.transform.parent);
		Assert.True(kid.m_Animator.GetBool("PlayBall"));
		// Pressing the mounted ball alone, before any release, is enough to stop the PlayBall
		// animation and clear the hand's mounted object.
		Press(ball.transform.position);
		Assert.False(kid.m_Animator.GetBool("PlayBall"));
		Assert.Null(kid.handTrigger.m_MountedObject);
		Release();
	}

	[Fact]
	public void ReleasedBalloonFloatsUpAndPopsAfterItsFourthPress()
	{
		StartGame();
		Balloon balloon = Build(() => Scenes.Prop<Balloon>("Balloon", Level, new Vector3(0f, 1f, 0f), 0.8f, 1f));
		Engine.Step();
		// Each of the first three taps must raise the balloon within half a second; the loop index
		// is in the message so a failure shows which press did not.
		for (int i = 1; i <= 3; i++)
		{
			float y = balloon.transform.position.y;
			Tap(balloon.transform.position);
			Engine.Run(0.5f);
			Assert.True(balloon.transform.position.y > y, "press " + i);
		}
		Assert.DoesNotContain("PopBalloon", Shots);
		Tap(balloon.transform.position);
		Engine.Step();
		// Unity's overloaded == reports a destroyed object as null, so this checks that the fourth
		// tap destroyed the balloon and played the pop sound.
		Assert.True(balloon == null && Shots.Contains("PopBalloon"));
	}

	static BlockToy Block(string name, Vector3 position)
	{
		BlockToy block = Scenes.Prop<BlockToy>(name, Level, position);
		// Blocks need the block-toy layer and a holder child, because a block dropped on another
		// is parented to that block's holder.
		block.gameObject.layer = Scenes.BlockToyLayer;
		block.holder = Scenes.Obj("Holder", block.transform, Vector3.zero).transform;
		block.anim = Clips(block.gameObject, "BlockAnim", "BlockAnimIdle", "BlockAnimFall");
		return block;
	}

	[Fact]
	public void BlockDroppedOnABlockStacksAndCarriesTheOnesAbove()
	{
		StartGame();
		BlockToy a = null, b = null, c = null;
		Engine.Build(() =>
		{
			a = Block("BlockA", new Vector3(-1f, -1f, 0f));
			b = Block("BlockB", new Vector3(1f, -1f, 0f));
			c = Block("BlockC", new Vector3(3.5f, -1f, 0f));
		});
		Engine.Step();
		// B starts at (1, -1) and is dropped on A at (-1, -1); it should end one unit above A at
		// (-1, 0), with both blocks bouncing and BlockSpring played.
		Drag(b.transform.position, a.transform.position);
		Assert.Same(a.holder, b.transform.parent);
		Near(new Vector2(-1f, 0f), (Vector2)b.transform.position);
		Assert.True(a.anim.IsPlaying("BlockAnim") && b.anim.IsPlaying("BlockAnim") && Shots.Contains("BlockSpring"));
		// A block dropped on the bottom one goes to the top of its stack.
		Drag(c.transform.position, a.transform.position);
		// C was dropped on A, but A already carries B, so C goes under B's holder and the chain
		// reads A then B then C.
		Assert.Equal((b.holder, b.transform, c.transform), (c.transform.parent, a.childBlock, b.childBlock));
		Engine.Run(1f);
		// Picking the middle block takes the top one along and leaves the bottom one.
		Press(b.transform.position);
		DragTo(new Vector3(2f, 3f, 0f));
		Assert.Null(a.childBlock);
		// After lifting B away from A, B and C are renumbered 1 and 2, C stays one unit above B,
		// and A remains at (-1, -1).
		Assert.Equal((1, 2), (b.index, c.index));
		Near((Vector2)b.transform.position + Vector2.up, (Vector2)c.transform.position);
		Near(new Vector2(-1f, -1f), (Vector2)a.transform.position);
		Release();
	}

	[Fact]
	public void TubeDroppedOnATubeStacksOnIt()
	{
		StartGame();
		TubeToy low = null, high = null, top = null;
		Engine.Build(() =>
		{
			low = Scenes.Prop<TubeToy>("TubeLow", Level, new Vector3(2f, -1f, 0f));
			high = Scenes.Prop<TubeToy>("TubeHigh", Level, new Vector3(4f, -1f, 0f));
			top = Scenes.Prop<TubeToy>("TubeTop", Level, new Vector3(6f, -1f, 0f));
			low.gameObject.layer = high.gameObject.layer = top.gameObject.layer = Scenes.BlockToyLayer;
			// Tubes stay where they are let go: nothing in TubeToy turns a fall off once stacked.
			low.m_UseGravity = high.m_UseGravity = top.m_UseGravity = false;
		});
		Engine.Step();
		// Dropped 0.2 above the lower tube's centre, the higher tube becomes its child at local
		// (0, 0.5, -0.05).
		Drag(high.transform.position, low.transform.position + new Vector3(0f, 0.2f, 0f));
		Engine.Run(1f);
		Assert.Same(low.transform, high.transform.parent);
		Near(new Vector3(0f, 0.5f, -0.05f), high.transform.localPosition);
		// Let go where the two stacked tubes overlap, a tube stands on the stack.
		Drag(top.transform.position, low.transform.position + new Vector3(0f, 0.05f, 0f));
		Engine.Run(1f);
		Assert.Same(high.transform, top.transform.parent);
	}

	[Fact]
	public void TrailToyStaysOnItsLineWithinItsRange()
	{
		StartGame();
		TrailToy toy = Build(() =>
		{
			// The toy may only move along x between -8 and -4; y stays at 3 however it is dragged.
			TrailToy t = Scenes.Prop<TrailToy>("Trail", Level, new Vector3(-6f, 3f, 0f));
			t.minX = -8f;
			t.maxX = -4f;
			t.IsCanSlide = true;
			return t;
		});
		Engine.Step();
		// Dragging to x 0 is past maxX, so the toy settles at -4; the next drag to -9.5 is past
		// minX, so it settles at -8.
		Drag(toy.transform.position, new Vector3(0f, 5f, 0f));
		Engine.Run(1f);
		Near(new Vector3(-4f, 3f, -5.49f), toy.transform.position);
		Drag(toy.transform.position, new Vector3(-9.5f, 3f, 0f));
		Engine.Run(1f);
		Near(new Vector3(-8f, 3f, -5.49f), toy.transform.position);
	}

	static Pool BuildPool()
	{
		// The pool sits at z 2, behind the characters at z 0, and its two ball animations are
		// checked by clip name.
		Pool pool = Area<Pool>("Pool", Level, new Vector3(-1f, -1f, 2f), 3f, 1.5f);
		pool.animA = Clips(Scenes.Obj("BallA", pool.transform, Vector3.zero), "BallA_anim", "BallA_anim_Loop");
		pool.animB = Clips(Scenes.Obj("BallB", pool.transform, Vector3.zero), "BallB_anim", "BallB_anim_Loop");
		return pool;
	}

	[Fact]
	public void CharacterInThePoolPlaysUntilTakenOut()
	{
		StartGame();
		Juingong kid = null;
		Pool pool = null;
		Engine.Build(() =>
		{
			pool = BuildPool();
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		// Dropping the character into the pool turns on PlayInthePool and starts both looping ball
		// clips; carrying it out turns all three off.
		Drag(kid.transform.position, pool.transform.position);
		Assert.True(kid.m_Animator.GetBool("PlayInthePool") && pool.animA.IsPlaying("BallA_anim_Loop") && pool.animB.IsPlaying("BallB_anim_Loop"));
		Engine.Run(1f);
		Press(kid.transform.position);
		DragTo(new Vector3(2f, 3f, 0f));
		Assert.False(kid.m_Animator.GetBool("PlayInthePool"));
		Assert.False(pool.animA.isPlaying || pool.animB.isPlaying);
		Release();
	}

	[Fact]
	public void CharacterOnTheSlideSeatRidesItAndANewSeatComes()
	{
		StartGame();
		Juingong kid = null;
		Sliding slide = null;
		Engine.Build(() =>
		{
			slide = Area<Sliding>("Slide", Level, new Vector3(4f, 1f, 1f), 1f, 1f);
			slide.Pool = BuildPool();
			// The ride clip lasts 2 seconds and fires FinishAnim at its very end, so Run(2f) lets
			// the seat finish the ride.
			slide.slidingStartHolder = Scenes.Obj("Start", slide.transform, new Vector3(0f, 1f, -0.5f)).transform;
			var ride = new AnimationClip("SlidingOn", 2f);
			ride.AddEvent(new AnimationEvent { time = 2f, functionName = "FinishAnim" });
			GameObject Seat(Transform parent)
			{
				SlidingSnapper seat = Area<SlidingSnapper>("Seat", parent, Vector3.zero, 1.5f, 1.5f);
				seat.gameObject.AddComponent<Animation>().AddClip(ride, "SlidingOn");
				seat.sliding = slide;
				return seat.gameObject;
			}
			// One seat is placed under the start holder now; a second, built with no parent,
			// becomes the prefab for the seats that replace it.
			Seat(slide.slidingStartHolder);
			slide.SlidingPrefab = Engine.Prefab(Seat(null));
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		Transform first = slide.slidingStartHolder.GetChild(0);
		Drag(kid.transform.position, first.position);
		Assert.Same(first, kid.transform.parent);
		Assert.True(first.GetComponent<Animation>().IsPlaying("SlidingOn") && Shots.Contains("SlidingEffect"));
		// When the ride ends the character goes back to CharInitHolder with gravity on, the used
		// seat is destroyed, and a clone from the prefab waits in its place.
		Engine.Run(2f);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
		Assert.True(first == null && kid.m_UseGravity);
		Transform next = slide.slidingStartHolder.GetChild(0);
		Assert.Equal(("Seat(Clone)", slide), (next.name, next.GetComponent<SlidingSnapper>().sliding));
		// The ride ending also shakes the slide's pool: the BallA_anim clip plays with the
		// BallShake sound.
		Assert.True(slide.Pool.animA.IsPlaying("BallA_anim") && Shots.Contains("BallShake"));
	}

	static SmallHouse House()
	{
		SmallHouse house = Area<SmallHouse>("SmallHouse", Level, new Vector3(-1f, 1f, 2f), 3f, 3f);
		// The holder spot sits one unit below the house centre; a seated character takes zero
		// local position under it.
		house.holderPos = Scenes.Obj("HolderPos", house.transform, new Vector3(0f, -1f, -1f)).transform;
		house.m_StateName = "SitDownHouse";
		return house;
	}

	[Fact]
	public void ChildInTheSmallHouseSitsAtItsSpotUntilPicked()
	{
		StartGame();
		SmallHouse house = null;
		Juingong kid = null;
		Engine.Build(() =>
		{
			house = House();
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
			// Only a child is seated; the later test leaves isChild unset to show a grown-up is
			// turned away.
			kid.isChild = true;
		});
		Engine.Run(1f);
		Drag(kid.transform.position, house.transform.position);
		Engine.Run(1f);
		Assert.Same(house.holderPos, kid.transform.parent);
		Near(Vector3.zero, kid.transform.localPosition);
		Assert.Equal((true, StateTypes.SitDownHouse), (kid.m_Animator.GetBool("SitDownHouse"), kid.curStateTypes));
		Press(kid.transform.position);
		// Pressing the seated child alone, before any release, returns it to the level, clears
		// SitDownHouse and sets its state back to Idle.
		Assert.Equal((Level, false, StateTypes.Idle), (kid.transform.parent, kid.m_Animator.GetBool("SitDownHouse"), kid.curStateTypes));
		Release();
	}

	[Fact]
	public void SmallHouseTakesItemsButNotBalloonsOrGrownUps()
	{
		StartGame();
		SmallHouse house = null;
		ArmsUpMount toy = null;
		Balloon balloon = null;
		Juingong adult = null;
		Engine.Build(() =>
		{
			house = House();
			toy = Scenes.Prop<ArmsUpMount>("Toy", Level, new Vector3(-8f, 2f, 0f));
			balloon = Scenes.Prop<Balloon>("Balloon", Level, new Vector3(-6.5f, 2f, 0f));
			adult = Kid("Adult", new Vector3(2.5f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(toy.transform.position, house.transform.position);
		// An ordinary ArmsUpMount item is parented to the house's holder spot at once on release.
		Assert.Same(house.holderPos, toy.transform.parent);
		Drag(adult.transform.position, house.transform.position);
		Engine.Run(1f);
		// The grown-up must keep SitDownHouse off and stay parented to Level.
		Assert.False(adult.m_Animator.GetBool("SitDownHouse") || adult.transform.parent != Level);
		// The balloon is dropped one unit above the house centre, still inside its 3 by 3 box, yet
		// it stays under Level.
		Drag(balloon.transform.position, house.transform.position + Vector3.up);
		Assert.Same(Level, balloon.transform.parent);
	}

	static SandArmsUpMount Sand(Vector3 position)
	{
		SandArmsUpMount sand = Scenes.Prop<SandArmsUpMount>("Sand", Level, position);
		// A sand piece is a trigger that can both snap onto a castle and act as a castle holder,
		// so a later piece can stack on it.
		sand.GetComponent<BoxCollider2D>().isTrigger = true;
		sand.gameObject.AddComponent<Snapper>();
		sand.gameObject.AddComponent<SandCastleHolder>().m_SnapName = "Sand";
		return sand;
	}

	[Fact]
	public void SandPiecesStackOnTheCastle()
	{
		StartGame();
		SandCastleHolder castle = null;
		SandArmsUpMount first = null, second = null;
		Engine.Build(() =>
		{
			castle = Area<SandCastleHolder>("Castle", Level, new Vector3(3.5f, -1f, 0f), 1f, 1f);
			castle.m_SnapName = "Sand";
			first = Sand(new Vector3(-7f, 1f, 0f));
			second = Sand(new Vector3(-8.5f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(first.transform.position, castle.transform.position);
		Assert.Same(castle.transform, first.transform.parent);
		// The first piece sits one unit above the castle's centre with a world scale of 0.8, and
		// the second becomes its child at world x 3.5, y 0.8.
		Near(new Vector3(0f, 1f, -0.05f), first.transform.localPosition);
		Near(Vector3.one * 0.8f, first.transform.lossyScale);
		Drag(second.transform.position, first.transform.position);
		Assert.Same(first.transform, second.transform.parent);
		Near(new Vector3(3.5f, 0.8f, 0f), (Vector2)second.transform.position);
		// One Bang per snapped piece gives two, and the stacking also leaves a ClothesWear clone
		// in the scene.
		Assert.Equal(2, Shots.Count(s => s == "Bang"));
		Assert.NotNull(Find("ClothesWear(Clone)"));
	}

	[Fact]
	public void CharacterOnTheBoardRidesItAsTheBoardSlides()
	{
		StartGame();
		RollerBoard board = null;
		BoardSnapperHolder seat = null;
		Juingong kid = null;
		Engine.Build(() =>
		{
			board = Scenes.Prop<RollerBoard>("Board", Level, new Vector3(2.5f, -1.25f, 0f), 3f, 0.5f);
			board.IsCanSlide = true;
			// The seat is a child of the board, so anything snapped to it moves with the board.
			seat = Area<BoardSnapperHolder>("BoardSeat", board.transform, new Vector3(0f, 0.4f, -0.1f), 1f, 0.6f);
			seat.m_SnapName = "RightShoes";
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		// Dropped 0.85 above the seat, the character ends up at local (0, 2.11, -0.1) under it
		// with Board2 on.
		Drag(kid.transform.position, seat.transform.position + new Vector3(0f, 0.85f, 0f));
		Engine.Run(0.5f);
		Assert.True(kid.transform.parent == seat.transform && kid.m_Animator.GetBool("Board2"));
		Near(new Vector3(0f, 2.11f, -0.1f), kid.transform.localPosition);
		// A flick of the board: it slides on after the release and takes its rider along.
		Press(board.transform.position + new Vector3(1.3f, 0f, 0f));
		DragTo(board.transform.position + new Vector3(4f, 0f, 0f), 4);
		Release();
		// The board's x at release is the baseline: after 1.5 seconds it must have slid more than
		// one unit further right.
		float released = board.transform.position.x;
		Engine.Run(1.5f);
		Assert.True(board.transform.position.x > released + 1f);
		// The rider's world x matches the board's to three decimal places, because it is parented
		// to the seat on the board.
		Assert.Equal(board.transform.position.x, kid.transform.position.x, 3);
		// Only sounds starting with SkateBoard are kept, and they must be exactly SkateBoardOff
		// followed by SkateBoardOn.
		Assert.Equal(new[] { "SkateBoardOff", "SkateBoardOn" }, Shots.Where(s => s.StartsWith("SkateBoard")));
		Press(kid.transform.position);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
		// Picking the rider clears Board2 and the seat's held object.
		Assert.False(kid.m_Animator.GetBool("Board2") || seat.m_HoldingObject);
		Release();
	}

	[Fact]
	public void CharacterOnTheLadderClimbsAndComesDownWhenPicked()
	{
		StartGame();
		LadderSnapper ladder = null;
		Juingong kid = null;
		Engine.Build(() =>
		{
			ladder = Area<LadderSnapper>("Ladder", Level, new Vector3(2.5f, 1f, 2f), 1f, 3f);
			Clips(ladder.gameObject, "LadderOn");
			// The character is parented to this slot while climbing, and LadderOn plays on the
			// ladder itself.
			ladder.slot = Scenes.Obj("Slot", ladder.transform, new Vector3(0f, 0.5f, -0.5f)).transform;
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(kid.transform.position, ladder.transform.position);
		Assert.Same(ladder.slot, kid.transform.parent);
		Assert.True(ladder.GetComponent<Animation>().IsPlaying("LadderOn") && kid.m_Animator.GetBool("Climbing"));
		Engine.Run(1f);
		Press(kid.transform.position);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
		Assert.False(kid.m_Animator.GetBool("Climbing"));
		Release();
		Engine.Run(1f);
		// After release the character falls freely and settles at world y -0.5.
		Assert.Equal(-0.5f, kid.transform.position.y, 3);
	}

	static readonly Color Blue = new Color(0f, 0f, 1f, 1f), Red = new Color(1f, 0f, 0f, 1f), Green = new Color(0f, 1f, 0f, 1f);

	/// <summary>An easel of 3 by 2 centred at (-1, 4) with its paper and the dot it paints.</summary>
	static T Easel<T>() where T : BaneungMulchae
	{
		// The box is 3 by 2 around (-1, 4), so the paper spans x -2.5 to 0.5 and y 3 to 5.
		GameObject go = Scenes.Obj("Easel", Level, new Vector3(-1f, 4f, 2f));
		Scenes.Box(go, 3f, 2f);
		T easel = go.AddComponent<T>();
		easel.m_CanOrder = false;
		Scenes.Obj("paper", go.transform, new Vector3(0f, 0f, -0.1f));
		GameObject dot = Engine.Prefab(new GameObject("Dot", typeof(SpriteRenderer)));
		// Both easel types are given the dot prefab through a public field named linePoint; if T
		// had no such public field, GetField would return null and this line would throw.
		typeof(T).GetField("linePoint").SetValue(easel, dot);
		return easel;
	}

	/// <summary>
	/// Painted dots are looked up under the paper child, which has no renderer of its own, so an
	/// untouched easel returns an empty array.
	/// </summary>
	static SpriteRenderer[] Dots(Component easel) => easel.transform.Find("paper").GetComponentsInChildren<SpriteRenderer>();

	[Fact]
	public void HoldingThePointerOnTheEaselPaintsInTheSwatchColour()
	{
		StartGame();
		DrawEasel easel = null;
		EaselSelectColor swatch = null;
		Engine.Build(() =>
		{
			easel = Easel<DrawEasel>();
			easel.colorList = new System.Collections.Generic.List<Color> { Red, Green };
			Transform palette = Scenes.Obj("Palette", easel.transform, Vector3.zero).transform;
			swatch = Scenes.Button<EaselSelectColor>("Swatch", palette, new Vector3(2.5f, 0f, -0.2f));
			swatch.curColor = Blue;
		});
		Engine.Step();
		// Tapping the swatch copies its blue into the easel before anything is painted.
		Tap(swatch.transform.position);
		Assert.Equal(Blue, easel.curColor);
		Assert.Empty(Dots(easel));
		// The press alone paints one dot; dragging to (0, 4.5) adds more than ten, all blue and
		// all between x -2 and 0.
		Press(new Vector3(-2f, 4f, 0f));
		Assert.Single(Dots(easel));
		DragTo(new Vector3(0f, 4.5f, 0f));
		SpriteRenderer[] dots = Dots(easel);
		Assert.True(dots.Length > 10 && dots.All(d => d.color == Blue && d.transform.position.x >= -2f && d.transform.position.x <= 0f));
		Release();
		// Each stroke on the easel ends with a colour of its list.
		Assert.Contains(easel.curColor, easel.colorList);
	}

	[Fact]
	public void ReservationEaselKeepsItsColourAndAStrokeOffThePaperBreaks()
	{
		StartGame();
		DrawEaselReservation easel = Build(() => Easel<DrawEaselReservation>());
		Engine.Step();
		// The stroke starts on the paper at y 4.8, climbs to y 6 above the paper's top edge at 5,
		// crosses to x 0 there, and comes back down to 4.8.
		Press(new Vector3(-2f, 4.8f, 0f));
		DragTo(new Vector3(-2f, 6f, 0f), 4);
		DragTo(new Vector3(0f, 6f, 0f), 4);
		DragTo(new Vector3(0f, 4.8f, 0f), 4);
		Release();
		SpriteRenderer[] dots = Dots(easel);
		// This easel type paints in white, and a stroke leaves its colour white.
		Assert.True(dots.Length > 0 && dots.All(d => d.color == Color.white) && easel.curColor == Color.white);
		// Nothing is painted between where the stroke left the paper and where it came back.
		Assert.DoesNotContain(dots, d => d.transform.position.x > -1.5f && d.transform.position.x < -0.5f);
	}

	[Fact]
	public void ItemInTheDrawerTakesItsSnappedScaleAndGetsItsOwnBack()
	{
		StartGame();
		DrawerSnapperHolder drawer = null;
		DrawerSnapper toy = null;
		Engine.Build(() =>
		{
			drawer = Area<DrawerSnapperHolder>("DrawerSlot", Level, new Vector3(2.5f, 1f, 1f), 1.5f, 1f);
			drawer.m_SnapName = "Toy";
			toy = Scenes.Prop<ArmsUpMount>("Toy", Level, new Vector3(-7f, 1f, 0f)).gameObject.AddComponent<DrawerSnapper>();
			// The toy is shrunk to half size in the drawer and gets its origin scale of 1 back
			// when taken out.
			toy.originScale = Vector3.one;
			toy.snappedScale = new Vector3(0.5f, 0.5f, 1f);
		});
		Engine.Run(1f);
		Drag(toy.transform.position, drawer.transform.position);
		Engine.Run(0.5f);
		Assert.Same(drawer.transform, toy.transform.parent);
		Near(toy.snappedScale, toy.transform.localScale);
		// Pressing alone already takes the toy out of the drawer, restoring its parent and scale
		// before it is moved.
		Press(toy.transform.position);
		Assert.Same(Level, toy.transform.parent);
		Near(Vector3.one, toy.transform.localScale);
		DragTo(new Vector3(-3f, 2f, 0f));
		Release();
		Engine.Run(1f);
		// The scale must still be 1 a second after the drop away from the drawer.
		Near(Vector3.one, toy.transform.localScale);
	}

	static WeatherController Weather()
	{
		// Four button children start at local x 0 with their colliders off; the panel opening
		// spreads them out and turns them on.
		Transform panel = Scenes.Obj("WeatherButton", Find("Jungang/GUI/Button").transform, new Vector3(880f, 300f, 0f)).transform;
		foreach (string name in new[] { "Night", "Sunset", "Day", "Rain" })
			Scenes.Obj(name, panel, Vector3.zero).AddComponent<BoxCollider>().enabled = false;
		var weather = Scenes.Obj("Weather", Find("Jungang").transform, Vector3.zero).AddComponent<WeatherController>();
		weather.buttonSpace = 100f;
		// A looping rain sound is found by name under the controller and checked in the sky test.
		Scenes.Obj("RainSound", weather.transform, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>().loop = true;
		return weather;
	}

	[Fact]
	public void WeatherButtonOpensAndClosesItsPanelButNotWhileLocked()
	{
		StartGame();
		WeatherController weather = Build(Weather);
		Transform[] buttons = Find("Jungang/GUI/Button/WeatherButton").transform.Cast<Transform>().ToArray();
		Engine.Step();
		// The ad request count is read before the first press, so the checks below count only
		// requests made by these presses.
		int requests = InterstitialAd.Requests;
		string Panel()
		{
			weather.PushButton();
			Engine.Run(1.5f);
			// Each call presses the weather button, waits 1.5 seconds for the panel to move, and
			// reports each button's rounded x plus "on" when its collider is enabled.
			return string.Join(" ", buttons.Select(b => Math.Round(b.localPosition.x) + (b.GetComponent<BoxCollider>().enabled ? "on" : "")));
		}
		// With buttonSpace 100 the four buttons open at -100, -200, -300 and -400, all clickable,
		// and exactly one ad request is made.
		Assert.Equal("-100on -200on -300on -400on", Panel());
		Assert.Equal(requests + 1, InterstitialAd.Requests);
		// A second press closes the panel; after a lock, a further press leaves it closed and
		// makes no new ad request.
		Assert.Equal("0 0 0 0", Panel());
		Jungang.guiHelper.LockOpen();
		Assert.Equal("0 0 0 0", Panel());
		Assert.Equal(requests + 1, InterstitialAd.Requests);
	}

	[Fact]
	public void SkyBlendsToNightSunsetAndDayAndRainToggles()
	{
		StartGame();
		WeatherController weather = null;
		SpriteRenderer bg = null, front = null;
		ParticleSystem rain = null;
		Engine.Build(() =>
		{
			weather = Weather();
			var sky = Scenes.Obj("Sky", Scenes.Obj("BGSkyGroup", Level, Vector3.zero).transform, Vector3.zero).AddComponent<BackgroundBlending>();
			bg = Scenes.Obj("bg", sky.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			front = Scenes.Obj("CamFront", Level, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			sky.camfrontSprite = front.transform;
			(sky.DayTimeColor, sky.SunsetColor, sky.NightColor) = (Color.white, Red, Blue);
			(sky.DayTimeFrontColor, sky.SunsetFrontColor, sky.NightFrontColor) = (Color.clear, Red, Green);
			rain = Scenes.Obj("RainParticle", Level, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		});
		weather.ToNight();
		Engine.Run(0.5f);
		// A change asked during a blend is ignored.
		weather.ToDayTime();
		Engine.Run(1f);
		Assert.Equal((Blue, Green), (bg.color, front.color));
		// Blends finish within 1.1 seconds, so each of these checks sees the final colours of the
		// sky and the front sprite.
		weather.ToSunSet();
		Engine.Run(1.1f);
		Assert.Equal((Red, Red), (bg.color, front.color));
		weather.ToDayTime();
		Engine.Run(1.1f);
		Assert.Equal((Color.white, Color.clear), (bg.color, front.color));
		AudioSource sound = weather.transform.Find("RainSound").GetComponent<AudioSource>();
		// ToRainyDay toggles: the first call starts both the particles and the looping sound, and
		// the second call stops both.
		weather.ToRainyDay();
		Assert.True(rain.isPlaying && sound.isPlaying);
		weather.ToRainyDay();
		Assert.False(rain.isPlaying || sound.isPlaying);
	}

	[Fact]
	public void ClockHandsShowTheSystemTime()
	{
		StartGame();
		Clock clock = Build(() =>
		{
			var c = Scenes.Obj("Clock", Level, new Vector3(0f, 6f, 3f)).AddComponent<Clock>();
			c.hoursArm = Scenes.Obj("Hours", c.transform, Vector3.zero).transform;
			c.minutesArm = Scenes.Obj("Minutes", c.transform, Vector3.zero).transform;
			return c;
		});
		// Smallest angle between two readings, whatever the wrap; for a 350 and b 10, 340 gives
		// (340 + 540) % 360 = 160, minus 180 is -20, so 20 degrees.
		float Turn(float a, float b) => Math.Abs(((a - b) % 360f + 540f) % 360f - 180f);
		void ShowsNow()
		{
			DateTime now = DateTime.Now;
			// The hour hand turns 30 degrees per hour including minutes and seconds, so 3:30:00
			// gives (3 + 0.5) * 30 = 105; the minute hand is checked to within 6 degrees, one
			// minute's turn.
			float hours = (now.Hour % 12 + now.Minute / 60f + now.Second / 3600f) * 30f, minutes = now.Minute * 6f;
			Assert.InRange(Turn(hours, clock.hoursArm.localEulerAngles.z), 0f, 0.1f);
			Assert.InRange(Turn(minutes, clock.minutesArm.localEulerAngles.z), 0f, 6f);
		}
		Engine.Step();
		ShowsNow();
		// The hands are set again every second.
		clock.hoursArm.localEulerAngles = clock.minutesArm.localEulerAngles = new Vector3(0f, 0f, 180f);
		// 1.1 seconds is more than one second, so the hands must be back on the system time after
		// being turned to 180 degrees.
		Engine.Run(1.1f);
		ShowsNow();
	}
}
