using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game's start, on the first scene's one object: config and panel config, the UI root canvas with its
// "AniMask" (full-screen, drawn above the panels), the managers the scene holds (its guide switch on), the SDK's
// hook into the game, the GM window (hidden) with its enter button, then the select-role scene (the hub).
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        TSingleton<QualityManager>.GetSingleton().SetQuality();
        sdConfDataMgr.Instance().LoadAll();
        LoadPanelConfig();
        GameObject canvas = new GameObject("UICanvas", typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        GameObject mask = new GameObject("AniMask", typeof(RectTransform), typeof(Image), typeof(Canvas));
        mask.transform.SetParent(canvas.transform, false);
        RectTransform maskRect = (RectTransform)mask.transform;
        maskRect.anchorMin = Vector2.zero;
        maskRect.anchorMax = Vector2.one;
        Canvas maskCanvas = mask.GetComponent<Canvas>();
        maskCanvas.overrideSorting = true;
        maskCanvas.sortingOrder = 100;
        mask.SetActive(false);
        GameObject uiCamera = new GameObject("UICamera", typeof(Camera));
        uiCamera.transform.SetParent(canvas.transform, false);
        canvas.GetComponent<Canvas>().worldCamera = uiCamera.GetComponent<Camera>();
        DontDestroyOnLoad(canvas);
        UIManagerExten.Init(canvas.GetComponent<Canvas>());
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<GameInitLoggerStep1>();
        gameObject.AddComponent<GameSwitchData>().IsOpenGuide = true;
        gameObject.AddComponent<CancelButtonListener>();
        LSDKManager.Instance.sdkInf = new LSDKInf_Imply();
        Singleton<NewLevelManger>.Instance.InitLevelManager();
        TestWnd.init();
        GameObject gm = new GameObject("TestWndEnter", typeof(RectTransform), typeof(Button));
        gm.transform.SetParent(canvas.transform, false);
        gm.GetComponent<Button>().onClick.AddListener(gm.AddComponent<TestWndEnterScript>().OnClick);
        new GameObject("SelectRoleSceneInit").AddComponent<SelectRoleSceneInit>();
    }

    // Config/PanelConfig: one row a panel class, keyed by the class's full name.
    static void LoadPanelConfig()
    {
        PanelConfigDataManager.panelConfigDatas = new Dictionary<string, PanelConfigData>();
        foreach (DictionaryEntry e in sdConfDataMgr.Instance().GetTable("PanelConfig"))
        {
            Hashtable row = (Hashtable)e.Value;
            PanelConfigDataManager.panelConfigDatas[(string)e.Key] = new PanelConfigData
            {
                PanelClassName = (string)e.Key,
                PanelID = (int)row["PanelID"],
                PanelName_CN = (string)row["PanelName_CN"],
                PrefabPath = (string)row["PrefabPath"],
                PushID = (int)row["PushID"],
                Persistent = (int)row["Persistent"],
                isSendPrepanelLogPage = (bool)row["isSendPrepanelLogPage"],
            };
        }
    }
}
