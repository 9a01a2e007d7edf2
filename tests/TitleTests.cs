/*
 * Checks the title screen: which level buttons remain for the stones saved in PlayerPrefs, and how
 * a button tap stores CURRENT_LEVEL and loads either the story or the level. It also covers the
 * credits, sound, language and Escape controls. Each test seeds PlayerPrefs, calls Start, scripts
 * input through Do and inspects objects by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// Stone keys in order; the DeadForest theory sets a leading run of them.
	/// </summary>
	static readonly string[] Stones = { "STONE_BEACH", "STONE_PINE", "STONE_FOREST", "STONE_SHROOM" };

	[Fact]
	public void TitleScreenSetUp()
	{
		PlayerPrefs.SetInt("LANGUE", 1);
		PlayerPrefs.SetInt("SOUND", 1);
		PlayerPrefs.SetInt("STONE_BEACH", 1);
		Start();
		Do("wait 0.1");
		// With only STONE_BEACH set, Beach and its title are gone, and DeadForest is absent
		// because one stone is not all four.
		Assert.Null(Find("Beach"));
		Assert.Null(Find("TitleBeach"));
		Assert.Null(Find("DeadForest"));
		Assert.Equal("Foret de Pins", Text("TitlePine"));
		Assert.Contains("dedicated to my son Tom", Text("Credits"));
		// SOUND 1 is expected to show sound_off and mute the music, the same state the first Sound
		// tap produces.
		Assert.Equal("sound_off", Texture("Sound"));
		Assert.Equal("french", Texture("Language"));
		Assert.True(Find("Music").GetComponent<AudioSource>().mute);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(4, true)]
	public void DeadForestStaysOnlyWithAllFourStones(int stones, bool stays)
	{
		// Take sets the first n keys, so 3 leaves DeadForest and its TitleDead label missing while
		// 4 keeps both.
		foreach (var key in Stones.Take(stones))
			PlayerPrefs.SetInt(key, 1);
		Start();
		Do("wait 0.1");
		Assert.Equal(stays, Find("DeadForest") != null);
		Assert.Equal(stays ? "DeadForest" : null, Find("TitleDead")?.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ChooseALevel()
	{
		Start();
		var loading = Find("LoadingCamera").GetComponent<Camera>();
		var main = Find("MainCamera").GetComponent<Camera>();
		Do("tap DeepForest");
		// Without STORY set, the tap swaps to the loading camera, stores 3 for DeepForest and
		// loads the story scene.
		Assert.True(loading.enabled);
		Assert.False(main.enabled);
		Assert.Equal(3, PlayerPrefs.GetInt("CURRENT_LEVEL"));
		Assert.Equal("story", Application.loadedLevelName);
	}

	[Fact]
	public void EachLevelButtonLoadsItsLevelOnceTheStoryIsSeen()
	{
		foreach (var (button, scene, level) in new[] { ("Beach", "level_beach", 1), ("DeadForest", "level_deadforest", 2),
			("DeepForest", "level_forest", 3), ("PineWood", "level_pineforest", 4), ("Shroom", "level_shroomtown", 5) })
		{
			// STORY 1 makes the tap load the level directly; stones are set only for DeadForest so
			// its button exists and no other button is removed.
			PlayerPrefs.SetInt("STORY", 1);
			foreach (var key in Stones)
				PlayerPrefs.SetInt(key, button == "DeadForest" ? 1 : 0);
			Start();
			Do("tap " + button);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(level, PlayerPrefs.GetInt("CURRENT_LEVEL"));
		}
	}

	[Fact]
	public void Credits()
	{
		Start();
		Do("tap Title");
		// Tapping Title brings the credits to y -40; tapping ClearBox sends them back to y 100.
		Assert.Equal(-40, Position("Credits").y);
		Do("tap ClearBox");
		Assert.Equal(100, Position("Credits").y);
	}

	[Fact]
	public void SoundOnAndOff()
	{
		Start();
		Do("tap Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("sound_off", Texture("Sound"));
		Assert.True(Find("Music").GetComponent<AudioSource>().mute);
		Do("tap Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("sound_on", Texture("Sound"));
		Assert.False(Find("Music").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void Language()
	{
		Start();
		Do("tap Language");
		Assert.Equal(1, PlayerPrefs.GetInt("LANGUE"));
		Assert.Equal("french", Texture("Language"));
		Assert.Equal("La Plage", Text("TitleBeach"));
		Do("tap Language");
		Assert.Equal(0, PlayerPrefs.GetInt("LANGUE"));
		Assert.Equal("english", Texture("Language"));
		Assert.Equal("Deep Forest", Text("TitleForest"));
	}

	[Fact]
	public void EscapeQuits()
	{
		Start();
		Do("down Escape", "up Escape");
		Assert.True(Application.quitRequested);
	}
}
