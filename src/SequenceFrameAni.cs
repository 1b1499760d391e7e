/*
 * Cycles the Image's override sprite through the sprites array, going to the next frame every
 * changeDelay seconds and wrapping to the first after the last. It restarts from frame 0 each time
 * it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SequenceFrameAni : MonoBehaviour {
    public Sprite[] sprites;
    public Image spriteImage;
    /// <summary>
    /// Read in Awake, so changes to the sprites array after that are not seen.
    /// </summary>
    private int frameCount;
    private int curSprite;
    private float timer;
    public float changeDelay = 0.5f;
    private float preDeltaTime;
    public void Awake() {      
        frameCount = sprites.Length;
    }
	public void OnEnable () {
        curSprite = 0;
        timer = 0;
        spriteImage.overrideSprite = sprites[curSprite];
        // Real time is used, so the animation keeps playing when Time.timeScale is 0.
        preDeltaTime = Time.realtimeSinceStartup;
	}
	void Update () {
        timer += Time.realtimeSinceStartup - preDeltaTime;
        preDeltaTime = Time.realtimeSinceStartup;
        if (timer >= changeDelay) {
            // The timer is reset to 0 instead of reduced by changeDelay, so any overshoot is
            // dropped and at most one frame is advanced per Update.
            timer = 0;
            curSprite++;
            if (curSprite >= frameCount) {
                curSprite %= frameCount;
            }
            spriteImage.overrideSprite = sprites[curSprite];
        }
	}
}
