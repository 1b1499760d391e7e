/*
 * Show takes a bubble from the pool, making the pool on first use and giving up if the pool still
 * has no parent. It then chooses the bubble's logic by IsOptimized and places it at the target's
 * screen point.
 */
using UnityEngine;

// Spawns bubbles from the BubblePoolManager pool; optimized bubbles animate themselves frame by frame.
public class BubbleManager
{
    public static bool IsOptimized = true;

    public static void Show(Vector3 worldPos, string text, Bubble.BubbleType type, bool self)
    {
        BubblePoolManager pool = BubblePoolManager.Instance;
        if (pool.bubbleParent == null) pool.InitPool();
        if (pool.bubbleParent == null) return;
        GameObject go = pool.GetBubbleFromPool();
        NewBubbleItem item = go.GetComponent<NewBubbleItem>();
        item.isSimpleAni = IsOptimized;
        item.mLogic = IsOptimized ? new NewBubbleSimpleAni() : (NewBubbleBaseLogic)new NewBubbleCriticalLogic();
        Camera cam = Camera.main;
        // Viewport minus one half, times the screen size, gives an offset from the screen centre:
        // viewport (0.75, 0.5) on 800 by 600 gives (200, 0), and with no main camera the bubble
        // sits at the centre.
        Vector3 pos = cam == null ? Vector3.zero : Vector3.Scale(cam.WorldToViewportPoint(worldPos) - new Vector3(0.5f, 0.5f, 0f), new Vector3(Screen.width, Screen.height, 0f));
        pos.z = 0f;
        item.mLogic.PrePos = pos;
        go.transform.localPosition = pos;
        go.SetActive(true);
        item.InitBubbleData(text, type, self);
        if (!item.isSimpleAni) pool.curHighShowCount++;
    }
}
