/*
 * Runs a callback after a delay in seconds or a number of frames, using coroutines on the
 * singleton instance so static callers need no MonoBehaviour of their own.
 */
using System.Collections;
using UnityEngine;
using System.Runtime.CompilerServices;



public class CoroutineHelper : Singleton<CoroutineHelper>
{

    IEnumerator WaitforSecondsCallback(float time, CallBack_Void callback)
    {
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }
        callback();
    }

    IEnumerator WaitforFramesCallback(float count, CallBack_Void callback)
    {
        // The float count yields once per whole or partial frame: 2 gives two yields, 1.5 also
        // gives two, and 0 calls back at once.
        while (count-- > 0)
        {
            yield return null;
        }
        callback();
    }


    public static void StartYieldWaitFramesCallback(float count, CallBack_Void callback)
    {
        Instance.StartCoroutine(Instance.WaitforFramesCallback(count, callback));
    }
    public static void StartYieldWaitSecondsCallback(float time, CallBack_Void callback)
    {
        Instance.StartCoroutine(Instance.WaitforSecondsCallback(time, callback));
    }
}
