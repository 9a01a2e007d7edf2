/*
 * Plays the beach level through keyboard, joystick-button and touch commands. It checks walking,
 * jumping, throwing fruit, checkpoints, respawn, enemies, the fall rescue, ropes, swings,
 * platforms, the magic rock goal and the level's taps and keys. Most places are reached by timed
 * walks from the spawn at x 0, so the waits depend on the player's speed. Restart clears the save
 * before entering again, so an earlier checkpoint does not move the spawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static Vector3 Player => Position("Player");
	static boyController Boy => Find("Player").GetComponent<boyController>();
	/// <summary>
	/// Names of every clip the SoundFX source has played, in order.
	/// </summary>
	static string[] Played => Find("SoundFX").GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

	// Enters the level again, on a fresh saved game.
	void Restart()
	{
		// Without this, a checkpoint reached before, such as the one at x 14, would be where the
		// player reappears.
		PlayerPrefs.DeleteAll();
		EnterLevel();
	}

	// Walks right from the spawn and jumps into RopeLeft, on the left face of the block.
	static void HangOnRopeLeft() => Do("down RightArrow", "wait 4.35", "down space", "up space", "wait 0.3", "up RightArrow");

	// Runs right from the spawn and jumps into the swinging rope.
	static void HangOnTheSwing() => Do("down RightArrow", "down LeftShift", "wait 4.7", "up LeftShift", "down space", "up space", "wait 0.3", "up RightArrow");

	[Fact]
	public void LevelStart()
	{
		// SOUND 1 means muted: the button shows sound_off and the music source is muted, as
		// tapping Sound also gives below.
		PlayerPrefs.SetInt("SOUND", 1);
		EnterLevel();
		Do("wait 0.1");
		Assert.Equal("Get The Magic Stone!", Text("Presentation"));
		Assert.Equal(20, Position("Presentation").y);
		Assert.Equal(0, Player.x);
		Assert.Equal(0, Position("MainCamera").x);
		Assert.Equal("sound_off", Texture("Sound"));
		Assert.True(Find("Music").GetComponent<AudioSource>().mute);
		// The default screen gives quality 2 with no LOD, while the 1280x800 screen in the next
		// test gives 3 with LOD.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Null(Find("LOD"));
		Do("wait 2");
		Assert.Equal(100, Position("Presentation").y);
	}

	[Fact]
	public void LevelStartMessageAndPlace()
	{
		// A checkpoint saved at (14, 1) puts the player at x 14 and replaces the opening message.
		PlayerPrefs.SetFloat("SAVE_LEVEL_1x", 14);
		PlayerPrefs.SetFloat("SAVE_LEVEL_1y", 1);
		EnterLevel("--screen", "1280x800");
		Do("wait 0.1");
		Assert.Equal(14, Player.x);
		Assert.DoesNotContain("Magic", Text("Presentation"));
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.NotNull(Find("LOD"));
		foreach (var key in new[] { "STONE_BEACH", "STONE_PINE", "STONE_FOREST", "STONE_SHROOM" })
			PlayerPrefs.SetInt(key, 1);
		// With LANGUE 1 the DeadForest message is shown in French.
		PlayerPrefs.SetInt("LANGUE", 1);
		Start();
		Do("tap DeadForest", "wait 0.1");
		Assert.Equal("Trouves le maître.", Text("Presentation"));
	}

	[Fact]
	public void WalkAndRun()
	{
		EnterLevel();
		// One second of walking covers about 12 units facing 90. Half a second running left, then
		// a second more, ends between 1 and 2 facing 270, with the camera following.
		Do("down RightArrow", "wait 1", "up RightArrow");
		Assert.InRange(Player.x, 11.5f, 12.5f);
		Assert.Equal(90, Find("Player").transform.eulerAngles.y);
		Do("down LeftArrow", "down LeftShift", "wait 0.5", "up LeftShift", "up LeftArrow", "wait 1");
		Assert.InRange(Player.x, 1, 2);
		Assert.Equal(270, Find("Player").transform.eulerAngles.y);
		Assert.InRange(Position("MainCamera").x, 1, 2);
	}

	[Fact]
	public void TouchStickPushedHalfWayWalksBothWays()
	{
		EnterLevel();
		// The two touches sit 20 pixels either side of x 79, so both one-second walks should cover
		// the same distance, within 0.1.
		Do("touch 0 99 89", "wait 1", "lift 0", "wait 0.5");
		var right = Player.x;
		Do("touch 0 59 89", "wait 1", "lift 0", "wait 0.5");
		var left = right - Player.x;
		Assert.InRange(right, 11.5f, 12.5f);
		Assert.Equal(right, left, 0.1f);
	}

	[Fact]
	public void Jump()
	{
		EnterLevel();
		// The short wait lets the player settle first. A jump peaks between 2.5 and 4 and is back
		// at 0 a second later.
		Do("wait 0.1", "down space", "up space", "wait 0.4");
		Assert.InRange(Player.y, 2.5f, 4);
		Assert.Contains("jump", Played);
		Do("wait 1");
		Assert.Equal(0, Player.y);
		// Touch 1 at (906, 139) and joystick button 1 each jump as space does.
		Do("touch 1 906 139", "wait 0.4", "lift 1");
		Assert.InRange(Player.y, 2.5f, 4);
		Do("wait 1", "down joystick button 1", "wait 0.4", "up joystick button 1");
		Assert.InRange(Player.y, 2.5f, 4);
	}

	[Fact]
	public void Fruit()
	{
		EnterLevel();
		Do("down RightArrow", "wait 0.5", "up RightArrow", "wait 0.5");
		Assert.Equal("2", Text("MunitionsCounter"));
		Assert.Equal("Banana", Texture("Munitions_visuel"));
		Do("down RightShift", "up RightShift");
		Assert.Equal("1", Text("MunitionsCounter"));
		Do("wait 1");
		var x = Position("BananaThrown(Clone)").x;
		Do("wait 0.5");
		// The banana moves 15 units in half a second, 30 per second, and is gone within about 6
		// seconds of the throw.
		Assert.Equal(15, Position("BananaThrown(Clone)").x - x, 0.5f);
		Do("wait 4.5");
		Assert.Null(Find("BananaThrown(Clone)"));
	}

	[Fact]
	public void ThrowNeedsFruitAndGoesTheWayThePlayerFaces()
	{
		EnterLevel();
		// With no fruit yet the throw does nothing. Walking left then picks up a cherry, and
		// throwing it while facing left gives velocity -30.
		Do("down RightShift", "up RightShift", "wait 1");
		Assert.Equal("0", Text("MunitionsCounter"));
		Assert.Null(Find("BananaThrown(Clone)"));
		Do("down LeftArrow", "wait 0.5", "up LeftArrow", "wait 0.5");
		Assert.Equal("Cerise", Texture("Munitions_visuel"));
		Do("touch 1 722 59", "lift 1", "wait 1");
		Assert.Equal("1", Text("MunitionsCounter"));
		Assert.Equal(-30, Find("CeriseThrown(Clone)").rigidbody.velocity.x);
	}

	[Fact]
	public void CheckpointsAndRespawn()
	{
		EnterLevel();
		// About 1.2 seconds of walking reaches the checkpoint at x 14, which saves the position,
		// height 1 and the 2 bananas held.
		Do("down RightArrow", "wait 1.2", "up RightArrow");
		Assert.Equal("Checkpoint!", Text("Presentation"));
		Assert.Equal(14, PlayerPrefs.GetFloat("SAVE_LEVEL_1x"));
		Assert.Equal(1, PlayerPrefs.GetFloat("SAVE_LEVEL_1y"));
		Assert.Equal(2, PlayerPrefs.GetInt("MUNITIONS_1"));
		// The run and jump that follow end with the player back at x 14, and entering the level
		// again also starts there.
		Do("down RightArrow", "wait 1.6", "down space", "up space", "wait 0.5", "up RightArrow", "wait 4");
		Assert.Equal(14, Player.x);
		EnterLevel();
		Do("wait 0.1");
		Assert.Equal(14, Player.x);
	}

	[Fact]
	public void MortAndALongFallPutThePlayerBack()
	{
		EnterLevel();
		// Walking off the left edge and letting the rescue run out brings the player back to the
		// origin with the fall sound. A long run right then drops below -100, and ten seconds
		// later the player is back at the checkpoint.
		Do("down LeftArrow", "wait 2.5", "up LeftArrow", "wait 7", "down LeftArrow", "wait 1", "up LeftArrow", "wait 5");
		Assert.Equal(new Vector3(0, 0, 0), Player);
		Assert.Contains("fall", Played);
		Do("down RightArrow", "down LeftShift", "wait 6", "up LeftShift", "up RightArrow", "wait 5");
		Assert.True(Player.y < -100);
		Do("wait 10");
		Assert.Equal(14, Player.x);
	}

	[Fact]
	public void Enemies()
	{
		EnterLevel();
		// Jumping into the enemy about 1.5 seconds right of the spawn plays hurt and leaves the
		// player short of x 21.
		Do("down RightArrow", "wait 1.5", "down space", "up space", "wait 0.6", "up RightArrow");
		Assert.Contains("hurt", Played);
		Assert.True(Player.x < 21);
		Restart();
		HangOnRopeLeft();
		// From the top of RopeLeft, three seconds right meets an enemy that ends the attempt
		// before x 70.
		Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1", "down RightArrow", "wait 3", "up RightArrow");
		Assert.Equal("TOO BAD :(", Text("Presentation"));
		Assert.True(Player.x < 70);
	}

	[Fact]
	public void FallRescue()
	{
		EnterLevel();
		Do("down LeftArrow", "wait 2.5", "up LeftArrow", "wait 1");
		// The count after DONT FALL ! starts at 4, matching the four taps that save the player and
		// send the hand away to y 100.
		Assert.Equal("DONT FALL ! 4", Text("Presentation"));
		Assert.Equal(3.75f, Position("Hand").y);
		Do("tap Hand", "tap Hand", "tap Hand", "tap Hand");
		Assert.Equal("GREAT!", Text("Presentation"));
		Assert.Equal(100, Position("Hand").y);
	}

	[Fact]
	public void FallRescueRunsOutAfterSixSeconds()
	{
		EnterLevel();
		Do("down LeftArrow", "wait 2.5", "up LeftArrow", "tap Hand", "tap Hand", "tap Hand", "wait 5.8");
		// Three of the four taps are not enough: the rescue is still running at 5.8 seconds and
		// has failed by 6.1.
		Assert.StartsWith("DONT FALL !", Text("Presentation"));
		Do("wait 0.3");
		Assert.Equal("TOO BAD :(", Text("Presentation"));
	}

	[Fact]
	public void Climbing()
	{
		EnterLevel();
		HangOnRopeLeft();
		var hanging = Player;
		Do("wait 1");
		// While hanging, the player stays at x 55.5 without dropping. A jump left lets go, and
		// climbing up for 1.5 seconds tops out at (57, 8).
		Assert.Equal(55.5f, Player.x);
		Assert.Equal(hanging.y, Player.y);
		Do("down LeftArrow", "down space", "up space", "wait 0.3", "up LeftArrow");
		Assert.True(Player.x < 53);
		Restart();
		HangOnRopeLeft();
		Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1");
		Assert.Equal(new Vector3(57, 8, 0), Player);
	}

	[Fact]
	public void RopeRightHoldsThePlayerFacingLeft()
	{
		EnterLevel();
		// Six and a half seconds right, a turn left and a jump catch RopeRight at x 76.5 facing
		// 270. Holding down then lets go to the ground.
		Do("down RightArrow", "wait 6.5", "up RightArrow", "down LeftArrow", "wait 0.1", "up LeftArrow", "down space", "up space", "wait 1");
		Assert.Equal(76.5f, Player.x);
		Assert.Equal(270, Find("Player").transform.eulerAngles.y);
		Do("down DownArrow", "wait 1", "up DownArrow");
		Assert.Equal(0, Player.y);
	}

	[Fact]
	public void SwingingRopes()
	{
		EnterLevel();
		HangOnTheSwing();
		// On the swing the player is parented to SwingTrigger, so Player still reads the world
		// position (98, 3). Jumping off or letting go downward removes the parent.
		Assert.Equal("SwingTrigger", Find("Player").transform.parent.name);
		Assert.Equal(new Vector3(98, 3, 0), Player);
		Do("down UpArrow", "wait 1.5", "up UpArrow");
		Assert.InRange(Player.y, 8.5f, 9.5f);
		Do("down RightArrow", "down space", "up space", "wait 0.3", "up RightArrow");
		Assert.Null(Find("Player").transform.parent);
		Assert.True(Player.x > 102);
		Restart();
		HangOnTheSwing();
		Do("down DownArrow", "wait 1", "up DownArrow", "wait 1");
		Assert.Null(Find("Player").transform.parent);
		Assert.Equal(0, Player.y);
	}

	[Fact]
	public void TornadoLedgeAndPlatforms()
	{
		EnterLevel();
		HangOnRopeLeft();
		Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1", "down RightArrow", "wait 1", "up RightArrow");
		var x = Player.x;
		Do("down RightArrow", "wait 0.5", "up RightArrow", "down space", "up space", "wait 0.3");
		// From the ledge, a jump with no arrow held still moves the player 2 units right, to
		// height 8.
		Assert.Equal(2, Player.x - x, 0.3f);
		Assert.Equal(8, Player.y);
		Restart();
		Do("down RightArrow", "wait 6.5", "up RightArrow", "down space", "up space", "wait 0.3", "down RightArrow", "wait 0.3", "up RightArrow", "wait 1");
		var platform = Position("MovingPlatform").x;
		x = Player.x;
		Do("wait 1");
		// Standing on MovingPlatform, the player moves by the same amount as the platform over one
		// second, within 0.01, and the platform did move.
		Assert.Equal(Position("MovingPlatform").x - platform, Player.x - x, 0.01f);
		Assert.NotEqual(platform, Position("MovingPlatform").x);
		Restart();
		Do("down RightArrow", "down LeftShift", "wait 5.5", "up LeftShift", "up RightArrow", "wait 1");
		Assert.True(Player.y > 30);
	}

	[Fact]
	public void Goals()
	{
		EnterLevel();
		HangOnRopeLeft();
		Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1", "down RightArrow", "wait 0.3", "up RightArrow", "down space", "up space", "wait 0.3");
		// Reaching the magic rock sets STONE_BEACH and returns to the title after 4 seconds. With
		// all four stones saved, the same route in DeadForest leads to theend.
		Assert.Equal("CONGRATULATIONS!!", Text("Presentation"));
		Assert.Equal(1, PlayerPrefs.GetInt("STONE_BEACH"));
		Do("wait 4");
		Assert.Equal("title", Application.loadedLevelName);
		foreach (var key in new[] { "STONE_BEACH", "STONE_PINE", "STONE_FOREST", "STONE_SHROOM" })
			PlayerPrefs.SetInt(key, 1);
		Start();
		Do("tap DeadForest");
		HangOnRopeLeft();
		Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1", "down RightArrow", "wait 0.3", "up RightArrow", "down space", "up space");
		Do("wait 0.3");
		Assert.Equal("theend", Application.loadedLevelName);
	}

	[Fact]
	public void EachMagicRockSetsItsLevelsStone()
	{
		// Each round starts from a cleared save, so after the rock exactly one STONE_ key exists:
		// the one for that level's button.
		foreach (var (button, key) in new[] { ("Beach", "STONE_BEACH"), ("DeepForest", "STONE_FOREST"), ("PineWood", "STONE_PINE"), ("Shroom", "STONE_SHROOM") })
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("STORY", 1);
			Start();
			Do("tap " + button);
			HangOnRopeLeft();
			Do("down UpArrow", "wait 1.5", "up UpArrow", "wait 1", "down RightArrow", "wait 0.3", "up RightArrow", "down space", "up space", "wait 0.3");
			Assert.Equal(1, PlayerPrefs.GetInt(key));
			Assert.Single(PlayerPrefs.values.Keys, k => k.StartsWith("STONE_"));
		}
	}

	[Fact]
	public void LevelTapsAndKeys()
	{
		EnterLevel();
		// Tapping Sound in the level sets SOUND to 1 and mutes the music. Tapping Presentation
		// moves it to y 100 at once, and Escape returns to the title.
		Do("wait 0.1", "tap Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("sound_off", Texture("Sound"));
		Assert.True(Find("Music").GetComponent<AudioSource>().mute);
		Do("tap Presentation");
		Assert.Equal(100, Position("Presentation").y);
		Do("down Escape", "up Escape");
		Assert.Equal("title", Application.loadedLevelName);
	}
}
