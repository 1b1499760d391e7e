/*
 * Shows a note panel that raises the shared screen mask and runs a caller's callback when it is
 * closed. Show either loads the panel on first use and sets it up in the load callback, or
 * reactivates the existing instance; both paths store the callback and then call Init, which shows
 * the mask.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CUNoteUI : RPGPanelBase<CUNoteUI> {

    private Action callback;

    public override void Awake()
    {
        base.Awake();
    }

    public static void Show(Action callback)
    {
        if (instance == null)
        {
            UIManagerExten.LoadPanel<CUNoteUI>((GameObject obj) =>
            {
                instance.callback = callback;
                instance.Init();
                
            }, true);            
        }
        else
        {
            instance.gameObject.SetActive(true);
            instance.callback = callback;
            instance.Init();
        }
    }

    private void Init()
    {
        ShowUIMask();
    }

    /// <summary>
    /// Only a button named CloseBtn does anything. The panel is deactivated first, then the
    /// callback runs, then the mask is hidden if no animation still holds the shared mask count.
    /// </summary>
    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "CloseBtn")
        {
            gameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
            HideUIMask();
        }
    }

}
