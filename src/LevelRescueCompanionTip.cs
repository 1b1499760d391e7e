/*
 * Shows the rescue-companion tip when triggered, passing the trigger's first parameter through
 * unchanged.
 */
using UnityEngine;

public class LevelRescueCompanionTip : sdTriggerReceiver
{
    public override void OnTriggerHitted(UnityEngine.GameObject obj, int[] param)
    {
        base.OnTriggerHitted(obj, param);
        Singleton<sdUICharacter>.Instance.ShowRescueCompanionTip(param[0]);
    }
}
