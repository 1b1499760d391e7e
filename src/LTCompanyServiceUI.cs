/*
 * Fills a service panel with a title and a description chosen by a ServiceUIType value. The help
 * text and part of the about text come from the payment SDK, and the rest comes from localized
 * strings. Awake must run before RefreshUI or its three branches, because it looks up the text
 * fields and the complaint button they write to.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class LTCompanyServiceUI : RPGPanelBase<LTCompanyServiceUI>
{
    public Text titleText;
    public Text serviceDes;
    GameObject complaintBtn;
    public ServiceUIType mUItype = ServiceUIType.ABOUT;

    //投诉模块
    public string complaintStr = string.Empty;

    public void Awake()
    {
        base.Awake();

        titleText = getPanelObject<Text>("titleText");
        serviceDes = getPanelObject<Text>("ServiceDes");
        complaintBtn = getPanelObject("ComplaintBtn").gameObject;
        
    }

    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "CloseBtn")
        {
            sdUICharacter.Instance.HideLTCompanyServiceUI();
        }
        else if (btn.name == "ComplaintBtn")
        {
        }
    }

    public void RefreshUI(ServiceUIType mType)
    {
        // The complaint button is hidden on every refresh, including the complaint view, and no
        // branch here shows it again.
        complaintBtn.SetActive(false);
        switch (mType)
        {
            case ServiceUIType.HELP:
                RefreshHelp();
                break;
            case ServiceUIType.COMPLAINT:
                RefreshComplaint();
                break;
            case ServiceUIType.ABOUT:
                RefreshAbout();
                break;
            default:
                break;
        }
    }

    public void RefreshHelp()
    {
        titleText.text = LanguageManager.GetString("ServiceTitleHelp");
        serviceDes.text = LPayment.Instance.paySDK.GetHelp();
    }

    public void RefreshComplaint()
    {
        titleText.text = LanguageManager.GetString("ServiceTitleComplaint");
        serviceDes.text = LanguageManager.GetString("ServiceDesComplaint");
    }

    public void RefreshAbout()
    {
        titleText.text = LanguageManager.GetString("ServiceTitleAbout");
        // The about text joins the localized lead-in, the player UID, a newline and the SDK's
        // about text, in that order.
        serviceDes.text = LanguageManager.GetString("ServiceDesAbout") + LAldenia.Instance.UID + "\n" + LPayment.Instance.paySDK.GetAbout();
    }
}
