using UnityEngine;

// The ring under the hero's current target; hidden while there is none or a movie plays.
public class TargetEffect : MonoBehaviour
{
    public bool Movie;
    public sdActorInterface target;
    GameObject ring;

    public static TargetEffect Create()
    {
        GameObject go = new GameObject("TargetEffect");
        TargetEffect te = go.AddComponent<TargetEffect>();
        te.ring = new GameObject("Ring");
        te.ring.transform.parent = go.transform;
        te.ring.SetActive(false);
        return te;
    }

    void LateUpdate()
    {
        bool show = target != null && !Movie;
        if (show) transform.position = target.transform.position;
        if (ring.activeSelf != show) ring.SetActive(show);
    }
}
