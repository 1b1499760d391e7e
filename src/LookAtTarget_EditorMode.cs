/*
 * Turns toward Target every frame, in edit mode as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtTarget_EditorMode : MonoBehaviour
{
    public Transform Target;


    void Update()
    {
        if (Target != null)
            transform.LookAt(Target);
    }
}
