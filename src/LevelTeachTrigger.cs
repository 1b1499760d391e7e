/*
 * Shows an in-game tutorial step the first time a Player-tagged collider enters this trigger,
 * optionally pausing the game. Skill guides go through the fight UI with SkillIndex; other guides
 * go through the rookie guide manager.
 */
using UnityEngine;

public class LevelTeachTrigger : MonoBehaviour
{
    public int mShowGuideId = -1;
    public bool IsPauseGame = true;

    public bool IsSkillguide = true;
    public int SkillIndex = 0;
    bool isHit = false;

    void OnTriggerEnter(Collider other)
    {
        if (Singleton<LTRookieGuideManager>.Instance.IsShieldGuide)
        {
            return;
        }

        if (!Singleton<LTRookieGuideManager>.Instance.IsCanShowGuideUI(mShowGuideId))
        {
            return;
        }

        // isHit is checked after the guide checks, so entries they block do not use up the
        // trigger. A Player entry marks it used even when the guide id is -1 or the fight UI is
        // inactive.
        if (isHit)
            return;

        if (other.gameObject.tag == "Player")
        {
            isHit = true;
            if (mShowGuideId != -1)
            {
                if (IsSkillguide)
                {
                    if (RPGPanelBase<sdFightUi>.instance != null && RPGPanelBase<sdFightUi>.instance.gameObject.activeInHierarchy)
                    {
                        if (IsPauseGame)
                            Singleton<TimeScaleControl>.Instance.SetPause(true);
                        RPGPanelBase<sdFightUi>.instance.WildBoarImgAni(mShowGuideId, SkillIndex);
                    }
                }
                else
                {
                    if (IsPauseGame)
                        Singleton<TimeScaleControl>.Instance.SetPause(true);
                    Singleton<LTRookieGuideManager>.Instance.OnTriggerGuideInGame(mShowGuideId);
                }
            }
        }
    }
}
