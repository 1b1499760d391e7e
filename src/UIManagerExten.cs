using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The panel framework: panels under the root canvas, the back-key (Escape) list, the animation mask and sprites by name.
public static class UIManagerExten
{
    static Canvas rootCanvas;
    static readonly List<IClickCancel> cancelList = new List<IClickCancel>();
    static readonly PanelConfigData noPage = new PanelConfigData();

    // The "AniMask" child of the root canvas, shared by all panels, and how many panels animate under it.
    public static Transform _uimask { get; set; }
    public static int _uimaskCount { get; set; }
    // True while a panel view loads: clicks and Escape are ignored meanwhile.
    public static bool isLoadingPanel;
    // Escape is blocked while this is above 0 (the rookie guide holds it).
    public static int BlockClickCancle;

    // Called by the start once the root canvas exists: a fresh UI state.
    public static void Init(Canvas root)
    {
        rootCanvas = root;
        _uimask = root.transform.FindChild("AniMask");
        _uimaskCount = 0;
        isLoadingPanel = false;
        BlockClickCancle = 0;
        cancelList.Clear();
    }

    public static Canvas getRootCanvas()
    {
        return rootCanvas;
    }

    public static GameObject UiCanvas
    {
        get { return rootCanvas != null ? rootCanvas.gameObject : null; }
    }

    public static bool isMaskEnabled()
    {
        return _uimask != null && _uimask.gameObject.activeSelf;
    }

    public static string ObjectNameFilter(Component panel, string rawName)
    {
        return rawName.Replace("[s]", string.Empty).Replace("[b]", string.Empty);
    }

    public static void Add2List(IClickCancel listener)
    {
        cancelList.Remove(listener);
        cancelList.Add(listener);
    }

    public static void RemoveFromList(IClickCancel listener)
    {
        cancelList.Remove(listener);
    }

    // Escape: the listener on top answers it, if it takes it now.
    public static void SendClickCancel()
    {
        if (cancelList.Count == 0)
            return;
        IClickCancel top = cancelList[cancelList.Count - 1];
        if (top.ClickAble())
            top.OnClickCalcle();
    }

    // The config of the topmost open page; overlays (isSendPrepanelLogPage) report the page beneath them.
    public static PanelConfigData getTopLogPage()
    {
        for (int i = cancelList.Count - 1; i >= 0; i--)
        {
            IUIPanelData panel = cancelList[i] as IUIPanelData;
            PanelConfigData config = panel != null ? panel.getPanelConfigData() : null;
            if (config != null && !config.isSendPrepanelLogPage)
                return config;
        }
        return noPage;
    }

    public static void LoadPanel<T>(Action<GameObject> onLoaded, bool async = false) where T : RPGPanelBase<T>
    {
        PanelConfigData config = PanelConfigDataManager.getPanelConfigData<T>();
        LoadPanel<T>(config != null ? config.PrefabPath : "LocalUIPrefab/" + typeof(T).Name, onLoaded, async);
    }

    // Shows the panel T: the open one again on top, else a new one from its view under the root canvas
    // (Awake sets its instance), at once or, async, on the next frame. Then onLoaded gets its object.
    public static void LoadPanel<T>(string prefabPath, Action<GameObject> onLoaded, bool async = false) where T : RPGPanelBase<T>
    {
        T panel = RPGPanelBase<T>.instance;
        if (panel != null)
        {
            panel.transform.SetAsLastSibling();
            panel.gameObject.SetActive(true);
            if (onLoaded != null)
                onLoaded(panel.gameObject);
            return;
        }
        if (!async)
        {
            OpenView(prefabPath, onLoaded);
            return;
        }
        isLoadingPanel = true;
        CoroutineHelper.StartYieldWaitFramesCallback(1, () =>
        {
            isLoadingPanel = false;
            OpenView(prefabPath, onLoaded);
        });
    }

    static void OpenView(string prefabPath, Action<GameObject> onLoaded)
    {
        GameObject prefab = ResourceMgr.Instance.LoadUIResourceNow(prefabPath);
        if (prefab == null)
        {
            Debug.LogError("LoadPanel: no view " + prefabPath);
            return;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, rootCanvas.transform, false);
        go.SetActive(true);
        if (onLoaded != null)
            onLoaded(go);
    }

    public static void SetSpriteByName(this Image image, string atlasOrSprite, string sprite = null, CallBack_Void onSet = null)
    {
        if (image == null)
            return;
        image.sprite = Resources.Load<Sprite>(sprite == null ? atlasOrSprite : atlasOrSprite + "/" + sprite);
        if (onSet != null)
            onSet();
    }
}
