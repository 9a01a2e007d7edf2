/*
 * Turns the attached GUI texture into a touch button that one finger at a time can own, and
 * reports that finger's life cycle by sending the configured method names to scriptControllerGUI.
 * OnGUI polls touches at most once per frame and hands them to TouchControl, which sorts each
 * touch by whether it hits the texture and by its phase. The finger that begins on the texture is
 * stored in lastFingerId, and later phases of that finger fire the continue, up-inside or
 * up-outside messages. Lifting the finger, or leaving the texture, calls Reset to free the finger
 * and restore the normal image. Start must run before touches are handled, because it caches the
 * texture and the normal image.
 */
using System;
using UnityEngine;

[Serializable]
public class ControllerGUIButton : MonoBehaviour {
	public MonoBehaviour scriptControllerGUI;
	public string functionTouchDown;
	public string functionTouchedDownAndContinue;
	public string functionTouchUpInside;
	public string functionTouchUpOutside;
	private Texture imageNormal;
	public Texture imageOver;
	public bool isOverImage;
	/// <summary>
	/// A value of -1 means no finger owns the button, and only a touch that begins while it is -1
	/// can claim it.
	/// </summary>
	private int lastFingerId ;
	private GUITexture guiTextureCurrent;
	private Touch touch ;
	private Vector2 touchPositionFinger;
	private bool isHitOnGui;
	private bool hasTouchOnGui;
	/// <summary>
	/// Set after each reset so that Reset runs once, not every frame, while nothing holds the
	/// button; any frame with touches clears it.
	/// </summary>
	private bool isResetPreviously;
	private int lastFramePolled;

	public ControllerGUIButton(){
		lastFingerId = -1;
		isResetPreviously = true;
		lastFramePolled = -1;
	}
	
	public virtual void Start()
	{
		guiTextureCurrent = guiTexture;
		imageNormal = guiTextureCurrent.texture;
	}
	
	public virtual void OnGUI()
	{
		// OnGUI can be called more than once per frame, so the touches are polled on its first
		// call in each frame.
		if (lastFramePolled == Time.frameCount)
			return;
		lastFramePolled = Time.frameCount;
		TouchControl();
	}
	
	public virtual void Reset()
	{
		lastFingerId = -1;
		if (imageNormal)
		{
			guiTexture.texture = imageNormal;
			isOverImage = false;		
		}
	}
	
	public virtual void TouchControl()
	{
		var numberTouches = Input.touchCount;
		
		if (numberTouches > 0)
		{
			isResetPreviously = false;
			hasTouchOnGui = false;
			for(var i = 0; i < numberTouches; i++)
			{
				touch = Input.GetTouch(i);
				touchPositionFinger = touch.position;
				//check if touch is on button
				isHitOnGui = guiTextureCurrent.HitTest(touchPositionFinger);
				// A second finger landing on the button while another finger owns it falls to the
				// next branch, where its id does not match and it is ignored.
				if (isHitOnGui && touch.phase == TouchPhase.Began && lastFingerId == -1)
				{
					
					lastFingerId = touch.fingerId;
					hasTouchOnGui = true;
					//do actions
					if (!String.IsNullOrEmpty(functionTouchDown)) 
					{
						scriptControllerGUI.SendMessage(functionTouchDown);
					}
					
					if (imageOver)
					{
						guiTexture.texture = imageOver;
						isOverImage = true;
					}
				}
				else if (isHitOnGui && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved))
				{
					if (lastFingerId == touch.fingerId)
					{
						hasTouchOnGui = true;
						//do actions
						if (!String.IsNullOrEmpty(functionTouchedDownAndContinue))
						{
							scriptControllerGUI.SendMessage(functionTouchedDownAndContinue);
						}
					}
				}
				else if (!isHitOnGui && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved))
				{
					if (lastFingerId == touch.fingerId)
					{
						Reset();
						isResetPreviously = true;
						if (!String.IsNullOrEmpty(functionTouchUpOutside))
						{
							scriptControllerGUI.SendMessage(functionTouchUpOutside);
						}
					}
					
				}
				else if (isHitOnGui && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) )
				{
					if (lastFingerId == touch.fingerId)
					{
						Reset();
						isResetPreviously = true;
						//do action
						if (!String.IsNullOrEmpty(functionTouchUpInside))
						{
							scriptControllerGUI.SendMessage(functionTouchUpInside);
						}
					}
				}
				else if (!isHitOnGui && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
				{
					if (lastFingerId == touch.fingerId)
					{
						Reset();
						isResetPreviously = true;
						//do action
						if (!String.IsNullOrEmpty(functionTouchUpOutside))
						{
							scriptControllerGUI.SendMessage(functionTouchUpOutside);
						}
					}
				}
				
			}
			// Clears the image and finger id once when touches exist but none of them is the
			// owning finger on the button, such as a touch that begins outside or a touch from a
			// finger that does not own it.
			if (hasTouchOnGui == false && isResetPreviously == false)
			{
				Reset();
				isResetPreviously = true;
				
			}
		}
		else //disable all other touches.
		{
			if (isResetPreviously == false)
			{
				Reset();
				isResetPreviously = true;
			}
		}
	}
}
