/*
 * Shows a yes/no message box with a title and body text, and reports the choice to a callback as
 * true or false. Awake indexes the panel, caches the two labels and buttons, and stores itself in
 * a static field. ShowMsg loads the panel on first use or reactivates it, then OnShowMsg fills in
 * the labels and stores the callback. The confirm button, the cancel button and the panel's cancel
 * key all end in ClickOk or ClickCancel, which call the callback and then hide the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DiffUserBox : RPGPanelBase<DiffUserBox> {

    /// <summary>
    /// Set in Awake. The load callback in ShowMsg reads it, so Awake must have run before that
    /// callback fires.
    /// </summary>
    static DiffUserBox mInstance;
    GameObject obj;
    public static void ShowMsg(string title,string text, Action<bool> callback)
    {

        if (mInstance == null)
        {
            UIManagerExten.LoadPanel<DiffUserBox>((GameObject o) =>
            {
                mInstance.OnShowMsg(title, text, callback);
            });
        }
        else
        {
            mInstance.obj.SetActive(true);
            mInstance.OnShowMsg(title, text, callback);
        }
    }

    private void OnShowMsg(string title, string text, Action<bool> callback)
    {
        mInstance.callback = callback;
        if (titleText != null)
        {
            titleText.text = title;
        }
        if (mInstance.txtText != null)
        {
            mInstance.txtText.text = text;
        }
    }

    public GameObject okBtn;
    public GameObject cancelBtn;

    Text txtText;
    Text titleText;

    /// <summary>
    /// Replaced on each ShowMsg, so only the latest caller receives the result.
    /// </summary>
    Action<bool> callback;

    public override void Awake()
    {

        base.Awake();
        obj = this.gameObject;
        GameObject textObj = getPanelObject("text").gameObject;
        if (textObj != null)
        {
            txtText = textObj.GetComponent<Text>();
        }
        GameObject titleObj = getPanelObject("msg_title").gameObject;
        if (titleObj != null)
        {
            titleText = titleObj.GetComponent<Text>();
        }
        cancelBtn = getPanelObject("msg_cancel").gameObject;
        okBtn = getPanelObject("msg_confirm").gameObject;

        mInstance = this;
    }

    public void ClickOk()
    {
        if (callback != null)
        {
            callback(true);
        }

        this.gameObject.SetActive(false);
    }

    public void ClickCancel()
    {
        if (callback != null)
        {
            callback(false);
        }
        this.gameObject.SetActive(false);
    }


    public override void OnButtonClicked(Button btn)
    {
        HowinLog.Log("点击按钮",btn);
        if (btn.name == "msg_confirm")
        {
            ClickOk();
            return;
        }

        if (btn.name == "msg_cancel")
        {
            ClickCancel();
            return;
        }
        
    }

    /// <summary>
    /// The cancel key answers false, the same as the cancel button.
    /// </summary>
    public override void OnClickCalcle()
    {
        ClickCancel();
    }
}
