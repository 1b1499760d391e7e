using UnityEngine.UI;

// The message box: a text with OK, or with OK and Cancel; a button closes it and then calls its callback.
public class sdMsgBox : RPGPanelBase<sdMsgBox>
{
    public delegate void OnConfirm();
    public delegate void OnCancel();

    OnConfirm confirm;
    OnCancel cancel;

    public void Show(string text, OnConfirm ok, OnCancel no, bool withCancel, string okText, string cancelText)
    {
        confirm = ok;
        cancel = no;
        getPanelObject<Text>("MsgText").text = text;
        getPanelObject<Text>("OkLabel").text = okText ?? LanguageManager.GetString("OKText");
        getPanelObject<Text>("CancelLabel").text = cancelText ?? LanguageManager.GetString("CancelText");
        getPanelObject("CancelBtn").gameObject.SetActive(withCancel);
    }

    public override void OnButtonClicked(Button btn)
    {
        OnConfirm ok = confirm;
        OnCancel no = cancel;
        confirm = null;
        cancel = null;
        gameObject.SetActive(false);
        if (btn.name == "OkBtn")
        {
            if (ok != null) ok();
        }
        else if (no != null)
        {
            no();
        }
    }

    // Escape cancels, or answers OK when there is only OK.
    public override void OnClickCalcle()
    {
        Button cancelBtn = getPanelObject<Button>("CancelBtn");
        OnButtonClicked(cancelBtn.gameObject.activeSelf ? cancelBtn : getPanelObject<Button>("OkBtn"));
    }
}
