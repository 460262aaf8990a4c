using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J44-J53: toys, pool and slide, small house, boards, ladder, easel, drawer, weather, clock.</summary>
public class PlayTests : GameTest
{
	static Transform Level => Find("Robby").transform;

	static string[] Shots => Find("Jungang/Sounds").GetComponent<AudioSource>().playedOneShots.Select(c => c.name).ToArray();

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

	static Animation Clips(GameObject go, params string[] names)
	{
		var anim = go.AddComponent<Animation>();
		foreach (string name in names) anim.AddClip(new AnimationClip(name, 5f), name);
		return anim;
	}

	/// <summary>An object of the level with a trigger area and component T (not ordered by depth).</summary>
	static T Area<T>(string name, Transform parent, Vector3 position, float width, float height) where T : Component
	{
		GameObject go = Scenes.Obj(name, parent, position);
		Scenes.Box(go, width, height, true);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		T t = go.AddComponent<T>();
		if (t is SunserMulchae s) s.m_CanOrder = false;
		return t;
	}

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);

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
		Ball ball = Build(() => Scenes.Prop<Ball>("PlayBall", Level, new Vector3(3f, 0f, 0f), 0.6f, 0.6f));
		ball.m_Type = MountType.Hand;
		Engine.Step();
		Drag(ball.transform.position, kid.handTrigger.transform.position + new Vector3(0.1f, -0.1f, 0f));
		Assert.Same(kid.handTrigger.transform, ball.transform.parent);
		Assert.True(kid.m_Animator.GetBool("PlayBall"));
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
		Assert.True(balloon == null);
		Assert.Contains("PopBalloon", Shots);
		Assert.Equal(4, Shots.Count(s => s == "BalloonTouch"));
	}

	static BlockToy Block(string name, Vector3 position)
	{
		BlockToy block = Scenes.Prop<BlockToy>(name, Level, position);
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
		Drag(b.transform.position, a.transform.position);
		Assert.Same(a.holder, b.transform.parent);
		Near(new Vector2(-1f, 0f), (Vector2)b.transform.position);
		Assert.True(a.anim.IsPlaying("BlockAnim") && b.anim.IsPlaying("BlockAnim"));
		Assert.Contains("BlockSpring", Shots);
		// A block dropped on the bottom one goes to the top of its stack.
		Drag(c.transform.position, a.transform.position);
		Assert.Same(b.holder, c.transform.parent);
		Assert.Equal((b.transform, c.transform), (a.childBlock, b.childBlock));
		Engine.Run(1f);
		// Picking the middle block takes the top one along and leaves the bottom one.
		Press(b.transform.position);
		DragTo(new Vector3(2f, 3f, 0f));
		Assert.Null(a.childBlock);
		Assert.Equal((1, 2), (b.index, c.index));
		Assert.Equal(b.transform.position.x, c.transform.position.x, 3);
		Assert.Equal(b.transform.position.y + 1f, c.transform.position.y, 3);
		Near(new Vector2(-1f, -1f), (Vector2)a.transform.position);
		Release();
	}

	[Fact]
	public void TubeDroppedOnATubeStacksOnIt()
	{
		StartGame();
		TubeToy low = null, high = null;
		Engine.Build(() =>
		{
			low = Scenes.Prop<TubeToy>("TubeLow", Level, new Vector3(2f, -1f, 0f));
			high = Scenes.Prop<TubeToy>("TubeHigh", Level, new Vector3(4f, -1f, 0f));
			low.gameObject.layer = high.gameObject.layer = Scenes.BlockToyLayer;
			// Tubes stay where they are let go: nothing in TubeToy turns a fall off once stacked.
			low.m_UseGravity = high.m_UseGravity = false;
		});
		Engine.Step();
		Drag(high.transform.position, low.transform.position + new Vector3(0f, 0.2f, 0f));
		Engine.Run(1f);
		Assert.Same(low.transform, high.transform.parent);
		Near(new Vector3(0f, 0.5f, -0.05f), high.transform.localPosition);
	}

	[Fact]
	public void TrailToyStaysOnItsLineWithinItsRange()
	{
		StartGame();
		TrailToy toy = Build(() =>
		{
			TrailToy t = Scenes.Prop<TrailToy>("Trail", Level, new Vector3(-6f, 3f, 0f));
			t.minX = -8f;
			t.maxX = -4f;
			t.IsCanSlide = true;
			return t;
		});
		Engine.Step();
		Press(toy.transform.position);
		DragTo(new Vector3(0f, 5f, 0f), 5);
		Near(new Vector3(-4f, 3f, -5.49f), toy.transform.position);
		Release();
		Engine.Run(1f);
		Near(new Vector3(-4f, 3f, -5.49f), toy.transform.position);
		Drag(toy.transform.position, new Vector3(-9.5f, 3f, 0f));
		Engine.Run(1f);
		Near(new Vector3(-8f, 3f, -5.49f), toy.transform.position);
	}

	static Pool BuildPool()
	{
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
		Drag(kid.transform.position, pool.transform.position);
		Assert.True(kid.m_Animator.GetBool("PlayInthePool"));
		Assert.True(pool.animA.IsPlaying("BallA_anim_Loop") && pool.animB.IsPlaying("BallB_anim_Loop"));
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
			Seat(slide.slidingStartHolder);
			slide.SlidingPrefab = Engine.Prefab(Seat(null));
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		Transform first = slide.slidingStartHolder.GetChild(0);
		Drag(kid.transform.position, first.position);
		Assert.Same(first, kid.transform.parent);
		Near(Vector3.zero, kid.transform.localPosition);
		Assert.True(first.GetComponent<Animation>().IsPlaying("SlidingOn"));
		Assert.Contains("SlidingEffect", Shots);
		Engine.Run(2f);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
		Assert.True(kid.m_UseGravity && kid.m_CanOrder);
		Assert.True(first == null);
		Transform next = slide.slidingStartHolder.GetChild(0);
		Assert.Equal("Seat(Clone)", next.name);
		Assert.Same(slide, next.GetComponent<SlidingSnapper>().sliding);
		Assert.True(slide.Pool.animA.IsPlaying("BallA_anim"));
		Assert.Contains("BallShake", Shots);
	}

	static SmallHouse House()
	{
		SmallHouse house = Area<SmallHouse>("SmallHouse", Level, new Vector3(-1f, 1f, 2f), 3f, 3f);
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
			kid.isChild = true;
		});
		Engine.Run(1f);
		Drag(kid.transform.position, house.transform.position);
		Engine.Run(1f);
		Assert.Same(house.holderPos, kid.transform.parent);
		Near(Vector3.zero, kid.transform.localPosition);
		Assert.True(kid.m_Animator.GetBool("SitDownHouse"));
		Assert.Equal(StateTypes.SitDownHouse, kid.curStateTypes);
		Press(kid.transform.position);
		Assert.Same(Level, kid.transform.parent);
		Assert.False(kid.m_Animator.GetBool("SitDownHouse"));
		Assert.Equal(StateTypes.Idle, kid.curStateTypes);
		DragTo(new Vector3(-6f, 3f, 0f));
		Release();
		Engine.Run(1f);
		Assert.Equal(-0.5f, kid.transform.position.y, 3);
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
			balloon.m_UseGravity = false;
			adult = Kid("Adult", new Vector3(2.5f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(toy.transform.position, house.transform.position);
		Assert.Same(house.holderPos, toy.transform.parent);
		Assert.False(toy.m_UseGravity);
		Drag(adult.transform.position, house.transform.position);
		Engine.Run(1f);
		Assert.Same(Level, adult.transform.parent);
		Assert.False(adult.m_Animator.GetBool("SitDownHouse"));
		Drag(balloon.transform.position, house.transform.position + Vector3.up);
		Assert.Same(Level, balloon.transform.parent);
	}

	static SandArmsUpMount Sand(Vector3 position)
	{
		SandArmsUpMount sand = Scenes.Prop<SandArmsUpMount>("Sand", Level, position);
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
		Near(new Vector3(0f, 1f, -0.05f), first.transform.localPosition);
		Near(Vector3.one * 0.8f, first.transform.localScale);
		Drag(second.transform.position, first.transform.position);
		Assert.Same(first.transform, second.transform.parent);
		Near(new Vector3(3.5f, 0.8f, 0f), (Vector2)second.transform.position);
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
			seat = Area<BoardSnapperHolder>("BoardSeat", board.transform, new Vector3(0f, 0.4f, -0.1f), 1f, 0.6f);
			seat.m_SnapName = "Foot";
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(kid.transform.position, seat.transform.position + new Vector3(0f, 0.85f, 0f));
		Engine.Run(0.5f);
		Assert.Same(seat.transform, kid.transform.parent);
		Near(new Vector3(0f, 2.11f, -0.1f), kid.transform.localPosition);
		Assert.True(kid.m_Animator.GetBool("Board2"));
		// A flick of the board: it slides on after the release and takes its rider along.
		Press(board.transform.position + new Vector3(1.3f, 0f, 0f));
		DragTo(board.transform.position + new Vector3(4f, 0f, 0f), 4);
		Release();
		float released = board.transform.position.x;
		Engine.Run(1.5f);
		Assert.True(board.transform.position.x > released + 1f);
		Assert.Equal(board.transform.position.x, kid.transform.position.x, 3);
		Assert.Equal(new[] { "SkateBoardOff", "SkateBoardOn" }, Shots.Where(s => s.StartsWith("SkateBoard")));
		Press(kid.transform.position);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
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
			ladder.slot = Scenes.Obj("Slot", ladder.transform, new Vector3(0f, 0.5f, -0.5f)).transform;
			kid = Kid("Kid", new Vector3(-8f, 1f, 0f));
		});
		Engine.Run(1f);
		Drag(kid.transform.position, ladder.transform.position);
		Assert.Same(ladder.slot, kid.transform.parent);
		Near(Vector3.zero, kid.transform.localPosition);
		Assert.True(ladder.GetComponent<Animation>().IsPlaying("LadderOn"));
		Assert.True(kid.m_Animator.GetBool("Climbing"));
		Engine.Run(1f);
		Press(kid.transform.position);
		Assert.Same(Jungang.CharInitHolder, kid.transform.parent);
		Assert.False(kid.m_Animator.GetBool("Climbing"));
		Release();
		Engine.Run(1f);
		Assert.Equal(-0.5f, kid.transform.position.y, 3);
	}
}
