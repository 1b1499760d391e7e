/*
 * Inspector-set values for a level's win area: pet and camera offsets, victory and collection
 * timings, a boss slow-motion time, and a button that runs the end sequence as a test.
 */
using UnityEngine;

public class WinAreaParam : MonoBehaviour {
    public sdTriggerReceiver AfterDeathSceneMovie;

    public float petOffset_right = 1.25f;
    public float petOffset_forward = -0.5f;
    public Vector3 cameraOffset = new Vector3(0, 0.7f, 0);
    public Vector3 cameraRelativeOffset = new Vector3(0, 0, 3);
    public Vector3 cameraRelativeRotation = new Vector3(0,180,0);
    [HowinInspectorLabel("胜利动画结束后等待时间")]
    public float FinishWaitTime = 0.15f;//胜利动画结束后等待时间
    [HowinInspectorLabel("收集物宝箱掉落动画时间")]
    public float CollectionShowDropTime = 1.5f;
    [HowinInspectorLabel("收集物展示时间")]
    public float CollectionShowTime = 4f;
    [HowinInspectorLabel("展示后强制收集等待时间")]
    public float CollectionShowWaitTime = 3f;
    [HowinInspectorLabel("默认慢镜头时间")]
    public float BossDieTime = 1f;

    [HowinInspectorButton("测试结束", "TestCameraFunc")]
    public bool TestCamera = false;
    public void TestCameraFunc()
    {
        // Calls the first sdTuiTuEnd found with this GameObject and a zeroed four-element int
        // array; this throws if the scene has none.
        FindObjectOfType<sdTuiTuEnd>().OnTriggerHitted(gameObject, new int[4]);
    }
}
