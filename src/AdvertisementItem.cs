/*
 * Hides effefImage at once, then a coroutine waits delayTime seconds (0.5 by default, in scaled
 * time) and shows it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.Events;

using UnityEngine.UI;


public class AdvertisementItem : MonoBehaviour
{
    public GameObject effefImage;
    public float delayTime = 0.5f;
    public void DoDelayShow()
    {
        effefImage.SetActive(false);
        StartCoroutine(DelayShow());
    }

    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(delayTime);
        effefImage.SetActive(true);
    }
}
