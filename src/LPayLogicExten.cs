/*
 * Wraps the three payment entry points. Each one first records the item and amount on the
 * pay-start listener, then forwards the call to LPayLogicManager with the panel ID of the top log
 * page. That tags the payment with the page it started from.
 */
using System;
public static class LPayLogicExten
	{
		public static void dealBuy(LPayItem payItem ,int itemId, int buyCount, bool needCheckConfirm, Action<PayResult,int,int> callback)
		{

				OnStartPayListenerImp.Instance.SetBuyItem(itemId,buyCount);
				LPayLogicManager.dealBuy(payItem, itemId, buyCount,
					        UIManagerExten.getTopLogPage().PanelID,
					needCheckConfirm, callback);

		}

		public static void dealQuickUpgrade(LPayItem payItem ,int itemId, int maxLevel, Action<PayResult,int,int> callback)
		{

				OnStartPayListenerImp.Instance.SetQuickUpgradeItem(itemId,maxLevel);
				LPayLogicManager.dealQuickUpgrade(payItem, itemId, maxLevel,
					UIManagerExten.getTopLogPage().PanelID,
					 callback);

		}

		public static void dealUpgrade(LPayItem payItem ,int itemId, int toLevel, Action<PayResult,int,int> callback)
		{

				OnStartPayListenerImp.Instance.SetUpgradeItem(itemId,toLevel);
				LPayLogicManager.dealUpgrade(payItem, itemId, toLevel, 
					UIManagerExten.getTopLogPage().PanelID,
					callback);

		}
	}
