/*
 * Runs a bubble's show animation as a single DOTween sequence, so calling it again restarts the
 * animation from the start position.
 */
using DG.Tweening;
using UnityEngine;

public partial class NewBubbleBaseLogic
{
    // Rises InOffsetY while fading in, holds mShowTime, rises OutOffsetY while fading out, then goes back to the pool.
    public void DoBubbleAni(Transform pTran)
    {
        // Kill(false) stops the old sequence without completing it, so its DoOnComplete does not
        // run.
        if (mSeq != null) mSeq.Kill(false);
        CanvasGroup group = pTran.GetComponent<CanvasGroup>();
        pTran.localPosition = PrePos + new Vector3(OffsetX, OffSetY, 0f);
        group.alpha = 0f;
        mSeq = DOTween.Sequence();
        mSeq.Append(pTran.DOLocalMove(pTran.localPosition + new Vector3(0f, InOffsetY, 0f), mInTime));
        mSeq.Join(DOTween.To(() => new Vector2(group.alpha, 0f), a => group.alpha = a.x, Vector2.right, mInTime));
        mSeq.AppendInterval(mShowTime);
        // localPosition is read while the sequence is built, before the in move has run, so the
        // out target adds InOffsetY again to the start.
        mSeq.Append(pTran.DOLocalMove(pTran.localPosition + new Vector3(0f, InOffsetY + OutOffsetY, 0f), mOutTime));
        mSeq.Join(DOTween.To(() => new Vector2(group.alpha, 0f), a => group.alpha = a.x, Vector2.zero, mOutTime));
        mSeq.OnComplete(() => DoOnComplete(pTran));
    }
}
