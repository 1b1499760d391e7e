/*
 * Supplies page names and extra text for click logging. A UI element with a SecondaryPanelLogPage
 * answers for its page by passing the page-name request up to the nearest ancestor that also
 * implements ILogPage. The weapon variant adds the role attribute panel's current weapon template
 * ID as extra text.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DoozyUI;

//日志打点

public interface ILogPage
{
    string getCurPage();
    string getExtralString();
}

/// <summary>
/// 副面板日志页面功能类
/// </summary>
public class SecondaryPanelLogPage : MonoBehaviour, ILogPage
{
    private ILogPage m_parentLogPage;

    private ILogPage parentLogPage
    {
        get
        {
            if (m_parentLogPage == null)
            {
                // The search starts at the parent, so this component never finds itself as its own
                // parent page.
                Transform t = transform.parent;
                while (t != null && t.GetComponent<ILogPage>() == null)
                {
                    t = t.parent;
                }
                // If no ancestor implements ILogPage, the field stays null and the walk up the
                // hierarchy repeats on every access.
                m_parentLogPage = t != null ? t.GetComponent<ILogPage>() : null;
            }
            return m_parentLogPage;
        }
    }
    /// <summary>
    /// 取勋章等内部页面信息
    /// </summary>
    /// <returns></returns>
    public string getCurPage()
    {
        if (parentLogPage != null)
        {
            return parentLogPage.getCurPage();
        }
        return string.Empty;
    }

    /// <summary>
    /// 取额外信息
    /// </summary>
    /// <returns></returns>
    public virtual string getExtralString()
    {
        return string.Empty;
    }
}



/// <summary>
/// 副面板日志页面功能类_武器详细
/// </summary>
public class SecondaryPanelLogPage_Weapon : SecondaryPanelLogPage
{
    /// <summary>
    /// 取额外信息
    /// </summary>
    /// <returns></returns>
    public override string getExtralString()
    {
        // Returns empty when the role attribute panel has no live instance.
        if (RPGPanelBase<LTRoleAttrUI>.instance != null)
            return RPGPanelBase<LTRoleAttrUI>.instance.curWeaponTID.ToString();
        return string.Empty;
    }
}
