/*
 * Checks the role attribute panel's equipment, skill and weapon blocks, mostly by driving a
 * GameRun with scripts and reading the screen, item manager and LTRoleAttrMgr. Several tests
 * change state directly through Items (add, remove, set coins) and then reopen the panel so its
 * slots and red dots refresh from that state before tapping. WearMergedSet equips each slot's
 * merged item through sdItemMsg.notifyEquipItem. The closing avatar test needs no GameRun: it
 * builds a host object and part suites by hand for LT.LTAvtarHelper.
 */
using UnityEngine;
using Xunit;

// The role attribute panel (equipment, skills, weapon), opened from the hub's RoleAttr / WeaponSkill / WeanponBtn.
// A fresh role owns the weapon 1011001 and the five starter items (X01) in its bag; X01 + 3x201 + 1x205 -> X02,
// X02 -> X03 on an advance, X03 + 5x201 + 1x211 -> X04 (last). The hero's stats: RoleProp's level row (20 ~ 30), the
// weapon in hand (1011001: 20 ~ 40) and the item of the shared weapon level (0: 1091100, +10 max attack).
public class RoleAttrTests
{
    /// <summary>
    /// Prefix for paths such as BackBtn, so a click reaches this panel's button and not another
    /// panel's button of the same name.
    /// </summary>
    const string Panel = "LTRoleAttrUI/";
    /// <summary>
    /// One starter template per equipment slot, each ending in 01 (X01); adding 1 gives that slot's
    /// merged X02.
    /// </summary>
    static readonly int[] Starters = { 1011101, 1011201, 1011401, 1011501, 1011601 };

    static sdGameItemMgr Items => Singleton<sdGameItemMgr>.Instance;

    // Every slot holds its X02 item (merged, not yet advanced).
    static void WearMergedSet()
    {
        // For example, 1011101 becomes 1011102. The new item's instance id, as a string, is what
        // notifyEquipItem takes.
        foreach (int tid in Starters)
            sdItemMsg.notifyEquipItem(Items.AddItem(tid + 1, 1).instanceID.ToString(), 1);
    }

    [Fact]
    public void Blocks_OpenFromHubAndMap_BackReturns()
    {
        using var run = new GameRun();
        // RoleAttr opens the panel on the equipment block only, while WeaponSkill, below, opens it
        // on the skill block.
        string s = run.Do("click RoleAttr\nwait 0.5\nscreen");
        Assert.Contains("EquipBlock", s);
        Assert.DoesNotContain("WeaponBlock", s);
        // The pattern requires a positive combat value with no leading zero.
        Assert.Matches("CombatValue: Text \"[1-9][0-9]*\"", s);
        s = run.Do("click " + Panel + "BackBtn\nwait 0.5\nclick WeaponSkill\nwait 0.5\nscreen");
        Assert.Contains("SkillBlock", s);
        Assert.DoesNotContain("EquipBlock", s);
        s = run.Do("click " + Panel + "BackBtn\nwait 0.5\nscreen");
        Assert.DoesNotContain("LTRoleAttrUI(Clone)", s);
        // Back from the panel returns to the hub, which is LTSelectRoleUI.
        Assert.Contains("LTSelectRoleUI", s);

        // The level map is opened directly here. Opening the panel from the map hides the map, and
        // closing the panel shows it again.
        sdUICharacter.Instance.ShowLTLevelMapUI();
        s = run.Do("click weaponStrengthen\nwait 0.5\nscreen");
        Assert.Contains("WeaponBlock", s);
        Assert.False(RPGPanelBase<LTLevelMapUI>.instance.gameObject.activeSelf);
        run.Do("click " + Panel + "BackBtn\nwait 0.5");
        Assert.True(RPGPanelBase<LTLevelMapUI>.instance.gameObject.activeSelf);
    }

