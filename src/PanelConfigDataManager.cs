/*
 * Static lookup of panel configuration keyed by typeof(T).ToString(); returns null when
 * panelConfigDatas is null or has no entry for that name.
 */
using System.Collections.Generic;

public class PanelConfigDataManager
{
    public static Dictionary<string, PanelConfigData> panelConfigDatas;

    public static PanelConfigData getPanelConfigData<T>()
    {
        var name = typeof(T).ToString();
        if (panelConfigDatas != null && panelConfigDatas.ContainsKey(name))
        {
            return panelConfigDatas[name];
        }
        return null;
    }
}
public class PanelConfigData
{
    public int PanelID = -1;
    public string PanelName_CN = string.Empty;
    public string PanelClassName;
    public int PushID;
    public string PrefabPath;
    public bool isSendPrepanelLogPage;
    public int Persistent;
    public string[] PreloadBundles;
}
