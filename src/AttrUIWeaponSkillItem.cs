/*
 * Drives one weapon skill row of the role attribute panel: it shows the skill's name, level,
 * description, icon and a two-layer level progress bar, and lets the player buy the next level. A
 * click is paid through LPayLogicExten.dealUpgrade, and on success UpgradeSkill updates the skill,
 * redraws the row and starts DelayCloseEffect. That coroutine times a flying effect, an explosion,
 * a level flash and the combat score animation from the length of the row's particle effect.
 * RefreshLevelProgress records which band the level falls in, and SkillInfoFlashAni later reads it
 * to pick the flash colour.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 武器技能条目
/// </summary>
public class AttrUIWeaponSkillItem : MonoBehaviour
{

    public Text skillName;               //武器技能名字
    public Text skillLevel;              //武器技能等级
    public Text skillDes;                //武器脾气描述
    public Image skillIcon;              //技能Icon
    public int index;                    //武器技能ID（0~5）
    public GameObject upgradeEffect;     //升级特效
    private Button mBtn;                 //武器技能点击按钮
    public GameObject maxLevel;          //武器技能已满级

    /// <summary>
    /// Target the shared flying effect moves to in DelayCloseEffect, taken by its local X and Y.
    /// </summary>
    public Transform effectDesPos;       //飘动方向
    public Image levelForeProgress;      //技能升级进度条
    public Image levelBackProgress;      //技能升级进度条

    /// <summary>
    /// Set by RefreshInfo; 0 means the row holds no skill, and RefreshInfo stops before drawing it.
    /// </summary>
    public int mSkillid = 0;             //技能id
    /// <summary>
    /// Kept across RefreshInfo calls that pass -1, and handed to NoWeaponBuyRole before any
    /// payment.
    /// </summary>
    public int mSuitFromSkill = 0;       //武器对应Suit下标

    /// <summary>
    /// Cached current level from RefreshShortWeaponSkill; both the payment config lookup and the
    /// upgrade request use this value plus one.
    /// </summary>
    private int mSkillLevel = 0;         //技能等级 
    public Image upgradeEffectImg;       //升级后技能等级上方有个一闪而过的特效
    private Sequence mSeq;
    public bool isBackAni = true;

    /// <summary>
    /// Captured in UpgradeSkill before the upgrade, so DelayCloseEffect can animate the change from
    /// this score to newScore.
    /// </summary>
    private int preScore;                //战斗力
    private int newScore;                //战斗力
    /// <summary>
    /// Band index written by RefreshLevelProgress; SkillInfoFlashAni uses it to choose between the
    /// blue and yellow flash sprites.
    /// </summary>
    private int upgradeEffectImgIndex;   //特效资源下标

    /// <summary>
    /// Refreshed in RefreshShortWeaponSkill; when true, a click only shows a tip and
    /// ForceSkillUpgrade does nothing.
    /// </summary>
    public bool isMax = false;           //技能满级

    private int starPosX = 23;           //起始升级星点
    private float fristAni = 1f;

    private SkillBtnType mType;          //技能类型，长枪、巨锤、射手、技师、（巫师没有）

    public void Awake()
    {
        // The first Button found on this object or its children is used; the listener added here
        // is removed again in OnDestroy.
        mBtn = transform.GetComponentInChildren<Button>();
        if (mBtn != null)
        {
            mBtn.onClick.AddListener(OnSkillUpgradeBtnClick);
        }
    }

    public void OnDestroy()
    {
        if (mBtn != null)
        {
            mBtn.onClick.RemoveListener(OnSkillUpgradeBtnClick);
        }
    }
    /// <summary>
    /// 技能升级按钮点击
    /// </summary>
    public void OnSkillUpgradeBtnClick()
    {
        if (isMax)
        {
            sdUICharacter.Instance.ShowMsgLine(LanguageManager.GetString("SkillTipFull"));
        }
        else
        {
            // When NoWeaponBuyRole returns true for this row's suit, the click ends here with no
            // payment.
            if (RPGPanelBase<LTRoleAttrUI>.instance.NoWeaponBuyRole(mSuitFromSkill))
            {
                return;
            }

            // Requests the next level; UpgradeSkill runs only from the callback on a success code,
            // so a failed payment leaves the row unchanged.
            LPayLogicExten.dealUpgrade(null, mSkillid, mSkillLevel + 1, (result, i1, i2) =>
            {
                if (result.code == PayResultCode.PayResultCodeSuccess)
                {
                    UpgradeSkill();
                }
            });
        }
    }
    /// <summary>
    /// 强制升级（MaxLevelUp）
    /// </summary>
    public void ForceSkillUpgrade()
    {
        if (isMax)
        {
            return;
        }
        // Skips payment and passes true on to UpgradeRoleSkill.
        UpgradeSkill(true);
    }

    /// <summary>
    /// 技能升级
    /// 
    /// 处于满级的话，点击之后提示
    /// 武器技能组件按升级需求，技能名和技能描述会闪烁变白一下。
    /// 技能等级，进度条，星点跟随技能升级，进度条满了后自动跳转至下一级，
    /// 技能等级加一级，进度条和星点重置。
    /// </summary>
    void UpgradeSkill(bool isMaxLevelUP = false)
    {
        upgradeEffect.SetActive(true);
        // Score before the upgrade is applied; the score after it is read later in
        // DelayCloseEffect.
        preScore = sdConfDataMgr.Instance().NewPlayerScore();
        if (RPGPanelBase<LTRoleAttrUI>.instance && RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy)
        {
            // The mask shown here is hidden in the tween callback of DelayCloseEffect once the
            // flying effect lands.
            RPGPanelBase<LTRoleAttrUI>.instance.ShowMask();
            for (int i = 0, count = RPGPanelBase<LTRoleAttrUI>.instance.weaponSkillItem.Count; i < count; i++)
            {
                RPGPanelBase<LTRoleAttrUI>.instance.weaponSkillItem[i].RefreshRedpoint();
            }
        }
        // The skill manager is updated first, so RefreshShortWeaponSkill and GetSkillLevel below
        // read the level as it stands after UpgradeRoleSkill, and upgradeEffectImgIndex is
        // recomputed for it.
        Singleton<sdGameSkillMgr>.Instance.UpgradeRoleSkill(mSkillid, isMaxLevelUP);
        RefreshShortWeaponSkill(mSkillid);
        // The item record for the skill is stored with count 1 and the current level.
        LItem item = LItemManager.Instance.GetItem(mSkillid);
        item.Count = 1;
        item.Level = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(mSkillid);
        item.Save();
        RPGPanelBase<LTRoleAttrUI>.instance.RefreshSkillOnekeyBtn();

        ParticleSystem particleSystem = upgradeEffect.GetComponent<ParticleSystem>();
        particleSystem.Play();

        // The length is the longest time among the emitting child systems; DelayCloseEffect waits
        // a third of it before the flight and two thirds after.
        float effectLength = ParticleSystemLength(upgradeEffect.transform);
        // If the effect loops, effectLength is -1 and every wait in the coroutine becomes shorter.
        StartCoroutine(DelayCloseEffect(effectLength, item.Level));

    }
    #region 技能等级一闪而过的特效
    public void SkillInfoFlashAni(int skillLevel)
    {
        if (upgradeEffectImg != null)
        {
            upgradeEffectImg.gameObject.SetActive(true);
            float offsetX = GetOffsetX(skillLevel);
            upgradeEffectImg.transform.localPosition = new Vector3(offsetX, 21.4f, 0);
            // upgradeEffectImgIndex was set by RefreshLevelProgress during the upgrade, so bands 0
            // and 2 flash blue and any other band flashes yellow.
            if (upgradeEffectImgIndex == 0 || upgradeEffectImgIndex == 2)  //没有零星
            {
                upgradeEffectImg.SetSpriteByName("PanelAtlas/RoleAttrAtlas", "skill_levelJindu_blue");
            }
            else
            {
                upgradeEffectImg.SetSpriteByName("PanelAtlas/RoleAttrAtlas", "skill_levelJindu_yellow");
            }
            // Plays every LtScaleAni under this row, not only the flash image.
            LtScaleAni[] scaleAnis = this.transform.GetComponentsInChildren<LtScaleAni>();
            for (int i = 0; i < scaleAnis.Length; i++)
            {
                scaleAnis[i].DoAni();
            }
        }

    }
    /// <summary>
    /// Maps a level to one of ten horizontal slots across the bar. Level 23 gives slot 3 and X =
    /// 26.9 + 2 * 15 = 56.9; level 20 gives slot 0, treated as 10, so X = 161.9 at the end of a
    /// full band.
    /// </summary>
    public float GetOffsetX(int skillLevel) //升级后技能等级上有一闪而过动画
    {
        int slot = skillLevel % 10;
        if (slot == 0)
        {
            slot = 10;
        }

        float pos = 26.9f + (slot - 1) * 15;
        return pos;
    }
    #endregion
    /// <summary>
    /// 刷新武器技能界面信息
    /// </summary>
    public void RefreshInfo(int skillId = 0, SkillBtnType pBtnType = SkillBtnType.None, int suitIndex = -1)
    {
        // Each refresh hides the upgrade effect and clears any rotation of the row before showing
        // data.
        upgradeEffect.SetActive(false);
        mSkillid = skillId;

        if (suitIndex != -1)
        {
            mSuitFromSkill = suitIndex;
        }
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        mType = pBtnType;
        if (skillId == 0)
        {
            return;
        }
        // Only ShortWeapon rows are drawn; the other types stop after storing the id and type.
        switch (pBtnType)
        {
            case SkillBtnType.None:

                break;
            case SkillBtnType.ShortWeapon: //近战技能
                RefreshShortWeaponSkill(skillId);
                break;
            case SkillBtnType.LongWeapon:  //long

                break;
            case SkillBtnType.PetSkill:    //宠物技能 

                break;

            default:
                break;
        }
    }
    /// <summary>
    /// 刷新长枪类武器界面信息
    /// </summary>
    /// <param name="skillId"></param>
    public void RefreshShortWeaponSkill(int skillId)
    {       
        // Name and icon come from the skill config table; level and description come from the
        // skill manager.
        Hashtable ht = sdConfDataMgr.Instance().GetSkill(skillId.ToString());
        string skillLevelStr = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(skillId).ToString();
        string skillNameStr = ht["strName"].ToString();//技能名字
        string skillIconStr = ht["icon"].ToString();
        string skillDesStr = Singleton<sdGameSkillMgr>.Instance.GetSkillDes(skillId);

        mSkillLevel = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(mSkillid);
        isMax = Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillId);

        #region 升级需要的时间 ，用道具也是这里
        // Below max level, the button's PayBtnCmpt is filled with the pay config for the next
        // level; at max level the button is hidden below instead.
        if (!isMax)
        {
            LPayItem pPayitem = LPaymentConfigManager.GetPayConfigItem(skillId, mSkillLevel + 1);
            PayBtnCmpt pc = mBtn.GetComponent<PayBtnCmpt>();
            if (pc != null)
            {
                pc.RefreshBtn(pPayitem);
            }
        }
        #endregion

        RefreshLevelProgress(int.Parse(skillLevelStr));

        skillLevel.text = skillLevelStr;
        skillName.text = skillNameStr;
        skillDes.text = skillDesStr;
        skillIcon.SetSpriteByName(skillIconStr);

        // Exactly one of the upgrade button and the max level marker is shown.
        mBtn.gameObject.SetActive(!isMax);
        maxLevel.SetActive(isMax);
    }


    /// <summary>
    /// parent传入要计算持续时间的特效的父节点
    /// 通过这个判断getComponentsInChildren会更接近正确结果
    /// 最后获取该特效的最长时间
    /// </summary>
    /// <param name="transform"></param>
    private float ParticleSystemLength(Transform transform)
    {

        // Only systems with emission enabled count; the result is the largest of their times, or 0
        // if there are none.
        ParticleSystem[] cps = transform.GetComponentsInChildren<ParticleSystem>();
        float timeLength = 0f;
        foreach (ParticleSystem ps in cps)
        {
            if (ps.enableEmission)
            {
                // Any looping system ends the search at once with -1, ignoring the others.
                if (ps.loop)
                {
                    return -1f;
                }

                float cpsTime = 0f;
                // With no emission rate, only the start burst matters: delay plus lifetime.
                // Otherwise emission lasts for the duration, so the time is delay plus the longer
                // of duration and lifetime. Delay 0.2, duration 1 and lifetime 1.5 give 1.7.
                if (ps.emissionRate <= 0f)
                {
                    cpsTime = ps.startDelay + ps.startLifetime;
                }
                else
                {
                    cpsTime = ps.startDelay + Mathf.Max(ps.duration, ps.startLifetime);
                }

                if (cpsTime > timeLength)
                {
                    timeLength = cpsTime;
                }
            }
        }
        return timeLength;
    }

    IEnumerator DelayCloseEffect(float Delaytime, int skillLevel = 0)
    {
        // With a length of 1.5, this first wait is 0.5 s.
        yield return new WaitForSeconds(Delaytime / 3f);

        Vector3 pos = skillIcon.transform.localPosition;
        GameObject go = RPGPanelBase<LTRoleAttrUI>.instance.upgradeEffectBinqiu;
        // The shared effect object from the panel is moved under this row before its local
        // position is set from the icon's.
        go.transform.SetParent(this.transform);
        go.transform.localPosition = pos;//技能图标处
        go.SetActive(true);

        // X and Y are tweened separately over the same 0.5 s, X with the panel's ease curve. Only
        // completion of the X tween ends the flight and starts the explosion, the level flash and
        // the mask release.
        go.transform.DOLocalMoveX(effectDesPos.transform.localPosition.x, 0.5f).OnComplete(() =>
        {
            Debug.Log("CompleteAni----: " + this.transform.gameObject.name);

            go.SetActive(false);
            RPGPanelBase<LTRoleAttrUI>.instance.upgradeEffectExplode.SetActive(true);
            ParticleSystem pt = RPGPanelBase<LTRoleAttrUI>.instance.upgradeEffectExplode.GetComponent<ParticleSystem>();
            pt.Play();


            SkillInfoFlashAni(skillLevel);
            RPGPanelBase<LTRoleAttrUI>.instance.HideMask();

        }).SetEase(RPGPanelBase<LTRoleAttrUI>.instance.upgradeEffectCur);

        go.transform.DOLocalMoveY(effectDesPos.transform.localPosition.y, 0.5f);

        // Covers the rest of the effect length plus the 0.5 s flight; with a length of 1.5 this is
        // 1.5 s, so the score animation starts 2 s after the upgrade.
        yield return new WaitForSeconds(Delaytime * 2f / 3f + 0.5f);

        newScore = sdConfDataMgr.Instance().NewPlayerScore();
        RPGPanelBase<LTRoleAttrUI>.instance.InitCombatValueChangeAni(preScore, newScore);

        // One more second passes before the row effect is hidden; the panel's explosion is hidden
        // too, but only while the panel is still active.
        yield return new WaitForSeconds(1f); //特效等待久一点
        upgradeEffect.SetActive(false);

        if (RPGPanelBase<LTRoleAttrUI>.instance && RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTRoleAttrUI>.instance.upgradeEffectExplode.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新技能进度条
    /// 进度条有10个进度，每级的技能等级有10个
    /// </summary>
    /// <param name="pLevel"></param>
    public void RefreshLevelProgress(int pLevel)
    {
        float backValue;
        float foreValue;
        // Negative levels empty both bars and leave upgradeEffectImgIndex unchanged.
        if (pLevel < 0)
        {
            //报错了
            foreValue = 0;
            backValue = 0;
        }
        else
        {
            // Each band covers ten levels. Level 23 gives Band 2, Level 3 and backLevel 7.
            int Band = pLevel / 10;
            int Level = pLevel % 10;
            int backLevel = 10 - Level;
            // An exact multiple of ten shows the finished band full rather than the next band
            // empty. Level 20 shows band 1 at fill 1. Level 0 has no finished band and shows band
            // 0 empty below.
            if (Level == 0 && Band > 0)
            {
                upgradeEffectImgIndex = Band - 1;
                levelForeProgress.SetSpriteByName("PanelAtlas/RoleAttrAtlas", LTRoleAttrMgr.SkillLevelProgressSpriteName[Band - 1]);
                foreValue = 1;
                backValue = 0;
            }
            else
            {
                // Band 0 shows only the front bar at Level / 10, so level 7 fills it to 0.7. The
                // back bar is emptied, but its sprite is left as it was.
                if (Band == 0)
                {
                    levelForeProgress.SetSpriteByName("PanelAtlas/RoleAttrAtlas", LTRoleAttrMgr.SkillLevelProgressSpriteName[Band]);
                    foreValue = Level / 10f;
                    backValue = 0;
                }
                else
                {
                    // From band 1 up, the back bar shows the previous band's sprite filling the
                    // remainder. Level 23 shows band 2 at 0.3 in front and band 1 at 0.7 behind.
                    levelForeProgress.SetSpriteByName("PanelAtlas/RoleAttrAtlas", LTRoleAttrMgr.SkillLevelProgressSpriteName[Band]);
                    levelBackProgress.SetSpriteByName("PanelAtlas/RoleAttrAtlas", LTRoleAttrMgr.SkillLevelProgressSpriteName[Band - 1]);
                    foreValue = Level / 10f;
                    backValue = backLevel / 10f;
                }

                upgradeEffectImgIndex = Band;
            }
        }
        levelForeProgress.fillAmount = foreValue;
        levelBackProgress.fillAmount = backValue;
    }

    public void RefreshRedpoint()
    {
        // Same pay button refresh as in RefreshShortWeaponSkill, using the cached id and level; at
        // max level nothing changes.
        if (!isMax)
            {
                LPayItem pPayitem = LPaymentConfigManager.GetPayConfigItem(mSkillid, mSkillLevel + 1);
                PayBtnCmpt pc = mBtn.GetComponent<PayBtnCmpt>();
                if (pc != null)
                {
                    pc.RefreshBtn(pPayitem);
                }
            }
    }
}
