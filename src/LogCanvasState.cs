/*
 * Logs each change of the Canvas's enabled flag as an error; preState starts false, so an enabled
 * canvas logs once at first.
 */
using UnityEngine;

public class LogCanvasState : MonoBehaviour
{
    bool preState;
    void Update()
    {
        if (preState != GetComponent<Canvas>().enabled)
        {
            preState = GetComponent<Canvas>().enabled;
            Debug.LogError("StateChanged:" + preState);
        }
    }

}
