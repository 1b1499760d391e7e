/*
 * Breathes this transform's scale between MinSize and MaxSize in an endless linear yoyo tween. It
 * starts on enable when IsAutoPlay is set, can be restarted from the context menu, and stops on
 * disable.
 */
using UnityEngine;
using DG.Tweening;

public class BtnBreathAni : MonoBehaviour
{
    public Vector3 MaxSize;
    public Vector3 MinSize;
    public float Duration;
    public bool IsAutoPlay;

    private Tween mTween;
    public void OnEnable()
    {
        if (IsAutoPlay)
        {
            DoAni();
        }
    }
    public void OnDisable()
    {
        StopAni();
    }

    public void StopAni()
    {
        if (mTween != null)
        {
            mTween.Kill(false);
            mTween = null;
        }
        // The scale resets to one rather than MinSize, so a stopped button shows unscaled.
        transform.localScale = Vector3.one;
    }

    [ContextMenu("ReStart")]
    public void DoAni()
    {
        if (mTween != null)
        {
            mTween.Kill(false);
            mTween = null;
        }
        transform.localScale = MinSize;
        mTween = transform.DOScale(MaxSize, Duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
