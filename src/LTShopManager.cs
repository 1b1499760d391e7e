/*
 * Parses shop rows from a config table into shopItemDate by shop item ID and derives paging from
 * the count at maxCountInpage items per page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum ShopItemSpecialType{
	GemPack,		//宝石礼包
	VipPack,		//VIP
	GoldPack,
	OneYuan,
	Other,
	None = 0, HOTSALE = 1, LIMITSALE = 2	// shop table itemspecialType: 0 no flag, 1 hot, 2 limited
}

public class ShopItemData{
	public int shopItemID;
	public string itemInfo;
	public string itemICon;
	public ShopItemSpecialType itemSpecialType;
	public int itemTid;
	public int itemCount;
	public string noBuyName;
}

public class LTShopManager : Singleton<LTShopManager>
{
	public int itemCount; //商城的物品数目
	public int pageCount; // 需要几页
	public int countInLastPage;

	public Dictionary<int,ShopItemData> shopItemDate = new Dictionary<int, ShopItemData> ();
	public int maxCountInpage = 8;

	
	/// <summary>
	/// A repeated ShopItemID overwrites the earlier row, so itemCount counts distinct IDs.
	/// </summary>
	public void InitData(Hashtable pTable){

		
		IDictionaryEnumerator IDE = pTable.GetEnumerator ();
		while (IDE.MoveNext()) {
			Hashtable itemTable= (Hashtable)IDE.Value;

			ShopItemData data = new ShopItemData ();
			data.shopItemID = int.Parse(itemTable["ShopItemID"].ToString());
			data.itemInfo = itemTable["itemInfo"].ToString();
			data.itemICon = itemTable["itemIcon"].ToString();
			data.itemTid = int.Parse(itemTable["itemTid"].ToString());
			data.itemCount = int.Parse(itemTable["itemCount"].ToString());
			data.noBuyName = itemTable["noBuyName"].ToString();
			data.itemSpecialType = (ShopItemSpecialType)int.Parse(itemTable["itemspecialType"].ToString());

			shopItemDate[data.shopItemID] = data;
		}

		itemCount = shopItemDate.Count;
		// Max keeps an empty shop at one page: 0 items gives 1 page, 8 gives 1, 9 gives 2.
		// countInLastPage is 0 both for an empty shop and a full last page, such as 16 items.
		pageCount = Mathf.Max (0, itemCount - 1) / maxCountInpage + 1; // 需要可几页
		countInLastPage = itemCount % maxCountInpage;

	}
}
