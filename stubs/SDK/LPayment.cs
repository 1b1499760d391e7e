// Stands in for the publisher SDK's payment (billing answers unpaid unless a test sets it to paid; coin and
// diamond prices are paid from the player's balance).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum PayResultCode
{
    Success = 0, SUCCESS = 0, OK = 0, PAYED = 0, BIZ_SUCC = 0, payCompleted = 0, PayResultCodeSuccess = 0,
    Failed = 1,
    Cancel = 2
}

public enum DealPayReason
{
    Buy, BUY, buyInBusiness, BuyVip, BUY_SHOP, GENERALBUY,
    Upgrade, UPGRADE, QuickUpgrade, QUICK_UPGARDE, OneKeyUpgrade, Renewal, Awake, Coin
}

public class PayResult
{
    public PayResultCode code;
    public string message;
}

public class LPayItem
{
    public int payId;
    public int chargeId;
    public int priceInCoin;
    public int priceInDiamond;
    public float priceInRMB;
    public int count;
}

public class LPaySDK
{
    public bool mIsCMUserPC;
    public bool IsCMCard;
    public bool mIsSpecialUserPC;
    public bool IsSpecialUser;

    public string GetHelp()
    {
        return "如遇支付或游戏问题，请通过客服邮箱联系我们，并附上您的玩家ID。";
    }

    public string GetAbout()
    {
        return "版本 1.0";
    }
}

public class LPayment
{
    static LPayment instance;
    public static LPayment Instance { get { return instance ?? (instance = new LPayment()); } }

    static bool answerPaid;

    // Only a test calls this: purchases then answer paid.
    public static void SetTestAnswerPaid(bool paid)
    {
        answerPaid = paid;
    }

    internal static bool AnswersPaid { get { return answerPaid; } }

    public LPaySDK paySDK = new LPaySDK();

    public int GetPaySuccessTimes(int payId)
    {
        return PlayerPrefs.GetInt("LPayment_PaySuccess_" + payId, 0);
    }

    internal void AddPaySuccess(int payId)
    {
        PlayerPrefs.SetInt("LPayment_PaySuccess_" + payId, GetPaySuccessTimes(payId) + 1);
        PlayerPrefs.Save();
    }
}

public static class LPaymentConfigManager
{
    static Dictionary<int, LPayItem> rows;

    static Dictionary<int, LPayItem> Rows
    {
        get
        {
            if (rows == null)
            {
                rows = new Dictionary<int, LPayItem>();
                foreach (string[] f in ReadRows("Config/PayConfig", 0))
                {
                    int id = int.Parse(f[0]);
                    rows[id] = new LPayItem
                    {
                        payId = id,
                        priceInCoin = int.Parse(f[1]),
                        priceInDiamond = int.Parse(f[2]),
                        priceInRMB = float.Parse(f[3], CultureInfo.InvariantCulture),
                        count = int.Parse(f[4]),
                        chargeId = f.Length > 5 ? int.Parse(f[5]) : id
                    };
                }
            }
            return rows;
        }
    }

    internal static IEnumerable<int> PayIds { get { return Rows.Keys; } }

    // A row with count N > 1 is a pack of N: asking for more buys whole packs. Otherwise the second
    // argument is a level or 1 and the row's price stands.
    public static LPayItem GetPayConfigItem(int itemId, int count = 1, DealPayReason reason = DealPayReason.Buy, bool check = true)
    {
        LPayItem r;
        if (!Rows.TryGetValue(itemId, out r)) return null;
        int packs = r.count > 1 ? Math.Max(1, (count + r.count - 1) / r.count) : 1;
        return new LPayItem
        {
            payId = r.payId,
            chargeId = r.chargeId,
            priceInCoin = r.priceInCoin == -1 ? -1 : r.priceInCoin * packs,
            priceInDiamond = r.priceInDiamond == -1 ? -1 : r.priceInDiamond * packs,
            priceInRMB = r.priceInRMB == -1 ? -1 : r.priceInRMB * packs,
            count = r.count * packs
        };
    }

    internal static IEnumerable<string[]> ReadRows(string path, int fields)
    {
        TextAsset text = Resources.Load<TextAsset>(path);
        if (text == null) yield break;
        foreach (string raw in text.text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == '#') continue;
            string[] f = fields > 0 ? line.Split((char[])null, fields, StringSplitOptions.RemoveEmptyEntries)
                                    : line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            f[f.Length - 1] = f[f.Length - 1].Trim();
            yield return f;
        }
    }
}

