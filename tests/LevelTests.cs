/*
 * Drives the level map, level panel, sweeps, ready-war panel, results and rewards through GameRun
 * scripts. It asserts on screen dumps and on singletons such as NewLevelManger, QuickEndManager
 * and sdGameItemMgr. Each test opens its own run in a using declaration, so the run is disposed
 * when the test returns. State is seeded before the walk: sdLevelInfo.EndLevel records finished
 * levels and their goals, and Give adds items. ToMap then walks from the hub to the map, and Node
 * cuts one panel's block out of a dump so an assert cannot match another panel's text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Level map, level panel, sweeps, ready-war, results and rewards. Map nodes Level1..Level6 are levels 11011..11061,
// Level7 is 12011; a fresh role has level 1 open, attack 30 (level 2 asks 60), no sweep tickets (item 299).
public class LevelTests
{
    /// <summary>
    /// Clicks the hub's start and then the ready-war panel's StartGame, waiting for each panel to
    /// open.
    /// </summary>
    const string ToMap = "click StartGameBtn\nwait 1\nclick StartGame\nwait 2";
    static NewLevelManger Levels => Singleton<NewLevelManger>.Instance;
    static int Count(int tid) => Singleton<sdGameItemMgr>.Instance.GetItemCount(tid);
    /// <summary>
    /// Adds n of item tid through the offline handler of the bag single-enter message.
    /// </summary>
    static void Give(int tid, int n) => sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, tid, n);

    // The screen lines of one node, up to the next sibling at its indent.
    static string Node(string screen, string name)
    {
        // Group 1 captures the node's indent. The repeated group takes each following line
        // indented deeper and stops at the first line at the same or smaller indent. For "  A: x\n
        // B\n  C\n" and name A, the match is the A and B lines. The name must be followed by ':'
        // or a line end, so Level1 never matches a Level10 line.
        Match m = Regex.Match(screen, "(?m)^( *)" + Regex.Escape(name) + "(:.*)?\\n((\\1 +.*\\n)*)");
        // Names the missing node in the failure, instead of failing later on an empty string.
        Assert.True(m.Success, name + " not on screen");
        return m.Value;
    }

    [Fact]
    public void ReadyWar_ShowsOutfitPetUpsell_UpgradeUnpaid_StartOpensMap()
    {
        using var run = new GameRun();
        string s = run.Do("click StartGameBtn\nwait 1\nscreen");
        Assert.Contains("RoleNameTxt: Text \"默认装扮\"", s);
        // The unowned, unlocked pets are offered: 精灵三 is locked until map level 5.
        for (int i = 0; i < 6; i++)
            Assert.Matches("PetNameTxt: Text \"精灵[一二]\"\n *PetBtn: Button", run.Do("click ReadyWarUI/BackBtn\nwait 1\nclick StartGameBtn\nwait 1\nscreen"));
        Assert.Contains("WeaponUpgradeName: Text \"初始之剑0武器等级\"", s);
        // With no coins and payment unpaid, both upgrade buttons change nothing: the weapon level
        // stays 0, no awake star appears, and the payment-failed line shows.
        s = run.Do("click onekeyWeaponUpgradeBtn\nclick RoleUpgradeBtn\nwait 1\nscreen");
        Assert.Contains("WeaponUpgradeName: Text \"初始之剑0武器等级\"", s);
        Assert.DoesNotContain("AwakeLvStar_0", s);
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        s = run.Do("click StartGame\nwait 1\nscreen");
        Assert.Contains("LTLevelMapUI", s);
        Assert.DoesNotContain("ReadyWarUI(Clone)", s);
    }

    [Fact]
    public void ReadyWar_WhenTheServerAllows_RandomUpsellAnswersUnpaid()
    {
        using var run = new GameRun();
        run.ServerParams("GeneralControl 1");
        // With pushes on, a single-item offer opens over the ready-war panel and is dismissed
        // first.
        const string Open = "click StartGameBtn\nwait 1\nclick LTSingleItemPushUI/BackBtn\nwait 1\nscreen";
        string s = run.Do(Open);
        // Reopens up to ten times while the weapon-upgrade upsell is shown. The assert then needs
        // a skill or awake upsell to have come up.
        for (int i = 0; i < 10 && s.Contains("WeaponUpgradeGroup"); i++) s = run.Do("click ReadyWarUI/BackBtn\nwait 1\n" + Open);
        Assert.True(s.Contains("SkillGroup") || s.Contains("WeaponAwakeGroup"));
        // Clicks the one-key button that belongs to whichever group is shown.
        s = run.Do("click " + (s.Contains("SkillGroup") ? "OneKeySkillBtn" : "OnekeyAwakeButton") + "\nwait 1\nscreen");
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
    }

    [Fact]
    public void Map_NodesFromRecords_LockedSaysLocking_OpenOpensPanel_BackToHub()
    {
        using var run = new GameRun();
        // {1, 0, 1} finishes level 1 with two of three goals set. Level1 shows two huangse images,
        // level 2 is unlocked and level 3 is still locked.
        sdLevelInfo.EndLevel(11011, new[] { 1, 0, 1 });
        string s = run.Do(ToMap + "\nscreen");
        Assert.Equal(2, Regex.Matches(Node(s, "Level1"), "levelmap_huangse").Count);
        Assert.Contains("UnLockGO", Node(s, "Level2"));
        Assert.Contains("LockGO: Image levelmap_suo", Node(s, "Level3"));
        s = run.Do("click Level3\nscreen");
        Assert.Contains("MsgLine: Text \"尚未解锁\"", s);
        Assert.DoesNotContain("LTLevelTargetUI(Clone)", s);
        s = run.Do("click Level1\nwait 1\nscreen");
        Assert.Contains("LevelBG: Image", Node(s, "Level1"));
        Assert.Contains("Title: Text \"第1关\"", Node(s, "LTLevelTargetUI(Clone)"));
        // Both BackBtns are addressed by panel path, since each panel has its own.
        s = run.Do("click LTLevelTargetUI/BackBtn\nclick LTLevelMapUI/BackBtn\nwait 1\nscreen");
        Assert.DoesNotContain("LTLevelMapUI(Clone)", s);
        Assert.Contains("StartGameBtn", s);
    }

    [Fact]
    public void Map_TooWeakPrompt_YesOpensStrengthen_NoOpensPanel_ThreeTimesADay()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        sdLevelInfo.EndLevel(11021, new[] { 1, 1, 1 });  // level 3 asks 90 attack, a new hero has 80
        run.Do(ToMap);
        string s = run.Do("click Level3\nwait 0.5\nscreen");
        Assert.Contains("MsgText: Text \"战斗力不足，先去提升一下吗？\"", s);
        s = run.Do("click OkBtn\nwait 0.5\nscreen");
        Assert.Contains("LTRoleAttrUI", s);
        // The map is hidden, not destroyed, so ShowLTLevelMapUI can bring it back without a new
        // walk from the hub.
        Assert.False(RPGPanelBase<LTLevelMapUI>.instance.gameObject.activeSelf);
        sdUICharacter.Instance.ShowLTLevelMapUI();
        // CancelBtn on the prompt opens the level panel anyway.
        s = run.Do("click Level3\nwait 0.5\nclick CancelBtn\nwait 0.5\nscreen");
        Assert.Contains("Title: Text \"第3关\"", s);
        // The third tap on Level3 shows the prompt a third time. After that, QuickStartBtn opens
        // level 3 with no prompt at all.
        s = run.Do("click LTLevelTargetUI/BackBtn\nwait 2\nclick Level3\nwait 0.5\nclick CancelBtn\nclick LTLevelTargetUI/BackBtn\nclick QuickStartBtn\nwait 0.5\nscreen");
        Assert.DoesNotContain("MsgText", s);
        Assert.Contains("Title: Text \"第3关\"", s);
    }

    [Fact]
    public void LevelPanel_TitleGoalsTicksDropsTicketsAndSweepsLeft()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 0, 1 });
        // 120 tickets are given but the panel shows 99, so the ticket count displayed is capped at
        // 99.
        Give(299, 120);
        string s = run.Do(ToMap + "\nclick Level1\nwait 1\nscreen");
        string p = Node(s, "LTLevelTargetUI(Clone)");
        Assert.Contains("Title: Text \"第1关\"", p);
        Assert.Contains("content: Text \"120秒内通关\"", p);
        Assert.Contains("content: Text \"击败5个哥布林\"", p);
        // Star1 is ticked and Star2 is not, following the recorded {1, 0, 1}.
        Assert.Contains("Check", Node(p, "result_Star1"));
        Assert.DoesNotContain("Check", Node(p, "result_Star2"));
        Assert.Contains("ItemName: Text \"精良头盔\"", p);
        // No fourth drop card is listed.
        Assert.DoesNotContain("RItem4", p);
        Assert.Contains("sandangjuanCount: Text \"99\"", p);
        Assert.Contains("LeftCount: Text \"5/5\"", p);
        // With one goal missing, no SweepBtn appears although 5/5 sweeps remain. The sweep tests
        // record {1, 1, 1} first.
        Assert.DoesNotContain("SweepBtn", p);
        Assert.Contains("MosterDes: Text \"森林里的哥布林首领\"", p);
    }

    [Fact]
    public void LevelPanel_OfferWhenTheServerAllows_PricedAndUnpaid()
    {
        using var run = new GameRun();
        run.ServerParams("GeneralControl 1");
        string s = run.Do("click StartGameBtn\nwait 1\nclick LTSingleItemPushUI/BackBtn\nwait 1\nclick StartGame\nwait 2\nclick Level1\nwait 1\nscreen");
        // The offer block replaces the monster block. Its name and yuan price are matched only by
        // shape, since the offered item varies.
        string p = Node(s, "PushGroup");
        Assert.Matches("RoleName: Text \"\\S+\"", p);
        Assert.Matches("payRmbCost: Text \"[0-9]+元\"", p);
        Assert.DoesNotContain("MonsterGroup", s);
        s = run.Do("click BuyRoleSuitBtn\nwait 1\nscreen");
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.DoesNotContain("LTItemDisplayUI(Clone)", s);
    }

    [Fact]
    public void Sweep_WithTickets_GrantsAndCounts_OverTheLimitSweepOver()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        Give(299, 7);
        // The multi-sweep runs five times: seven tickets leave 2. Coins and item 201 are checked
        // within ranges because drops vary.
        string s = run.Do(ToMap + "\nclick Level1\nwait 1\nclick SweepBtnMult\nwait 0.5\nscreen");
        Assert.Equal(2, Count(299));
        Assert.InRange(Singleton<sdGameItemMgr>.Instance.GetRoleCoinCount(), 900, 1095);
        Assert.InRange(Count(201), 5, 15);
        Assert.Contains("LeftCount: Text \"0/5\"", s);
        Assert.Contains("sandangjuanCount: Text \"2\"", s);
        // Once the five daily sweeps are used, single and multi sweeps are refused with their own
        // messages and take no tickets.
        s = run.Do("click SweepBtn\nscreen");
        Assert.Contains("MsgLine: Text \"今日扫荡次数已用完\"", s);
        Assert.Contains("MsgLine: Text \"今日剩余扫荡次数不足\"", run.Do("wait 3\nclick SweepBtnMult\nscreen"));
        Assert.Equal(2, Count(299));
        // The used count of 5 is saved and survives a restart.
        run.Start();
        Assert.Equal(5, QuickEndManager.Instance.getTodayQuickEndTime(11011));
    }

    // A paid sweep of more runs than the tickets held is refused whole: nothing is granted, taken or counted.
    [Fact]
    public void Sweep_PaidBeyondTheTicketsHeld_Refused()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        Give(299, 2);
        // A null from startQuickEnd is the refusal: five runs are asked for with only two tickets.
        Assert.Null(QuickEndManager.Instance.startQuickEnd(11011, 5));
        Assert.Equal(2, Count(299));
        Assert.Equal(0, Singleton<sdGameItemMgr>.Instance.GetRoleCoinCount());
        Assert.Equal(0, QuickEndManager.Instance.getTodayQuickEndTime(11011));
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(true, true)]
    public void Sweep_NoTickets_VipPanelOrDiamondSweep(bool vip, bool paid)
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        // The three rows work out as follows. Without VIP, the VIP panel opens. With VIP and 10
        // diamonds, one sweep is paid. With VIP and 9 diamonds, one short, the sweep is refused.
        LTVipManager.Instance.VipLevel = vip ? 1 : 0;
        LTVipManager.Instance.IsGetTodayReward = true;
        Singleton<sdGameItemMgr>.Instance.SetDiamond(paid ? 10 : 9);
        string s = run.Do(ToMap + "\nclick Level1\nwait 1\nclick SweepBtn\nwait 0.5\nscreen");
        Assert.Equal(!vip, s.Contains("LTVipUI"));
        if (!vip) return;
        Assert.Contains("MsgText: Text \"花费10钻石扫荡1次？\"", s);
        s = run.Do("click OkBtn\nwait 0.5\nscreen");
        Assert.Equal(paid ? 1 : 0, QuickEndManager.Instance.getTodayQuickEndTime(11011));
        Assert.Equal(paid, Count(201) > 0);
        Assert.Equal(0, Count(299));
        // The diamond count is read back from PlayerPrefs. The paid row shows 10 were spent and
        // saved; the other row kept 9.
        Assert.Equal(paid ? 0 : 9, PlayerPrefs.GetInt("sdGameItemMgr_Diamond"));
    }

    [Fact]
    public void Challenge_SpendsEnergy_SetsLevel_ResetsScore_LoadsLevel()
    {
        using var run = new GameRun();
        // fightTime is set high first so the later assert shows the challenge reset it.
        Singleton<LevelScoreManager>.Instance.fightTime = 99;
        string s = run.Do(ToMap + "\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 1\nscreen");
        Assert.Contains("sdFightUi", s);
        Assert.DoesNotContain("LTLevelMapUI(Clone)", s);
        Assert.Equal(11011, sdLevelInfo.GetCurLevelId());
        Assert.Equal(11011, sdUICharacter.Instance.iCurrentLevelID);
        Assert.Equal(1, Levels.iCurrentLevelIndex);
        Assert.True(Singleton<LevelScoreManager>.Instance.fightTime < 2);
        run.Start();
        // After a restart, the saved EP reads -5: the one challenge spent 5 from a fresh role's 0.
        Assert.Equal(-5, HashTableUtils.GetInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.EP, "0"));
    }

    [Fact]
    public void Victory_ExpBarsLevelUp_GoalsRewards_BackToMapWithRewardFlyout()
    {
        using var run = new GameRun();
        // Gives pet 1 so the victory panel has a pet level to show.
        sdPetMsg.msg_SC_PET_ADD_NTF_Offline(1);
        run.Do(ToMap + "\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 1");
        // The result is set by hand before EndLevel(true): a 30 s fight, item 1011001, 120 coins
        // and 150 exp.
        Singleton<LevelScoreManager>.Instance.fightTime = 30;
        SDGlobal.tmpBag.AddItem(1011001, 1);
        SDGlobal.tmpBag.money = 120;
        sdGameLevel.instance.expGained = 150;
        sdGameLevel.instance.EndLevel(true);
        string s = run.Do("wait 12\nscreen");
        string v = Node(s, "Victory");
        Assert.Contains("MainLevel: Text \"2\"", v);
        // Level 1 needs 100, so 150 exp reaches level 2 with 50 of 250 left over.
        Assert.Contains("LevelValuDes: Text \"50/250\"", v);
        Assert.Contains("Mainexp: Text \"+150\"", v);
        Assert.Matches("petLevel: Text \"等级 [2-9]\"", v);
        Assert.Contains("mTargetDes: Text \"120秒内通关\"", v);
        // The 30 s fight meets the 120 s goal; the second goal is not met.
        Assert.Contains("mStar: Image zdsl_xing", Node(v, "tartget1"));
        Assert.Contains("mStar: Image zdsb_hui", Node(v, "tartget2"));
        Assert.Contains("ItemName: Text \"初始之剑\"", Node(v, "rewardItemParent"));
        // The victory panel has no BackBtn. GoRoleSelectBtn returns to the map, where the coin
        // flyout is gone after 3 s and the temporary bag is cleared.
        Assert.DoesNotContain("BackBtn", s);
        s = run.Do("click GoRoleSelectBtn\nwait 0.5\nscreen");
        Assert.Contains("LTLevelMapUI", s);
        Assert.Contains("ItemICon: Image Common_coin", Node(s, "LTLeveRewardItemUI(Clone)"));
        s = run.Do("wait 3\nscreen");
        Assert.DoesNotContain("LTLeveRewardItemUI(Clone)", s);
        Assert.Null(sdUICharacter.Instance.tBag);
    }

    // The gain reaches the next level on the animation's last step, the role's (0 + 100 of 100) and the pet's
    // (50 + 100 of 150). The panel refreshed again for a victory with fewer rewards counts afresh and shows only those.
    [Fact]
    public void Victory_LastStepLevelsUp_RefreshedAgainCountsAfreshWithItsOwnRewards()
    {
        using var run = new GameRun();
        sdPetMsg.msg_SC_PET_ADD_NTF_Offline(1);
        Singleton<sdNewPetMgr>.Instance.AddCarriedPetExp(110);
        run.Do(ToMap + "\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 1");
        SDGlobal.tmpBag.AddItem(201, 1);
        SDGlobal.tmpBag.AddItem(205, 1);
        sdGameLevel.instance.expGained = 100;
        sdGameLevel.instance.EndLevel(true);
        // Shared by both passes: the same exp and level readings each time. The first victory's
        // item card must show and the refreshed one's must not.
        void Check(bool first)
        {
            string v = Node(run.Do("wait 12\nscreen"), "Victory");
            Assert.Contains("Mainexp: Text \"+100\"", v);
            Assert.Contains("MainLevel: Text \"2\"", v);
            Assert.Contains("LevelValuDes: Text \"0/250\"", v);
            Assert.Contains("petLevel: Text \"等级 3\"", v);
            Assert.Contains("petLevelValuDes: Text \"0/300\"", v);
            Assert.Equal(first, v.Contains("ItemName: Text \"精炼石\""));
        }
        Check(true);
        // A second victory notice with 100 exp and one item 211 is fed straight to RefreshVicInfo.
        var ntf = new CliProto.SC_TREASURE_CHEST_NTF { m_LevelID = 11011, m_Experience = 100 };
        ntf.m_Items.m_Items = new[] { new HeaderProto.SXITEM { m_TID = 211, m_CT = 1 } };
        ntf.m_Items.m_ItemCount = 1;
        RPGPanelBase<LTLevelResultUI>.instance.RefreshVicInfo(ntf);
        Check(false);
    }

    // A reward of nothing (no coins, no items) still closes; a reward item with no row in the item table shows as an
    // empty card.
    [Fact]
    public void RewardPanels_EmptyRewardCloses_UnknownItemShowsEmptyCard()
    {
        using var run = new GameRun();
        // The collection initializer fills items with 999 -> 3. The card shows the count although
        // the name is empty.
        sdUICharacter.Instance.ShowLTDisplayRewardItemUI(new QuickEndResultData { items = { [999] = 3 } });
        string s = Node(run.Do("wait 1\nscreen"), "LTShowRewardItemUI(Clone)");
        Assert.Contains("ItemName: Text \"\"", s);
        Assert.Contains("ItemCount: Text \"3\"", s);
        // An empty QuickEndResultData must still close from its CloseBtn; an empty TempBag does
        // the same for the level reward panel.
        sdUICharacter.Instance.ShowLTDisplayRewardItemUI(new QuickEndResultData());
        Assert.DoesNotContain("LTShowRewardItemUI(Clone)", run.Do("click LTShowRewardItemUI/CloseBtn\nwait 1\nscreen"));
        sdUICharacter.Instance.tBag = new TempBag();
        sdUICharacter.Instance.ShowLTDisplayLevelRewardItemUI();
        Assert.DoesNotContain("LTLeveRewardItemUI(Clone)", run.Do("click LTLeveRewardItemUI/CloseBtn\nwait 1\nscreen"));
        LTShowItemInfo card = new GameObject("Card").AddComponent<LTShowItemInfo>();
        // A bare card outside any panel must not throw for the missing row. Record.Exception
        // returns null when nothing is thrown.
        Assert.Null(Record.Exception(() => card.RefreshItem(999)));
    }

    [Theory]
    [InlineData("BackBtn", "LTLevelMapUI")]
    [InlineData("RoleBtn", "LTRoleAttrUI")]
    [InlineData("PetBtn", "LTPartnerUI")]
    public void Defeat_ShowsFailBlock_ButtonsLeaveTheLevel(string button, string page)
    {
        using var run = new GameRun();
        run.Do(ToMap + "\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 1");
        // EndLevel(false) ends the challenge as a defeat.
        sdGameLevel.instance.EndLevel(false);
        string s = run.Do("wait 2\nscreen");
        Assert.Contains("Fail", s);
        Assert.DoesNotContain("Victory", s);
        // Each button leaves the result panel for its page and clears the temporary bag.
        s = run.Do("click LTLevelResultUI/" + button + "\nwait 1\nscreen");
        Assert.Contains(page, s);
        Assert.DoesNotContain("LTLevelResultUI(Clone)", s);
        Assert.Null(sdUICharacter.Instance.tBag);
    }

    [Fact]
    public void TreasureBox_OpenShowsItems_CollectGrantsOnce()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        // Box 2 shows no Collect before opening. After OpenButton and 3 s, it lists two rewards.
        string s = run.Do(ToMap + "\nclick Box2\nwait 0.5\nscreen");
        string p = Node(s, "TreasureBoxRewardPanel(Clone)");
        Assert.DoesNotContain("Collect", p);
        s = run.Do("click OpenButton\nwait 3\nscreen");
        p = Node(s, "TreasureBoxRewardPanel(Clone)");
        Assert.Contains("count: Text \"金币x500\"", p);
        Assert.Contains("count: Text \"强化石x5\"", p);
        Assert.DoesNotContain("RewardItem3", p);
        // Collect is clicked twice; the counts stay 500 and 5, so the second click grants nothing.
        s = run.Do("click Collect\nclick Collect\nwait 2\nscreen");
        Assert.DoesNotContain("TreasureBoxRewardPanel(Clone)", s);
        Assert.Equal(500, Singleton<sdGameItemMgr>.Instance.GetRoleCoinCount());
        Assert.Equal(5, Count(201));
        run.Start();
        // After a restart, box 2 is recorded as claimed and tapping it opens no panel.
        Assert.True(Levels.isLevelItemPushRewardGet(2));
        s = run.Do(ToMap + "\nclick Box2\nwait 0.5\nscreen");
        Assert.DoesNotContain("TreasureBoxRewardPanel(Clone)", s);
    }

    [Fact]
    public void DailyReset_OnANewDay_UsedTimesVipFlagPromptCount_ProgressKept()
    {
        using var run = new GameRun();
        sdLevelInfo.EndLevel(11011, new[] { 1, 1, 1 });
        // A used time, the VIP flag and a prompt count of 3 are set so the reset can be seen.
        sdLevelInfo.AddUsedTime(11011);
        LTVipManager.Instance.IsGetTodayReward = true;
        LPlayerUtils.Save("ShowDisplayedImproveCombatUICount", 3);
        run.Start();
        // A restart on the same day keeps the used time.
        Assert.Equal(1, sdLevelInfo.levelInfos[0].usedTimes);
        // A past loginlastdata makes the next start a new day.
        PlayerPrefs.SetString("loginlastdata", "1/1/2000");
        PlayerPrefs.Save();
        run.Start();
        Assert.Equal("0", ((System.Collections.Hashtable)RoleRecordData.GetTable(LocalRecordKey.LevelInfo)["11011"])[LocalRecordKey.LevelUsedTimes]);
        Assert.False(LTVipManager.Instance.IsGetTodayReward);
        Assert.Equal(0, LPlayerUtils.GetInt("ShowDisplayedImproveCombatUICount", 0));
        // Progress survives the reset: level 1 cleared keeps LevelIndex at 2.
        Assert.Equal(2, Levels.LevelIndex);
        Assert.True(ServerDataManager.Instance.IsCloseAll());
        // With all pushes closed, tryPushPackage(50) returns -1.
        Assert.Equal(-1, ServerDataManager.Instance.tryPushPackage(50));
    }

    [Fact]
    public void LevelIndex_OnlyRises_CappedAt30_MapScrollsPastFive()
    {
        using var run = new GameRun();
        Levels.LevelIndex = 6;
        // Setting 3 after 6 leaves 6, since the index only rises.
        Levels.LevelIndex = 3;
        Assert.Equal(6, Levels.LevelIndex);
        LPlayerUtils.Save("LT_LevelIndex", 40);
        // A saved 40 reads back as 30.
        Assert.Equal(30, Levels.LevelIndex);
        LPlayerUtils.Save("LT_LevelIndex", 6);
        // A saved index of 6 opens the map on Level6. 1500 minus half of 1280 is 860, so the
        // content sits at -860.
        run.Do(ToMap + "\nwait 1");
        // Level6 at x 1500 is centred on the 1280 wide screen.
        Assert.Equal(-860f, ((RectTransform)RPGPanelBase<LTLevelMapUI>.instance.getPanelObject("LevelContent")).anchoredPosition.x, 1);
    }
}
