/*
 * Spawns a copy of aniPrefab at this item's origin and tweens it over half a second to toPos's
 * local position, destroying the copy when it arrives.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;


public class LTVipItem : MonoBehaviour
{
    public Transform toPos;
    public GameObject aniPrefab;
    public Text showDes;
    public Image itemImg;

    public Tweener DoAni()
    {
        var go = Instantiate(aniPrefab);
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go.transform.DOLocalMove(toPos.localPosition, 0.5f).OnComplete(() =>
        {
            Destroy(go);
        });
    }
}
