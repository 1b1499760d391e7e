/*
 * Turns a horizontal ScrollRect into a paged carousel. pages holds one normalized position per
 * active child, spread evenly from 0 to 1, and Update eases the scroll position toward
 * targethorizontal with Lerp. A drag picks the target page either by a quick flick or by the
 * nearest page, the ScrollPageMark toggles can jump to a page, and after steadyTime seconds
 * without such a choice ResetPosAuto moves on to the next page, wrapping to the first. Every page
 * change raises OnPageChanged with the page count and the new index. When the scroll settles, the
 * select-role panel plays a gift animation for the first two pages.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


using UnityEngine.UI;
using System;
public class ScrollPage : MonoBehaviour,UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IEndDragHandler,UnityEngine.EventSystems.IBeginDragHandler
{
    /// <summary>
    /// Lerp rate per second. Flicks set it to 10 and jumps to a multiple of the pages skipped; it
    /// drops back to 4 once the target is reached.
    /// </summary>
    public float smooting = 4f;
    private ScrollRect rect;

    public ScrollPageMark ToggleMgr;
    private float targethorizontal = 0;
    private bool isDrag = false;
    private List<float> pages = new List<float>();

    public Action<int, int> OnPageChanged;


    public bool IsAutoChagePage = true;//无操作情况下进行循环滚动

    /// <summary>
    /// Update does nothing for the first 0.1 s after Start.
    /// </summary>
    private float delay = 0.1f;
    private float startime;

    private float steadyTimer = 0;
    /// <summary>
    /// Seconds of scaled time between automatic page turns.
    /// </summary>
    private float steadyTime = 10;

    /// <summary>
    /// Set once the position settles, so the gift animation plays once per page change; every page
    /// change clears it.
    /// </summary>
    private bool isShowAni = false;
    public CanvasGroup mCanGroup;

    void Awake()
    {
        if (ToggleMgr != null)
        {
            // ToggleMgr follows the pages through OnPageChanged; the reverse link,
            // OnToggleChanged, is registered in RefreshPage.
            OnPageChanged += this.ToggleMgr.OnScrollPageChanged;
        }
    }

    void OnDestroy()
    {
        if (ToggleMgr != null)
        {
            OnPageChanged -= this.ToggleMgr.OnScrollPageChanged;
            this.ToggleMgr.CancelEvent(OnToggleChanged);
        }
    }

	void Start ()
	{
        rect = transform.GetComponent<ScrollRect> ();
        RefreshPage ();
        startime = Time.time;
	}
    /// <summary>
    /// -1 until a page is picked; the OnEndDrag(null) from the first RefreshPage with active
    /// children then always counts as a change.
    /// </summary>
    private int currentPageIndex = -1;
    void Update()
    {
        if (Time.time < startime + delay)
        {
            return;
        }
        // steadyTimer counts scaled time since the last drag end, index jump or automatic turn.
        steadyTimer += Time.deltaTime;
        if (steadyTimer > steadyTime && IsAutoChagePage)
        {
            steadyTimer = 0;
            ResetPosAuto();
        }
        if (isDrag || pages.Count == 0)
        {
            return;
        }
        // At 60 fps with smooting 4, each frame covers about 6.7% of the remaining distance, so
        // the position approaches the target without overshooting.
        rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, Time.deltaTime * smooting);

        // Within 0.001 counts as settled. The select-role panel, when active, then plays
        // GiftShowAni_1 or GiftShowAni_2 for page 0 or 1; later pages have no animation.
        if (Math.Abs(rect.horizontalNormalizedPosition - targethorizontal) < 0.001)
        {
            smooting = 4;
            if (!isShowAni)
            {
                isShowAni = true;
                if (RPGPanelBase<LTSelectRoleUI>.instance != null && RPGPanelBase<LTSelectRoleUI>.instance.gameObject.activeInHierarchy)
                {
                    for (int i = 0; i < itemCount; i++)
                    {
                        if (i > 1)
                        {
                            continue;
                        }
                        if (currentPageIndex == i)
                        {
                            RPGPanelBase<LTSelectRoleUI>.instance.PlayDoozyuiAniByElementName("GiftShowAni_" + (i + 1), true, false);
                        }
                    }
                }                
            }
        }
    }
    private Vector2 mPressPos = Vector2.zero;
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        isDrag = true;
        // Real time is used, so flick detection ignores the time scale.
        startDrag = Time.realtimeSinceStartup;
        mPressPos = eventData.position;
    }

    /// <summary>
    /// A drag shorter than 0.2 s that moved more than 50 pixels is a flick and moves one page from
    /// the current one, clamped to the ends. Anything else snaps to the page nearest the current
    /// position. RefreshPage calls this with null, which always takes the nearest-page branch.
    /// </summary>
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        //滚屏状态是有轻微时间的浮动,拖拽直接重置滚动时间
        steadyTimer = 0;
        float offsetX = 0;
        int targetPageIndex = 0;

        if (eventData != null)
        {
            offsetX = eventData.position.x - mPressPos.x;
        }
        else
        { 
            offsetX = 0;
        }
        if (Time.realtimeSinceStartup - startDrag < 0.2f && Math.Abs(offsetX)>50)
        {
            // A swipe to the right (positive x) goes back a page and a swipe to the left goes
            // forward: from page 1 of 3, +80 gives page 0, and -80 from page 2 stays on 2.
            if (offsetX > 50)//向左
            {
                targetPageIndex = currentPageIndex - 1;
                if (targetPageIndex < 0)
                {
                    targetPageIndex = 0;
                }
            }
            else if (offsetX < -50)//向右
            {
                targetPageIndex = currentPageIndex + 1;
                if (targetPageIndex > itemCount-1)
                {
                    targetPageIndex = itemCount-1;
                }
            }
            smooting = 10;
        }
        else
        {
            smooting = 4;
            float tmpPos = rect.horizontalNormalizedPosition;
            // The search starts at page 0 and keeps the first minimum on ties. With 3 pages (0,
            // 0.5, 1) and position 0.7, the distances are 0.7, 0.2 and 0.3, so page 1 wins.
            float tmpDistance = Mathf.Abs(pages[targetPageIndex] - tmpPos);

            for (int i = 1; i < pages.Count; i++)
            {
                float distance = Mathf.Abs(pages[i] - tmpPos);
                if (distance < tmpDistance)
                {
                    targetPageIndex = i;
                    tmpDistance = distance;
                }
            }
        }
        mPressPos = Vector2.zero;
        isDrag = false;
        // Only a real change notifies listeners and rearms the gift animation; the target is set
        // either way, so the view always snaps.
        if (targetPageIndex != currentPageIndex)
        {
            currentPageIndex = targetPageIndex;
            if (OnPageChanged != null)
            {
                OnPageChanged(pages.Count, currentPageIndex);
            }
            isShowAni = false;
        }
        targethorizontal = pages[targetPageIndex];
    }
    private float startDrag;
    private int itemCount;
    /// <summary>
    /// Counts only active children as pages and spaces them evenly: 4 pages give 0, 1/3, 2/3 and 1,
    /// and a single page sits at 0. The list is rebuilt and a snap is forced only when the count
    /// changes; with no active children the list is not cleared.
    /// </summary>
    public void RefreshPage()
    {
        itemCount = rect.content.childCount;

        int activeCount = 0;//排除没有显示的对象

        for (int i = 0; i < itemCount; i++)
        {
            if (rect.content.GetChild(i).gameObject.activeSelf)
            {
                activeCount++;  
            }
        }
        itemCount = activeCount;

        if (ToggleMgr != null)
        {
            ToggleMgr.InitToggle(itemCount);
            // RegisterEvent is called on every refresh, not only the first; OnDestroy cancels it.
            ToggleMgr.RegisterEvent(OnToggleChanged);
        }
        if (pages.Count != itemCount)
        {
            if (itemCount != 0)
            {
                pages.Clear();
                for (int i = 0; i < itemCount; i++)
                {
                    float page = 0;
                    if (itemCount != 1)
                    {
                        page = (float)i / (float)(itemCount - 1);
                    }
                    pages.Add(page);
                }
            }
            OnEndDrag(null);
        }
    }

    /// <summary>
    /// Jumps to a page chosen from outside, such as a toggle. Out-of-range indexes are ignored but
    /// still reset the auto timer. Smoothing grows with the distance: moving from page 0 to page 3
    /// gives offset 3 and smooting 30.
    /// </summary>
    public void ResetPosByIndex(int index)
    {
        steadyTimer = 0;
        if(index<0 || index > itemCount-1)
        {
            return;
        }
        int offset = Math.Abs(index - currentPageIndex);

        if (index != currentPageIndex)
        {
            currentPageIndex = index;
            if (OnPageChanged != null)
            {
                OnPageChanged(pages.Count, currentPageIndex);
            }
            isShowAni = false;
        }
        targethorizontal = pages[index];
        if (offset > 0)
        {
            smooting = 10 * offset;
        }
        else
        {
            smooting = 4;
        }
    }
    private bool isLockDrag = false;

    public void ResetPosAuto()
    {
        // On the last page the carousel fades to half alpha, then jumps straight to page 0 instead
        // of scrolling back; the page change lets page 0's gift animation play again.
        if (currentPageIndex == itemCount - 1)
        {
            //直接优化第一个可能会有一个碰撞过后的回弹抖动
            isLockDrag = true;
            // The fade runs on DOTween's default scaled-time update. Its callback sets the
            // position directly instead of easing it, and alpha snaps back to 1.
            mCanGroup.DOFade(0.5f,0.3f).OnComplete(()=>{
                isLockDrag = false;
                currentPageIndex = 0;
                isShowAni = false;
                targethorizontal = pages[0];
                if (OnPageChanged != null)
                {
                    OnPageChanged(pages.Count, currentPageIndex);
                }                
                rect.horizontalNormalizedPosition = targethorizontal;
                mCanGroup.alpha = 1f;
            });
        }
        else
        {
            // Automatic turns ease at 4 times the number of pages moved, which is 4 for the usual
            // one-page step.
            int nextIndex = currentPageIndex + 1;
            if (nextIndex > itemCount - 1)
            {
                nextIndex = 0;
            }
            
            int offset = Math.Abs(nextIndex - currentPageIndex);

            if (nextIndex != currentPageIndex)
            {
                currentPageIndex = nextIndex;
                if (OnPageChanged != null)
                {
                    OnPageChanged(pages.Count, currentPageIndex);
                }
                isShowAni = false;
            }
            targethorizontal = pages[nextIndex];
            if (offset > 0)
            {
                smooting = 4 * offset;
            }
            else
            {
                smooting = 4;
            }
        }
    }

    /// <summary>
    /// Only a toggle turning on moves the page; turn-off events are ignored.
    /// </summary>
    public void OnToggleChanged(bool isOn)
    {
        if (isOn)
        {
            int index = this.ToggleMgr.GetOnToggleIndex();
            ResetPosByIndex(index);
        }
    }

}
