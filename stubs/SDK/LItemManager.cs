// Stands in for the publisher SDK's item store (LItemManager, LItem), kept in PlayerPrefs.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LItem
{
    public int id;
    public string tag = "";
    public string name = "";

    public int Count
    {
        get { return PlayerPrefs.GetInt("LItem_" + id + "_Count", 0); }
        set { PlayerPrefs.SetInt("LItem_" + id + "_Count", value); }
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt("LItem_" + id + "_Level", 0); }
        set { PlayerPrefs.SetInt("LItem_" + id + "_Level", value); }
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}

public class LItemManager
{
    static LItemManager instance;
    public static LItemManager Instance { get { return instance ?? (instance = new LItemManager()); } }

    readonly SortedDictionary<int, LItem> items = new SortedDictionary<int, LItem>();

    LItemManager()
    {
        foreach (string[] f in LPaymentConfigManager.ReadRows("Config/SdkItems", 3))
            items[int.Parse(f[0])] = new LItem { id = int.Parse(f[0]), tag = f[1], name = f.Length > 2 ? f[2] : "" };
        foreach (int id in LPaymentConfigManager.PayIds)
            if (!items.ContainsKey(id)) items[id] = new LItem { id = id, name = id.ToString() };
    }

    public LItem GetItem(int id)
    {
        LItem item;
        return items.TryGetValue(id, out item) ? item : null;
    }

    public string GetItemDataString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (LItem item in items.Values)
        {
            int count = item.Count, level = item.Level;
            if (count != 0 || level != 0)
                sb.Append(item.id).Append(':').Append(count).Append(':').Append(level).Append(';');
        }
        return sb.ToString();
    }

    internal static void Change(int id, int delta)
    {
        LItem item = Instance.GetItem(id);
        if (item == null) return;
        item.Count += delta;
        item.Save();
        LSDKInf inf = LSDKManager.Instance.sdkInf;
        if (inf != null) inf.ChangeItemCount(id, delta, true);
    }

    internal static void Upgrade(int id, int level)
    {
        LItem item = Instance.GetItem(id);
        if (item == null) return;
        item.Level = level;
        item.Save();
        LSDKInf inf = LSDKManager.Instance.sdkInf;
        if (inf != null) inf.UpgradeItem(id, level, true);
    }
}
