using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J37-J43: food counters, burgers and dishes, toppings, napkins, cleaning, ATM, fire extinguisher.</summary>
public class ShopTests : GameTest
{
	static Transform Level => Find("Robby").transform;

	[Fact]
	public void CounterFoodIsTakenOneCopyAtATimeUntilNoneAreLeft()
	{
		StartGame();
		Transform display = null, spawners = null;
		Engine.Build(() =>
		{
			GameObject counter = Scenes.Obj("FoodCounter", Level, new Vector3(8f, 0f, 0f), typeof(RestaurantFoodLimiter));
			display = Scenes.Obj("Display", counter.transform, Vector3.zero).transform;
			for (int i = 0; i < 2; i++)
				Scenes.Obj("Donut" + i, display, new Vector3(i * 0.5f, 0f, 0f), typeof(SpriteRenderer));
			spawners = Scenes.Obj("Spawners", counter.transform, Vector3.zero).transform;
			var donut = Scenes.Prop<JungryuckMulchae>("Donut", spawners, new Vector3(0f, 0.5f, 0f), 0.6f, 0.4f);
			donut.GetComponent<SpriteRenderer>().enabled = false;
			donut.gameObject.AddComponent<RestaurantFoodGenerator>();
		});
		Vector3 spot = spawners.GetChild(0).position;
		Press(spot);
		DragTo(new Vector3(4f, 2f, 0f));
		Release();
		Engine.Run(1f);
		GameObject first = Level.Cast<Transform>().Single(t => t.name == "Donut").gameObject;
		Assert.True(first.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-1.3f, first.transform.position.y, 3);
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
		Assert.Equal((Vector2)spot, (Vector2)spawner.position);
	}
}