    [Fact]
    public void RoleStatsSubPanel_ShowsHeroStats()
    {
        using var run = new GameRun();
        string s = run.Do("click RoleAttr\nwait 0.5\nclick roleAttrSubuiBtn\nscreen");
        // A fresh hero is at level 1 with 0 of 100 experience.
        Assert.Contains("RoleLevel: Text \"1\"", s);
        Assert.Contains("LevelExpText: Text \"0 / 100\"", s);
        // The attack range 40 ~ 80 is the sum of three sources: the minimum is 20 (level row) + 20
        // (weapon) = 40, and the maximum is 30 + 40 + 10 (shared weapon-level item) = 80.
        Assert.Contains("roleAttackValue: Text \"40 ~ 80\"", s);
        Assert.Contains("roleHpValue: Text \"500\"", s);
        s = run.Do("click CloseRoleAttrSubUIBtn\nscreen");
        Assert.DoesNotContain("CloseRoleAttrSubUIBtn: Button", s);
    }

    [Fact]
    public void EquipSlot_EquipsThenRecipeThenMerges()
    {
        using var run = new GameRun();
        // The first tap on the helmet slot equips the starter from the bag and shows its defense
        // message.
        string s = run.Do("click RoleAttr\nwait 0.5\nclick Item_Helmet\nwait 1\nscreen");
        Assert.Contains("MsgLine: Text \"防御：13\"", s);
        Assert.NotNull(Items.getEquipItemByPos(1));

        // Tapping the equipped helmet opens the recipe for its X02, which needs 3 of item 201 and
        // shows 0 / 3.
        s = run.Do("click Item_Helmet\nwait 0.1\nscreen");
        Assert.Contains("ItemName: Text \"精良头盔\"", s);
        Assert.Contains("ItemCount: Text \"0 / 3\"", s);
        // GoGetItemBtn closes the merge sub panel.
        run.Do("click GoGetItemBtn\nwait 0.1");
        Assert.False(RPGPanelBase<LTRoleAttrUI>.instance.getPanelObject("EquipMergeSubUI").gameObject.activeSelf);

        Items.AddItem(201, 3);
        Items.AddItem(205, 1);
        // The panel is reopened so the slot sees the new materials. The tap then merges 1011101
        // into 1011102 and spends all 3 of item 201.
        run.Do("click " + Panel + "BackBtn\nwait 0.5\nclick RoleAttr\nwait 0.5\nclick Item_Helmet\nwait 0.1");
        Assert.Equal(1011102, Items.getEquipItemByPos(1).templateID);
        Assert.Equal(0, Items.GetItemCount(201));
        // After the merge settles, another tap on the helmet only reports that it is already
        // equipped.
        s = run.Do("wait 2\nclick Item_Helmet\nscreen");
        Assert.Contains("MsgLine: Text \"已装备该物品\"", s);
    }

    // A slot whose starter item is gone from the bag but whose recipe is held shows Valid: a tap, and the paid one-key
    // advance, merge it (X02) instead of looking up the missing starter.
    [Fact]
    public void EquipSlot_StarterGoneButMergeable_MergesOnTapAndOnOneKeyAdvance()
    {
        using var run = new GameRun();
        // The clothing starter is taken out of the bag while the clothing recipe's materials are
        // added, so only the merge can fill the slot.
        Items.RemoveCount(1011201, 1);
        Items.AddItem(201, 3);
        Items.AddItem(205, 1);
        run.Do("click RoleAttr\nwait 0.5\nclick Item_Clothing\nwait 0.5");
        Assert.Equal(1011202, Items.getEquipItemByPos(2).templateID);
        Assert.Equal(0, Items.GetItemCount(201));

        // The helmet (X03, lacking 211) stops the one-key advance's round of taps before the ring; paid, every slot merges.
        sdItemMsg.notifyEquipItem(Items.AddItem(1011103, 1).instanceID.ToString(), 1);
        // The ring's starter is removed and the ring recipe's materials are added, so the ring can
        // only be filled by merging.
        Items.RemoveCount(1011401, 1);
        Items.AddItem(201, 3);
        Items.AddItem(205, 1);
        // The 2000 coins pay for the one-key advance.
        Items.SetCoin(2000);
        run.Do("click " + Panel + "BackBtn\nwait 0.5\nclick RoleAttr\nwait 0.5\nclick EquipOnekeyAdv\nwait 0.5");
        // Read by position: 1 is the helmet, now at X04; 5 is the ring, merged to X02; 4 still
        // holds its starter.
        Assert.Equal(1011104, Items.getEquipItemByPos(1).templateID);
        Assert.Equal(1011402, Items.getEquipItemByPos(5).templateID);
        Assert.Equal(1011501, Items.getEquipItemByPos(4).templateID);
    }

