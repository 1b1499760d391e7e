/*
 * Checks the shop, gift packages, VIP, push offers, reward display, service boxes and the SDK
 * interface's calls into the game. Most tests script a GameRun from the hub or the map and read
 * the screen dump and manager state. Payments fail unless LPayment.SetTestAnswerPaid(true) is
 * called first, which the unpaid checks rely on. The helper properties shorten access to the
 * singletons, and Diamonds reads the stored count straight from PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// Shop, gift packages, VIP, push offers, item display, service boxes and the SDK's calls into the game.
public class ShopTests
{
    /// <summary>
    /// Closes the first panel shown at start to reach the hub.
    /// </summary>
    const string Hub = "click CloseBtn\nwait 1\n";
    /// <summary>
    /// Two clicks, each followed by a wait, lead from the hub to the level map.
    /// </summary>
    const string Map = "click StartGameBtn\nwait 1\nclick StartGame\nwait 1\n";
    static sdGameItemMgr Items { get { return Singleton<sdGameItemMgr>.Instance; } }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key has not been written.
    /// </summary>
    static int Diamonds { get { return PlayerPrefs.GetInt("sdGameItemMgr_Diamond", 0); } }
    static ItemPackageMgr Packs { get { return Singleton<ItemPackageMgr>.Instance; } }
    static LSDKInf Sdk { get { return LSDKManager.Instance.sdkInf; } }

    [Fact]
    public void Shop_ShowsPricedPagesBuysUnpaidOpensPackAndCloses()
    {
        using (var run = new GameRun())
        {
            string shop = run.Do(Hub + "click ShopBtn\nwait 1\nscreen");
            // The listing includes ShopItem_9 but not ShopItem_4, so entry 4 is not shown.
            Assert.Contains("ShopItem_9", shop);
            Assert.Contains("group(Clone)", shop);
            Assert.Contains("itemDes: Text \"100钻石\"", shop);
            Assert.Contains("payRmbCost: Text \"30元\"", shop);
            Assert.Contains("noBuyTxt: Text \"查看礼包\"", shop);
            Assert.DoesNotContain("ShopItem_4", shop);
            // The count is taken before the unpaid buy so the test can show that the buy leaves
            // diamonds unchanged.
            int diamonds = Diamonds;
            Assert.Contains("MsgLine: Text \"支付失败\"", run.Do("click ShopItem_1/mBuyBtn\nwait 0.2\nscreen"));
            Assert.Equal(diamonds, Diamonds);
            // Entry 3 is a gift pack: its buy button opens the pack panel in place of the list.
            // OnClose brings the list back, and Back closes the shop.
            string pack = run.Do("click ShopItem_3/mBuyBtn\nwait 1\nscreen");
            Assert.Contains("SmallMidGift: Text \"超值礼包\"", pack);
            Assert.DoesNotContain("ShopItem_1", pack);
            Assert.Contains("ShopItem_1", run.Do("click OnClose\nwait 1\nscreen"));
            Assert.DoesNotContain("LTShopUI", run.Do("click Back\nwait 1\nscreen"));
        }
    }

    // An entry refreshed from a gift pack to a paid item keeps its price when shown again.
    [Fact]
    public void Shop_EntryRefreshedFromPackToPaidItemKeepsPriceOnReshow()
    {
        using (var run = new GameRun())
        {
            run.Do(Hub + "click ShopBtn\nwait 1");
            var shop = Singleton<LTShopManager>.Instance;
            LTShopItem entry = GameObject.Find("ShopItem_1").GetComponent<LTShopItem>();
            // The entry is switched to the pack and then to paid item 1. Toggling it inactive and
            // active runs Unity's OnDisable and OnEnable, after which it must still show item 1's
            // price.
            entry.RefreshItem(shop.shopItemDate[3]);
            entry.RefreshItem(shop.shopItemDate[1]);
            entry.gameObject.SetActive(false);
            entry.gameObject.SetActive(true);
            Assert.Contains("payRmbCost: Text \"10元\"", run.Do("screen"));
        }
    }

    [Fact]
    public void Shop_PagesHoldEightEntries()
    {
        // Eight entries with keys 1 to 8, fed straight to a bare manager without a GameRun.
        var table = new Hashtable();
        for (int i = 1; i <= 8; i++)
            table[i] = new Hashtable { { "ShopItemID", i }, { "itemInfo", "x" }, { "itemIcon", "x" }, { "itemTid", 100 },
                { "itemCount", 1 }, { "noBuyName", "" }, { "itemspecialType", 0 } };
        var mgr = new GameObject("m").AddComponent<LTShopManager>();
        mgr.InitData(table);
        // Eight entries fill exactly one page, and the last page's count then reads 0 rather than
        // 8.
        Assert.Equal(1, mgr.pageCount);
        Assert.Equal(0, mgr.countInLastPage);
        // Reset is called by hand because this test builds its manager outside a GameRun.
        Engine.Reset();
    }

    [Fact]
    public void Shop_PaidCoinPackGrantsAndBoughtSmallPackShowsBought()
    {
        using (var run = new GameRun())
        {
            LPayment.SetTestAnswerPaid(true);
            // The paid coin entry grants 10000 coins.
            run.Do(Hub + "click ShopBtn\nwait 1\nclick ShopItem_2/mBuyBtn\nwait 0.5");
            Assert.Equal(10000, Items.GetRoleCoinCount());
            // Buying the pack runs through BuyBtn and the OkBtn confirmation. Payment id 19 is
            // counted once, diamonds reach 60, and the entry then shows as bought.
            run.Do("click ShopItem_3/mBuyBtn\nwait 1\nclick BuyBtn\nwait 1\nclick OkBtn\nwait 1");
            Assert.Equal(1, LPayment.Instance.GetPaySuccessTimes(19));
            Assert.Equal(60, Diamonds);
            Assert.Contains("hasBuyObj: Text \"已购买\"", run.Do("screen"));
        }
    }

    [Fact]
    public void Package_PanelPricedBuyAnswersUnpaidAndCloses()
    {
        using (var run = new GameRun())
        {
            string pack = run.Do(Hub + "click RoleSuitGiftBtn\nwait 1\nscreen");
            Assert.Contains("RoleSuitGift: Text \"套装礼包\"", pack);
            Assert.Contains("InvalidTxt: Text \"仅需30元\"", pack);
            string after = run.Do("click BuyBtn\nwait 1\nclick OkBtn\nwait 0.5\nscreen");
            Assert.Contains("支付失败", after);
            Assert.Contains("LTItemPackageUI", after);
            // After the failed payment, package 701 is still offered.
            Assert.True(Packs.isPackagePushEnabled(701));
            Assert.DoesNotContain("LTItemPackageUI(Clone)", run.Do("click OnClose\nwait 1\nscreen"));
        }
    }

    [Fact]
    public void Package_GrantsContentsRecordsAndStopsOffer()
    {
        using (var run = new GameRun())
        {
            Assert.True(Packs.isPackagePushEnabled(702));
            // Package 702 grants pet 2 with 10 fragments of item 1102 and stops its own offer.
            Packs.notifyGetPackageItem(702);
            Assert.True(Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(2));
            Assert.Equal(10, sdNewPetMgr.GetFragmentCount(1102));
            Assert.False(Packs.isPackagePushEnabled(702));
            // Package 701 grants suit 1002 and 10 of item 201.
            Packs.notifyGetPackageItem(701);
            Assert.True(TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits().ContainsKey("1002"));
            Assert.Equal(10, Items.GetItemCount(201));
            Assert.False(Packs.isPackagePushEnabled(701));
            // Package 704 grants 1000 coins.
            Packs.notifyGetPackageItem(704);
            Assert.Equal(1000, Items.GetRoleCoinCount());
            // After a restart 701 is still not offered, so its end is saved.
            run.Start();
            Assert.False(Packs.isPackagePushEnabled(701));
        }
    }

    [Theory]
    [InlineData(5001, true)]
    [InlineData(5007, false)]
    [InlineData(703, true)]
    [InlineData(704, false)]
    public void Package_OfferRules(int id, bool offered)
    {
        // On a fresh save, 5001 and 703 are offered while 5007 and 704 are not.
        using (new GameRun())
            Assert.Equal(offered, Packs.isPackagePushEnabled(id));
    }

    [Fact]
    public void Package_PromoTileOpensPackThenShowsGotOncePaid()
    {
        using (var run = new GameRun())
        {
            string shop = run.Do(Hub + "click ShopBtn\nwait 1\nscreen");
            // The dump indents child nodes, so the newline and spaces tie the label to SuitTile's
            // own child.
            Assert.Contains("SuitTile: Button\n        BuyBtnGO: Text \"购买\"", shop);
            LPayment.SetTestAnswerPaid(true);
            run.Do("click SuitTile\nwait 1\nclick BuyBtn\nwait 1\nclick OkBtn\nwait 1");
            Assert.Contains("SuitTile: Button\n        getFlagGO: Text \"已拥有\"", run.Do("screen"));
        }
    }

    [Fact]
    public void Vip_PanelPricedBuyUnpaidCloseAndCountdownTicks()
    {
        using (var run = new GameRun())
        {
            // Two screens 2 s apart. Splitting on the countdown label gives the text before, then
            // the first tick, then the second tick.
            string[] ticks = run.RunProcess(Hub + "screen\nwait 2\nscreen").Split("vipCountdown: Text ");
            Assert.StartsWith("\"00:59:", ticks[1]);
            // The first 10 characters are the quoted time, so a changed value shows the countdown
            // ticking.
            Assert.NotEqual(ticks[1].Substring(0, 10), ticks[2].Substring(0, 10));
            string vip = run.Do(Hub + "click vipBtn\nwait 1\nscreen");
            Assert.Contains("description: Text \"开通VIP后可领取\"", vip);
            Assert.Contains("showDes: Text \"金币 X500\"", vip);
            Assert.Contains("payRmbCost: Text \"30元\"", vip);
            Assert.Contains("支付失败", run.Do("click BuyVip\nwait 1\nclick OkBtn\nwait 0.5\nscreen"));
            Assert.False(Singleton<LTVipManager>.Instance.IsVipPlayer());
            Assert.DoesNotContain("LTVipUI(Clone)", run.Do("click LTVipUI/CloseBtn\nwait 1\nscreen"));
        }
    }

    [Fact]
    public void Vip_PaidPurchaseThenDailyRewardOnce()
    {
        using (var run = new GameRun())
        {
            LPayment.SetTestAnswerPaid(true);
            // A paid purchase shows the VIP message and a reward button with no close button, and
            // grants suit 1004.
            string vip = run.Do(Hub + "click vipBtn\nwait 1\nclick BuyVip\nwait 1\nclick OkBtn\nwait 1\nscreen");
            Assert.Contains("获得VIP!", vip);
            Assert.Contains("GetVipReward: Button", vip);
            Assert.DoesNotContain("LTVipUI/CloseBtn", vip);
            Assert.True(TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits().ContainsKey("1004"));
            // The daily reward gives 500 coins and 20 diamonds. The button is then gone, so a
            // second click finds no button.
            string got = run.Do("click GetVipReward\nwait 1\nscreen");
            Assert.Contains("desGet: Text", got);
            Assert.Equal(500, Items.GetRoleCoinCount());
            Assert.Equal(20, Diamonds);
            Assert.Contains("no button GetVipReward", run.Do("click GetVipReward"));
            // After a restart the reward is still marked as taken, and the coins stay at 500.
            run.Start();
            Assert.Contains("desGet: Text", run.Do(Hub + "click vipBtn\nwait 1\nscreen"));
            Assert.Equal(500, Items.GetRoleCoinCount());
        }
    }

    [Fact]
    public void Push_BalloonGivesCoinsTwiceThenOfferAnswersUnpaid()
    {
        using (var run = new GameRun())
        {
            // One round taps the balloon, dumps the screen and goes back to the hub. Two rounds
            // give 500 coins each, 1000 in total.
            string back = "click RandomPush\nwait 0.3\nscreen\nclick LTLevelMapUI/BackBtn\nwait 1\n";
            Assert.Contains("获得500金币", run.Do(Hub + Map + back + Map + back));
            Assert.Equal(1000, Items.GetRoleCoinCount());
            // The third tap shows an offer instead of coins, so the count stays at 1000. Which of
            // the three offer panels appears is not fixed.
            string offer = run.Do(Map + "click RandomPush\nwait 1\nscreen");
            Assert.Equal(1000, Items.GetRoleCoinCount());
            Assert.True(offer.Contains("LTSingleItemPushUI") || offer.Contains("LTVipUI") || offer.Contains("LTItemPackageUI"));
            Assert.DoesNotContain("ItemName: Text \"\"", offer);
        }
    }

    [Theory]
    [InlineData(DisplayItemType.PET, 2, "精灵二", "payRmbCost: Text \"18元\"")]
    [InlineData(DisplayItemType.WEAPON, 1012001, "大师之刃", "payCost: Text \"3000\"")]
    [InlineData(DisplayItemType.RoleSuit, 3, "暗影套装", "payRmbCost: Text \"30元\"")]
    public void Push_SingleItemOfferShowsNamePriceAndAnswersUnpaid(DisplayItemType type, int id, string name, string price)
    {
        using (var run = new GameRun())
        {
            bool cancelled = false;
            run.Do(Hub);
            // The cancel callback records that the offer's back button fired it.
            Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(new ItemPushData { mType = type, mUserData = id, cancleCallback = () => cancelled = true });
            string offer = run.Do("wait 1\nscreen");
            Assert.Contains("ItemName: Text \"" + name + "\"", offer);
            Assert.Contains(price, offer);
            // Confirming goes through ConfirmBtn and then OkBtn, and the payment fails.
            Assert.Contains("支付失败", run.Do("click ConfirmBtn\nwait 1\nclick OkBtn\nwait 0.5\nscreen"));
            Assert.DoesNotContain("LTSingleItemPushUI(Clone)", run.Do("click LTSingleItemPushUI/BackBtn\nwait 1\nscreen"));
            Assert.True(cancelled);
        }
    }

    [Fact]
    public void Push_LevelBoxOpensTreasureWhenUnlocked()
    {
        using (var run = new GameRun())
        {
            // Levels are opened through the SDK and the level index is set to 2. Box4 then opens
            // nothing, while Box2 opens its treasure panel.
            Sdk.OpenLevel(2, LOpenLevelType.current);
            Singleton<NewLevelManger>.Instance.LevelIndex = 2;
            Assert.DoesNotContain("TreasureBoxRewardPanel", run.Do(Hub + Map + "click Box4\nwait 1\nscreen"));
            Assert.Contains("TreasureBoxRewardPanel", run.Do("wait 1\nclick Box2\nwait 1\nscreen"));
        }
    }

    [Fact]
    public void Display_BoughtSuitShownThenConfirmClosesAndSweepListCloses()
    {
        using (var run = new GameRun())
        {
            LPayment.SetTestAnswerPaid(true);
            // A paid suit bought from the hub's right-side switch shows in the display panel with
            // its weapon named.
            string shown = run.Do(Hub + "click switch_stui_Right\nwait 1\nclick BuyRoleSuitBtn\nwait 1\nclick OkBtn\nwait 1\nscreen");
            Assert.Contains("ItemName: Text \"星辰套装\"", shown);
            Assert.Contains("SuitWeapon: Text \"确定:<size=35>大师之刃</size>\"", shown);
            Assert.DoesNotContain("LTItemDisplayUI(Clone)", run.Do("click ConfirmBtn\nwait 1\nscreen"));
            // 300 coins and 2 of item 201 are shown in the reward list, which lists the coin count
            // and the item's name.
            var data = new QuickEndResultData { CoinCount = 300 };
            data.items[201] = 2;
            Singleton<sdUICharacter>.Instance.ShowLTDisplayRewardItemUI(data);
            string list = run.Do("wait 1\nscreen");
            Assert.Contains("ItemCount: Text \"300\"", list);
            Assert.Contains("ItemName: Text \"强化石\"", list);
            Assert.DoesNotContain("LTShowRewardItemUI(Clone)", run.Do("click LTShowRewardItemUI/CloseBtn\nwait 1\nscreen"));
        }
    }

    [Theory]
    [InlineData(ServiceUIType.HELP, "客服邮箱")]
    [InlineData(ServiceUIType.ABOUT, "10000001")]
    public void Service_TextsShowAndClose(ServiceUIType type, string shown)
    {
        using (var run = new GameRun())
        {
            // The load callback receives the panel's GameObject and fills it with the chosen type.
            // Neither type shows the complaint button.
            UIManagerExten.LoadPanel<LTCompanyServiceUI>(go => go.GetComponent<LTCompanyServiceUI>().RefreshUI(type));
            string s = run.Do("wait 1\nscreen");
            Assert.Contains(shown, s);
            Assert.DoesNotContain("ComplaintBtn", s);
            Assert.DoesNotContain("LTCompanyServiceUI(Clone)", run.Do("click LTCompanyServiceUI/CloseBtn\nwait 1\nscreen"));
        }
    }

    [Theory]
    [InlineData("msg_confirm", true)]
    [InlineData("msg_cancel", false)]
    public void Service_BoxesAnswerAndClose(string button, bool answer)
    {
        using (var run = new GameRun())
        {
            // got stays null until the box answers, so a box that never calls back fails the
            // equality check.
            bool? got = null, noted = false;
            // The callback receives true from msg_confirm and false from msg_cancel.
            DiffUserBox.ShowMsg("提示", "继续吗？", ok => got = ok);
            Assert.Contains("text: Text \"继续吗？\"", run.Do("wait 1\nscreen"));
            Assert.DoesNotContain("DiffUserBox(Clone)", run.Do("click " + button + "\nwait 1\nscreen"));
            Assert.Equal(answer, got);
            // The note's callback runs when its close button is clicked.
            CUNoteUI.Show(() => noted = true);
            Assert.Contains("计费服务由运营商提供", run.Do("wait 1\nscreen"));
            run.Do("click CUNoteUI/CloseBtn\nwait 1");
            Assert.True(noted);
        }
    }

    [Fact]
    public void Service_ChannelButtonLogsInAndHidesIcon()
    {
        using (var run = new GameRun())
        {
            // A login object carrying ActivityInterface, plus an icon and a button with
            // ChannelButton, are built by hand.
            var scene = new GameObject("Login", typeof(ActivityInterface));
            var icon = new GameObject("icon", typeof(UnityEngine.UI.Image));
            var go = new GameObject("ChannelBtn", typeof(UnityEngine.UI.Button));
            var btn = go.AddComponent<ChannelButton>();
            Assert.False(ActivityInterface.s_isLogin);
            // One entry for the default channel, with loginHide set, so a login should hide its
            // icon.
            btn.voList = new[] { new ChannelButtonVO { id = LGameChannel.Default, icon = icon, loginHide = true } };
            // Before login the icon is shown. The click then logs in and, because of loginHide,
            // hides the icon.
            ChannelButton.RefreshIcon();
            Assert.True(icon.activeSelf);
            btn.OnClickChannel();
            Assert.True(ActivityInterface.s_isLogin);
            Assert.False(icon.activeSelf);
        }
    }

    [Theory]
    [InlineData(2, 300)]
    [InlineData(1, 40)]
    public void Sdk_ChangeItemCountGrantsCurrency(int id, int count)
    {
        using (new GameRun())
        {
            // Id 2 grants coins and id 1 grants diamonds. Each grant returns true and sets the
            // count from 0 to the amount.
            Assert.True(Sdk.ChangeItemCount(id, count, true));
            Assert.Equal(count, id == 2 ? Items.GetRoleCoinCount() : Diamonds);
        }
    }

    [Fact]
    public void Sdk_ChangeItemCountGrantsGoodsAndRefusesUnknown()
    {
        using (new GameRun())
        {
            // Each grant follows a count set on LItemManager. The fragments read afterwards equal
            // the 25 set there, not 10 + 15.
            LItemManager.Instance.GetItem(1101).Count = 10;
            Assert.True(Sdk.ChangeItemCount(1101, 10, true));
            LItemManager.Instance.GetItem(1101).Count = 25;
            Sdk.ChangeItemCount(1101, 15, true);
            Assert.Equal(25, sdNewPetMgr.GetFragmentCount(1101));
            Sdk.ChangeItemCount(201, 5, true);
            Assert.Equal(5, Items.GetItemCount(201));
            // Item 303 gives pet 3. Item 2001 gives suit 1001 and weapon 1012001. Granting 3012
            // twice leaves that weapon at one copy, and the unknown id 9999 returns false.
            Sdk.ChangeItemCount(303, 1, true);
            Assert.True(Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(3));
            Sdk.ChangeItemCount(2001, 1, true);
            Assert.True(TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits().ContainsKey("1001"));
            Assert.Equal(1, Items.GetItemCount(1012001));
            Sdk.ChangeItemCount(3012, 1, true);
            Sdk.ChangeItemCount(3012, 1, true);
            Assert.Equal(1, Items.GetItemCount(1012001));
            Assert.False(Sdk.ChangeItemCount(9999, 1, true));
        }
    }

    [Theory]
    [InlineData(LOpenLevelType.current, 3, 3)]
    [InlineData(LOpenLevelType.after, 2, 2)]
    [InlineData(LOpenLevelType.all, 0, 7)]
    public void Sdk_OpenLevelOpensAndGetGameLevelReports(LOpenLevelType type, int n, int max)
    {
        using (new GameRun())
        {
            // Before anything is opened, the level query returns 0 with true and −9999 with false.
            Assert.Equal(0, Sdk.GetGameLevel(true));
            Assert.Equal(-9999, Sdk.GetGameLevel(false));
            // current with 3 reports 3, after with 2 reports 2, and all with 0 reports 7.
            Sdk.OpenLevel(n, type);
            Assert.Equal(max, Sdk.GetGameLevel(true));
        }
    }

    [Theory]
    [InlineData("OkBtn", true)]
    [InlineData("CancelBtn", false)]
    public void Sdk_ConfirmBuyAnswersAndAlertShowsToast(string button, bool answer)
    {
        using (var run = new GameRun())
        {
            bool? got = null;
            // Asks to confirm 10000 coins for 6 yuan. OkBtn answers true and CancelBtn answers
            // false.
            Sdk.OnConfirmBuyCurrenty(2, 10000, 2, 6f, ok => got = ok);
            Assert.Contains("确定花费6元购买10000个金币吗？", run.Do(Hub + "screen"));
            run.Do("click " + button + "\nwait 1");
            Assert.Equal(answer, got);
            // The alert text appears as the MsgLine toast.
            Sdk.ShowAlertTip("提示一下");
            Assert.Contains("MsgLine: Text \"提示一下\"", run.Do("screen"));
        }
    }
}
