using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void WalkAndRun()
	{
		EnterLevel();
		Do("down RightArrow", "wait 1", "up RightArrow");
		Assert.InRange(Position("Player").x, 11.5f, 12.5f);
		Assert.Equal(90, Find("Player").transform.eulerAngles.y);
		Do("down LeftArrow", "down LeftShift", "wait 0.5", "up LeftShift", "up LeftArrow", "wait 1");
		Assert.InRange(Position("Player").x, 1, 2);
		Assert.Equal(270, Find("Player").transform.eulerAngles.y);
		Assert.InRange(Position("MainCamera").x, 1, 2);
	}

	[Fact]
	public void TouchStickPushedHalfWayWalksBothWays()
	{
		EnterLevel();
		Do("touch 0 99 89", "wait 1", "lift 0", "wait 0.5");
		var right = Position("Player").x;
		Do("touch 0 59 89", "wait 1", "lift 0", "wait 0.5");
		var left = right - Position("Player").x;
		Assert.InRange(right, 11.5f, 12.5f);
		Assert.Equal(right, left, 0.1f);
	}
}
