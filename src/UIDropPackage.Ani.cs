using UnityEngine;
using DG.Tweening;

public partial class UIDropPackage
{
    Sequence mSeq;

    // The bag moves to the screen centre (stage 1), squashes (stage 2), springs back to full size and
    // returns home (stage 3). Returns the whole duration.
    public float DoPackageSpriteAni(Vector3 canvasSize)
    {
        RectTransform rt = (RectTransform)transform;
        if (mSeq != null)
            mSeq.Kill(true);
        backPos = rt.anchoredPosition;
        Vector2 centre = new Vector2(canvasSize.x * 0.5f, canvasSize.y * 0.5f);
        mSeq = DOTween.Sequence();
        mSeq.Append(rt.DOAnchorPos(centre, stage1Time).SetEase(stage1Ease));
        mSeq.Append(rt.DOScale(new Vector3(stage2ScaleDown.x, stage2ScaleDown.y, 1), stage2WaitTime).SetEase(stage2Ease));
        mSeq.Append(rt.DOScale(Vector3.one, stage3ScaleUpTime).SetEase(stage3ScaleEase));
        mSeq.Append(rt.DOAnchorPos(backPos, stage3Time).SetEase(stage3MoveEase));
        mSeq.OnComplete(() =>
        {
            mSeq = null;
            isTest = false;
        });
        return stage1Time + stage2WaitTime + stage3ScaleUpTime + stage3Time;
    }
}
