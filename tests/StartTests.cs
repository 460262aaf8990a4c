using UnityEngine;
using Xunit;

/// <summary>Jobs J01-J04 and J09: start-up, touch input, camera pan, drag and fall, home and back.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void DroppedPropFallsOntoTheGround()
	{
		StartGame();
		GameObject ball = Find("Robby/Ball");
		Transform ground = Find("Robby/Ground").transform;
		Press(ball.transform.position);
		DragTo(new Vector3(3f, 4f, 0f));
		Assert.Equal(-17f, ball.transform.position.z);
		Release();
		Engine.Run(0.25f);
		float midFall = ball.transform.position.y;
		Engine.Run(1f);
		// The ground's top is at y -1.5 and the ball is 0.6 high; it lands on the ground's plane.
		Assert.InRange(midFall, -1.1f, 4f);
		Assert.Equal(-1.2f, ball.transform.position.y, 3);
		Assert.Equal(ground.position.z, ball.transform.position.z, 3);
		Assert.Empty(Jungang.m_Gravity.m_FallingObjects);
	}
}