    // The helmet's recipe lacks 205: the newest open level dropping it, under its number on the map, else the first.
    [Theory]
    [InlineData(0, "第1关", "森林里的哥布林首领")]
    [InlineData(3, "第3关", "古树守卫")]
    public void Recipe_GoGetItem_OpensLevelDroppingTheMissingMaterial(int cleared, string title, string monster)
    {
        using var run = new GameRun();
        // Slicing with [..cleared] clears the first 0 or 3 of these levels, each ended with three
        // values of 1.
        foreach (uint id in new uint[] { 11011, 11021, 11031 }[..cleared])
            sdLevelInfo.EndLevel(id, new[] { 1, 1, 1 });
        // Item 201 is given in full, so item 205 is the recipe's only lack. GoGetItemBtn then
        // opens the level chosen for it, and the asserts check that level's title and monster
        // text.
        Items.AddItem(201, 3);
        string s = run.Do("click RoleAttr\nwait 0.5\nclick Item_Helmet\nwait 1\nclick Item_Helmet\nwait 0.1\nclick GoGetItemBtn\nwait 1\nscreen");
        Assert.Contains("Title: Text \"" + title + "\"", s);
        Assert.Contains("MosterDes: Text \"" + monster + "\"", s);
    }

    [Fact]
    public void Advance_RaisesLevelWhenAllSlotsMerged_KeptAfterRestart()
    {
        using var run = new GameRun();
        // Without coins the one-key advance fails its payment. Equip_Advanced then opens a recipe
        // that lists NeedItem1, and the advance level stays 1.
        string s = run.Do("click RoleAttr\nwait 0.5\nclick EquipOnekeyAdv\nclick Equip_Advanced\nwait 0.1\nscreen");
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.Contains("NeedItem1", s);  // no slot qualifies: the first lacking slot's recipe
        Assert.Equal(1, LTRoleAttrMgr.Instance.CurAdvLevel);

        WearMergedSet();
        // The merge view is closed and the panel reopened so all five slots are seen as merged.
        // The 5-second wait covers the advance animation.
        s = run.Do("click MergeUICloseBtn\nclick " + Panel + "BackBtn\nwait 0.5\nclick RoleAttr\nwait 0.5\nclick Equip_Advanced\nwait 5\nscreen");
        Assert.Equal(2, LTRoleAttrMgr.Instance.CurAdvLevel);
        // The advance moves each merged slot one step; the helmet goes from X02 to X03.
        Assert.Equal(1011103, Items.getEquipItemByPos(1).templateID);
        Assert.Contains("AdvLevelIcon: Image Equip_adv_Lv.2", s);
        // Level 2 is the top here, so another advance only answers the max-level message.
        s = run.Do("click Equip_Advanced\nscreen");
        Assert.Contains("MsgLine: Text \"已满级\"", s);
        // RunProcess starts afresh, so the icon shows level 2 only if the level was saved.
        Assert.Contains("AdvLevelIcon: Image Equip_adv_Lv.2", run.RunProcess("click RoleAttr\nwait 0.5\nscreen"));
    }

