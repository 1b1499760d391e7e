/*
 * Shows one step of the rookie guide over the game UI. RefreshUI takes an LTRookieGuideInfo,
 * places the message block and hides every guide element, and one frame later DelayRefreshUI
 * builds the layout for the step's type (force click, message, sliding, prompt or finger hint)
 * from the template held by LTRookieGuideManager. OnBtnClickEvent is the common ending; it is
 * called from the confirm button, the prompt click area, the forced button's listener or, in
 * finger hint steps, any press seen in Update. It asks sdUICharacter to hide the guide UI, undoes
 * what the step's type changed on the target button, and calls DoForceBtnClick on the manager.
 * RefreshUI and OnBtnClickEvent share the isBlockBakc flag, so UIManagerExten.BlockClickCancle
 * goes up and down once per step. DoSlidingGuide turns the manager's sliding start and end points
 * into a roll direction for the main character.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class LTRookieGuideUI : RPGPanelBase<LTRookieGuideUI> 
{
	// 新手教学面板内元素
    public GameObject mGuideFinger;
    public GameObject mGuideFingerEffect;
    public GameObject mGuideDes;
    public GameObject mGuideSliding;
    public GameObject mBg;
    public GameObject mComfirmBtn;
    public GameObject PromptGuideClickArea;

    /// <summary>
    /// The finger's original parent, taken in Awake; the finger is moved under the target button
    /// and put back here.
    /// </summary>
    public Transform mGuideFingerParent;

    // 强制点击的元素
    private Transform mForceBtnPreParent = null;
    private Vector3 mForceBtnPrePos;
    private Text mGuideDesText;
	private Button mGuideBtn;
	private Canvas mGuideBtnCan;
    private GraphicRaycaster mGuideGR;

    // 当前的教学
    private LTRookieGuideInfo mGuideInfo = new LTRookieGuideInfo();
    private RookieGuideData mGuideTempData = null;
    public Button OnClickBtn;
	private Image bgImg;

	private bool isDoFingerEvent = false;

    /// <summary>
    /// Set by RefreshUI right after ShowUIMask; the next Update clears it and calls HideUIMask, so
    /// the mask stays up for about one frame.
    /// </summary>
    private bool isshowUImask = false;

    /// <summary>
    /// Looks up the panel's children by name. Every later method relies on these references, and
    /// mGuideFingerParent is read here before the finger is ever reparented.
    /// </summary>
    public void Awake()
	{
        base.Awake();
		mGuideFinger = getPanelObject ("GuideFinger").gameObject;
        mBg = getPanelObject("bg").gameObject;
        mGuideSliding = getPanelObject("SlidingBlock").gameObject;
        mGuideDes = getPanelObject("MsgBlock").gameObject;
		mGuideDesText = getPanelObject<Text> ("GuideDes"); 
		mGuideFingerEffect = getPanelObject ("yuanhuanguang").gameObject;
		mGuideFingerParent = mGuideFinger.transform.parent;
        mComfirmBtn = getPanelObject("ConfirmBtn").gameObject;
        PromptGuideClickArea = getPanelObject("PromptGuideClickArea").gameObject;
		bgImg = mBg.GetComponent<Image> ();
    }
	
	/// <summary>
	/// Both the confirm button and the prompt click area end the current step.
	/// </summary>
	public override void OnButtonClicked (Button btn)
	{
        if (btn.name == "ConfirmBtn" || btn.name == "PromptGuideClickArea")
        {
            OnBtnClickEvent();
		}
	}
    
	#region Unity
	public void Update()
	{
        if (isshowUImask)
        {
            isshowUImask = false;
            HideUIMask();
        }

        // mGuideInfo starts as a new empty info, so this check works before the first RefreshUI.
        // In a finger hint step, any left mouse press or new first touch anywhere on screen ends
        // the step; the highlighted button itself is not required.
        if (mGuideInfo.GetGuideType() == LTGuideType.FingerHintGuide)
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                Debug.Log("State ----1");
                OnBtnClickEvent();
            }
        }


	}


    #endregion



    /// <summary>
    /// Starts a step. It marks the mask as shown in the manager, clears the finger-click flag,
    /// places the message block and hides every guide element; the layout for the type follows a
    /// frame later.
    /// </summary>
    public void RefreshUI(LTRookieGuideInfo pInfo)
	{
        HowinLog.Log(new object[]{ "新手教学"});

        ShowUIMask();
        isshowUImask = true;
        Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask = true;
        isDoFingerEvent = false;
        Singleton<LTRookieGuideManager>.Instance.isBtnClickInFingerGuide = false;
        // The block counter goes up only when this panel does not hold it yet, so refreshing a
        // step that still shows does not add a second increment. OnBtnClickEvent gives it back once.
        if (!isBlockBakc)
        {
            isBlockBakc = true;
            UIManagerExten.BlockClickCancle++;
        }
        //临时存储选中的新手教学引导
        mGuideInfo = pInfo;
        RookieGuideData mTempRookieinfo = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[pInfo.mGuideId];
        string msgPos = mTempRookieinfo.msgPos;
        if (string.IsNullOrEmpty(msgPos))
        {
            mGuideDes.transform.localPosition = Vector3.zero;
        }
        else
        {
            // msgPos holds x;y, so "120;-80" puts the block at (120, -80, 0). Only the first two
            // parts are read; fewer than two parts, or a part that is not a number, throws.
            string[] pos = msgPos.Split(';');
            Vector3 pPosition = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), 0);
            mGuideDes.transform.localPosition = pPosition;
        }

        //基础的隐藏
		mGuideDes.SetActive (false);
		mGuideFinger.SetActive (false);
		mGuideSliding.SetActive (false);
		mComfirmBtn.SetActive (false);
		mBg.SetActive (false);
        PromptGuideClickArea.SetActive(false);

        // Until the coroutine runs, IsShowGuideUIMask stays true and every guide element stays
        // hidden.
        StartCoroutine(DelayRefreshUI());
	}

    public IEnumerator DelayRefreshUI()
    {
        // Waits one frame, then reads the template again by mGuideInfo.mGuideId and stores it in
        // mGuideTempData, which OnBtnClickEvent later reads for the closing sound.
        yield return null;

        mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
        mGuideDesText.text = mGuideTempData.guideDes;
        if (!string.IsNullOrEmpty(mGuideTempData.soundPath))
        {
            Singleton<LTRookieGuideManager>.Instance.PlayShowUIMusic(mGuideTempData.soundPath);
        }
        // The background is turned on for every type here; the finger hint layout turns it off
        // again.
        mBg.SetActive(true);

        switch (mGuideInfo.GetGuideType())
        {
            case LTGuideType.Force:
                RefreshForceUI();
                break;
            case LTGuideType.ShowMessage:
                RefreshShowMessage();
                break;
            case LTGuideType.SlidingGuide:
                RefreshSlidingUI();
                break;
            case LTGuideType.PromptGuide:
                RefreshPromptUI();
                break;
            case LTGuideType.FingerHintGuide:
                RefreshFingerHintGuideUI();//手指点击新手引导
                break;
            // Other types leave only the background showing.
            default:
                break;
        }
        // Cleared as soon as a layout is chosen, even though fade-ins started above may still be
        // running.
        Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask = false;
    }

    /// <summary>
    /// 手指提示点击
    /// </summary>
	public void RefreshFingerHintGuideUI()
	{
		// Places the finger without lifting the button. The finger is parented to the button only
		// to take its position and scale, then returned to its original parent, which keeps the
		// world position; the background is hidden again.
		mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
		mGuideFinger.SetActive (true);
        mBg.SetActive(false);
        mGuideFingerEffect.SetActive(true);
        //获得选择的按钮
        mGuideBtn = mGuideInfo.mClickBtn;
		mGuideFinger.transform.parent = mGuideBtn.transform;
		mGuideFinger.transform.localPosition = Vector3.zero;
		mGuideFinger.transform.localScale = Vector3.one;
		mGuideFinger.transform.parent = mGuideFingerParent;
		return;
	}

    // 提示引导
    public void RefreshShowMessage()
    {
		// Fades the background to bgAlpah/255 over the template's bgEnterTime on unscaled time
		// (SetUpdate(true)), and only then shows the message and the confirm button.
		mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
		float enterTime = mGuideTempData.bgEnterTime;
        bgImg.DOFade(bgAlpah/255f, enterTime).SetUpdate(true).OnComplete(() =>
        {
			mGuideDes.SetActive (true);
			mComfirmBtn.SetActive (true);
		});
    }

    /// <summary>
    /// 拖动引导
    /// </summary>
    public void RefreshSlidingUI()
    {
		// The background starts fully transparent and blocks raycasts during the fade; when the
		// fade ends it stops blocking, so input passes through to what lies behind it.
		bgImg.color = new Color(0,0,0,0);
		bgImg.raycastTarget = true;
		mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
        float enterTime = mGuideTempData.bgEnterTime;
        bgImg.DOFade(bgAlpah / 255f, enterTime).SetUpdate(true).OnComplete(() =>
        {
            mGuideDes.SetActive(true);
			mGuideSliding.SetActive(true);
			DragFingerAni dragFingerAni = mGuideSliding.GetComponentInChildren<DragFingerAni>();
			if (dragFingerAni !=null)
			{
				dragFingerAni.DoAni();
			}
			bgImg.raycastTarget = false;
        });
        // Set at once, not after the fade; OnBtnClickEvent's sliding case clears it.
        Singleton<LTRookieGuideManager>.Instance.IsSlidingGuide = true;
    }

	/// <summary>
	/// True when this panel added the Canvas to the target button and false when the button already
	/// had one; OnBtnClickEvent uses it to choose how to restore the button.
	/// </summary>
	private bool isDeleteBtnCan = false;

    /// <summary>
    /// 强制点击引导
    /// </summary>
    public void RefreshForceUI()
    {
		// Force steps lift the target button to sorting order 200, send its clicks to
		// OnBtnClickEvent, and enable it only after the fade.
		isDeleteBtnCan = false;
		mGuideDes.SetActive (false);
		mGuideFinger.SetActive (false);
		mGuideFingerEffect.SetActive (false);

		//获得选择的按钮
		mGuideBtn = mGuideInfo.mClickBtn;
		// The button is lifted above the mask with its own canvas at sorting order 200. An
		// existing canvas keeps its order and override in btnCanOrder and btnCanOverride so they
		// can be restored. An added canvas also needs a GraphicRaycaster, or clicks on it would
		// not register.
		mGuideBtnCan = mGuideBtn.gameObject.GetComponent<Canvas> ();
		// The button stays non-interactable until the fade and a 0.4 s pause have played.
		mGuideBtn.interactable = false;
		//获取选择按钮的canvas orderin和设置的一样(DetailBtn)
		if (mGuideBtnCan != null) {
			btnCanOrder = mGuideBtnCan.sortingOrder;
			btnCanOverride = mGuideBtnCan.overrideSorting;
		} else {
			isDeleteBtnCan = true;
			mGuideBtnCan = mGuideBtn.gameObject.AddComponent<Canvas> ();
			mGuideGR = mGuideBtn.gameObject.AddComponent<GraphicRaycaster>();
		}

		//设置按钮指定canvas 
		mGuideBtnCan.overrideSorting = true;
		mGuideBtnCan.sortingOrder = 200;

		//手指作为按钮的子节点，并设置索引
		mGuideFinger.transform.parent = mGuideBtn.transform;
		mGuideFinger.transform.localPosition = Vector3.zero;
		mGuideFinger.transform.localScale = Vector3.one;
		// The step ends when the forced button itself is clicked; OnBtnClickEvent's Force case
		// removes this listener again.
		mGuideBtn.onClick.AddListener (OnBtnClickEvent);

		mGuideBtnCan.overrideSorting = true;

		mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
		float enterTime = mGuideTempData.bgEnterTime;
        mGuideDesText.text = mGuideTempData.guideDes;
		// The transparent background blocks raycasts to what lies behind it while the fade runs.
		bgImg.color = new Color(0,0,0,0);
		bgImg.raycastTarget = true;


		// A sequence left from an earlier step is killed first, so its callbacks cannot show
		// elements or enable a button for the new step.
		if (mSeq!=null) 
		{
			mSeq.Kill();
			mSeq = null;
		}
		mSeq  = DOTween.Sequence();
		// Timeline with bgEnterTime 0.5: the fade ends at 0.5 s and the description and finger
		// appear, then at 0.9 s the ring effect shows and the button becomes interactable.
		// SetUpdate(true) keeps this on unscaled time.
		Tween bgT =	bgImg.DOFade(bgAlpah/255f, enterTime).SetUpdate(true).OnComplete(() =>
		{
			mGuideDes.SetActive (true);
			mGuideFinger.SetActive (true);
		});
		mSeq.Append (bgT);
		mSeq.AppendInterval (0.4f);
		mSeq.OnComplete (() => 
			{
				mGuideFingerEffect.SetActive(true);
				mGuideBtn.interactable = true;
			}
		);
		mSeq.Play ().SetUpdate (true);
    }

	/// <summary>
	/// 提示强制点击引导
	/// </summary>
	public void RefreshPromptUI()
	{
		// Like the force step, this lifts the target button to order 200, but the button stays
		// non-interactable. The step ends through PromptGuideClickArea, which is shown after the
		// fade, and the button is made interactable again only in OnBtnClickEvent.
		isDeleteBtnCan = false;
		mGuideDes.SetActive (false);
		PromptGuideClickArea.SetActive(false);

		//获得选择的按钮
		mGuideBtn = mGuideInfo.mClickBtn;
		mGuideBtnCan = mGuideBtn.gameObject.GetComponent<Canvas> ();
		mGuideBtn.interactable = false;
		//获取选择按钮的canvas orderin和设置的一样(DetailBtn)

		if (mGuideBtnCan != null) {
			btnCanOrder = mGuideBtnCan.sortingOrder;
			btnCanOverride = mGuideBtnCan.overrideSorting;
		} else {
			isDeleteBtnCan = true;
			mGuideBtnCan = mGuideBtn.gameObject.AddComponent<Canvas> ();
			mGuideGR = mGuideBtn.gameObject.AddComponent<GraphicRaycaster>();
		}


		//设置按钮指定canvas 
		mGuideBtnCan.overrideSorting = true;
		mGuideBtnCan.sortingOrder = 200;

		mGuideBtnCan.overrideSorting = true;

		mGuideTempData = Singleton<LTRookieGuideManager>.Instance.mGuideTemplataInfo[mGuideInfo.mGuideId];
		mGuideDesText.text = mGuideTempData.guideDes;
		bgImg.color = new Color(0,0,0,0);
		bgImg.raycastTarget = true;


		if (mSeq!=null) 
		{
			mSeq.Kill();
			mSeq = null;
		}
		mSeq  = DOTween.Sequence();
		float enterTime = mGuideTempData.bgEnterTime;
		Tween bgT =	bgImg.DOFade(bgAlpah/255f, enterTime).SetUpdate(true).OnComplete(() =>
		{
			mGuideDes.SetActive (true);
			PromptGuideClickArea.SetActive (true);
		});
		mSeq.Append (bgT);
		mSeq.Play ().SetUpdate (true);


	}


    /// <summary>
    /// 点击各类新手点击的时候的处理
    /// </summary>
    public void OnBtnClickEvent()
    {
        // Ends the current step. It relies on mGuideTempData having been set by DelayRefreshUI for
        // this step, because the closing sound is read from it.
        Singleton<LTRookieGuideManager>.Instance.IsGuideBtn = false;
        if (!string.IsNullOrEmpty(mGuideTempData.closeUISoundPath))
        {
            Singleton<LTRookieGuideManager>.Instance.PlayShowUIMusic(mGuideTempData.closeUISoundPath);
        }
        Singleton<sdUICharacter>.Instance.HideLTRookieGuideUI();
        Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask = false;


        // Pairs with the increment in RefreshUI.
        if (isBlockBakc)
        {
            isBlockBakc = false;
            UIManagerExten.BlockClickCancle--;
        }
		// The type is still read from mGuideInfo, which stays set after the panel is hidden.
		switch(mGuideInfo.GetGuideType())
		{
        // Undoes RefreshForceUI: removes the listener, resets the time scale and returns the
        // finger to its original parent.
        case LTGuideType.Force:
            mGuideBtn.onClick.RemoveListener(OnBtnClickEvent);
            Singleton<TimeScaleControl>.Instance.ResetTimeScale();

            mGuideFinger.transform.parent = mGuideFingerParent;
            if (isDeleteBtnCan)
            {
                // An added canvas is not removed, only stops overriding sorting. A canvas that
                // already existed gets its saved order and override back.
                mGuideBtnCan.overrideSorting = false;
            }
            else
            {
                mGuideBtnCan.sortingOrder = btnCanOrder;
                mGuideBtnCan.overrideSorting = btnCanOverride;
            }
            break;
        case LTGuideType.ShowMessage:
            break;
        case LTGuideType.SlidingGuide:
            Singleton<TimeScaleControl>.Instance.ResetTimeScale();
            Singleton<LTRookieGuideManager>.Instance.IsSlidingGuide = false;
            break;
        // The prompt step restores the button and its canvas but does not reset the time scale.
        case LTGuideType.PromptGuide:
            mGuideBtn.interactable = true;
            if (isDeleteBtnCan)
            {
                mGuideBtnCan.overrideSorting = false;
            }
            else
            {
                mGuideBtnCan.sortingOrder = btnCanOrder;
                mGuideBtnCan.overrideSorting = btnCanOverride;
            }
            break;
        // Message and finger hint steps leave the target button unchanged, so they need no
        // cleanup.
        case LTGuideType.FingerHintGuide:
            break;
        default:
            break;
		}


		// Called last for every type, after the panel is hidden and any button is restored.
		Singleton<LTRookieGuideManager>.Instance.DoForceBtnClick ();
    }

    /// <summary>
    /// Saved sortingOrder and overrideSorting of a target button that already had a Canvas.
    /// </summary>
    private int btnCanOrder = 0;
    private bool btnCanOverride = false;

    #region 开启2D手指

    /// <summary>
    /// Rolls the main character along the slide. starPos becomes start minus end, divided by the
    /// screen size: start (600,400) and end (300,400) on a 1200×800 screen give (0.25, 0), which
    /// passes the 0.03 threshold and normalizes to (1, 0). Shorter slides, or a missing camera, do
    /// nothing.
    /// </summary>
    public void DoSlidingGuide()
    {
		Singleton<TimeScaleControl>.Instance.ResetTimeScale();

		FingerControl mFingerCtrl = new FingerControl();
		mFingerCtrl.SetActor(sdGameLevel.instance.mainChar);

		Vector2 starPos = Singleton<LTRookieGuideManager>.Instance.SlidingStarPos;
		Vector2 endPos = Singleton<LTRookieGuideManager>.Instance.SlidingEndPos;
		sdGameCamera mainCamerca = sdGameLevel.instance.mainCamera;
		starPos -= endPos;
		starPos.x /= Screen.width;
		starPos.y /= Screen.height;


		if (Vector2.Distance(starPos, Vector2.zero) > 0.03f&&mainCamerca!=null)
		{
			starPos.Normalize();
			Vector3 Axis = mainCamerca.CameraRelativeDistance;

			// CamUp is perpendicular to world up and the camera axis, so it lies on the ground.
			// Crossing back gives the axis's horizontal direction, and both vectors have the same
			// length, so the x and y weights keep their ratio before the final normalize.
			Vector3 CamUp = Vector3.Cross(new Vector3(0, 1f, 0.0f), Axis);
			Axis = Vector3.Cross(CamUp, new Vector3(0, 1f, 0.0f));

			Vector3 roll_direction = (Axis) * starPos.y + (CamUp) * starPos.x;
			roll_direction.y = 0;
			roll_direction.Normalize();
			mFingerCtrl.Roll(roll_direction);
		}
    }

    #endregion

    #region Common
    public override bool ClickAble()
	{
		return false;
	}
	#endregion

	private Sequence mSeq;
	/// <summary>
	/// Target background alpha on a 0–255 scale; every fade divides it by 255, so 100 gives about
	/// 0.39.
	/// </summary>
	private float bgAlpah = 100f;

	private bool isBlockBakc = false;

}
