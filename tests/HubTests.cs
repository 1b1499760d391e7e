/*
 * Drives the hub through GameRun scripts of clicks, waits, typing, key presses and screen dumps,
 * then asserts on the dumped text, on captured log text and on the game's singletons. xUnit builds
 * a new HubTests, and so a new GameRun, for each test and calls Dispose after it. Most tests call
 * Hub first to reach the bare hub. The seven-day reward tests skip Hub because the reward popup is
 * what they check. One test switches the static payment answer to paid and puts it back before its
 * asserts.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Issue 8: the hub (LTSelectRoleUI), its panels, the panel framework and the seven-day login reward.
public class HubTests : IDisposable
{
    /// <summary>
    /// A new run per test instance, released by Dispose once xUnit finishes the test.
    /// </summary>
    readonly GameRun run = new GameRun();

    public void Dispose() { run.Dispose(); }

    // The hub with the day's login reward closed.
    void Hub() { run.Do("wait 1\nclick CloseBtn\nwait 1"); }

    /// <summary>
    /// Counts non-overlapping literal matches. Escape makes characters such as '(' or '.' in part
    /// match literally. For example, Count("a.b a.b", "a.b") is 2.
    /// </summary>
    static int Count(string s, string part) { return Regex.Matches(s, Regex.Escape(part)).Count; }

    [Fact]
    public void Start_ShowsCurrentOutfitAndVipCountdown()
    {
        // No Hub call, so the login reward is still open one second in. The hub beneath it already
        // shows the default outfit, its skill icon and the upgrade button. No buy button is
        // listed.
        string s = run.Do("wait 1\nscreen");
        Assert.Contains("RoleName: Text \"默认装扮\"", s);
        Assert.Contains("roleSkillIcon: Image skill_11003", s);
        Assert.Contains("RoleUpgradeBtn: Button", s);
        Assert.DoesNotContain("BuyRoleSuitBtn", s);
        // The VIP countdown is matched only by its hh:mm:ss shape, since its value depends on the
        // clock.
        Assert.Matches("vipCountdown: Text \"\\d\\d:\\d\\d:\\d\\d\"", s);
    }

    [Fact]
    public void SwitchOutfit_OwnedOneStaysCurrentAfterRestart()
    {
        Hub();
        LPayment.SetTestAnswerPaid(true);
        // Two right clicks land on an outfit that is for sale. With payment answering paid,
        // BuyRoleSuitBtn and OkBtn go through, and the confirm line names its weapon.
        string s = run.Do("click switch_stui_Right\nclick switch_stui_Right\nclick BuyRoleSuitBtn\nwait 1\nclick OkBtn\nwait 1\nscreen");
        // LPayment is set through a static call, so it is put back before any assert can throw and
        // leave it answering paid.
        LPayment.SetTestAnswerPaid(false);
        Assert.Contains("SuitWeapon: Text \"确定:<size=35>大师之刃</size>\"", s);
        // Left past an unowned outfit to the owned default, left again wraps to the last (unowned) outfit: the default stays current.
        Assert.Contains("RoleName: Text \"大师套装\"", run.Do("click switch_stui_Left\nclick switch_stui_Left\nclick switch_stui_Left\nscreen"));
        // Browsing changes only the name shown: the worn outfit index stays 0.
        Assert.Equal(0, LTRoleSuitManager.Instance.CurRoleSuitIndex);
        run.Do("click switch_stui_Right\nclick switch_stui_Right\nclick switch_stui_Right\nquit");
        // RunProcess starts a new game on the saved state. The outfit name and skill name it shows
        // must therefore come from what was saved before quit.
        s = run.RunProcess("wait 1\nscreen");
        Assert.Contains("RoleName: Text \"烈焰套装\"", s);
        Assert.Contains("roleSkillName: Text \"剑雨\"", s);
    }

    [Fact]
    public void OutfitShow_OnSwitchAndVip_PlaysShowClipAndScalesModelIn()
    {
        Hub();
        run.Do("click switch_stui_Right\nwait 0.5");
        Transform model = RPGPanelBase<LTSelectRoleUI>.instance.getPanelObject("roleModel");
        // Half a second after the switch, the show clip is still playing and the scale-in has not
        // finished, so x lies strictly inside (0, 1). After a further second it rests at exactly
        // 1.
        Assert.True(model.GetComponentInChildren<Animation>().IsPlaying("xingchen_show"));
        Assert.InRange(model.localScale.x, 0.01f, 0.99f);
        run.Do("wait 1");
        Assert.Equal(1f, model.localScale.x);

        // The same clip and scale-in are checked on the VIP panel's model, which is given 1.5 s to
        // settle.
        run.Do("click vipBtn\nwait 0.5");
        model = RPGPanelBase<LTVipUI>.instance.getPanelObject("ModelParenrt");
        Assert.True(model.GetComponentInChildren<Animation>().IsPlaying("master_show"));
        Assert.InRange(model.localScale.x, 0.01f, 0.99f);
        run.Do("wait 1.5");
        Assert.Equal(1f, model.localScale.x);
    }

    [Fact]
    public void BuyAndUpgrade_Unpaid_GrantNothing()
    {
        Hub();
        // Both upgrade clicks and the outfit purchase must leave this exact coin count, star level
        // 0 and outfit index 0 untouched.
        sdGameItemMgr.Instance.SetCoin(4999);
        string s = run.Do("click RoleUpgradeBtn\nclick RoleOneUpgradeBtn\nclick switch_stui_Right\nclick BuyRoleSuitBtn\nwait 1\nscreen");
        Assert.Contains("MsgText: Text \"确定花费12元购买1个星辰套装吗？\"", s);
        s = run.Do("click OkBtn\nscreen");
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.Contains("BuyRoleSuitBtn: Button", s);
        Assert.Equal(0, sdConfDataMgr.Instance().GetRoleStarLevel(-1));
        Assert.Equal(0, LTRoleSuitManager.Instance.CurRoleSuitIndex);
        Assert.Equal(4999, sdGameItemMgr.Instance.GetRoleCoinCount());
    }

    [Theory]
    [InlineData("RoleUpgradeBtn", 1, "升星成功！")]
    [InlineData("RoleOneUpgradeBtn", 5, "已达最高星级")]
    public void Upgrade_PaidFromCoins_RaisesStars(string button, int stars, string tip)
    {
        Hub();
        string s = run.Do("key I\nclick PayTest\ntype ItemID: 2\ntype 数量: 6000\nclick 物品数量变化接口\nkey I\nclick " + button + "\nscreen");
        // Both rows end on 1000 coins, so the one-star and the one-key upgrade each spend 5000 of
        // the 6000 given.
        Assert.Contains("\"金币:\"  \"1000\"", s);
        Assert.Equal(1000, sdGameItemMgr.Instance.GetRoleCoinCount());
        Assert.Contains(tip, s);
        Assert.Equal(stars, sdConfDataMgr.Instance().GetRoleStarLevel(-1));
        // One Star image per star earned. The upgrade button disappears only at the five-star cap.
        Assert.Equal(stars, Regex.Matches(s, @"Star\d: Image").Count);
        Assert.Equal(stars < 5, s.Contains("RoleUpgradeBtn: Button"));
        // The first child of roleEffectParent holds the glow objects. As many are active as there
        // are stars, capped at the number that exist.
        Transform aura = RPGPanelBase<LTSelectRoleUI>.instance.getPanelObject("roleEffectParent").GetChild(0);
        int glows = 0;
        for (int i = 0; i < aura.childCount; i++) if (aura.GetChild(i).gameObject.activeSelf) glows++;
        Assert.Equal(Math.Min(stars, aura.childCount), glows);
    }

    // Slot 0 shown while an owned outfit with its weapon is worn: the default model is built, no exception.
    [Fact]
    public void SlotZeroModel_WithMatchedOutfitWorn_ShowsDefault()
    {
        Hub();
        sdGameItemMgr.Instance.CurWeaponTID = 1012001;
        LTRoleSuitManager.Instance.CurRoleSuitIndex = 2;
        // RefreshModel is called directly on the main character's avatar node rather than through
        // a click.
        RPGPanelBase<LTSelectRoleUI>.instance.RefreshModel(sdGameLevel.instance.mainChar.avatarNode);
        Assert.Contains("RoleName: Text \"默认装扮\"", run.Do("screen"));
    }

    // A hub started before the main character exists still finishes its Start.
    [Fact]
    public void Start_WithoutMainCharacter_Completes()
    {
        Hub();
        // Destroy takes effect at the end of the frame, so the short wait lets the old hub go
        // before a new one loads with no main character.
        UnityEngine.Object.Destroy(RPGPanelBase<LTSelectRoleUI>.instance.gameObject);
        run.Do("wait 0.1");
        sdGameLevel.instance.mainChar = null;
        UIManagerExten.LoadPanel<LTSelectRoleUI>(null);
        // Log captures what the next 0.1 s writes, including the new hub's Start. Any logged
        // exception fails the test.
        Assert.DoesNotContain("Exception", run.Log("wait 0.1"));
    }

    [Fact]
    public void PetBtn_WithUnownedOutfit_FallsBackToOwnedOneAndOpensPets()
    {
        Hub();
        // One right click lands on an unowned outfit. The pet button opens the pet panel, and the
        // hub falls back to the owned default.
        string s = run.Do("click switch_stui_Right\nclick PetBtn\nwait 1\nscreen");
        Assert.Contains("LTPartnerUI(Clone)", s);
        Assert.Contains("RoleName: Text \"默认装扮\"", s);
    }

    // With pushes on, the hub starts on an unowned outfit that it offers (星辰套装 or 烈焰套装).
    [Theory]
    [InlineData("烈焰套装", "LTSingleItemPushUI(Clone)", "ConfirmBtn")]
    [InlineData("大师套装", "LTVipUI(Clone)", "BuyVip")]
    public void SkillsWithUnownedOutfit_OfferItWhenPushesAreOn(string outfit, string offer, string buy)
    {
        // GeneralControl 1 is set before Hub so the run starts with pushes allowed.
        run.ServerParams("GeneralControl 1");
        Hub();
        // Steps right up to four times and stops as soon as the wanted outfit is named. The test
        // therefore does not rely on the outfit order.
        for (int i = 0; i < 4 && !run.Do("screen").Contains("RoleName: Text \"" + outfit + "\""); i++) run.Do("click switch_stui_Right");
        // WeaponSkill on an unowned outfit opens the offer instead of the attribute panel. Buying
        // from the offer then fails because payment answers unpaid.
        string s = run.Do("click WeaponSkill\nwait 1\nscreen");
        Assert.Contains(offer, s);
        Assert.DoesNotContain("LTRoleAttrUI", s);
        Assert.Contains("MsgLine: Text \"支付失败\"", run.Do("click " + buy + "\nwait 1\nscreen"));
    }

    [Fact]
    public void PartnerGiftBtn_OpensThePetPackage()
    {
        Hub();
        string s = run.Do("click PartnerGiftBtn\nwait 1\nscreen");
        Assert.Contains("LTItemPackageUI(Clone)", s);
        Assert.Contains("PetGift: Text", s);
    }

    [Fact]
    public void RedeemCode_EmptyLocalAndServerCodes()
    {
        Hub();
        // An empty input asks for a code. '_OpenGuide1' is refused as a code yet turns the guide
        // switch on, as the next assert shows.
        Assert.Contains("请输入兑换码", run.Do("click RedeemCodeBtn\nwait 1\nclick ContinueGameBtn\nscreen"));
        Assert.Contains("兑换码无效", run.Do("type InputField _OpenGuide1\nclick ContinueGameBtn\nscreen"));
        Assert.True(GameSwitchData.instance.IsOpenGuide);
        // Any other code goes to the SDK, which refuses it here, and the panel is gone afterwards.
        // CloseBtn closes it as well.
        Assert.Contains("SDK gift code refused: GIFT2024", run.Log("type InputField GIFT2024\nclick ContinueGameBtn\nwait 1"));
        Assert.DoesNotContain("LTRedeemCodeUI", run.Do("screen"));
        Assert.DoesNotContain("LTRedeemCodeUI", run.Do("click RedeemCodeBtn\nwait 1\nclick CloseBtn\nwait 1\nscreen"));
    }

    [Theory]
    [InlineData("_OpenGuide0", false)]
    [InlineData("_OpenGuide", false)]
    public void RedeemCode_OpenGuideSwitch(string code, bool on)
    {
        Hub();
        // Each row starts from the opposite of its expected value, so the assert proves the code
        // changed the switch. Both codes shown turn it off.
        GameSwitchData.instance.IsOpenGuide = !on;
        run.Do("click RedeemCodeBtn\nwait 1\ntype InputField " + code + "\nclick ContinueGameBtn");
        Assert.Equal(on, GameSwitchData.instance.IsOpenGuide);
    }

    [Fact]
    public void MailVipAndBack()
    {
        Hub();
        // MailBtn is checked only through the SDK log line it writes.
        Assert.Contains("SDK mail normal", run.Log("click MailBtn"));
        Assert.Contains("LTVipUI(Clone)", run.Do("click vipBtn\nwait 1\nscreen"));
        // Right after CloseBtn, the VIP panel is still animating out under AniMask; after a wait
        // it is gone.
        Assert.Contains("AniMask: Image", run.Do("click CloseBtn\nscreen"));
        Assert.DoesNotContain("LTVipUI", run.Do("wait 1\nscreen"));
        // BackBtn on the hub asks to quit and hides the hub. CancelBtn brings it back.
        string s = run.Do("click BackBtn\nwait 1\nscreen");
        Assert.Contains("MsgText: Text \"确定要退出游戏吗？\"", s);
        Assert.DoesNotContain("LTSelectRoleUI", s);
        Assert.Contains("LTSelectRoleUI(Clone)", run.Do("click CancelBtn\nwait 1\nscreen"));
    }

    [Fact]
    public void Panel_AnimatesUnderMask_EscapeClosesWhenIdle()
    {
        Hub();
        // While the open animation plays, AniMask covers the panel and taps on it are refused.
        Assert.Contains("AniMask: Image", run.Do("click RedeemCodeBtn\nscreen"));
        Assert.Contains("tap on CloseBtn refused: AniMask covers it", run.Do("click CloseBtn"));
        // An Escape during the animation leaves the panel open. The second Escape, once idle,
        // closes it.
        string s = run.Do("key Escape\nwait 1\nscreen");
        Assert.Contains("LTRedeemCodeUI(Clone)", s);
        Assert.DoesNotContain("AniMask", s);
        Assert.DoesNotContain("LTRedeemCodeUI", run.Do("key Escape\nscreen"));
        run.Do("click RedeemCodeBtn\nwait 1");
        // PlayDoozyuiEndAni is called directly to check that the close animation also runs under
        // the mask and shrinks the panel before removal.
        RPGPanelBase<LTRedeemCodeUI>.instance.PlayDoozyuiEndAni();
        Assert.Contains("AniMask: Image", run.Do("wait 0.1\nscreen"));
        Assert.True(RPGPanelBase<LTRedeemCodeUI>.instance.transform.localScale.x < 1f);
        s = run.Do("wait 1\nscreen");
        Assert.DoesNotContain("LTRedeemCodeUI", s);
        Assert.DoesNotContain("AniMask", s);
    }

    [Fact]
    public void SceneLoad_DestroysPanelsUnlessPersistent()
    {
        Hub();
        // References are taken before the load, because a destroyed Unity object compares equal to
        // null, which is what hub == null relies on.
        LTSelectRoleUI hub = RPGPanelBase<LTSelectRoleUI>.instance;
        UIManagerExten.LoadPanel<sdUILoading>(null);
        sdUILoading loading = RPGPanelBase<sdUILoading>.instance;
        ResourceMgr.Instance.LoadLevel(SelectChar.SceneName);
        run.Do("wait 1");
        // The hub is destroyed by the scene load and the loading panel survives. A fresh hub
        // instance exists in the new scene.
        Assert.True(hub == null);
        Assert.True(loading != null);
        Assert.True(RPGPanelBase<LTSelectRoleUI>.instance != null);
    }

    [Fact]
    public void PanelWithPushId_OffersItsPackage()
    {
        // Pushes are on and ShowGiftsbox is given a value. After the single-item offer is
        // dismissed, the ready-war panel shows a pet package that cannot be bought unpaid.
        run.ServerParams("GeneralControl 1\nShowGiftsbox 702_3_100_5");
        Hub();
        string s = run.Do("click StartGameBtn\nwait 1\nclick LTSingleItemPushUI/BackBtn\nwait 1\nscreen");
        Assert.Contains("ReadyWarUI(Clone)", s);
        Assert.Contains("PetGift: Text", s);
        Assert.Contains("MsgLine: Text \"支付失败\"", run.Do("click BuyBtn\nwait 1\nscreen"));
    }

    [Fact]
    public void PageClickLog_OneLineWithPageAndLevel()
    {
        Hub();
        string log = run.Log("click StartGameBtn\nwait 1");
        // Count, not Contains, makes sure the click logs the page exactly once, with page name,
        // button and level pair.
        Assert.Equal(1, Count(log, "SDK page log:"));
        Assert.Contains("SDK page log: 主界面 StartGameBtn 0_-1", log);
    }

    [Fact]
    public void SevenDayReward_CollectThenNextDayOffersNext()
    {
        // No Hub call: the first day's reward is open, and collect grants 200 coins and marks it
        // collected.
        string s = run.Do("wait 1\nclick collect\nscreen");
        Assert.Contains("MsgLine: Text \"获得金币x200\"", s);
        Assert.Contains("collected: Image", s);
        Assert.Equal(200, sdGameItemMgr.Instance.GetRoleCoinCount());
        run.Do("quit");
        run.Start();
        // A second start on the same day offers nothing.
        Assert.DoesNotContain("LTSevenDayRewardUI", run.Do("wait 1\nscreen"));
        // loginDay is backdated to yesterday with suffix _1_0. The next start offers a further
        // reward: 88 diamonds, with two cards marked Got.
        PlayerPrefs.SetString("loginDay", DateTime.Today.AddDays(-1).ToShortDateString() + "_1_0");
        PlayerPrefs.Save();
        run.Start();
        s = run.Do("wait 1\nclick collect\nwait 0.1\nscreen");
        Assert.Contains("获得钻石x88", s);
        Assert.Equal(2, Count(s, "Got: Image"));
        Assert.DoesNotContain("LTSevenDayRewardUI", run.Do("click CloseBtn\nwait 1\nscreen"));
    }

    [Fact]
    public void SevenDayReward_ReofferedOnTheWayBackShowsAboveTheHub()
    {
        // Screen order stands for draw order here: the reward panel listed after the hub is on
        // top. Escape then closes only the reward.
        string s = run.Do("wait 1\nclick CloseBtn\nwait 1\nclick RoleAttr\nwait 2\nclick LTRoleAttrUI/BackBtn\nwait 1\nscreen");
        Assert.True(s.IndexOf("LTSevenDayRewardUI(Clone)") > s.IndexOf("LTSelectRoleUI(Clone)"));
        s = run.Do("key Escape\nwait 1\nscreen");
        Assert.DoesNotContain("LTSevenDayRewardUI", s);
        Assert.Contains("LTSelectRoleUI(Clone)", s);
    }

    [Fact]
    public void SevenDayReward_WeaponAlreadyOwnedIsNotGrantedAgain()
    {
        // Days 1 and 2 both grant weapon 1012001; the second grant must not add a copy.
        SevenDayRewardManager.onGetSevenDayReward(1, new LTPushManager.ItemCount(1012001, 1));
        SevenDayRewardManager.onGetSevenDayReward(2, new LTPushManager.ItemCount(1012001, 1));
        Assert.Equal(1, sdGameItemMgr.Instance.GetItemCount(1012001));
    }

    [Fact]
    public void SevenDayReward_NotOfferedOnceAllSevenAreClaimed()
    {
        // Backdated with suffix _7_1, the state after all seven are claimed, so even a new day
        // offers nothing.
        PlayerPrefs.SetString("loginDay", DateTime.Today.AddDays(-1).ToShortDateString() + "_7_1");
        PlayerPrefs.Save();
        run.Start();
        Assert.DoesNotContain("LTSevenDayRewardUI", run.Do("wait 1\nscreen"));
    }
}
