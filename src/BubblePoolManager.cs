/*
 * Keeps a pool of bubble objects under one BubbleParent object on the UI canvas. InitPool must run
 * first: it finds or builds the parent, picks the prefab and pre-creates inactive copies.
 * GetBubbleFromPool hands out a pooled copy or makes a new one, and ReturnBubbleToPool deactivates
 * it and appends it to the pool; both keep curShowCount in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubblePoolManager : Singleton<BubblePoolManager>
{
    GameObject mBubbleObj;

    public GameObject bubbleParent;
    List<GameObject> mObjPool = new List<GameObject>();
    /// <summary>
    /// Only two copies are made up front; later demand is met by instantiating on the fly.
    /// </summary>
    int preLoadCount = 2;
    List<NewBubbleItem> mShowBubbles = new List<NewBubbleItem>();
    public int curShowCount;//当前Bubble总数
    public int curHighShowCount;

    public void InitPool()
    {
        GameObject tBubbleParent = null;
        // An existing BubbleParent under the canvas is reused, so calling InitPool again does not
        // stack parents.
        Transform tTransform = UIManagerExten.UiCanvas.transform.FindChild("BubbleParent");
        if (tTransform != null)
        {
            tBubbleParent = tTransform.gameObject;
        }
        if (tBubbleParent == null)
        {
            tBubbleParent = new GameObject();
            tBubbleParent.name = "BubbleParent";
            tBubbleParent.transform.parent = UIManagerExten.UiCanvas.transform;
            tBubbleParent.transform.localPosition = Vector3.zero;
            tBubbleParent.transform.localScale = Vector3.one;
            RectTransform rect = tBubbleParent.AddComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector3.zero;
            rect.sizeDelta = Vector2.zero;
            // Layer 5 is Unity's built-in UI layer.
            tBubbleParent.layer = 5;
            // A separate Canvas with overrideSorting and order 1 draws the bubbles in front of
            // canvases with a lower sorting order.
            Canvas mBubbleParentCanvas = tBubbleParent.AddComponent<Canvas>();
            mBubbleParentCanvas.overrideSorting = true;
            mBubbleParentCanvas.sortingOrder = 1;
        }
        bubbleParent = tBubbleParent;

        if (bubbleParent == null)
        {
            Debug.LogError("没找到Bubble父对象");
            return;
        }

        // The prefab path depends on BubbleManager.IsOptimized, and the chosen prefab is also kept
        // for on-demand copies.
        if (BubbleManager.IsOptimized)
        {
            mBubbleObj = Resources.Load("Bubble/Bubble") as GameObject;
        }
        else
        {
            mBubbleObj = Resources.Load("Bubble/NewBubble") as GameObject;
        }
        mObjPool.Clear();
        for (int i = 0; i < preLoadCount; i++)
        {
            GameObject mObjSon = GameObject.Instantiate(mBubbleObj);
            mObjSon.transform.SetParent(bubbleParent.transform);
            mObjSon.transform.localPosition = Vector3.zero;
            mObjSon.SetActive(false);
            mObjSon.layer = 5;
            mObjPool.Add(mObjSon);
        }

        mShowBubbles.Clear();
    }

    public GameObject GetBubbleFromPool()
    {
        // Pooled copies come back still inactive, so the caller must activate them; they are
        // tracked in mShowBubbles.
        if (mObjPool.Count > 0 && mObjPool[0] != null)
        {
            GameObject mObj = mObjPool[0];
            mObjPool.RemoveAt(0);
            NewBubbleItem newBubbleItem = mObj.GetComponent<NewBubbleItem>();
            if (!mShowBubbles.Contains(newBubbleItem))
            {
                mShowBubbles.Add(newBubbleItem);
            }
            curShowCount++;
            return mObj;
        }
        else
        {
            // When the pool is empty or its front entry is null, a new copy named LackBubbleItem
            // is made; it stays active and is not added to mShowBubbles.
            GameObject newObj = GameObject.Instantiate(mBubbleObj);
            newObj.name = "LackBubbleItem";
            newObj.transform.SetParent(bubbleParent.transform);
            newObj.transform.localPosition = Vector3.zero;
            newObj.layer = 5;
            curShowCount++;
            return newObj;
        }
    }

    public void ReturnBubbleToPool(GameObject obj)
    {
        NewBubbleItem newBubbleItem = obj.GetComponent<NewBubbleItem>();
        if (mShowBubbles.Contains(newBubbleItem))
        {
            mShowBubbles.Remove(newBubbleItem);
        }
        // Any object returned here joins the pool for reuse, on-demand copies included.
        obj.SetActive(false);
        curShowCount--;
        mObjPool.Add(obj);
    }

    public void ReleasePool()
    {
        // Pooled objects are children of bubbleParent, so destroying it removes them too; InitPool
        // is needed again before the next GetBubbleFromPool.
        if (bubbleParent != null)
        {
            GameObject.DestroyImmediate(bubbleParent);
            bubbleParent = null;
            mObjPool.Clear();
        }
    }
}
