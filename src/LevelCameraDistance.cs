/*
 * Trigger receiver that moves the level's main camera to a fixed relative offset and rotation,
 * either at once or blended over time seconds. A hit with a positive time records the camera's
 * current offset and rotation and sets preTime to 0. LateUpdate then advances the blend each
 * frame, and preTime returns to -1, meaning idle, when the blend ends or the camera is gone.
 */
using UnityEngine;

public class LevelCameraDistance : sdTriggerReceiver
{
    [UniName("距离")]
    public Vector3 distance = default(Vector3);

    [HowinInspectorLabel("旋转")]
    public Quaternion quat;

    [HowinInspectorLabel("过度时间")]
    public float time = -1;

    private Vector3 preRDistance;
    private Quaternion preRotation;

    private float preTime = -1;
    
    public override void OnTriggerHitted(UnityEngine.GameObject obj, int[] param)
    {
        base.OnTriggerHitted(obj, param);

        if (sdGameLevel.instance.mainCamera != null)
        {

            if (time <= 0)
            {
                sdGameLevel.instance.mainCamera.BaseCameraRelativeDistance = distance;
                sdGameLevel.instance.mainCamera.BaseCameraRotation = quat.eulerAngles;
                preTime = -1;
            }
            else
            {
                preTime = 0;
                preRDistance = sdGameLevel.instance.mainCamera.BaseCameraRelativeDistance;
                // The start rotation comes from the camera transform and the end comes from quat,
                // so the blend begins at the camera's actual orientation.
                preRotation = sdGameLevel.instance.mainCamera.transform.rotation;
            }
        }
    }

    public void LateUpdate()
    {
        if (preTime >= 0)
        {
            sdGameCamera tmpCamera = sdGameLevel.instance.mainCamera;
            if (tmpCamera != null)
            {
                // This branch is reached only if time was set to zero or less after a blend had
                // already started; it snaps to the target.
                if (time <= 0)
                {
                    tmpCamera.BaseCameraRelativeDistance = distance;
                    tmpCamera.BaseCameraRotation = quat.eulerAngles;
                    preTime = -1;
                }
                else
                {
                    // Example: with time 2 and 0.5 s elapsed the factor is 0.25, so the offset is
                    // a quarter of the way from the start to distance. Clamping preTime makes the
                    // last step land exactly on the target.
                    preTime += Time.deltaTime;
                    if (preTime >= time)
                    {
                        preTime = time;
                    }

                    tmpCamera.BaseCameraRelativeDistance = Vector3.Lerp(preRDistance, distance, preTime / time);
                    tmpCamera.BaseCameraRotation = Quaternion.Lerp(preRotation, quat, preTime / time).eulerAngles;

                    if (preTime >= time)
                    {
                        preTime = -1;
                    }
                }
            }
            else
            {
                preTime = -1;
            }


        }
    }

    private void SetCameraDistance()
    {
        sdGameCamera tmpCamera = sdGameLevel.instance.mainCamera;
        if (tmpCamera != null)
        {
            tmpCamera.BaseCameraRelativeDistance = distance;
            tmpCamera.BaseCameraRotation = quat.eulerAngles;
        }
    }
}