    // The advance animation flies every slot onto the level icon, shrinking it.
    [Fact]
    public void EquipAdvanceAni_MovesEverySlotOntoTheLevelIcon()
    {
        using var run = new GameRun();
        run.Do("click RoleAttr\nwait 0.5");
        LTRoleAttrUI ui = RPGPanelBase<LTRoleAttrUI>.instance;
        // The animation is started directly. After half a second every slot sits at the level
        // icon's local position, scaled to 0.2 within 3 decimals.
        ui.DoEquipAdvanceAni();
        run.Do("wait 0.5");
        foreach (string slot in new[] { "Item_Helmet", "Item_Clothing", "Item_Ring", "Item_Cloak", "Item_Shoes" })
        {
            Assert.Equal(ui.getPanelObject("EquipLevelIcon").localPosition, ui.getPanelObject(slot).localPosition);
            Assert.Equal(0.2f, ui.getPanelObject(slot).localScale.x, 3);
        }
    }

    [Fact]
    public void Skills_ShowInfo_UpgradeAnswersUnpaid_PaidRaisesLevel()
    {
        using var run = new GameRun();
        // The upgrade button of SkillItem0 and then the one-key button are pressed with no
        // diamonds. The payment fails and skill 11001 stays at level 1.
        string s = run.Do("click WeaponSkill\nwait 0.5\nclick SkillItem0/SkillUpgradeBtn\nclick OneKeyBtn\nwait 0.1\nscreen");
        Assert.Contains("skillName: Text \"横扫\"", s);
        Assert.Contains("skillDes: Text \"挥剑横扫前方敌人，伤害随等级1提升\"", s);
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.Equal(1, Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(11001));

        // With 100 diamonds the one-key upgrade is paid and takes skill 11001 to 5, its top. At
        // that point the upgrade button is gone and the max-level text shows.
        Items.SetDiamond(100);
        s = run.Do("click OneKeyBtn\nwait 3\nscreen");
        Assert.Equal(5, Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(11001));
        Assert.Contains("maxLevel: Text \"技能已满级\"", s);
        Assert.DoesNotContain("SkillUpgradeBtn", s);
    }

    [Fact]
    public void Skill_UnownedOutfit_ShowsOffer()
    {
        using var run = new GameRun();
        run.Do("click WeaponSkill\nwait 0.5");
        // InitSkillData(true, 1) fills the list with an outfit's skills, putting skill 12001 in
        // SkillItem0 in place of the sword's.
        RPGPanelBase<LTRoleAttrUI>.instance.InitSkillData(true, 1);
        string s = run.Do("click SkillItem0/SkillUpgradeBtn\nwait 0.5\nscreen");
        Assert.Contains("skillName: Text \"大师斩\"", s);
        Assert.DoesNotContain("支付失败", s);  // no payment: the offer of the outfit (LTSingleItemPushUI) instead
        Assert.Equal(1, Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(12001));
    }

    // A skill at level 0 (not learned) shows the first band's bar empty.
    [Fact]
    public void SkillItem_LevelZero_ShowsEmptyBar()
    {
        using var run = new GameRun();
        run.Do("click WeaponSkill\nwait 0.5");
        AttrUIWeaponSkillItem item = GameObject.Find("SkillItem0").GetComponent<AttrUIWeaponSkillItem>();
        // At level 0 both the front bar and the back bar are empty.
        item.RefreshLevelProgress(0);
        Assert.Equal(0f, item.levelForeProgress.fillAmount);
        Assert.Equal(0f, item.levelBackProgress.fillAmount);
    }

    // A loaded skill weapon model replaces the one shown before it.
    [Fact]
    public void SkillWeaponModel_LoadedModelReplacesTheOldOne()
    {
        using var run = new GameRun();
        run.Do("click WeaponSkill\nwait 0.5");
        LTRoleAttrUI ui = RPGPanelBase<LTRoleAttrUI>.instance;
        GameObject model = Resources.Load<GameObject>("Model/Weapon/Sword01");
        // The same prefab is loaded twice. The wait lets Unity's end-of-frame Destroy remove the
        // first copy, leaving one child.
        ui.OnLoadSkillUIWeapopnModel(new ResLoadParams(), model);
        ui.OnLoadSkillUIWeapopnModel(new ResLoadParams(), model);
        run.Do("wait 0.1");
        Assert.Equal(1, ui.getPanelObject("skill_weaponModel").childCount);
    }

