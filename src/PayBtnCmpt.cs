/*
 * Fills a purchase button from an LPayItem. A price of -1 marks a currency as absent, so the first
 * currency that is set, checked in the order RMB, diamond, coin, decides which price widgets show;
 * with none set, the button shows a free label. Inspector strings can then replace or extend the
 * texts, depending on the ServerDataManager user flags. A red point finally shows whether the
 * player holds enough to pay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PayBtnCmpt : MonoBehaviour 
{
	/// <summary>
	/// The m pay item.
	/// </summary>
	[HideInInspector]
	public LPayItem mPayItem;
	/// <summary>
	/// The pay type icon.
	/// </summary>
	public Image payTypeIcon;
	/// <summary>
	/// The pay cost.
	/// </summary>
	public Text payCost;
	/// <summary>
	/// Holds the RMB price or the free label, and can receive the Inspector replacement texts.
	/// </summary>
	public Text payRmbCost;
	/// <summary>
	/// The pay des.
	/// </summary>
	public Text payDes;

	/// <summary>
	/// When set, payDes is reset to BuyText at the start of each refresh, before any later override
	/// replaces it.
	/// </summary>
	[HowinInspectorLabel("显示购买")]
	public bool isBuyBtn = false;

	/// <summary>
	/// The red point.
	/// </summary>
	public GameObject redPoint;

	[HowinInspectorLabel("严格RMB追加文字")]
	public string rmbAddStr = string.Empty;
	[HowinInspectorLabel("特殊用户RMB替换文字")]
	public string SpecialStr = string.Empty;
	
	/// <summary>
	/// Empty strings skip their override. A zero InvalidPricePos or a zero InvalidPriceSize leaves
	/// the position or font size unchanged.
	/// </summary>
	[HowinInspectorLabel("宽松RMB替换文字")]
	public string InvalidStr = string.Empty;
	[HowinInspectorLabel("宽松RMB追加文字")]
	public string InvalidBtnText;
	[HowinInspectorLabel("宽松RMB位置")]
	public Vector3 InvalidPricePos = Vector3.zero;
	[HowinInspectorLabel("宽松RMB字体")]
	public int InvalidPriceSize = 0;

	[HowinInspectorLabel("宽松钻石金币替换文字")]
	public string InvalidDiamondStr = string.Empty;
	[HowinInspectorLabel("宽松钻石金币追加文字")]
	public string InvalidDiamondBtnText = string.Empty;

	public void RefreshBtn(LPayItem pPayItem)
	{
		mPayItem = pPayItem;

		if (isBuyBtn) {
			SetPayDes (LanguageManager.GetString ("BuyText"));
		}

		if (pPayItem != null) {
			// Example: an item with priceInRMB 6 and priceInDiamond 60 shows only "6" followed by
			// RMBText.
			if (pPayItem.priceInRMB != -1) {
				payTypeIcon.gameObject.SetActive(false);
				payRmbCost.gameObject.SetActive(true);

				payCost.gameObject.SetActive(false);
				payRmbCost.text = pPayItem.priceInRMB + LanguageManager.GetString("RMBText");
				ReSetBuyBtnState ();
			} else if (pPayItem.priceInDiamond != -1) {
				payTypeIcon.gameObject.SetActive(true);
				payRmbCost.gameObject.SetActive(false);

				payCost.gameObject.SetActive(true);
				payTypeIcon.SetSpriteByName("PanelAtlas/CommonAtlas", "Common_diamon");
				payCost.text = pPayItem.priceInDiamond.ToString();
				RefreshDiamond ();
			} else if (pPayItem.priceInCoin != -1) {
				payTypeIcon.gameObject.SetActive(true);
				payRmbCost.gameObject.SetActive(false);

				payCost.gameObject.SetActive(true);
				payTypeIcon.SetSpriteByName("PanelAtlas/CommonAtlas", "Common_coin");
				payCost.text = pPayItem.priceInCoin.ToString();
				RefreshDiamond ();
			} else  {
				payTypeIcon.gameObject.SetActive(false);
				payRmbCost.gameObject.SetActive(true);

				payCost.gameObject.SetActive(false);
				payRmbCost.text = LanguageManager.GetString("FreeText");
			}

			RefreshRedPoint();

		} else {
			// mPayItem has already been set to null, and the widgets keep their previous state.
			Debug.Log ("PayItem = null");
		}
	}

	void RefreshDiamond()
	{
		if (!ServerDataManager.Instance.IsValidUI ()) {
			if (!string.IsNullOrEmpty (InvalidStr)) {
				payRmbCost.text = InvalidStr;
			}
			
			if (!string.IsNullOrEmpty (InvalidDiamondBtnText)) {
				SetPayDes (InvalidDiamondBtnText);
			}
		}
	}

	/// <summary>
	/// The red point is hidden first and shown once the count from GetRoleCoinCount reaches the
	/// price, for example a count of 150 against a price of 100. Coin is checked before diamond
	/// here, the reverse of the display order in RefreshBtn.
	/// </summary>
	void RefreshRedPoint()
	{
		int roleDiamondCount = 0;
		if (redPoint != null) {
			redPoint.SetActive(false);
			if (mPayItem.priceInCoin != -1) {
				roleDiamondCount = (int)sdGameItemMgr.Instance.GetRoleCoinCount ();
				if (roleDiamondCount >= mPayItem.priceInCoin) {
					redPoint.SetActive (true);
				}
			} else if (mPayItem.priceInDiamond != -1) {
				roleDiamondCount = (int)sdGameItemMgr.Instance.GetRoleCoinCount ();
				if (roleDiamondCount >= mPayItem.priceInDiamond) {
					redPoint.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Leaves payDes and the red point untouched.
	/// </summary>
	public void HideAllPrice()
	{
		payCost.gameObject.SetActive(false);
		payRmbCost.gameObject.SetActive(false);
		payTypeIcon.gameObject.SetActive(false);
	}

	private void ReSetBuyBtnState()
	{
		// A special user with an empty SpecialStr falls through to the invalid-UI check. The
		// append branch runs only when neither of the first two cases applies, and it extends the
		// price text that RefreshBtn has just written.
		if (ServerDataManager.Instance.IsSpecialUser () && !string.IsNullOrEmpty (SpecialStr)) {
			payRmbCost.text = SpecialStr;
		} else if (!ServerDataManager.Instance.IsValidUI()) {
			if (!string.IsNullOrEmpty (InvalidStr)) {
				payRmbCost.text = InvalidStr;
			}
			
			if (!string.IsNullOrEmpty (InvalidBtnText)) {
				SetPayDes (InvalidBtnText);
			}

			// A zero squared magnitude means the field still holds its Vector3.zero default.
			if(InvalidPricePos.sqrMagnitude != 0)
			{
				payRmbCost.transform.localPosition = InvalidPricePos;
			}

			if(InvalidPriceSize != 0)
			{
				payRmbCost.fontSize = InvalidPriceSize;
			}
		} else if (!string.IsNullOrEmpty (rmbAddStr)) {
			payRmbCost.text += rmbAddStr;
		}
	}

	private void SetPayDes(string str)
	{
		if (payDes != null) {
			payDes.text = str;
		}
	}
}
