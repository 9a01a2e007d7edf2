/*
 * Drives the story screen through scripted taps, key presses and waits, checking the shown text,
 * the ClearBox position and which level scene loads next. Tests seed PlayerPrefs before Start so
 * the values are in place when the screen begins.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	[Fact]
	public void Story()
	{
		Start();
		Do("tap Beach", "wait 0.1");
		Assert.StartsWith("Joe's World.", Text("Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("STORY"));
		// ClearBox starts at y 10 and is expected at y 1 after a two-second wait, before the tap
		// that continues.
		Assert.Equal(10, Position("ClearBox").y);
		Do("wait 2");
		Assert.Equal(1, Position("ClearBox").y);
		Do("tap ClearBox");
		Assert.Equal("level_beach", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeLoadsTheChosenLevel()
	{
		foreach (var (button, scene) in new[] { ("Beach", "level_beach"), ("DeadForest", "level_deadforest"),
			("DeepForest", "level_forest"), ("PineWood", "level_pineforest"), ("Shroom", "level_shroomtown") })
		{
			PlayerPrefs.SetInt("STORY", 0);
			foreach (var key in new[] { "STONE_BEACH", "STONE_PINE", "STONE_FOREST", "STONE_SHROOM" })
				PlayerPrefs.SetInt(key, button == "DeadForest" ? 1 : 0);
			Start();
			Do("tap " + button, "down Escape", "up Escape");
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void FrenchStoryMovesOnAfter45Seconds()
	{
		PlayerPrefs.SetInt("LANGUE", 1);
		Start();
		// At 44.8 seconds the French text is still shown; 0.3 more, 45.1 in total, passes 45
		// seconds and the level loads.
		Do("tap Shroom", "wait 44.8");
		Assert.StartsWith("Le monde de Joe.", Text("Text"));
		Do("wait 0.3");
		Assert.Equal("level_shroomtown", Application.loadedLevelName);
	}
}
