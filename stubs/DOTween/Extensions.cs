// Stands in for DOTween (DG.Tweening): settings, control and the shortcut extensions (transform, UI, canvas group).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// These setters have no null check, and they also change a tween that is killed or already
    /// running. DOTween's setters return a null or killed tween untouched, and its SetDelay,
    /// SetAutoKill and SetLoops also skip a tween whose creation is locked.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null && !t.IsComplete) t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Add(float a, float b, float f) => a + b * f;
        static Vector2 Add(Vector2 a, Vector2 b, float f) => a + b * f;
        static Vector3 Add(Vector3 a, Vector3 b, float f) => a + b * f;

        static Tweener F(object target, DOGetter<float> get, DOSetter<float> set, float end, float d)
            => new TweenerCore<float>(target, get, set, end, d, Add);
        static Tweener V(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float d)
            => new TweenerCore<Vector3>(target, get, set, end, d, Add);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => V(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V(t, () => t.position, v => t.position = snapping ? Round(v) : v, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V(t, () => t.localPosition, v => t.localPosition = snapping ? Round(v) : v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.localPosition.x, x =>
            {
                var p = t.localPosition; p.x = snapping ? MathF.Round(x) : x; t.localPosition = p;
            }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.localPosition.y, y =>
            {
                var p = t.localPosition; p.y = snapping ? MathF.Round(y) : y; t.localPosition = p;
            }, endValue, duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tw = new TweenerCore<Vector3>(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, Add);
            // WorldAxisAdd and LocalAxisAdd only add the end value to the current Euler angles and
            // tween them in a straight line. DOTween instead rotates about world or local axes, as
            // Transform.Rotate does.
            if (mode == RotateMode.Fast) tw.prep = (s, e) => new Vector3(s.x + Wrap(e.x - s.x), s.y + Wrap(e.y - s.y), s.z + Wrap(e.z - s.z));
            else if (mode != RotateMode.FastBeyond360) tw.isRelative = true;
            return tw;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector2>(t, () => t.anchoredPosition,
                v => t.anchoredPosition = snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v, endValue, duration, Add);

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => F(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        public static Tweener DOFillAmount(this Image img, float endValue, float duration)
            => F(img, () => img.fillAmount, a => img.fillAmount = a, Math.Clamp(endValue, 0f, 1f), duration);

        static float Wrap(float d) => d - 360f * MathF.Round(d / 360f);
        static Vector3 Round(Vector3 v) => new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z));
    }
}
