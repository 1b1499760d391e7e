/*
 * SelectedOprate sets the new centre index and restarts a moveTime-long slide from wherever the
 * centre is now. Update counts that time down, and Layout moves every item by its distance from
 * the sliding centre. The static instance is set in Awake, looked up in the scene when unset, and
 * cleared only when that same object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

// Pet carousel: the selected EnhanceItem slides to the centre, its neighbours cellWidth apart.
public class EnhancelScrollView : MonoBehaviour
{
    static EnhancelScrollView instance;
    public List<EnhanceItem> scrollViewItems = new List<EnhanceItem>();
    public float cellWidth = 220f;
    public float moveTime = 0.2f;
    float curCenter, fromCenter, moveLeft;
    int centerIndex;

    public static EnhancelScrollView GetInstance()
    {
        if (instance == null)
            instance = FindObjectOfType<EnhancelScrollView>();
        return instance;
    }

    void Awake()
    {
        instance = this;
        // Children, inactive ones too, are gathered only when no items were assigned; each item
        // then learns its index.
        if (scrollViewItems.Count == 0)
            scrollViewItems.AddRange(GetComponentsInChildren<EnhanceItem>(true));
        for (int i = 0; i < scrollViewItems.Count; i++)
            scrollViewItems[i].scrollViewItemIndex = i;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void SelectedOprate(int itemIndex)
    {
        if (itemIndex < 0 || itemIndex >= scrollViewItems.Count)
            return;
        centerIndex = itemIndex;
        fromCenter = curCenter;
        moveLeft = moveTime;
        for (int i = 0; i < scrollViewItems.Count; i++)
            scrollViewItems[i].SetSelectSign(i == itemIndex);
        Layout();
        LTPartnerUI partner = RPGPanelBase<LTPartnerUI>.instance;
        if (partner != null)
        {
            partner.RefreshPetSimpleDataIndex(itemIndex);
            partner.SwichPet(itemIndex);
        }
    }

    void Update()
    {
        if (moveLeft <= 0)
            return;
        moveLeft -= Time.deltaTime;
        Layout();
    }

    void Layout()
    {
        // The fraction runs from 1 down to 0, so the centre moves from fromCenter to centerIndex:
        // going from 0 to 2 with 0.1 of 0.2 seconds left gives 1.
        curCenter = Mathf.Lerp(centerIndex, fromCenter, Mathf.Max(moveLeft, 0) / moveTime);
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            EnhanceItem item = scrollViewItems[i];
            // With the centre at 1 and cellWidth 220, item 3 sits at 440.
            item.UpdateScrollViewItems((i - curCenter) * cellWidth, 0, item.IsCenterItem ? 0.9f : 0.8f);
        }
    }
}
