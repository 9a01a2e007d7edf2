/*
 * Sizes and places the move button's GUITexture once, in Awake. It picks a pixel inset from five
 * screen-width bands, ranging from 70 pixels square on narrow screens to 140 on wide ones.
 */
using UnityEngine;

public class joystickMove : MonoBehaviour {

	
	public GUITexture CurrentItem;

	// Use this for initialization
	public virtual void Awake () {
	// Bands are >=1200, 991–1199, 841–990, 791–840 and <=790 pixels. The y offset stays at -15 in
	// every band, and the 841–990 and 791–840 bands give identical insets; for example, a width of
	// 800 gives 80×80 at (-105, -15).
	if (Screen.width > 1199) 
		{
			Rect inset = CurrentItem.pixelInset;
			inset.x= -155;
			inset.y= -15;
			inset.height= 140;
			inset.width= 140;		
			CurrentItem.pixelInset = inset;
		}
		else if (Screen.width < 1200 && Screen.width > 990) 
		{
			Rect inset = CurrentItem.pixelInset;
			inset.x= -125;
			inset.y= -15;
			inset.height= 100;
			inset.width= 100;
			CurrentItem.pixelInset = inset;
		}
		else if (Screen.width < 991 && Screen.width > 840) 
		{
			Rect inset = CurrentItem.pixelInset;
			inset.x= -105;
			inset.y= -15;
			inset.height= 80;
			inset.width= 80;
			CurrentItem.pixelInset = inset;
		}
		else if (Screen.width < 841 && Screen.width > 790) 
		{
			Rect inset = CurrentItem.pixelInset;
			inset.x= -105;
			inset.y= -15;
			inset.height= 80;
			inset.width= 80;
			CurrentItem.pixelInset = inset;
		}
		else if (Screen.width < 791) 
		{
			Rect inset = CurrentItem.pixelInset;
			inset.x= -60;
			inset.y= -15;
			inset.height= 70;
			inset.width= 70;
			CurrentItem.pixelInset = inset;
		}
	}
}
