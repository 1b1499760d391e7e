/*
 * Computes the fill amount for a health-drop animation from a timer and duration, and swaps the
 * shadow and foreground sibling order so the right image draws on top.
 */
using UnityEngine;

public class HpReduceAni
{
	public HpAniType mType;
	public int layerCount;
	public float preFillValue;
	public float toFillValue;
	public bool isAniStart;
	public Transform shadowImg;
	public Transform foregroundImg;

	public void SetImageDepth()
	{
		if (layerCount == 0)
		{
			shadowImg.SetSiblingIndex(2);
			foregroundImg.SetSiblingIndex(3);
		}
	}
	
	public float GetFillValue(float timer, float time)
	{
		float value = 0;
		if (layerCount == 0)
		{
			value = toFillValue + (preFillValue - toFillValue) * timer / time;
		}
		else if (layerCount == 1)
		{
			if (timer > time/2)
			{
				shadowImg.SetSiblingIndex(3);
				foregroundImg.SetSiblingIndex(2);
				// Second half runs 0 up to preFillValue; e.g. time=2, timer=1.5, pre=0.6 gives
				// 0.6*(0.75-1... 1.5-1)=0.3.
				value = preFillValue * (timer/(time/2) - 1);
			}
			else
			{
				shadowImg.SetSiblingIndex(2);
				foregroundImg.SetSiblingIndex(3);
				value = 1 - (1 - toFillValue)  * ((time/2 - timer)/(time/2));
			}
		}

		return value;
	}
}
