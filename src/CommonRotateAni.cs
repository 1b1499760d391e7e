/*
 * Rotates the transform locally toward EndValue with a DOTween tween that is built once in Start.
 * The tween is paused on disable and resumed on enable, so the rotation continues where it
 * stopped.
 */
using UnityEngine;
using DG.Tweening;

public class CommonRotateAni : MonoBehaviour
{
    public LoopType AniLoopType;

    public Vector3 EndValue = Vector3.zero;
    public float Duration = 1.0f;
    public Ease AniEase = Ease.Linear;
    public int AniLoops = -1;
    public RotateMode rotMode;
    private Tween tween;
    
    void Start()
    {
        if (tween == null)
        {
            // An AniLoops value of -1 repeats forever. SetAutoKill(false) keeps the tween for
            // later resumes.
            tween = this.transform.DOLocalRotate(EndValue, Duration, rotMode).SetEase(AniEase).SetLoops(AniLoops, AniLoopType).SetAutoKill(false);
        }
    }

    public void OnEnable()
    {
        if (tween != null)
            tween.Play();
    }

    public void OnDisable()
    {
        if (tween != null)
            tween.Pause();
    }
}
