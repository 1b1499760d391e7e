/*
 * Static helpers that address a legacy Animation's clips by their enumeration order: one replaces
 * the clip at an index, and one returns the state at an index, or null past the end.
 */
using UnityEngine;

public class NgAnimation
{
	public static AnimationClip SetAnimation(Animation tarAnimation, int tarIndex, AnimationClip srcClip)
	{
		int nIndex=0;
		// Saves the clips after tarIndex so they can be added back after srcClip in their old
		// order; 5 clips and tarIndex 1 give 3 slots.
		AnimationClip[] arrAnimClip=new AnimationClip[tarAnimation.GetClipCount()-tarIndex-1];

		foreach (AnimationState state in tarAnimation) 
		{
			if(tarIndex==nIndex)
			{
				tarAnimation.RemoveClip(state.clip); 
			}
			if(tarIndex<nIndex)
			{
				arrAnimClip[nIndex-tarIndex-1]=state.clip;
				tarAnimation.RemoveClip(state.clip); 
			}
			nIndex++;
		}
		
		tarAnimation.AddClip(srcClip, srcClip.name);
		
		for(int i=0;i<arrAnimClip.Length;++i)
		{
			tarAnimation.AddClip(arrAnimClip[i], arrAnimClip[i].name);
		}

		return srcClip;
	}

	public static AnimationState GetAnimationByIndex(Animation anim, int nIndex)
	{
		int index = 0; 
		foreach (AnimationState state in anim) 
		{
			if (index == nIndex) 
			{
				return state; 
			}

			index++;
		}

		return null;
	}
}