    [Fact]
    public void Weapon_UpgradeWithMaterials_ConsumesAndRaisesLevel()
    {
        using var run = new GameRun();
        // Without materials or coins, neither the awake button nor the one-key upgrade changes
        // anything. The recipe shows 0 of 2 needed, and the single upgrade button is hidden.
        string s = run.Do("click WeanponBtn\nwait 0.5\nclick AwakeButton\nclick onekeyWeaponUpgradeBtn\nwait 0.1\nscreen");
        Assert.Contains("CombatValue: Text \"265\"", s);
        Assert.Contains("WeaponNameCurr: Text \"初始之剑\"", s);
        Assert.Contains("WeaponNameNext: Text \"初始之剑·觉醒\"", s);
        Assert.Contains("ItemCount: Text \"0 / 2\"", s);
        Assert.DoesNotContain("weaponUpgradeBtn:", s);
        Assert.Equal(0, WeaponSharedLvEquipManager.curUpgradeLv);

        // Five of item 201 are added. The upgrade spends 2, so 3 are left against the next level's
        // 4 (3 / 4), and position 3 takes item 1091101.
        Items.AddItem(201, 5);
        s = run.Do("click " + Panel + "BackBtn\nwait 0.5\nclick WeanponBtn\nwait 0.5\nclick weaponUpgradeBtn\nwait 1.5\nscreen");
        Assert.Equal(1, WeaponSharedLvEquipManager.curUpgradeLv);
        Assert.Equal(3, Items.GetItemCount(201));
        Assert.Equal(1091101, Items.getEquipItemByPos(3).templateID);
        Assert.Contains("ItemAttrTxt_2: Text \"1武器等级\"", s);
        Assert.Contains("ItemCount: Text \"3 / 4\"", s);
        // The combat value rises from 265 to 285 once the upgrade settles.
        Assert.Contains("CombatValue: Text \"285\"", run.Do("wait 2\nscreen"));
        // In a fresh start the maximum attack is 100, up from 80, so the shared-level item counts
        // in the hero's stats after restart.
        s = run.RunProcess("wait 1\nscreen");
        Assert.Contains("roleAttackValue: Text \"40 ~ 100\"", s);
        Assert.Contains("roleCombatValue: Text \"285\"", s);
    }

    [Fact]
    public void Weapon_OneKeyLevelPaidFromCoins_ScalesTheAttackText()
    {
        using var run = new GameRun();
        // Exactly 3000 coins pay for the one-key level, so the coin count ends at 0.
        Items.SetCoin(3000);
        run.Do("click WeanponBtn\nwait 0.5\nclick onekeyWeaponUpgradeBtn");
        Transform text = RPGPanelBase<LTRoleAttrUI>.instance.getPanelObject("WeaponAtkText");
        float largest = 0;
        // Samples the text scale every 0.05 s for 60 samples (3 s) and keeps the largest. The
        // pulse must peak between 1.1 and 1.5 and end back at 1.
        for (int i = 0; i < 60; i++, run.Do("wait 0.05")) largest = Mathf.Max(largest, text.localScale.x);
        Assert.InRange(largest, 1.1f, 1.5f);
        Assert.Equal(1f, text.localScale.x);
        Assert.Equal(1, WeaponSharedLvEquipManager.curUpgradeLv);
        Assert.Equal(0, Items.GetRoleCoinCount());
    }

