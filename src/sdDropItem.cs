/*
 * Animates a pickup in phases read off one clock: a lerp from start to dest over landTime, a pause
 * until landTime + waitTime, then a flight to one unit above the hero. Enabled drops count toward
 * ActiveCount and listen for the clear and force-collect events.
 */
using UnityEngine;

// A dropped coin or item: it lands at its destination, waits, then flies into the hero and is gone.
public class sdDropItem : MonoBehaviour
{
    /// <summary>
    /// Rises on each enable and falls on each disable, so it counts the drops active right now.
    /// </summary>
    public static int ActiveCount;
    public float landTime = 0.5f, waitTime = 1f, flySpeed = 12f;
    Vector3 start, dest;
    int itemId = -1;
    float time;

    public void Reset()
    {
        time = 0f;
        itemId = -1;
        start = transform.position;
    }

    public void SetDest(Vector3 pos) { dest = pos; }
    public void SetItemId(int id) { itemId = id; }

    void OnEnable()
    {
        ActiveCount++;
        start = transform.position;
        DropCollectionShow.OnClearDropItemsEvent += Clear;
        DropCollectionShow.ForceCollectDropItemsEvent += Collect;
    }

    void OnDisable()
    {
        ActiveCount--;
        DropCollectionShow.OnClearDropItemsEvent -= Clear;
        DropCollectionShow.ForceCollectDropItemsEvent -= Collect;
    }

    void Clear() { gameObject.SetActive(false); }
    /// <summary>
    /// Skips the clock ahead to the flight but never rewinds it; with the defaults, time 0.2
    /// becomes 1.5.
    /// </summary>
    void Collect() { time = Mathf.Max(time, landTime + waitTime); }

    void Update()
    {
        time += Time.deltaTime;
        if (time < landTime)
        {
            transform.position = Vector3.Lerp(start, dest, time / landTime);
            return;
        }
        sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (time < landTime + waitTime || hero == null) return;
        Vector3 to = hero.transform.position + Vector3.up;
        transform.position = Vector3.MoveTowards(transform.position, to, flySpeed * Time.deltaTime);
        // Deactivating runs OnDisable, which lowers ActiveCount and unsubscribes from both events.
        if (Vector3.Distance(transform.position, to) < 0.3f) Clear();
    }
}
