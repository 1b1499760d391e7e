/*
 * Computes the simple bubble animation from elapsed time alone, and NewBubbleItem.Update calls it
 * each frame. The animation has an in phase of mInTime, a hold of mShowTime and an out phase of
 * mOutTime, with offsets measured from PrePos. With the base timings 0.18, 0.2 and 0.2, IsHide
 * turns true at 0.58.
 */
using UnityEngine;
using DG.Tweening;

public class NewBubbleSimpleAni : NewBubbleBaseLogic {

	public NewBubbleSimpleAni() : base()
    {
     
        InOffsetY = 80;
        OutOffsetY = 80;
    }

    public override void CalPos(Transform pTran, float time)
    {
        if (time <= mInTime)
        {
            pTran.localPosition = new Vector3(PrePos.x, PrePos.y + (InOffsetY) * (time / mInTime), PrePos.z);
        }
        else if (time <= (mInTime + mShowTime))
        {
            pTran.localPosition = new Vector3(PrePos.x, PrePos.y + (InOffsetY), PrePos.z);
        }
        else if (time < (mInTime + mShowTime + mOutTime))
        {
            // The out phase offset is again measured from PrePos.y, growing from 0 to OutOffsetY.
            pTran.localPosition = new Vector3(PrePos.x, PrePos.y + (OutOffsetY) * ((time - (mInTime + mShowTime)) / mOutTime), PrePos.z);
        }
    }

    public override bool IsHide(float time)
    {
        if (time >= mInTime + mShowTime + mOutTime)
        {
            return true;
        }
        return false;
    }

    public override float CalAlpha(float time)
    {
        if (time <= mInTime)
        {
            // Alpha rises from 0.5 to 1 while entering, e.g. 0.75 at 0.09 of 0.18, holds 1, then
            // falls to 0.
            return 0.5f * (time / mInTime) + 0.5f;
        }
        else if (time <= mInTime + mShowTime)
        {
            return 1;
        }
        else if (time < mInTime + mShowTime + mOutTime)
        {
            return 1 - ((time - mInTime - mShowTime) / mOutTime);
        }
        return 1;
    }

    public override void CalScale(Transform pTran, float time)
    {
        if (time <= mInTime)
        {
            // Scale grows from 0 to 1 while entering and stays 1 afterward.
            pTran.localScale = Vector3.one * (time / mInTime);
        }
        else if (time <= mInTime + mShowTime)
        {
            pTran.localScale = Vector3.one;
        }
        else if (time < mInTime + mShowTime + mOutTime)
        {
            pTran.localScale = Vector3.one;
        }
    }
}
