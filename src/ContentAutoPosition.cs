/*
 * Receives end-drag, pointer-up and pointer-click events from the Unity event system for the
 * object it sits on, and writes each event's name to the log; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ContentAutoPosition : MonoBehaviour, IPointerUpHandler, IEndDragHandler, IPointerClickHandler
{
    public ScrollRect mRect;
    
    private bool isStartAutoFix;
	private bool isDraging;

    void Start()
    {
		
    }
	
	
    void Update()
    {
		
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        Debug.Log("OnEndDrag");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
    }

}
