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

    public void SetCameraRotation(float x, float y, float z)
    {
        BaseCameraRotation = new Vector3(x, y, z);
    }

    void LateUpdate()
    {
        sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (!MainCharFollow || hero == null) return;
        transform.position = hero.transform.position + BaseCameraRelativeDistance;
        transform.rotation = baseRotation;
    }
}
