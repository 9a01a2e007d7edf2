/*
 * Checks how device model, operating system and screen width change the game: the quality level
 * and LOD object, which joysticks exist or are shown, and where each control sits. Each test
 * starts the game with command-line options, then reads settings and GUITexture state by name.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : GameTest
{
	/// <summary>
	/// Reads the enabled flag, so a hidden control is still found by name, unlike a removed one,
	/// which Find returns as null.
	/// </summary>
	static bool Shown(string name) => Find(name).GetComponent<GUITexture>().enabled;

	[Fact]
	public void SonyEricssonDevices()
	{
		Start("--device", "Sony Ericsson R800");
		Do("wait 0.1");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Null(Find("LOD"));
		Do("tap Beach", "wait 0.1");
		Assert.Null(Find("LOD"));
		Engine.LoadScene("theend");
		Do("wait 0.1");
		Assert.Null(Find("LOD"));
		EnterLevel("--device", "Sony Ericsson R800", "--screen", "1280x800");
		Do("wait 0.1");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Null(Find("LOD"));
		// navigation 1 hides both the jump and throw sticks, and navigation 0 shows them again.
		Do("navigation 1");
		Assert.False(Shown("JumpJoystick"));
		Assert.False(Shown("ThrowJoystick"));
		Do("navigation 0");
		Assert.True(Shown("JumpJoystick"));
		Assert.True(Shown("ThrowJoystick"));
	}

	[Theory]
	[InlineData("Z1i", 2)]
	[InlineData("R800", 3)]
	[InlineData("PC", 3)]
	public void WhichDevicesCountAsSonyEricsson(string model, int quality)
	{
		Start("--device", model);
		Do("wait 0.1");
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
		Assert.Equal(quality == 3, Find("LOD") != null);
	}

	[Fact]
	public void Windows()
	{
		EnterLevel("--os", "Windows 10");
		Do("wait 0.1");
		Assert.Null(Find("JoystickTouch"));
		Assert.False(Shown("JumpJoystick"));
		Assert.False(Shown("ThrowJoystick"));
		// JoystickTouch is absent on Windows, yet dragging finger 0 from 144 to 184 still walks
		// the player to about x 10.
		Do("touch 0 144 64", "touch 0 184 64", "wait 0.5", "lift 0");
		Assert.InRange(Position("Player").x, 9, 11);
		EnterLevel();
		Do("wait 0.1");
		Assert.Null(Find("JoystickWeb"));
		Assert.True(Shown("JumpJoystick"));
	}

	[Theory]
	[InlineData(1280, 60, 45, 140, -15, -70, -155)]
	[InlineData(1024, 60, 10, 100, -15, -60, -125)]
	[InlineData(900, 50, 35, 80, 10, -45, -105)]
	[InlineData(800, 50, 0, 80, -25, -70, -105)]
	[InlineData(640, 10, 20, 70, -40, -40, -60)]
	public void ControlPlacement(int width, float jumpX, float jumpY, float size, float throwX, float throwY, float moveX)
	{
		EnterLevel("--screen", width + "x640");
		Assert.Equal(new Rect(jumpX, jumpY, size, size), Find("JumpJoystick").GetComponent<GUITexture>().pixelInset);
		Assert.Equal(new Rect(throwX, throwY, size, size), Find("ThrowJoystick").GetComponent<GUITexture>().pixelInset);
		Assert.Equal(new Rect(moveX, -15, size, size), Find("JoystickTouch").GetComponent<GUITexture>().pixelInset);
	}
}
