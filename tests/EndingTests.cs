/*
 * Plays the ending scene from a save with every stone, the story and each level's checkpoint set.
 * It checks the timed sequence, then checks that leaving clears that progress and returns to the
 * title. StartEnding writes the saved values before Start so the game reads them, and
 * AssertProgressReset expects every such key back at 0.
 */
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	static readonly string[] Progress = { "STONE_BEACH", "STONE_PINE", "STONE_FOREST", "STONE_SHROOM", "STORY" };

	void StartEnding()
	{
		foreach (var key in Progress)
			PlayerPrefs.SetInt(key, 1);
		// Levels 1 to 5 each get a saved checkpoint at (3, 4), so the reset can be seen on both
		// coordinates.
		for (var level = 1; level <= 5; level++)
		{
			PlayerPrefs.SetFloat($"SAVE_LEVEL_{level}x", 3);
			PlayerPrefs.SetFloat($"SAVE_LEVEL_{level}y", 4);
		}
		Start();
		Engine.LoadScene("theend");
	}

	static void AssertProgressReset()
	{
		Assert.Equal("title", Application.loadedLevelName);
		foreach (var key in Progress)
			Assert.Equal(0, PlayerPrefs.GetInt(key));
		for (var level = 1; level <= 5; level++)
		{
			Assert.Equal(0, PlayerPrefs.GetFloat($"SAVE_LEVEL_{level}x"));
			Assert.Equal(0, PlayerPrefs.GetFloat($"SAVE_LEVEL_{level}y"));
		}
	}

	[Fact]
	public void Ending()
	{
		StartEnding();
		// The waits add up to 0.6, 7.1, 10.1 and 12.6 seconds after loading, the points where each
		// stage of the ending is checked.
		Do("wait 0.6");
		Assert.StartsWith("Thank you for the neat Joe!", Text("Text"));
		Assert.True(Find("Stone1").renderer.enabled);
		Assert.False(Find("Stone2").renderer.enabled);
		Do("wait 6.5");
		Assert.True(Find("Stone4").renderer.enabled);
		Assert.Equal(-1000, Position("BadTree").y);
		Assert.Equal(-4.37f, Position("GoodTree").y);
		Assert.Equal(-1000, Position("Dark").y);
		Assert.Equal(-6.75f, Position("GoodGround").y);
		Assert.Equal(0, Position("GoodForest").y);
		Do("wait 3");
		Assert.Null(Find("Stone1"));
		Assert.Null(Find("Stone4"));
		Assert.Equal(10, Position("ClearBox").y);
		Do("wait 2.5");
		Assert.Equal(1, Position("ClearBox").y);
		Do("tap ClearBox");
		AssertProgressReset();
	}

	[Fact]
	public void EscapeEndsTheEndingOnlyOnceTheStonesGo()
	{
		StartEnding();
		// At 8 seconds Escape still leaves the ending running. By 9 seconds, with the stones gone,
		// it resets progress.
		Do("wait 8", "down Escape", "up Escape");
		Assert.Equal("theend", Application.loadedLevelName);
		Do("wait 1", "down Escape", "up Escape");
		AssertProgressReset();
	}
}
