// Small working replacements of the on-screen joystick assets: each follows the finger that began
// on its own GUITexture until that finger lifts.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public int tapCount;
	protected int finger = -1;

	// Returns the held finger's touch, taking a finger that begins on the GUITexture.
	protected Touch? HeldTouch()
	{
		for (var i = 0; i < Input.touchCount; i++)
		{
			var touch = Input.GetTouch(i);
			if (finger == -1 && touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position))
				finger = touch.fingerId;
			if (touch.fingerId != finger) continue;
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) return touch;
			finger = -1;
		}
		return null;
	}

	public virtual void Update() => tapCount = HeldTouch() == null ? 0 : 1;
}

// The stick: angle in radians from screen-up towards the right, force 0 to 1 from the distance to
// the centre of the GUITexture (1 at its edge); 0 and 0 with no finger.
public class JoystickCircle : Joystick
{
	public float outputAngleRad;
	public float outputForce;

	public override void Update()
	{
		var touch = HeldTouch();
		outputAngleRad = outputForce = 0;
		if (touch == null) return;
		var rect = guiTexture.screenRect;
		var dx = touch.Value.position.x - (rect.x + rect.width / 2);
		var dy = touch.Value.position.y - (rect.y + rect.height / 2);
		outputAngleRad = System.MathF.Atan2(dx, dy);
		outputForce = System.Math.Min(1, System.MathF.Sqrt(dx * dx + dy * dy) / (rect.width / 2));
	}
}

// The desktop build's stick: the same two outputs.
public class JoystickCircleForWeb : JoystickCircle
{
}
