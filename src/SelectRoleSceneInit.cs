/*
 * Adds a SelectChar component to this object when the scene starts.
 */
using UnityEngine;

public class SelectRoleSceneInit : MonoBehaviour
{

    private void Start()
    {
        gameObject.AddComponent<SelectChar>();
    }
}
