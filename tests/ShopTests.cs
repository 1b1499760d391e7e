using System.Collections;
using UnityEngine;
using Xunit;

// Shop, gift packages, VIP, push offers, item display, service boxes and the SDK's calls into the game.
public class ShopTests
{
    const string Hub = "click CloseBtn\nwait 1\n";
    static sdGameItemMgr Items { get { return Singleton<sdGameItemMgr>.Instance; } }
    static int Diamonds { get { return PlayerPrefs.GetInt("sdGameItemMgr_Diamond", 0); } }
    static LSDKInf Sdk { get { return LSDKManager.Instance.sdkInf; } }

    [Fact]
    public void Shop_ShowsPricedPagesBuysUnpaidOpensPackAndCloses()
    {
        using (var run = new GameRun())
        {
            string shop = run.Do(Hub + "click ShopBtn\nwait 1\nscreen");
            Assert.Contains("ShopItem_9", shop);
            Assert.Contains("group(Clone)", shop);
            Assert.Contains("itemDes: Text \"100钻石\"", shop);
            Assert.Contains("payRmbCost: Text \"30元\"", shop);
            Assert.Contains("noBuyTxt: Text \"查看礼包\"", shop);
            Assert.True(RPGPanelBase<LTShopUI>.instance.mScrollPage.GetComponent<UnityEngine.UI.ScrollRect>().enabled);
            int diamonds = Diamonds;
            Assert.Contains("MsgLine: Text \"支付失败\"", run.Do("click ShopItem_1/mBuyBtn\nwait 0.2\nscreen"));
            Assert.Equal(diamonds, Diamonds);
            string pack = run.Do("click ShopItem_3/mBuyBtn\nwait 1\nscreen");
            Assert.Contains("SmallMidGift: Text \"超值礼包\"", pack);
            Assert.DoesNotContain("ShopItem_1", pack);
            Assert.Contains("ShopItem_1", run.Do("click OnClose\nwait 1\nscreen"));
            Assert.DoesNotContain("LTShopUI", run.Do("click Back\nwait 1\nscreen"));
        }
    }

    [Theory]
    [InlineData(0, 1, 0)]
    [InlineData(8, 1, 0)]
    [InlineData(9, 2, 1)]
    [InlineData(17, 3, 1)]
    public void Shop_PagesHoldEightEntries(int count, int pages, int inLast)
    {
        var table = new Hashtable();
        for (int i = 1; i <= count; i++)
            table[i] = new Hashtable { { "ShopItemID", i }, { "itemInfo", "x" }, { "itemIcon", "x" }, { "itemTid", 100 },
                { "itemCount", 1 }, { "noBuyName", "" }, { "itemspecialType", 0 } };
        var mgr = new GameObject("m").AddComponent<LTShopManager>();
        mgr.InitData(table);
        Assert.Equal(pages, mgr.pageCount);
        Assert.Equal(inLast, mgr.countInLastPage);
        Engine.Reset();
    }

    [Fact]
    public void Shop_BoughtSmallPackShowsBought()
    {
        using (var run = new GameRun())
        {
            LPayment.SetTestAnswerPaid(true);
            run.Do(Hub + "click ShopBtn\nwait 1\nclick ShopItem_3/mBuyBtn\nwait 1\nclick BuyBtn\nwait 1\nclick OkBtn\nwait 1");
            Assert.Equal(1, LPayment.Instance.GetPaySuccessTimes(19));
            string shop = run.Do("screen");
            Assert.Contains("hasBuyObj: Text \"已购买\"", shop);
            Assert.Equal(60, Diamonds);
        }
    }
}
