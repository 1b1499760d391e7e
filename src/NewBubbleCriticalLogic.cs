/*
 * Critical-hit bubble logic: base behaviour with its own phase timings and 30-unit digit spacing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NewBubbleCriticalLogic : NewBubbleBaseLogic
{
    public float backLightTime = 0.2f;

    public NewBubbleCriticalLogic()
    {
        mInTime = 0.16f;
        mShowTime = 0.35f;
        mOutTime = 0.2f;
        imgDistance = 30;
    }

    
}
