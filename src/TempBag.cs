using System.Collections.Generic;

// What the role picks up during a level: money and items, handed over when the level ends.
public class TempBag
{
    public int money;
    public List<TempItem> itemList = new List<TempItem>();

    public void AddItem(int id, int count)
    {
        foreach (TempItem item in itemList)
        {
            if (item.itemId == id)
            {
                item.itemCount += count;
                return;
            }
        }
        itemList.Add(new TempItem { itemId = id, itemCount = count });
    }
}
