// Stands in for DoozyUI's UIElement: an element that plays a timed in (show) and out (hide) animation,
// here a scale from 0 to its rest scale and back, on scaled time; an optional loop pulses it while shown.
using System;
using UnityEngine;

namespace DoozyUI
{
    [Serializable]
    public class ElementNameReference { public string elementName; }

    public class ElementData { public Vector3 scale; }

    public class UIElement : MonoBehaviour
    {
        public ElementNameReference elementNameReference = new ElementNameReference();
        public bool isVisible = true;
        public float inDuration = 0.3f, outDuration = 0.3f;
        public bool loopAnimation;
        [SerializeField] Vector3 restScale;
        [SerializeField] bool hasRest;
        float from, to, elapsed, duration, loopTime;
        internal bool looping;

        // Lets a view file name the element (elementName=...).
        public string elementName { get { return elementNameReference.elementName; } set { elementNameReference.elementName = value; } }

        public ElementData GetElementData { get { return new ElementData { scale = RestScale }; } }

        internal Vector3 RestScale
        {
            get
            {
                if (!hasRest) { restScale = transform.localScale == Vector3.zero ? Vector3.one : transform.localScale; hasRest = true; }
                return restScale;
            }
        }

        void Awake() { _ = RestScale; }

        public float GetInAnimationsFinishTime() { return inDuration; }
        public float GetOutAnimationsFinishTime() { return outDuration; }

        // Show does nothing if the element already counts as visible; while UIManager.firstPass is set it is instant.
        public void Show(bool instantAction)
        {
            if (isVisible) return;
            isVisible = true;
            gameObject.SetActive(true);
            Play(0f, 1f, instantAction || UIManager.firstPass ? 0f : inDuration);
        }

        public void Hide() { Hide(false); }

        // The element ends hidden (scale 0) but stays active: its panel decides whether to deactivate.
        public void Hide(bool instantAction)
        {
            if (!isVisible) return;
            isVisible = false;
            Play(1f, 0f, instantAction ? 0f : outDuration);
        }

        void Play(float a, float b, float time)
        {
            from = a; to = b; elapsed = 0f; duration = time; looping = false;
            if (time <= 0f) Finish(); else Apply(a);
        }

        void Apply(float p) { transform.localScale = RestScale * p; }

        void Finish()
        {
            duration = 0f;
            Apply(to);
            looping = loopAnimation && to > 0f;
            loopTime = 0f;
        }

        void Update()
        {
            if (duration > 0f)
            {
                elapsed += Time.deltaTime;
                if (elapsed >= duration) Finish();
                else Apply(Mathf.Lerp(from, to, elapsed / duration));
            }
            else if (looping)
            {
                loopTime += Time.deltaTime;
                transform.localScale = RestScale * (1f + 0.05f * Mathf.Sin(loopTime * 2f * Mathf.PI));
            }
        }
    }

    public static class UIManager
    {
        public static bool firstPass = true;
    }

    public static class UIAnimator
    {
        // Stops the element's loop animation and puts the transform back to its rest scale.
        public static void StopLoopAnimations(Transform target, ElementData data)
        {
            var e = target.GetComponent<UIElement>();
            if (e == null || !e.looping) return;
            e.looping = false;
            target.localScale = data.scale;
        }
    }
}
