/*
 * Fades a UI Graphic's alpha from StartValue to EndValue with a DOTween tween that is built once
 * in Start. The tween is paused when the component is disabled and resumed when it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CommonFadeAni : MonoBehaviour
{
    public LoopType AniLoopType;

    public float StartValue = 0.5f;
    public float EndValue = 1.0f;
    public float Duration = 1.0f;
    public Ease AniEase = Ease.Linear;
    public int AniLoops = -1;
    private Tween tween;
    private Graphic grapic;

    void Start()
    {
        grapic = GetComponent<Graphic>();
        Color c = grapic.color;
        c.a = StartValue;
        grapic.color = c;

        if (tween == null)
        {
            // SetAutoKill(false) keeps the tween alive after it ends so OnEnable can resume it.
            // AniLoops of -1 loops forever.
            tween = grapic.DOFade(EndValue, Duration).SetEase(AniEase).SetLoops(AniLoops, AniLoopType).SetAutoKill(false);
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
