/*
 * Keeps a static monster active only while this object's renderer is on screen. Init arms the
 * toggle, and Unity's visibility callbacks and OnEnable then switch it. Going hidden disables the
 * monster component and its model's Timeline; going visible restores them.
 */
using UnityEngine;

public class StaticMonsterControl : MonoBehaviour
{
	public sdGameMonster monster;
	private bool isInit;
	
	private bool visibleState = true;
	
	public void Init()
	{
		isInit = true;
		
		if (!GetComponent<Renderer>().isVisible)
		{
			changeActiveState(false);
		}
	}
	
	public void OnEnable()
	{
		if (isInit)
		{
			changeActiveState(GetComponent<Renderer>().isVisible);
		}
	}
	
	public void OnBecameVisible()
	{
		if (!visibleState)
		{
			changeActiveState(true);
		}
	}
	
	public void OnBecameInvisible()
	{
		if (visibleState)
		{
			changeActiveState(false);
		}
	}
	
	private void changeActiveState(bool active)
	{
		// Visibility events before Init are ignored, so visibleState stays true until then.
		if (!isInit)
			return;
		
		visibleState = active;
		
		if (monster)
		{
			monster.enabled = active;
			
			// The model is taken to be the monster's first child transform.
			Transform model = monster.transform.GetChild(0);
			Chronos.Timeline modelTimeline = model.GetComponent<Chronos.Timeline>();
			//程序动画
			Animation modelAnimation = model.GetComponent<Animation>();
			
			if (modelTimeline != null)
			{
				modelTimeline.enabled = active;
			}
			
			if (modelAnimation != null)
			{
				
				// While visible the clip always plays; while hidden it animates only if its
				// renderers are seen.
				modelAnimation.cullingType = active ? AnimationCullingType.AlwaysAnimate : AnimationCullingType.BasedOnRenderers;
			}
		}
	}
}
