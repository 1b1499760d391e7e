/*
 * Grows the object from zero to its current x scale along aniCur, and can restore the scale
 * recorded in Awake. LTVipUI sets aniTime and calls DoAni for the avatar entrance.
 */
using UnityEngine;
using DG.Tweening;

public class RoleScaleShowAni : MonoBehaviour
{
    private Tween aniTwn;
    public AnimationCurve aniCur = new AnimationCurve();
    public float aniTime = 1f;

    private Vector3 preScale;

    public void Awake()
    {
        preScale = transform.localScale;
    }

    public void DoAni()
    {
        if (aniTwn != null)
        {
            aniTwn.Kill();
            aniTwn = null;
        }

        var maxScale = transform.localScale.x;
        transform.localScale = Vector3.zero;
        // Auto-kill is off, so the tween outlives completion for ReSetTrans to pause; the next
        // DoAni kills it.
        aniTwn = transform.DOScale(maxScale, aniTime).SetEase(aniCur).SetAutoKill(false);
        aniTwn.Play();
    }

    public void ReSetTrans()
    {
        if (aniTwn != null)
        {
            aniTwn.Pause();
        }
        transform.localScale = preScale;
    }

    [ContextMenu("动画")]
    public void DoAniFromMenu()
    {
        DoAni();
    }
}