    [Fact]
    public void AwakenPanel_ShowsCurrentAndNext_MaxShowsTip()
    {
        using var run = new GameRun();
        run.Do("click WeanponBtn\nwait 0.5");
        // Opens the awaken panel for weapon 1011001 directly.
        sdUICharacter.Instance.ShowWeaponAwakeUI(1011001);
        // Without coins the awake button's payment fails. The current attack bonus reads +20 and
        // no max tip is shown yet.
        string s = run.Do("click WeaponAwakeUI/AwakeButton\nwait 0.1\nscreen");
        Assert.Contains("AtkValue_1: Text \"+20\"", s);
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.DoesNotContain("MaxLvTip", s);

        // With 2000 coins the one-key awake reaches the top: weapon 1011003 is held once, the max
        // tip shows and the next-weapon entry Weapon_1 is gone.
        Items.SetCoin(2000);
        s = run.Do("click WeaponAwakeUI/OnekeyAwakeButton\nwait 2.5\nscreen");
        Assert.Equal(1, Items.GetItemCount(1011003));
        Assert.Contains("MaxLvTip: Text", s);
        Assert.DoesNotContain("Weapon_1", s);
        s = run.Do("click WeaponAwakeUI/BackBtn\nscreen");
        Assert.DoesNotContain("WeaponAwakeUI(Clone)", s);
    }

    [Fact]
    public void LongPressOnItem_ShowsTipNextToItem_UntilReleased()
    {
        using var run = new GameRun();
        run.Do("click RoleAttr\nwait 0.5\nclick Equip_Advanced\nwait 0.5");
        // The tip does not appear at the moment of the press; it appears only after the
        // half-second hold below.
        string s = run.Do("press NeedItem1\nscreen");
        Assert.DoesNotContain("LTPressTipUI(Clone)", s);
        s = run.Do("wait 0.5\nscreen");
        // The dump is cut from the tip's root onward, so the checks below match only text inside
        // the tip.
        string tip = s.Substring(s.IndexOf("LTPressTipUI(Clone)"));
        Assert.Contains("ItemName: Text \"强化石\"", tip);
        Assert.Contains("ItemDes: Text \"合成装备与升级武器的材料\"", tip);
        Assert.Contains("ItemClass: Image Equip_", tip);
        Vector3 item = GameObject.Find("NeedItem1").transform.position;
        // The tip is placed 30 left of and 60 above the item's position; for an item at (100, 200)
        // it would sit at (70, 260).
        Assert.Equal(new Vector2(item.x - 30, item.y + 60), ((RectTransform)RPGPanelBase<LTPressTipUI>.instance.msg).anchoredPosition);
        s = run.Do("release\nscreen");
        Assert.DoesNotContain("LTPressTipUI(Clone)", s);
    }

    [Fact]
    public void RedDots_LightOnlyWhenSomethingCanBeMergedOrBought()
    {
        using var run = new GameRun();
        string s = run.Do("screen");
        // A fresh save lights neither hub red dot.
        Assert.DoesNotContain("weaponRedPoint", s);
        Assert.DoesNotContain("skillRedPoint", s);
        // With 499 coins plus the weapon materials, only the weapon dot lights. Raising the coins
        // to 500 also lights the skill dot. The panel is reopened each time so the hub refreshes
        // its dots.
        Items.SetCoin(499);
        Items.AddItem(201, 5);
        Items.AddItem(211, 1);
        s = run.Do("click RoleAttr\nwait 0.5\nclick " + Panel + "BackBtn\nwait 0.5\nscreen");
        Assert.Contains("weaponRedPoint", s);
        Assert.DoesNotContain("skillRedPoint", s);
        Items.SetCoin(500);
        s = run.Do("click RoleAttr\nwait 0.5\nclick " + Panel + "BackBtn\nwait 0.5\nscreen");
        Assert.Contains("skillRedPoint", s);
    }

