/*
 * Turns a trigger hit into a rookie guide step, with param holding guide id, pause flag, button
 * index and delay seconds. A positive button index routes through delayed fight-UI coroutines;
 * otherwise the guide fires in game at once.
 */
using UnityEngine;
using System.Collections;

public class LevelTeachTip : sdTriggerReceiver
{
    public override void OnTriggerHitted( GameObject obj, int[] param)
    {
		if(LTRookieGuideManager.Instance.IsShieldGuide)
		{
			return;
		}

		if ( !LTRookieGuideManager.Instance.IsCanShowGuideUI(param[0]))
		{
			return;
		}

		// Nothing is shown on this path when the fight UI is missing or inactive.
		if ( param[2] > 0 )
		{
			if(sdFightUi.instance!=null && sdFightUi.instance.gameObject.activeInHierarchy)
			{
				if(param[1] == 1)//弹出面板，顺便暂停游戏
				{
					// The pause and UI coroutines run on their own, both waiting the same param[3]
					// seconds.
					StartCoroutine(DelayPauseGame(param[3]));
				}

				StartCoroutine(DelayShowGuideUI(param[3], param[0], param[2]));
			}


		}
		else
		{
			if(param[1] == 1)//弹出面板，顺便暂停游戏
			{
				TimeScaleControl.Instance.SetPause(true);
			}

			//初次引导，不需要通过UI进行引导，直接将彩蛋赋给屏幕
			LTRookieGuideManager.Instance.OnTriggerGuideInGame(param[0]);
		}
    }

	public IEnumerator DelayPauseGame(int delayTime)
	{

		yield return new WaitForSeconds(delayTime);
		TimeScaleControl.Instance.SetPause(true);
	}

	public IEnumerator DelayShowGuideUI(int delayTime, int guideid, int btnIndex)
	{

		yield return new WaitForSeconds(delayTime);
		sdFightUi.instance.WildBoarImgAni( guideid, btnIndex);
		
	}

}
/// <summary>
/// Fixed four-slot holder; indexes outside 0..3 throw.
/// </summary>
public class TriggerParam
{
    public int[] v = new int[4];

    public int this[int idx]
    {
        set { v[idx] = value; }
        get { return v[idx]; }
    }
}
