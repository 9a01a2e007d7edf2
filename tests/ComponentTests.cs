/*
 * Checks game components one at a time: the end button and ControllerGUIButton's finger tracking,
 * SetupScale's overlay scaling, the magic rock's spin, and render-queue sorting. Some tests enter
 * the beach level through the title. Others register a small builder in Engine.Scenes and load it,
 * so only the objects it makes exist. Each test drives input through Do commands such as touch,
 * lift, wait and key presses, then reads back object state by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	// Notes the messages that a ControllerGUIButton sends.
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Names are added in call order, so the test can compare the whole sequence at once.
		/// </summary>
		public readonly List<string> messages = new List<string>();
		public void Down() => messages.Add("down");
		public void Held() => messages.Add("held");
		public void Inside() => messages.Add("inside");
		public void Outside() => messages.Add("outside");
	}

	[Fact]
	public void TouchButtonEndsTheGame()
	{
		EnterLevel();
		// Touch id 2 held on the button shows the over texture. Lifting it restores the normal
		// texture and disables the player's controller.
		Do("touch 2 480 576");
		Assert.Equal("EndButton_over", Find("EndButton").GetComponent<GUITexture>().texture.name);
		Do("lift 2");
		Assert.Equal("EndButton", Find("EndButton").GetComponent<GUITexture>().texture.name);
		Assert.False(Find("Player").GetComponent<boyController>().enabled);
		// With the controller disabled, half a second of RightArrow must leave the player at x 0.
		Do("down RightArrow", "wait 0.5", "up RightArrow");
		Assert.Equal(0, Position("Player").x);
	}

	[Fact]
	public void TouchButtonFollowsOnlyTheFingerThatBeganOnIt()
	{
		Receiver receiver = null;
		Start();
		// The builder runs inside LoadScene. It makes a receiver and a button whose 100-pixel
		// inset is centred at half the screen, 480 by 320 here, so it spans x 430 to 530.
		Engine.Scenes["button"] = () =>
		{
			receiver = new GameObject("Receiver").AddComponent<Receiver>();
			var gui = new GameObject("Button").AddComponent<GUITexture>();
			gui.transform.position = new Vector3(0.5f, 0.5f, 0);
			gui.pixelInset = new Rect(-50, -50, 100, 100);
			var button = gui.gameObject.AddComponent<ControllerGUIButton>();
			(button.scriptControllerGUI, button.functionTouchDown, button.functionTouchedDownAndContinue) = (receiver, "Down", "Held");
			(button.functionTouchUpInside, button.functionTouchUpOutside) = ("Inside", "Outside");
		};
		Engine.LoadScene("button");
		// Finger 0 goes down (down), moves inside (held), then moves out to 700 (held again), with
		// no outside message until it lifts. Finger 1 pressed at 470 while finger 0 holds the
		// button adds nothing, and neither does its lift. The new finger 2 then gives down and
		// inside.
		Do("touch 0 480 320", "touch 0 490 320", "touch 1 470 320", "touch 0 700 320", "lift 1", "lift 0", "touch 2 480 320", "lift 2");
		Assert.Equal(new[] { "down", "held", "held", "outside", "down", "inside" }, receiver.messages);
	}

	[Fact]
	public void OverlayScaling()
	{
		EnterLevel("--screen", "1024x768");
		// 0.889 matches (4/3)/(3/2), the 4:3 screen's shape over the 3:2 default, applied to y
		// while x keeps its set 1.5.
		Assert.Equal(0.889f, Find("EndButton").transform.localScale.y, 0.001f);
		Assert.Equal(1.5f, Find("EndButton").transform.localScale.x);
	}

	/// <summary>
	/// The overlay starts at x scale 1.5 and y 1. Filling a 1024x768 screen from the iPhone design
	/// scales x instead: 1.5 × 9/8 = 1.6875. Every fitting row, and the NAN design, leaves the
	/// scale as set.
	/// </summary>
	[Theory]
	[InlineData(AspectRatioExtended.iPhone, ScaleModeExtended.ScaleToFill, 1024, 768, 1.6875f, 1)]
	[InlineData(AspectRatioExtended.iPhone, ScaleModeExtended.ScaleToFit, 1000, 700, 1.5f, 1)]
	[InlineData(AspectRatioExtended.iPad, ScaleModeExtended.ScaleToFit, 960, 640, 1.5f, 1)]
	[InlineData(AspectRatioExtended.NAN, ScaleModeExtended.ScaleToFit, 1024, 768, 1.5f, 1)]
	public void OverlayScalingRules(AspectRatioExtended design, ScaleModeExtended mode, int width, int height, float x, float y)
	{
		(Screen.width, Screen.height) = (width, height);
		Engine.Scenes["overlay"] = () =>
		{
			var overlay = new GameObject("Overlay").AddComponent<SetupScale>();
			overlay.transform.localScale = new Vector3(1.5f, 1, 1);
			(overlay.aspectRatioTypeInEditorMode, overlay.scalingMode) = (design, mode);
		};
		Engine.LoadScene("overlay");
		Assert.Equal(x, Find("Overlay").transform.localScale.x, 0.001f);
		Assert.Equal(y, Find("Overlay").transform.localScale.y, 0.001f);
	}

	[Fact]
	public void Spin()
	{
		EnterLevel();
		Do("wait 0.1");
		// The first short wait lets the scene start before the angle is sampled, so one second
		// then adds 90 degrees, within half a degree.
		var start = Find("MagicRock").transform.eulerAngles.y;
		Do("wait 1");
		Assert.Equal(90, Find("MagicRock").transform.eulerAngles.y - start, 0.5f);
	}

	[Fact]
	public void RenderOrder()
	{
		EnterLevel();
		Assert.Equal(3100, Find("Water").renderer.sharedMaterial.renderQueue);
	}

	[Fact]
	public void RenderOrderForChildrenOrWhyNot()
	{
		// Console output is captured so the missing-renderer warning can be checked. The previous
		// writer is put back as soon as the scene has loaded.
		var printed = new StringWriter();
		var console = Console.Out;
		Console.SetOut(printed);
		Engine.Scenes["sorting"] = () =>
		{
			var parent = new GameObject("Parent");
			new GameObject("Group").transform.parent = parent.transform;
			// Only Child has a renderer. With applyToChildren on Parent, its queue becomes 3000,
			// while Group, Parent and Bare have none and the warning only needs to appear once.
			new GameObject("Child").AddComponent<Renderer>().transform.parent = parent.transform;
			parent.AddComponent<ObjectRenderSorting>().applyToChildren = true;
			new GameObject("Bare").AddComponent<ObjectRenderSorting>();
		};
		Engine.LoadScene("sorting");
		Console.SetOut(console);
		Assert.Equal(3000, Find("Child").renderer.sharedMaterial.renderQueue);
		Assert.Contains("No renderer found on this GameObject", printed.ToString());
	}
}
