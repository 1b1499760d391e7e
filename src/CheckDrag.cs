/*
 * Detects a quick swipe on this UI element during the rookie guide's sliding step and advances the
 * guide. OnBeginDrag records the press position and real time. OnEndDrag copies the start and end
 * positions into the guide manager, scales the drag vector by the screen size, and calls the guide
 * panel's button event when the drag covered over 3% of the screen in under 0.2 seconds while the
 * sliding guide is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CheckDrag : MonoBehaviour,IEndDragHandler , IPointerClickHandler,IBeginDragHandler
{

    private bool isDrag = false;
    private float startDrag;
    Vector2 mPressPos = Vector2.zero;
    Vector2 mEndPos = Vector2.zero;


    void Start()
    {

    }
    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        startDrag = Time.realtimeSinceStartup;
        mPressPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mEndPos = eventData.position;
        Singleton<LTRookieGuideManager>.Instance.SlidingStarPos = mPressPos;
        Singleton<LTRookieGuideManager>.Instance.SlidingEndPos = mEndPos;

        Vector2 moveVec = Singleton<LTRookieGuideManager>.Instance.SlidingStarPos;
        Vector2 endPos = Singleton<LTRookieGuideManager>.Instance.SlidingEndPos;
        sdGameCamera mainCam = sdGameLevel.instance.mainCamera;
        moveVec -= endPos;
        // The vector is divided by screen size, so the threshold does not depend on resolution: a
        // 100 px horizontal drag on a 1920 px wide screen gives about 0.052, which passes 0.03.
        moveVec.x /= Screen.width;
        moveVec.y /= Screen.height;       
        if(Vector2.Distance(moveVec, Vector2.zero) > 0.03f
            && Time.realtimeSinceStartup - startDrag < 0.2f
            && Singleton<LTRookieGuideManager>.Instance.IsSlidingGuide)
        {
          
            Singleton<LTRookieGuideManager>.Instance.SlidingStarPos = mPressPos;
            Singleton<LTRookieGuideManager>.Instance.SlidingEndPos = mEndPos;
            RPGPanelBase<LTRookieGuideUI>.instance.OnBtnClickEvent();
        }
        mPressPos = Vector2.zero;
        isDrag = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
       
    }
}
