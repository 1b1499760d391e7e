/*
 * Shows the icon that matches the current game channel, hides every other icon, and points the
 * button's target graphic at the icon that is shown. A static instance lets ActivityInterface
 * refresh the icon after the login state changes, and a click starts the SDK login.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChannelButton : MonoBehaviour
{
    private static ChannelButton instance;

    [Header("Icon列表")]
    public ChannelButtonVO[] voList;

    private Button btn;

    private void RefreshButton()
    {
        LGameChannel nowChannel = LBaseData.gameChannel;

        if(voList == null||voList.Length == 0)
        {
            return;
        }

        for (int i = 0; i < voList.Length; ++i)
        {
            ChannelButtonVO vo = voList[i];

            GameObject go = vo.icon;
            if(go == null)
            {
                continue;
            }

            // Icons for other channels stay hidden whatever the login state.
            if (vo.id != nowChannel)
            {
                go.SetActive(false);
            }
            else
            {
                // An icon flagged loginHide shows only while not logged in, so it disappears once
                // s_isLogin becomes true.
                if (vo.loginHide)
                {
                    go.SetActive(!ActivityInterface.s_isLogin);
                }
                else
                {
                    go.SetActive(true);
                }
                
                // If several entries share the current channel, the last active one becomes the
                // target graphic.
                if(go.activeSelf)
                {
                    btn.targetGraphic = go.GetComponent<Image>();
                }
                
            }
            
        }
    }


    void Awake()
    {
        ChannelButton.instance = this;
        btn = gameObject.GetComponent<Button>();
        RefreshButton();
    }


    /// <summary>
    /// Does nothing until some ChannelButton has run Awake.
    /// </summary>
    public static void RefreshIcon()
    {
        if (instance != null)
        {
            instance.RefreshButton();
        }
    }


    public void OnClickChannel()
    {
        LSDKManager.Instance.sdkInstance.Login();
    }
}

[Serializable]
public class ChannelButtonVO
{
    [HowinInspectorLabel("渠道")]
    public LGameChannel id;

    [HowinInspectorLabel("Icon")]
    public GameObject icon;

    [HowinInspectorLabel("登录后关闭")]
    public bool loginHide;
}
