/*
 * Shows or hides the child renderers' effects according to isHideEffect. Start records each
 * renderer's _TintColor, and every frame Update writes back either that color with alpha zero or
 * the recorded color, so the switch is instant.
 */
using UnityEngine;

public class EffectFadeOut : MonoBehaviour {

    public Renderer[] mRenderers;
    public Color[] mRendererColors;
    public bool isHideEffect;
    public float Timer = 0.5f;
    public void Start()
    {
        mRenderers = GetComponentsInChildren<Renderer>();

        mRendererColors = new Color[mRenderers.Length];
        for (int i = 0; i < mRenderers.Length; i++)
        {
            // Reading renderer.material gives each renderer its own material copy, so these colors
            // and later changes do not touch the shared asset.
            mRendererColors[i] = mRenderers[i].material.GetColor("_TintColor");
        }
    }
    public void Update () {
        if (isHideEffect) {

            if (mRenderers != null)
            {
                for (int i = 0; i < mRenderers.Length; i++)
                {
                    mRenderers[i].material.SetColor("_TintColor", new Color(mRendererColors[i].r, mRendererColors[i].g, mRendererColors[i].b, 0f));
                }
            }
        }
        if (!isHideEffect) {

            if (mRenderers != null)
            {
                for (int i = 0; i < mRenderers.Length; i++)
                {
                    mRenderers[i].material.SetColor("_TintColor", mRendererColors[i]);
                }
            }
        }
	}
}
