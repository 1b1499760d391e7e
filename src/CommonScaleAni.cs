/*
 * Scales the transform uniformly from StartValue to EndValue with a DOTween tween that is built
 * once in Start. The tween is paused on disable and resumed on enable.
 */
using UnityEngine;
using DG.Tweening;

public class CommonScaleAni : MonoBehaviour
{
    public LoopType AniLoopType;

    public float StartValue = 0.5f;
    public float EndValue = 1.0f;
    public float Duration = 1.0f;
    public Ease AniEase = Ease.Linear;
    public int AniLoops = -1;
    private Tween tween;

    void Start()
    {
        // Sets every axis of the scale to StartValue before tweening, so 0.5 gives (0.5, 0.5,
        // 0.5).
        this.transform.localScale = Vector3.one * StartValue;

        if (tween == null)
        {
            tween = this.transform.DOScale(EndValue, Duration).SetEase(AniEase).SetLoops(AniLoops, AniLoopType).SetAutoKill(false);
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
