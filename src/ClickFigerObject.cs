/*
 * Flips spriteImage between the first two sprites every changeDelay seconds. Time is measured in
 * real time, so the flipping keeps running when Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClickFigerObject : MonoBehaviour
{
    public Sprite[] sprites;
    public Image spriteImage;
    public float changeDelay = 0.5f;

    private int curSprite = 0;
    private float timer = 0;
    private float preDeltaTime;
    void OnEnable()
    {
        curSprite = 0;
        timer = 0;
        spriteImage.overrideSprite = sprites[curSprite];
        // Resetting the baseline on enable keeps time spent disabled from counting toward the
        // first flip.
        preDeltaTime = Time.realtimeSinceStartup;
    }
    public void Update()
    {
        timer += Time.realtimeSinceStartup - preDeltaTime;
        preDeltaTime = Time.realtimeSinceStartup;
        if (timer >= changeDelay)
        {
            // The timer resets to zero rather than subtracting changeDelay, so a long frame delays
            // the next flip instead of catching up.
            timer = 0;
            curSprite = curSprite == 0 ? 1 : 0;
            spriteImage.overrideSprite = sprites[curSprite];
        }
    }

    IEnumerator change()
    {
        spriteImage.overrideSprite = sprites[curSprite];
        yield return new WaitForSeconds(changeDelay);
        curSprite = curSprite == 0 ? 1 : 0;
        StartCoroutine(change());
    }
}
