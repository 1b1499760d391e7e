/*
 * Shows the defend-round tip when triggered, passing the trigger's first parameter as the current
 * round, MaxRound as the total, and the localized text found under DescriptionKey.
 */
using UnityEngine;

public class LevelDefendRoundTip : sdTriggerReceiver
{
    [HowinInspectorLabel("最大波数(当前波数配在触发器第一个参数)")]
    public int MaxRound = 0;
    [HowinInspectorLabel("文字描述键值")]
    public string DescriptionKey = "DefendRoundText";

    public override void OnTriggerHitted(UnityEngine.GameObject obj, int[] param)
    {
        base.OnTriggerHitted(obj, param);
        Singleton<sdUICharacter>.Instance.showDefendRoundTip(param[0], MaxRound, LanguageManager.GetString(DescriptionKey));
    }
}