public class OnStartPayListenerImp
{
    static OnStartPayListenerImp instance;
    public static OnStartPayListenerImp Instance { get { return instance ?? (instance = new OnStartPayListenerImp()); } }

    public string kind;
    public int itemId;
    public int value;

    public void SetBuyItem(int itemId, int count) { Set("buy", itemId, count); }
    public void SetQuickUpgradeItem(int itemId, int maxLevel) { Set("quickUpgrade", itemId, maxLevel); }
    public void SetUpgradeItem(int itemId, int toLevel) { Set("upgrade", itemId, toLevel); }

    void Set(string kind, int itemId, int value)
    {
        this.kind = kind;
        this.itemId = itemId;
        this.value = value;
    }
}

public static class LPayLogicManager
{
    public static void dealBuy(LPayItem payItem, int itemId, int buyCount, int panelId, bool needCheckConfirm, Action<PayResult, int, int> callback)
    {
        LPayItem item = payItem ?? LPaymentConfigManager.GetPayConfigItem(itemId, buyCount, DealPayReason.Buy);
        Pay("buy", item, itemId, buyCount, panelId, needCheckConfirm, callback, () => LItemManager.Change(itemId, item.count));
    }

    public static void dealUpgrade(LPayItem payItem, int itemId, int toLevel, int panelId, Action<PayResult, int, int> callback)
    {
        LPayItem item = payItem ?? LPaymentConfigManager.GetPayConfigItem(itemId, toLevel, DealPayReason.Upgrade);
        Pay("upgrade", item, itemId, toLevel, panelId, false, callback, () => LItemManager.Upgrade(itemId, toLevel));
    }

    public static void dealQuickUpgrade(LPayItem payItem, int itemId, int maxLevel, int panelId, Action<PayResult, int, int> callback)
    {
        LPayItem item = payItem ?? LPaymentConfigManager.GetPayConfigItem(itemId, maxLevel, DealPayReason.QuickUpgrade);
        Pay("quick upgrade", item, itemId, maxLevel, panelId, false, callback, () => LItemManager.Upgrade(itemId, maxLevel));
    }

    static void Pay(string kind, LPayItem item, int itemId, int count, int panelId, bool confirm, Action<PayResult, int, int> callback, Action grant)
    {
        Debug.Log("SDK pay " + kind + ": item " + itemId + " x" + count + " from panel " + panelId);
        LSDKInf inf = LSDKManager.Instance.sdkInf;
        if (confirm && inf != null && item != null && item.priceInRMB != -1)
            inf.OnConfirmBuyCurrenty(itemId, count, item.chargeId, item.priceInRMB,
                ok => Finish(ok ? Bill(item) : PayResultCode.Cancel, item, itemId, count, callback, grant));
        else
            Finish(Bill(item), item, itemId, count, callback, grant);
    }

    // Real money is billing, unpaid unless a test says paid; a price in diamonds or coins is paid when the
    // player's balance (the SDK's item 1 or 2) covers it, and Finish takes it off.
    static PayResultCode Bill(LPayItem item)
    {
        bool paid = item != null && (item.priceInRMB != -1 ? LPayment.AnswersPaid
            : item.priceInDiamond != -1 ? LItemManager.Instance.GetItem(1).Count >= item.priceInDiamond
            : item.priceInCoin != -1 && LItemManager.Instance.GetItem(2).Count >= item.priceInCoin);
        return paid ? PayResultCode.Success : PayResultCode.Failed;
    }

    // The game's callback runs before the grant, so a grant that the game makes itself is not made twice.
    static void Finish(PayResultCode code, LPayItem item, int itemId, int count, Action<PayResult, int, int> callback, Action grant)
    {
        Debug.Log("SDK pay result: item " + itemId + " " + code);
        bool paid = code == PayResultCode.Success;
        if (paid)
        {
            LPayment.Instance.AddPaySuccess(item.chargeId);
            if (item.priceInRMB == -1 && item.priceInDiamond != -1) LItemManager.Change(1, -item.priceInDiamond);
            else if (item.priceInRMB == -1 && item.priceInCoin != -1) LItemManager.Change(2, -item.priceInCoin);
        }
        else if (code == PayResultCode.Failed && LSDKManager.Instance.sdkInf != null)
            LSDKManager.Instance.sdkInf.ShowAlertTip("支付失败");
        if (callback != null)
            callback(new PayResult { code = code, message = paid ? "paid" : code == PayResultCode.Cancel ? "cancelled" : "unpaid" }, itemId, count);
        if (paid) grant();
    }
}
