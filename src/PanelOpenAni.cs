/*
 * Plays an opening animation on a panel, either scaling it uniformly or moving it in local space
 * from a start value to an end value. With mIsAutoPlay, OnEnable snaps to the start value at once
 * and starts ShowAni, which waits one frame before tweening; PlayAni starts the same path by hand.
 * Each run kills the previous tween and then uses either mAniCurve or m_Ease, with mDealy and
 * mDuration.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PanelOpenAni : MonoBehaviour {

    public BackAniCallback mCallBack;
    public OpenAniType mOpenType;
    public bool mIsUseCurve;
    public float mDealy;
    public float mDuration;

    public float toValue;
    public float fromValue;
    public AnimationCurve mAniCurve;

    public Vector3 moveFromValue;
    public Vector3 moveToValue;
    
    
    private Tweener mTwn;

    public bool mIsAutoPlay = true; //是否自动播放动画效果(默认打开时播放动画,否则需要调用PlayAni);

    public Ease m_Ease = Ease.Linear;

    public delegate void BackAniCallback();

    public void OnEnable()
    {
        if (mIsAutoPlay)
        {
            switch (mOpenType)
            {
                case OpenAniType.None:
                    break;
                case OpenAniType.Scale:
                    // Snapping before the one-frame wait keeps the panel from showing at its final
                    // scale or position during that frame.
                    transform.localScale = new Vector3(fromValue, fromValue, fromValue);
                    break;
                case OpenAniType.LocalMove:
                    transform.localPosition = moveFromValue;
                    break;
                default:
                    break;
            }
            StartCoroutine(ShowAni(mOpenType));
        }
    }

    private IEnumerator ShowAni(OpenAniType pType)
    {
        yield return null;
        switch (pType)
        {
            case OpenAniType.None:
                break;
            case OpenAniType.Scale:
                DoScaleAni();
                break;
            case OpenAniType.LocalMove:
                DoLocalMove();
                break;
            default:
                break;
        }
    }

    public void PlayAni()
    {
        // StartCoroutine needs the object to be active, so PlayAni only works on an enabled panel.
        StartCoroutine(ShowAni(mOpenType));
    }

    // The tween is not auto-killed, so it is killed with the panel.
    public void OnDestroy()
    {
        if (mTwn != null)
        {
            mTwn.Kill(false);
        }
    }

    private void DoScaleAni()
    {
        if (mTwn != null)
        {
            mTwn.Kill(false);
            mTwn = null;
        }
        // The start scale is set again here because PlayAni reaches this point without OnEnable's
        // snap; for example, from 0.8 to 1 with delay 0.1 and duration 0.2 holds at 0.8 for 0.1 s,
        // then grows over 0.2 s.
        transform.localScale = new Vector3(fromValue, fromValue, fromValue);
        if (mIsUseCurve)
        {
            mTwn = transform.DOScale(toValue, mDuration).SetDelay(mDealy).SetEase(mAniCurve);
        }
        else
        {
            mTwn = transform.DOScale(toValue, mDuration).SetDelay(mDealy).SetEase(m_Ease);
        }
        mTwn.Play();
    }

    private void DoLocalMove()
    {
        if (mTwn != null)
        {
            mTwn.Kill(false);
            mTwn = null;
        }
        transform.localPosition = moveFromValue;
        if (mIsUseCurve)
        {
            // SetAutoKill(false) keeps the finished tween alive, so mTwn stays valid until the
            // next run or OnDestroy kills it.
            mTwn = transform.DOLocalMove(moveToValue, mDuration, false).SetDelay(mDealy).SetEase(mAniCurve).SetAutoKill(false);
        }
        else
        {
            mTwn = transform.DOLocalMove(moveToValue, mDuration, false).SetDelay(mDealy).SetEase(m_Ease).SetAutoKill(false);
        }
        mTwn.Play();
    }
}
