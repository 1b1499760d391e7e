/*
 * Plays a looping finger hint on an Image. DoAni kills any running sequence, then shows the first
 * sprite at x = 25, switches to the second sprite after 0.3 seconds, slides to x = 100 over one
 * second, waits two seconds and repeats forever. Unscaled time keeps it running while
 * Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class DragFingerAni : MonoBehaviour
{
    public Sprite[] sprites;
    Image finger;
    Sequence seq;
    public void Awake()
    {
        finger = GetComponent<Image>();
    }
    public void DoAni()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
        seq = DOTween.Sequence();

        finger.overrideSprite = sprites[0];
        finger.transform.localPosition = new Vector3(25, 0, 0);
        // The sprite assignment above runs only once, so this callback restores the first sprite
        // at the start of each loop.
        seq.AppendCallback(() => {  finger.overrideSprite = sprites[0]; });
        seq.AppendInterval(0.3f);
        seq.AppendCallback(() => {  finger.overrideSprite = sprites[1];});
        seq.AppendInterval(0.3f);
        Tween moveTween = finger.transform.DOLocalMove(new Vector3(100, 0, 0), 1);
      
        seq.Append(moveTween).OnComplete(() =>
         {
             finger.overrideSprite = sprites[0];
             finger.transform.localPosition = new Vector3(25, 0, 0);
         });
        seq.AppendInterval(2f);
        seq.SetUpdate(true);
        seq.SetLoops(-1);
        seq.Play();
    }

    // The endless sequence is killed with the finger, so it runs no callbacks on a destroyed image.
    public void OnDestroy()
    {
        if (seq != null)
        {
            seq.Kill();
        }
    }
}
