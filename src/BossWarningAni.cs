using UnityEngine;
using DG.Tweening;

public class BossWarningAni : MonoBehaviour {
    RectTransform rectT;
    Tween _tween;

    void Start()
    {
        rectT = transform as RectTransform;

        if (_tween == null)
        {
            // Relative incremental loops shift anchorMin by -1 in x every 10 seconds without end;
            // the tween is made once, paused or resumed afterwards and killed with the object.
            _tween = DOTween.To(() => rectT.anchorMin, x => rectT.anchorMin = x, Vector2.left, 10)
                .SetRelative()
                .SetLoops(-1, LoopType.Incremental)
                .SetEase(Ease.Linear);
        }
    }
    public void OnEnable() {
        if (_tween != null)
        {
            _tween.Play();
        }
    }
    public void OnDisable() {
        if (_tween != null)
        {
            _tween.Pause();
        }
    }
    void OnDestroy() {
        if (_tween != null)
        {
            _tween.Kill();
        }
    }
}
