/*
 * One entry of a scrolling carousel. It takes a position and scale from the scroll view, switches
 * between a selected and a background look, and on a button click asks EnhancelScrollView to
 * select its itemIndex. A click does nothing when the item is already the centre one. Otherwise it
 * becomes an on-screen message if a guide blocks it or the partner panel reports petId as locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnhanceItem :MonoBehaviour{
	private Vector3 targetPos = Vector3.one;
	private Vector3 targetScale = Vector3.one;
	public int scrollViewItemIndex;
	public GameObject mSelectGo;
	public Transform  mBgGo;
	private Transform mTrs;
	private Button mBtn;
	public bool IsCenterItem;
	public Image Icon;
	public int petId;
	public int itemIndex;

	void Awake()
	{
		mTrs = transform;
		mBtn = GetComponent<Button>();
		if (mBtn != null)
		{
			mBtn.onClick.AddListener(OnClickScrollViewItem);
		}
		mBgGo = transform.FindChild("bg");
		Icon = GetComponent<Image>();
	}

	void OnDestroy()
	{
		if (mBtn != null)
		{
			mBtn.onClick.RemoveListener(OnClickScrollViewItem);
		}
	}

	private void OnClickScrollViewItem()
	{
		if (IsCenterItem)
		{
			return;
		}
		// A click goes through only when the guide is shielded or the pet-upgrade guide flag is
		// set; otherwise the teaching message is shown.
		if (!Singleton<LTRookieGuideManager>.Instance.IsShieldGuide && !Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(LTGuideID.PET_UPGRADE))
		{
			Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("Teaching"));
			return;
		}
		if (!IsUnlock(petId))
		{
			Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("Locking"));
			return;
		}
		EnhancelScrollView.GetInstance().SelectedOprate(itemIndex);
	}

	public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
	{
		targetPos.x = xValue;
		targetPos.y = yValue;
		targetScale.x = targetScale.y = scaleValue;
		mTrs.localPosition = targetPos;
		mTrs.localScale = targetScale;
	}

	public void SetSelectSign(bool isCenter)
	{
		mSelectGo.SetActive(isCenter);
		if (mBgGo != null)
		{
			mBgGo.gameObject.SetActive(!isCenter);
		}
		IsCenterItem = isCenter;
		if (isCenter)
		{
			// These fixed scales replace whatever UpdateScrollViewItems last set: 0.9 for the
			// centre item and 0.8 for the others.
			gameObject.transform.localScale=Vector3.one*0.9f;
		}
		else
		{
			gameObject.transform.localScale=Vector3.one*0.8f;
		}
	}

	//判断当前选中宠物是否解锁
	bool IsUnlock(int pPetId)
	{
		if (RPGPanelBase<LTPartnerUI>.instance != null && RPGPanelBase<LTPartnerUI>.instance.IsUnlockPet(pPetId))
		{
			return true;
		}
		return false;
	}
}
