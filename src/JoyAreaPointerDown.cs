/*
 * Passes pointer down, up and drag events from this area to the fight UI's joystick. Each event is
 * forwarded only while a game level exists, that level is not in auto mode, and the fight UI panel
 * is loaded; otherwise the event is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoyAreaPointerDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public void OnPointerDown( PointerEventData eventData)
    {
        if (sdGameLevel.instance != null && !sdGameLevel.instance.AutoMode && RPGPanelBase<sdFightUi>.instance!=null)
        {
            RPGPanelBase<sdFightUi>.instance.mJoyStick.OnPointerDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (sdGameLevel.instance != null && !sdGameLevel.instance.AutoMode && RPGPanelBase<sdFightUi>.instance != null)
        {
            RPGPanelBase<sdFightUi>.instance.mJoyStick.OnPointerUp(eventData);
        }
    }

    public void OnDrag( PointerEventData eventData)
    {
        if (sdGameLevel.instance != null && !sdGameLevel.instance.AutoMode && RPGPanelBase<sdFightUi>.instance != null)
        {
            RPGPanelBase<sdFightUi>.instance.mJoyStick.OnDrag(eventData);
        }
    }
}
