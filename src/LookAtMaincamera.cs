/*
 * Turns this object to face the main camera every frame, and skips frames where Camera.main is
 * null.
 */
using UnityEngine;

public class LookAtMaincamera : MonoBehaviour
{
    private Transform Target
    {
        get
        {
            if(Camera.main != null)
            {
                return Camera.main.transform;
            }
            return null;
        }
    }


    void Update()
    {
        if (Target != null)
            transform.LookAt(Target);
    }
}