    [Theory]
    [InlineData(true, EquipBtnState.Valid)]
    [InlineData(false, EquipBtnState.Invalid)]
    public void EquipBtnState_OfAdvanceItem_FollowsMaterials(bool enough, EquipBtnState state)
    {
        using var run = new GameRun();
        // Equips the helmet starter by its uid, then gives 3 or 2 of item 201 against the recipe's
        // 3, plus the one item 205.
        sdItemMsg.notifyEquipItem(Items.getItemUIDByTID(1011101).ToString(), 1);
        Items.AddItem(201, enough ? 3 : 2);
        Items.AddItem(205, 1);
        Assert.Equal(state, LTRoleAttrMgr.Instance.GetEquipBtnState(1011101));
        Assert.Equal(EquipBtnState.Equiped, LTRoleAttrMgr.Instance.GetEquipBtnState(1011201));
        // The lacking item id is 0 when nothing is missing; otherwise it is the first missing
        // material, here 201.
        Assert.Equal(enough ? 0 : 201, LTRoleAttrMgr.Instance.GetMergeItemLackItemId(1011101));
    }

    /// <summary>
    /// A no-op ILTAvtar so the helper has a host to report to.
    /// </summary>
    class AvatarHost : ILTAvtar
    {
        public void RefreshAvatar() { }
        public void NotifySkinnedMeshChanged(SkinnedMeshRenderer renderer) { }
        public void NotifyStaticMeshChanged(MeshRenderer renderer) { }
    }

    // A suite holding one part: skinned on bones[0] (its root) and the others under it, or a static mesh.
    static GameObject Suite(string part, params string[] bones)
    {
        GameObject suite = new GameObject("Suite");
        GameObject go = new GameObject(part);
        go.transform.parent = suite.transform;
        if (bones.Length == 0)
        {
            go.AddComponent<MeshRenderer>();
            return suite;
        }
        Transform[] t = new Transform[bones.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            t[i] = new GameObject(bones[i]).transform;
            t[i].parent = i == 0 ? suite.transform : t[0];
        }
        SkinnedMeshRenderer skin = go.AddComponent<SkinnedMeshRenderer>();
        skin.bones = t;
        skin.rootBone = t[0];
        return suite;
    }

    // LT.LTAvtarHelper swaps parts onto a host: a skinned part onto the host's bones (the ones it lacks made), a static
    // mesh onto a bind node; a part it cannot place is not given back.
    [Fact]
    public void AvatarHelper_AttachesPartsOnlyWhereTheHostHasTheirNodes()
    {
        // The host has Bip01 with Spine beneath it, and a bind node "Hand" is placed at Spine.
        GameObject host = new GameObject("Host");
        Transform hip = new GameObject("Bip01").transform;
        hip.parent = host.transform;
        new GameObject("Spine").transform.parent = hip;
        var helper = new LT.LTAvtarHelper();
        helper.Init(host, new AvatarHost());
        helper.AddBindNode("Hand", hip.Find("Spine").gameObject);

        // The host lacks Tail, so the helper creates it under the host's Bip01. The swapped body
        // then hangs directly under the host.
        GameObject body = helper.ChangeAvatarInteral(Suite("Body", "Bip01", "Spine", "Tail"), "Suite", "Body", "");
        Transform[] bones = body.GetComponent<SkinnedMeshRenderer>().bones;
        Assert.Equal(new[] { "Bip01", "Spine", "Tail" }, System.Array.ConvertAll(bones, b => b.name));
        Assert.Same(hip, bones[2].parent);
        Assert.Same(host.transform, body.transform.parent);

        // The Cape's root bone Root2 is not on the host, so no part is returned.
        Assert.Null(helper.ChangeAvatarInteral(Suite("Cape", "Root2"), "Suite", "Cape", ""));
        // A static mesh aimed at a bind node that was never added ("Back") is refused. The same
        // mesh aimed at "Hand" is parented to Spine.
        Assert.Null(helper.ChangeAvatarInteral(Suite("Sword"), "Suite", "Sword", "Back"));
        Assert.Same(hip.Find("Spine"), helper.ChangeAvatarInteral(Suite("Sword"), "Suite", "Sword", "Hand").transform.parent);
    }
}
