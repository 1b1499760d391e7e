/*
 * Links rookie-guide steps to a UI object and decides when to show them. LTRookieGuideInfo holds
 * one step's id, with inspector fallbacks for group, sub-index and type that its getters use only
 * when the manager's template table has no row for the id. LTGuideTrigger registers with the guide
 * manager on enable and checks at the end of the frame whether one of its steps should show. On a
 * match it writes that step into the manager's CurRookieInfo and IsGuideBtn, then asks
 * sdUICharacter to display the guide UI, after DelayTime if one is set. Other code can also
 * trigger a specific guide id or a list index directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class LTRookieGuideInfo
{
    [HowinInspectorLabel("新手引导ID", toolTip = "配置表 RookieGuideInfo")]
    public int mGuideId;

    [HowinInspectorHide]
    public LTGuideType mType = LTGuideType.Force;
    /// <summary>
    /// A group of -1 marks a step outside any forced group; the trigger checks such steps against
    /// auto-show and shown flags only, not against the manager's group position.
    /// </summary>
    [HowinInspectorHide]
    public int mGuideGroupId = -1;
    [HowinInspectorHide]
    public int mGuideGroupSubIndx = -1;
    [HowinInspectorLabel("自动显示")]
    public bool IsAutoShow = true;
    [HideInInspector]
    public UnityEngine.UI.Button mClickBtn;

    /// <summary>
    /// If the table key exists but its row is null, the inspector value is returned, just as when
    /// the key is missing.
    /// </summary>
    public int GetGuideGroup()
    {
        if (Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo.ContainsKey(mGuideId))
        {
            RookieGuideData data = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideId];
            if (data != null)
            {
                return data.groupIndex;
            }
        }
        return mGuideGroupId;
    }
    public int GetGuideSubIndex()
    {
        if (Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo.ContainsKey(mGuideId))
        {
            RookieGuideData data = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideId];
            if (data != null)
            {
                return data.groupSubIndex;
            }
        }
        return mGuideGroupSubIndx;
    }
    public LTGuideType GetGuideType()
    {
        if (Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo.ContainsKey(mGuideId))
        {
            RookieGuideData data = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideId];
            if (data != null)
            {
                return data.guideType;
            }
        }
        return mType;
    }
}
public class LTGuideTrigger : MonoBehaviour
{
    public List<LTRookieGuideInfo> mData = new List<LTRookieGuideInfo>();
    public bool IsTestData = false;
    public float DelayTime = 0; //显示引导图片延迟
    /// <summary>
    /// While guides are shielded the trigger neither registers nor checks anything.
    /// </summary>
    public void OnEnable()
    {
        if(Singleton<LTRookieGuideManager>.Instance.IsShieldGuide)
            return;
        Singleton<LTRookieGuideManager>.Instance.RegisterGuideTrigger(this);
        // The check is deferred to the end of the frame, so state set by other scripts in this
        // frame is already in place.
        StartCoroutine(Delaytrigger());//事件执行顺序顺序
    }
    IEnumerator Delaytrigger()
    {
        yield return new WaitForEndOfFrame();
        if (IsShowGuideUI())
            ShowGuideUI();
    }
    /// <summary>
    /// Unlike the enable path, this ignores IsAutoShow and matches on the given guide id.
    /// </summary>
    public void DoGuideTrigger(int pGuideId = 0)
    {
        if (IsShowGuideUIIgnoreAutoShow(pGuideId))
        {
            ShowGuideUI();
        }
    }
    public void OnDisable()
    {
        if (Singleton<LTRookieGuideManager>.Instance != null)
        {
            Singleton<LTRookieGuideManager>.Instance.RemoveGuideTrigger(this);
        }
    }
    /// <summary>
    /// Relies on one of the checks having set CurRookieInfo first.
    /// </summary>
    public void ShowGuideUI()
    {
        if (DelayTime > 0)
        {
            StartCoroutine(DelayShowGuideUI());
        }
        else
        {
            Singleton<sdUICharacter>.Instance.ShowLTRookieGuideUI(Singleton<LTRookieGuideManager>.Instance.CurRookieInfo);
        }
    }

    IEnumerator DelayShowGuideUI()
    {
        // This trigger's guide is kept over the wait, since another trigger may set the shared
        // current guide meanwhile.
        LTRookieGuideInfo info = Singleton<LTRookieGuideManager>.Instance.CurRookieInfo;
        yield return new WaitForSeconds(DelayTime);
        Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = info;
        // The button disabled during the delay by IsShowGuideUI becomes usable again just before
        // the guide appears.
        if (info.mClickBtn != null)
        {
			info.mClickBtn.interactable = true;
        }
        Singleton<sdUICharacter>.Instance.ShowLTRookieGuideUI(info);
    }

    /// <summary>
    /// Scans mData in order. A grouped step matches when its group equals the manager's forced
    /// group and its sub-index is one past the manager's current sub-index: with group 3 and
    /// current sub-index 1, a step of group 3, sub-index 2 matches. An ungrouped step matches when
    /// it auto-shows and has not been shown. The first match becomes the current guide.
    /// </summary>
    public bool IsShowGuideUI()
    {
        for (int i = 0; i < mData.Count; i++)
        {
            var item = mData[i];
            if (item.GetGuideGroup() != -1)
            {
                if (item.GetGuideGroup() == Singleton<LTRookieGuideManager>.Instance.ForceGuideGroupIndex &&
                    Singleton<LTRookieGuideManager>.Instance.mForceGuideGroupSubIndex == item.GetGuideSubIndex() - 1 && item.IsAutoShow)
                {
                    if (Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(item.mGuideId) == false)
                    {
                        Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;		
                        Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = item;
                        mData[i].mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
						// With a delay set, the button is locked so it cannot be pressed before
						// the guide appears.
						if (DelayTime > 0 && mData[i].mClickBtn != null)
							mData[i].mClickBtn.interactable = false;
                        return true;
                    }
                    else
                    {//激活下一个节点
                        // The step was already shown, so the manager is asked to trigger the next
                        // one on the next frame instead.
                        Singleton<LTRookieGuideManager>.Instance.ManualTriggerGuideNextFrame(item.mGuideId);
                    }
                    // The scan stops at the first grouped step in the current position, whether or
                    // not it was shown.
                    return false;
                }
            }
            else if (item.IsAutoShow && Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(item.mGuideId) == false)
            {
                Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;                
                Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = item;
                mData[i].mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
				if (DelayTime > 0 && mData[i].mClickBtn != null)
					mData[i].mClickBtn.interactable = false;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 类似于DoGuideByManualControl
    /// 有Guideid就触发
    /// </summary>
    public bool IsShowGuideUIIgnoreAutoShow(int pGuideid = 0)
    {
        if (IsTestData)
        {
            LTRookieGuideInfo info = mData[0];
            Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;
            Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = info;
            mData[0].mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
            return true;
        }
        for (int i = 0; i < mData.Count; i++)
        {
            var item = mData[i];
            if (item.GetGuideGroup() != -1)
            {
                if (item.GetGuideGroup() == Singleton<LTRookieGuideManager>.Instance.ForceGuideGroupIndex &&
                    Singleton<LTRookieGuideManager>.Instance.mForceGuideGroupSubIndex == item.GetGuideSubIndex() - 1 && pGuideid == item.mGuideId)
                {
                    Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;
                    Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = item;
                    mData[i].mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
                    return true;
                }
            }
            else if (item.mGuideId == pGuideid)
            {
                Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;
                item.mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
                Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = item;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 手动触发
    /// </summary>
    public void DoGuideByManualControl(int pdataIndex = 0)
    {
        Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = true;
        mData[pdataIndex].mClickBtn = gameObject.GetComponent<UnityEngine.UI.Button>();
        Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = mData[pdataIndex];
        Singleton<sdUICharacter>.Instance.ShowLTRookieGuideUI(Singleton<LTRookieGuideManager>.Instance.CurRookieInfo);
    }
}
