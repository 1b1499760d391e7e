/*
 * Plays a short UI animation for a skill, chosen by effect type, when a skill whose id is listed
 * on the component is used. ShowEffect checks the id, builds the animation object once, and
 * activates the object with its CanvasGroup at alpha 0. A coroutine then waits one frame plus
 * mDelay before making the object visible and starting the animation. Every animation class shares
 * a DOTween sequence from the base class, which kills the previous run before starting a new one.
 * The subclasses append their tweens and finish by restoring the transform and hiding the object.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using DG.Tweening;

public class FightUISkillEffect : MonoBehaviour
{
    public float mDelay;
    public UISkillEffectType mEffectType = UISkillEffectType.SkillNone;
    private UISkillEffectAni mAni;
    CanvasGroup mCanGroup;

    public  int[]  mSkillID;
    public float mDuration;

    /// <summary>
    /// The animation is built only on the first call, so changing mEffectType after the first
    /// ShowEffect does not change which animation object is used.
    /// </summary>
    void SetAni()
    {
        if (mAni != null)
            return;
        switch (mEffectType)
        {
            case UISkillEffectType.SkillNone:
                break;
            case UISkillEffectType.SkillDuangShake:
                // Made once and kept, so the next show kills a sequence still running.
                mAni = new UISkillDuangShakeUIEffect();
                break;
            case UISkillEffectType.SkillMove:
                mAni = new UISkillMoveUIEffect();
                break;
            case UISkillEffectType.SkillNormalShake:
                // The shake lasts mDuration and is followed by a 0.3 second shrink.
                mAni = new UISkillNormalShakeEffectAni(mDuration,0.3f);
                break;
            default:
                break;
        }
    }

    public void ShowEffect(int mID)
    {
        if (!IsAvaibleID(mID))
        {
            return;
        }
        SetAni();

        if (mEffectType == UISkillEffectType.SkillNone)
        {
            return;
        }
        gameObject.SetActive(true);

        // Alpha is zeroed so the object is not seen during the wait in ShowAni. It is set back to
        // 1 just before the animation starts.
        mCanGroup = GetComponent<CanvasGroup>();
        if (mCanGroup != null)
        {
            mCanGroup.alpha = 0;
        }
        StartCoroutine(ShowAni(transform));
    }

    IEnumerator ShowAni(Transform pTrans)
    {
        // One frame is always waited, even when mDelay is 0.
        yield return null;
        yield return new WaitForSeconds(mDelay);
        
        if (mAni != null)
        {
            if (mCanGroup != null)
            {
                mCanGroup.alpha = 1;
            }
            mAni.DoAni(pTrans);
        }
    }


    /// <summary>
    /// Linear search over mSkillID. An empty list matches no id, so nothing plays.
    /// </summary>
    public bool IsAvaibleID(int id)
    {
        for (int i = 0; i < mSkillID.Length; i++)
        {
            if (mSkillID[i] == id)
            {
                return true;
            }
        }

        return false;
    }
}

public class UISkillEffectAni
{
    /// <summary>
    /// One sequence per animation object, replaced on every DoAni.
    /// </summary>
    protected Sequence mSeq;
    protected const int ShakeCount = 10;
    /// <summary>
    /// Kill(false) stops the previous run without completing it, so that run's final restore
    /// callback does not fire. The new sequence starts empty, and the subclass appends to it after
    /// this call returns.
    /// </summary>
    public virtual void DoAni(Transform pTrans)
    {
        if (mSeq != null)
        {
            mSeq.Kill(false);
            mSeq = null;
        }

        mSeq = DOTween.Sequence();
        pTrans.gameObject.SetActive(true);
    } 
}


/// <summary>
/// 左右滑动效果
/// </summary>
public class UISkillMoveUIEffect : UISkillEffectAni
{
    /// <summary>
    /// With these values the whole run takes 0.1 + 0.4 + 0.1 = 0.6 seconds. The object travels from
    /// 120 units left of its spot to 120 units right of it.
    /// </summary>
    float mInAndOutTime = 0.1f;
    float mStadyTime = 0.4f;
    float mMoveDistance = 120;

    // Slides in from the left, stays, slides out to the right, then hides.
    public override void DoAni(Transform pTrans)
    {
        base.DoAni(pTrans);
        Vector3 pos = pTrans.localPosition;
        pTrans.localPosition = pos - new Vector3(mMoveDistance, 0, 0);
        mSeq.Append(pTrans.DOLocalMoveX(pos.x, mInAndOutTime));
        mSeq.AppendInterval(mStadyTime);
        mSeq.Append(pTrans.DOLocalMoveX(pos.x + mMoveDistance, mInAndOutTime));
        mSeq.AppendCallback(() => { pTrans.localPosition = pos; pTrans.gameObject.SetActive(false); });
    }
}


/// <summary>
/// 普通震动效果
/// </summary>
public class UISkillNormalShakeEffectAni : UISkillEffectAni
{
    float mShakeDuration = 0.8f;

    float outTime = 0.3f;
    public UISkillNormalShakeEffectAni()
    {

    }

    public UISkillNormalShakeEffectAni(float pduration, float pOutTime)
    {
        outTime = pOutTime;
        mShakeDuration = pduration;
    }
    float mShakeRatio = 30;

    // Shakes sideways by mShakeRatio for mShakeDuration, then shrinks away in outTime and hides.
    public override void DoAni(Transform pTrans)
    {
        base.DoAni(pTrans);
        Vector3 pos = pTrans.localPosition, scale = pTrans.localScale;
        // Each leg takes mShakeDuration / ShakeCount; for example 0.8 / 10 = 0.08 seconds, and ten
        // Yoyo loops make 0.8 seconds in all. An even loop count ends back at pos.x.
        mSeq.Append(pTrans.DOLocalMoveX(pos.x + mShakeRatio, mShakeDuration / ShakeCount).SetLoops(ShakeCount, LoopType.Yoyo));
        mSeq.Append(pTrans.DOScale(0, outTime));
        // The position and scale captured at the start are restored, so the next run begins from
        // the same layout.
        mSeq.AppendCallback(() => { pTrans.localPosition = pos; pTrans.localScale = scale; pTrans.gameObject.SetActive(false); });
    }
}

/// <summary>
/// Duang震动效果
/// </summary>
public class UISkillDuangShakeUIEffect : UISkillEffectAni
{
    float mShakeDuration = 0.8f;

    float outTime = 0.3f;
    public UISkillDuangShakeUIEffect()
    {

    }

    public UISkillDuangShakeUIEffect(float pduration, float pOutTime)
    {
        outTime = pOutTime;
        mShakeDuration = pduration;
    }

    /// <summary>
    /// With the default values the drop takes 0.2 seconds, the shake 0.8 and the shrink 0.3, for
    /// 1.3 seconds in all.
    /// </summary>
    float x_Offset = 50;
    float z_Rotate_Offset = 20;
    float mShakeRatio = 30;
    float yMoveDistance = 100;
    float moveTime = 0.2f;

    // Drops in from above, offset and tilted, bouncing into place in moveTime; then shakes and shrinks away.
    public override void DoAni(Transform pTrans)
    {
        base.DoAni(pTrans);
        Vector3 pos = pTrans.localPosition, rot = pTrans.localEulerAngles, scale = pTrans.localScale;
        pTrans.localPosition = pos + new Vector3(x_Offset, yMoveDistance, 0);
        pTrans.localEulerAngles = rot + new Vector3(0, 0, z_Rotate_Offset);
        mSeq.Append(pTrans.DOLocalMove(pos, moveTime).SetEase(Ease.OutBack));
        // Join makes the rotation run alongside the drop rather than after it.
        mSeq.Join(pTrans.DOLocalRotate(rot, moveTime));
        mSeq.Append(pTrans.DOLocalMoveX(pos.x + mShakeRatio, mShakeDuration / ShakeCount).SetLoops(ShakeCount, LoopType.Yoyo));
        mSeq.Append(pTrans.DOScale(0, outTime));
        mSeq.AppendCallback(() => { pTrans.localPosition = pos; pTrans.localScale = scale; pTrans.gameObject.SetActive(false); });
    }
}
