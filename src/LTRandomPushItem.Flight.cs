using DG.Tweening;

public partial class LTRandomPushItem
{
    const float FlyTime = 8f;

    // Called when the level map opens: the balloon offers any push (new PushConfigStruct) and floats from
    // aniFrom to aniTo along the xAxis/yAxis curves, then hides.
    public void InitData()
    {
        mPushdata = new PushConfigStruct();
        if (mSeq != null)
            mSeq.Kill();
        UnityEngine.Vector3 from = transform.parent.InverseTransformPoint(aniFrom.position);
        UnityEngine.Vector3 to = transform.parent.InverseTransformPoint(aniTo.position);
        transform.localPosition = from;
        balloon.gameObject.SetActive(true);
        mTwen = transform.DOLocalMoveX(to.x, FlyTime).SetEase(xAxis);
        mSeq = DOTween.Sequence().Append(mTwen).Join(transform.DOLocalMoveY(to.y, FlyTime).SetEase(yAxis)).AppendCallback(HideBalloon);
    }
}
