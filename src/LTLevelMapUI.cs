/*
 * Level map panel. Each enable shows and initializes the LTRandomPushItem found among its
 * children. RefreshUI scrolls the level content toward the current level and turns on the effect
 * of each strengthen button that the attribute manager flags. The buttons switch to the
 * role-select or role-attribute panels and hide this one, start the current level as a quick
 * start, or open the seven-day reward.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using DG.Tweening;
using UnityEngine.EventSystems;

/** 此界面显示关卡地图*/

public class LTLevelMapUI : RPGPanelBase<LTLevelMapUI>
{
    RectTransform levelContent;

    LTRandomPushItem item;

    public void Awake()
    {
        base.Awake();
        levelContent = getPanelObject("LevelContent") as RectTransform;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        if (item == null)
        {
            // The child is looked up on the first enable and then cached.
            item = GetComponentInChildren<LTRandomPushItem>();
        }

        item.gameObject.SetActive(true);
        item.InitData();
    }

    public void RefreshUI()
    {
        //刷新地图位置
        RefreshMapPos();

        RefreshBtnEffect();
    }

    public void RefreshBtnEffect()
    {
        // Each strengthen button's rotateEffect child mirrors one flag of LTRoleAttrMgr.
        GameObject rotateEffect = getPanelObject("skillStrengthen").transform.FindChild("rotateEffect").gameObject;
        rotateEffect.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsSkillBtnFlag());

        rotateEffect = getPanelObject("equipStrengthen").transform.FindChild("rotateEffect").gameObject;
        rotateEffect.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsEquipBtnFlag());

        rotateEffect = getPanelObject("weaponStrengthen").transform.FindChild("rotateEffect").gameObject;
        rotateEffect.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsWeanponBtnFlag());
    }

    /** 刷新地图的坐标*/
    public void RefreshMapPos()
    {
        // The content is reset to the origin first. For levels up to 5, or when the current item
        // would not need the map to move, it stays at its start.
        levelContent.anchoredPosition = Vector2.zero;
        if (Singleton<NewLevelManger>.Instance.LevelIndex > 5)
        {
            // 计算出一半的canvas的长度，用于相对位移
            Canvas pCanvas = UIManagerExten.UiCanvas.GetComponent<Canvas>();
            // For example, a canvas 1280 wide gives pHalf 640. An item at x 1000 gives final 360,
            // so the content slides to -360 over 0.5 s and the item ends 640 units from the
            // content's starting edge.
            float pHalf = pCanvas.transform.GetComponent<RectTransform>().rect.width / 2;

            // levelItemList is indexed directly by the current level index.
            LTLevelItem item = Singleton<NewLevelManger>.Instance.levelItemList[Singleton<NewLevelManger>.Instance.LevelIndex];
            float final = item.transform.localPosition.x - pHalf;
            if (final > 0)
            {
                final = -final;
                levelContent.DOAnchorPos(new Vector2(final, 0), 0.5f);           
            }
        }
    }

    public override void OnButtonClicked(Button btn)
    {
        if(btn.name == "BackBtn")
        {
            sdUICharacter.Instance.ShowLTSelectRoleUI(false);
            sdUICharacter.Instance.HideLTLevelMapUI();
        }
        else if(btn.name == "skillStrengthen")
        {
            Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Skill, BackUI.levelMapUI);
            sdUICharacter.Instance.HideLTLevelMapUI();
        }
        else if(btn.name == "weaponStrengthen")
        {
            Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Weapon, BackUI.levelMapUI);
            sdUICharacter.Instance.HideLTLevelMapUI();
        }
        else if(btn.name == "equipStrengthen")
        {
            Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Equip, BackUI.levelMapUI);
            sdUICharacter.Instance.HideLTLevelMapUI();
        }
        else if(btn.name == "QuickStartBtn")
        {
            //这里直接开始的逻辑仿照快速开始按钮
            LTLevelItem item = Singleton<NewLevelManger>.Instance.levelItemList[Singleton<NewLevelManger>.Instance.LevelIndex];
            // The flag is set before item.OnClick, so it is already in place when the level item
            // runs its start logic.
            Singleton<NewLevelManger>.Instance.IsQuickStartBtn = true;
            item.OnClick();
        }
        else if (btn.name == "SevenDayGift")
        {
            SevenDayRewardManager.ShowSevenDayReward();
        }
    }
}
