/*
 * Hooks the actor on the same object so that, when the actor enters a chosen boss skill, a
 * one-time skill guide shows on the fight UI and the game may pause.
 */
using UnityEngine;

public class SkillTeachNotify : MonoBehaviour
{
    public int SkillIndex;//第几个技能
    public int BossSkillId = -1;//BOSS技能ID
    public int GuideID = -1;//引导ID
    private sdGameActor actor;
    private bool IsShow;
    public bool IsPauseGame = true;   //是否暂停游戏
    public bool IsSkillguide = true;  //技能引导是否一次
    // Use this for initialization
    void Start()
    {
        // Without an actor the component disables itself; with one, it replaces the actor's
        // NotifySkillEnter handler.
        actor = this.GetComponent<sdGameActor>();
        if (actor == null)
        {
            this.enabled = false;
            return;
        }
        actor.NotifySkillEnter = SkillEnter;
    }
    private void SkillEnter(int  skillID)
    {
        if (Singleton<LTRookieGuideManager>.Instance.IsShieldGuide) return;
        if (!Singleton<LTRookieGuideManager>.Instance.IsCanShowGuideUI(GuideID)) return;
        //技能为BOSS技能且设置了引导ID
        if ((BossSkillId != -1) && (skillID == BossSkillId) && (GuideID != -1) && (IsSkillguide==true))
        {
            // Cleared before the UI check, so the guide is used up even when the fight UI is not
            // active.
            IsSkillguide = false;
            if(RPGPanelBase<sdFightUi>.instance !=null && RPGPanelBase<sdFightUi>.instance.gameObject.activeInHierarchy)
            {
                if(IsPauseGame==true)
                {
                    Singleton<TimeScaleControl>.Instance.SetPause(true);
                }
                RPGPanelBase<sdFightUi>.instance.WildBoarImgAni(GuideID, SkillIndex);
            }
        }
    }
}
