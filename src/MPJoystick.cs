/*
 * A virtual joystick handle. Pointer down shows the parent, places the handle under the finger and
 * fires the begin event. Drags move the handle within JoyStickRadius of its start and fire move
 * events. Pointer up or disable snaps it back and fires the end event. While touched, Update fires
 * the move event every frame with the last axis, even when the finger is still.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MPJoystick : MonoBehaviour
{
    public delegate void JoyStickTouchMove(Vector2 vec);
    public delegate void JoyStickTouchBegin(Vector2 vec);
    public delegate void JoyStickTouchEnd();

    public event JoyStickTouchBegin OnJoyStickTouchBegin;
    public event JoyStickTouchMove OnJoyStickTouchMove;
    public event JoyStickTouchEnd OnJoyStickTouchEnd;
    public float JoyStickRadius = 50f;
    public float JoyStickResetSpeed = 50f;

    private RectTransform selfTransform;
    private bool isTouched;
    private Vector2 originPosition;
    private bool isShowJoyStick;

    // 摇杆作用力
    private Vector2 touchedAxis;
    /// <summary>
    /// Listeners get only a direction: the result is the normalised offset, which has length 1 for
    /// any nonzero offset and is zero at rest.
    /// </summary>
    public Vector2 TouchedAxis
    {
        get
        {
            if (touchedAxis.magnitude < JoyStickRadius)
            {
                return touchedAxis.normalized;
            }
            else
            {
                return touchedAxis.normalized;
            }
        }
    }

    public void Start()
    {
        selfTransform = GetComponent<RectTransform>();
        originPosition = selfTransform.anchoredPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isTouched = true;
        selfTransform.parent.gameObject.SetActive(true);
        // With the flag set, the parent moves to the touch point and the handle's anchored
        // position is zeroed, so the joystick appears where the finger lands.
        touchedAxis = GetJoyStickAxis(eventData, true);

        if (OnJoyStickTouchBegin != null)
        {
            OnJoyStickTouchBegin(TouchedAxis);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isTouched = false;
        selfTransform.anchoredPosition = originPosition;
        touchedAxis = Vector2.zero;

        if (OnJoyStickTouchEnd != null)
        {
            OnJoyStickTouchEnd();
        }

        if (Singleton<LTRookieGuideManager>.Instance.IsGuideJoySkick())
        {
            selfTransform.parent.gameObject.SetActive(false);
        }
        else
        {
            selfTransform.parent.gameObject.SetActive(false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // During the sliding guide, any drag also triggers the guide panel's button handler while
        // that panel is active.
        if(Singleton<LTRookieGuideManager>.Instance.IsSlidingGuide && RPGPanelBase<LTRookieGuideUI>.instance != null &&
             RPGPanelBase<LTRookieGuideUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTRookieGuideUI>.instance.OnBtnClickEvent();
        }
        touchedAxis = GetJoyStickAxis(eventData);
        if (OnJoyStickTouchMove != null)
        {
            OnJoyStickTouchMove(TouchedAxis);
        }
    }


    private void Update()
    {
        if (isTouched)
        {
            if (OnJoyStickTouchMove != null)
            {
                OnJoyStickTouchMove(TouchedAxis);
            }
        }
        else
        {
   
        }
    }

    /// <summary>
    /// Disabling during a touch still sends the end event, so listeners do not keep the last
    /// direction.
    /// </summary>
    public void OnDisable()
    {
        isTouched = false;
        touchedAxis = Vector2.zero;
        if (OnJoyStickTouchEnd != null)
        {
            OnJoyStickTouchEnd();
        }
        if (selfTransform != null) {
            selfTransform.anchoredPosition = originPosition;
        }
    }

    /// <summary>
    /// Returns the handle's offset from originPosition in anchored units, limited to
    /// JoyStickRadius. Example: with radius 50, an offset of (60, 80) has length 100, so it becomes
    /// (30, 40) and the handle is moved back to that point.
    /// </summary>
    private Vector2 GetJoyStickAxis(PointerEventData eventData,bool IsShow = false)
    {
        Vector3 curToUGUIPos;
        // If the screen point does not map onto the rectangle's plane, the handle stays where it
        // is and its current offset is returned.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(selfTransform, eventData.position, eventData.pressEventCamera, out curToUGUIPos))
        {
            selfTransform.position = curToUGUIPos;
            if (IsShow)
            {
                selfTransform.parent.position = curToUGUIPos;
                selfTransform.anchoredPosition = Vector2.zero;
            }
        }

        //计算作用力
        Vector2 stickAxis = selfTransform.anchoredPosition - originPosition;

        if (stickAxis.magnitude >= JoyStickRadius)
        {
            stickAxis = stickAxis.normalized * JoyStickRadius;
            selfTransform.anchoredPosition = originPosition + stickAxis;
        }
        return stickAxis;
    }}
