using System;
using UnityEngine;

// How the screen cover moves: FadeIn goes to black, FadeOut uncovers the scene, FadeInOut goes black and back (a flash).
public enum HowinCameraFadeType
{
    FadeIn = 0,
    FadeOut = 1,
    FadeInOut = 2,
}

// Full-screen black cover over the camera; alpha 0 shows the scene, 1 hides it. Runs on unscaled time.
public class HowinCameraFade : MonoBehaviour
{
    public float alpha;
    float from;
    float to;
    float duration;
    float timer;
    bool running;
    bool backAfter;
    Action onDone;

    public void FadeIn(float time, Action callback)
    {
        Fade(HowinCameraFadeType.FadeIn, time, callback);
    }

    public void FadeOut(float time, Action callback)
    {
        Fade(HowinCameraFadeType.FadeOut, time, callback);
    }

    // A flash spends half the time going black and half coming back.
    public void Fade(HowinCameraFadeType type, float time, Action callback)
    {
        backAfter = type == HowinCameraFadeType.FadeInOut;
        Begin(type == HowinCameraFadeType.FadeOut ? 0f : 1f, backAfter ? time * 0.5f : time, callback);
    }

    void Begin(float target, float time, Action callback)
    {
        from = alpha;
        to = target;
        duration = time;
        timer = 0f;
        onDone = callback;
        running = true;
        if (duration <= 0f)
            Step(0f);
    }

    void Update()
    {
        if (running)
            Step(Time.unscaledDeltaTime);
    }

    void Step(float dt)
    {
        timer += dt;
        float t = duration > 0f ? Mathf.Clamp01(timer / duration) : 1f;
        alpha = Mathf.Lerp(from, to, t);
        if (t < 1f)
            return;
        if (backAfter)
        {
            backAfter = false;
            Begin(0f, duration, onDone);
            return;
        }
        running = false;
        Action cb = onDone;
        onDone = null;
        if (cb != null)
            cb();
    }
}
