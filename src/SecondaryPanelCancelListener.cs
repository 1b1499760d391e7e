/*
 * Registers with UIManagerExten's cancel list only while enabled, so a hidden panel is never asked
 * to cancel.
 */
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
/// <summary>
/// 为二级面板增加escape支持
/// 按下ESC将调用CancleButtonTarget的onclick
/// 详情见UI代码标准文档
/// </summary>
public class SecondaryPanelCancelListener : MonoBehaviour,IClickCancel {

    public Button CancleButtonTarget;

	public void OnEnable()
	{
        UIManagerExten.Add2List(this);
	}

    public void OnDisable()
    {
        UIManagerExten.RemoveFromList(this);
    }

    public void OnClickCalcle()
    {
        // Nothing happens when no button is assigned or the button is inactive or disabled.
        if (CancleButtonTarget && CancleButtonTarget.isActiveAndEnabled)
        {
            CancleButtonTarget.onClick.Invoke();
        }
    }

    public bool ClickAble()
    {
        return true;
    }
}
