/*
 * Spins its GameObject every frame around the one local axis chosen by mAxis.
 */
using UnityEngine;

/// <summary>
/// 旋转动画
/// </summary>
public class LTRotateAni : MonoBehaviour {

    public AniAxis mAxis ;
    public float mRoSpeed = 5f;

    void Update()
    {
        DoAni();
    }

    public void DoAni()
    {
        // Rotates mRoSpeed degrees per frame, not scaled by time, so 5 at 60 fps is 300 degrees
        // per second. Any other axis value causes no rotation.
        switch (mAxis)
        {
            case AniAxis.AxisX:
                gameObject.transform.Rotate(new Vector3(mRoSpeed, 0, 0), Space.Self);
                break;
            case AniAxis.AxisY:
                gameObject.transform.Rotate(new Vector3(0, mRoSpeed, 0), Space.Self);
                break;
            case AniAxis.AxisZ:
                gameObject.transform.Rotate(new Vector3(0, 0, mRoSpeed), Space.Self);
                break;
            default:
                break;
        }
    }
}
