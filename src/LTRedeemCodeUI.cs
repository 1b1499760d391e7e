/*
 * Redeem-code panel. The confirm button checks for input and lets CheckLog consume special
 * commands; any other text goes to LAldenia.Instance.GetCDKeyData and the panel closes. Buttons
 * are told apart by their GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 兑换码的面板，用作特别礼包兑换
/// </summary>
public class LTRedeemCodeUI : RPGPanelBase<LTRedeemCodeUI>
{
    public InputField inputText;

    public void Awake()
    {
        base.Awake();
        inputText = this.getPanelObject<InputField>("InputField");
    }

    public override void OnButtonClicked(Button btn)
    {
        // Buttons with other names are ignored.
        if (btn.name == "ContinueGameBtn")
        {
            OnSureBtn();
        }
        else if (btn.name == "CloseBtn")
        {
            OnCloseBtn();
        }

    }

    public void OnSureBtn()
    {
        Debug.Log(inputText.text);
        if (inputText.text != null && inputText.text.Length > 0)
        {
            // A matched command still shows the CodeError line and leaves the panel open, so
            // commands are never sent as codes.
            if (CheckLog())
            {
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("CodeError"));
            }
            else
            {
                string giftKey = inputText.text;
                LAldenia.Instance.GetCDKeyData(giftKey, null);
                OnCloseBtn();
            }
        }
        else
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("CodeInput"));
        }
    }

    /// <summary>
    /// Applies the command and returns true when the text starts with a known prefix; all other
    /// text returns false.
    /// </summary>
    bool CheckLog()
    {
        string code = inputText.text;
        if (code.StartsWith("_OpenGuide"))//开启关闭新手引导
        {
            HowinLog.Log("新手引导", GameSwitchData.instance.IsOpenGuide);
            // Turns the guide on only when the character right after the prefix is '1'.
            // "_OpenGuide1" turns it on, while "_OpenGuide" or "_OpenGuide0" turns it off. The old
            // value is logged first.
            GameSwitchData.instance.IsOpenGuide = code.Length > "_OpenGuide".Length && code["_OpenGuide".Length] == '1';
            return true;
        }
        else if (code.StartsWith("_ServerData"))//开启关闭服务
        {
            Singleton<ServerDataManager>.Instance.SetLog();
            return true;
        }
        else if (code.StartsWith("_HowinLog"))//开启关闭log
        {
            HowinLog.Open();
            return true;
        }
        return false;
    }

    public void OnCloseBtn()
    {
        Singleton<sdUICharacter>.Instance.HideLTRedeemCodeUI();
    }
}
