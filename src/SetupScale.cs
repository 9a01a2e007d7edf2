/*
 * Awake rescales the attached GUI texture when the aspect ratio chosen for the editor (iPhone 3:2
 * or iPad 4:3) differs from the screen's. scaleTheTextureWithScreen finds the screen ratio by
 * exact comparison, so a screen that is neither 3:2 nor 4:3 leaves the scale unchanged. ScaleToFit
 * shrinks the height and ScaleToFill widens the width.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class SetupScale : MonoBehaviour 
{
	public AspectRatioExtended aspectRatioTypeInEditorMode;
	private AspectRatioExtended aspectRatioTypeInCurrentDevice;
	public ScaleModeExtended scalingMode;
	
	public SetupScale(){
		aspectRatioTypeInEditorMode = AspectRatioExtended.NAN;
		aspectRatioTypeInCurrentDevice = AspectRatioExtended.NAN;
		scalingMode = ScaleModeExtended.ScaleToFit;
	}
	
	public virtual void Awake() 
	{
		if (aspectRatioTypeInEditorMode != AspectRatioExtended.NAN)
		{ 
			if (scalingMode != ScaleModeExtended.NAN)
			{
				scaleTheTextureWithScreen();
			}
		}
	}
	
	public virtual bool isAspectRatioSameWithEditor() 
	{
		return true;
	}
	
	public virtual void scaleTheTextureWithScreen() 
	{
		float aspectRatioInEditorMode;
		
		float aspectRatioForAwake = Screen.width * 1.0f / Screen.height;
		// The texture's own width-to-height ratio taken from its local scale, which is folded into
		// the editor ratio in the formulas below.
		float aspectRatioInBuild = transform.localScale.x/ transform.localScale.y;
		switch(aspectRatioTypeInEditorMode)
		{
			case AspectRatioExtended.iPhone: 
				aspectRatioInEditorMode = (3/2.0f);
				break;
			case AspectRatioExtended.iPad: 
				aspectRatioInEditorMode = (4/3.0f);
				break;
			default: 
				aspectRatioInEditorMode = -1.0f;
				break;
		}
		
		if (aspectRatioForAwake == (3/2.0f))
		{
			aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPhone;
		}
		else if (aspectRatioForAwake == (4/3.0f))
		{
			aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPad;
		}
		else
		{
			aspectRatioTypeInCurrentDevice = AspectRatioExtended.NAN;
		}
		
		if(aspectRatioTypeInEditorMode != aspectRatioTypeInCurrentDevice && aspectRatioTypeInEditorMode != AspectRatioExtended.NAN && aspectRatioTypeInCurrentDevice != AspectRatioExtended.NAN){
			// When the screen is wider than the editor ratio, as with an iPad setting on an iPhone
			// screen, nothing is rescaled.
			if(aspectRatioInEditorMode > aspectRatioForAwake)
			{
				switch(scalingMode)
				{
					case ScaleModeExtended.ScaleToFit: 
					{
						// Example: editor iPhone (1.5), screen 4:3, scale (1,1): height = 1 ×
						// 1.333 / (1.5 × 1) ≈ 0.889, so the texture becomes shorter.
						float heightCalculate = transform.localScale.x * aspectRatioForAwake/(aspectRatioInEditorMode * aspectRatioInBuild);
						Vector3 scale = transform.localScale;
						scale.y = heightCalculate;
						transform.localScale = scale;
					}
						break;
					case ScaleModeExtended.ScaleToFill: 
					{
						// Same case: width = 1 × (1.5 × 1) / 1.333 = 1.125, so the texture becomes
						// wider while its height is kept.
						float widthCalculate = transform.localScale.y * (aspectRatioInEditorMode * aspectRatioInBuild)/aspectRatioForAwake ;
						Vector3 scale = transform.localScale;
						scale.x = widthCalculate;
						transform.localScale = scale;
					}
						break;
					default: 
						break;
				}
			}
		}
	}
}
