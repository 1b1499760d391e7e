/*
 * Extends the UI Mask so that particle systems under it get the mask's rectangle as shader bounds.
 * Once, at Start, it converts its position to a local point on UICanvas and builds the min and max
 * corners from its rect. It then scales these and writes them to each child particle renderer's
 * shared material.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomMask : Mask
{
    protected override void Start()
    {
        base.Start();
        int tWidthCurV = Screen.width;
        int tHeigthCurV = Screen.height;
        int tWidthShould = 1280;
        int tHeigthShould = 720;

        float tAspectRealV = (float)tWidthShould / (float)tHeigthShould;
        float tAspectCurV = (float)tWidthCurV / (float)tHeigthCurV;
        float tRealScaleV = 1f;

        if (tAspectRealV > tAspectCurV)
        {
            tRealScaleV = 1f;
        }

        // A scene object named UICanvas must exist, and its Camera component is passed as the
        // conversion camera.
        Canvas tUICanvasV = GameObject.Find("UICanvas").GetComponent<Canvas>();
        Vector2 tPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(tUICanvasV.transform as RectTransform, this.transform.position, tUICanvasV.GetComponent<Camera>(), out tPos))
        {
            ParticleSystem[] tParticleSystemV = transform.GetComponentsInChildren<ParticleSystem>();

            RectTransform tRectTransformV = this.transform as RectTransform;

            // rect.x and rect.y are the lower-left offset from the pivot; for example, a centred
            // rect 100 wide at local x 200 gives MinX 150 and MaxX 250, which are sent as 2.25 and
            // 3.75.
            float tMinXV = tRectTransformV.rect.x + tPos.x;
            float tMinYV = tRectTransformV.rect.y + tPos.y;
            float tMaxXV = tMinXV + tRectTransformV.rect.width;
            float tMaxYV = tMinYV + tRectTransformV.rect.height;
            foreach (ParticleSystem wParticleSystemV in tParticleSystemV)
            {
                // Writing to sharedMaterial changes every renderer that uses that material, and
                // the bounds are not updated if the mask moves after Start.
                wParticleSystemV.GetComponent<Renderer>().sharedMaterial.SetFloat("_MinX", tMinXV / 66.66667f / tRealScaleV);
                wParticleSystemV.GetComponent<Renderer>().sharedMaterial.SetFloat("_MinY", tMinYV / 66.66667f / tRealScaleV);
                wParticleSystemV.GetComponent<Renderer>().sharedMaterial.SetFloat("_MaxX", tMaxXV / 66.66667f / tRealScaleV);
                wParticleSystemV.GetComponent<Renderer>().sharedMaterial.SetFloat("_MaxY", tMaxYV / 66.66667f / tRealScaleV);
            }
        }
    }
}
