/*
 * Places the camera in LateUpdate, after characters have moved that frame, at the hero's position
 * plus a fixed offset and with a stored rotation. Create builds a tagged camera with offset (0, 8,
 * -7) and following on. SetCameraRotation blends the stored rotation over time through a single
 * coroutine.
 */
using System.Collections;
using UnityEngine;

// The level camera: keeps BaseCameraRelativeDistance from the hero, turned to BaseCameraRotation.
public class sdGameCamera : MonoBehaviour
{
    public bool isSkipBossDie;
    public bool MainCharFollow { get; set; }
    public Vector3 BaseCameraRelativeDistance { get; set; }
    Quaternion baseRotation = Quaternion.Euler(45f, 0f, 0f);

    public Vector3 BaseCameraRotation
    {
        get { return baseRotation.eulerAngles; }
        set { baseRotation = Quaternion.Euler(value); }
    }

    public Vector3 CameraRelativeDistance
    {
        get
        {
            sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
            // Without a hero this is the configured offset. With one, it is the real current
            // offset, which can differ while following is off.
            return hero == null ? BaseCameraRelativeDistance : transform.position - hero.transform.position;
        }
    }

    public Camera CameraCom { get { return GetComponent<Camera>(); } }

    public static sdGameCamera Create()
    {
        GameObject go = new GameObject("MainCamera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        sdGameCamera cam = go.AddComponent<sdGameCamera>();
        cam.BaseCameraRelativeDistance = new Vector3(0f, 8f, -7f);
        cam.MainCharFollow = true;
        return cam;
    }

    // Turns the camera to (x, y) over time seconds.
    public void SetCameraRotation(float x, float y, float time)
    {
        // Stopping a turn that is still running lets the latest call's target win.
        StopAllCoroutines();
        StartCoroutine(Turn(Quaternion.Euler(x, y, 0f), time));
    }

    IEnumerator Turn(Quaternion to, float time)
    {
        Quaternion from = baseRotation;
        // A time of 0 skips the loop and snaps straight to the target.
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            // With time 2, at t 0.5 the rotation is a quarter of the way.
            baseRotation = Quaternion.Lerp(from, to, t / time);
            yield return null;
        }
        baseRotation = to;
    }

    void LateUpdate()
    {
        sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (!MainCharFollow || hero == null) return;
        transform.position = hero.transform.position + BaseCameraRelativeDistance;
        transform.rotation = baseRotation;
    }
}
