/*
 * Builds one floating damage or status bubble out of digit sprites and a word sprite, then
 * animates it. InitBubbleData picks a sprite prefix by bubble type and calls one of three layout
 * routines. Each routine lays out the blocks and then takes one of two paths. It either arms the
 * per-frame path, where Update feeds elapsed time into mLogic's position, scale and alpha hooks
 * until IsHide is true, or it starts mLogic.ShowAniLate as a coroutine. mLogic must be set before
 * InitBubbleData for the digit layouts, which read its imgDistance. DoRelease undoes the per-show
 * state when the logic returns the bubble to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewBubbleItem : MonoBehaviour {

    public GameObject NumberBlock;

    public GameObject WorldsBlock;

    public GameObject CriticalLightBlock;

    public GameObject numberPrefab;

    public GameObject[] numberPic;

    public NewBubbleBaseLogic mLogic;
    /// <summary>
    /// Vertical gap between the digit row and the word sprite in the critical layout.
    /// </summary>
    private float deltaHeight = 60f;

    private float numberDistance = 22f;

    private float[] numberPos;

    /// <summary>
    /// Digits instantiated beyond the pooled images; DoRelease destroys and clears them.
    /// </summary>
    private List<GameObject> numberList = new List<GameObject>();

    private CanvasGroup mCanvasGroup;

    private float showTime = 0.3f;

    /// <summary>
    /// True selects the per-frame Update animation; false runs mLogic.ShowAniLate, shows the
    /// critical light for critical hits and makes DoRelease decrement the pool's curHighShowCount.
    /// </summary>
    public bool isSimpleAni = false;

    public void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
    }

    private float timer;

    private bool isShowBubble = false;

    public void Update()
    {
        // Only set by a layout routine on the simple path; timer counts seconds since then.
        if(isShowBubble)
        {
            timer += Time.deltaTime;
            mLogic.CalPos(transform, timer);
            mLogic.CalScale(transform, timer);
            mCanvasGroup.alpha = mLogic.CalAlpha(timer);
            // The base DoOnComplete calls DoRelease, which clears isShowBubble, so this fires once
            // per show.
            if(mLogic.IsHide(timer))
            {
                mLogic.DoOnComplete(transform);
            }
        }
    }
    //图片前缀名
    private string numberSptPre;
    //初始化数据
    public void InitBubbleData(string str, Bubble.BubbleType type,bool bSelf)
    {
        RefreshImg(str, type);
    }

    private void RefreshImg(string str,Bubble.BubbleType pType)
    {
        // Plain hurt types differ only in sprite prefix; critical types add the word sprite; Miss
        // and Dodge show just a word; any other type changes nothing and starts no animation.
        switch (pType)
        {
            case Bubble.BubbleType.eBT_BaseHurt:
            case Bubble.BubbleType.eBT_SkillHurt:
            case Bubble.BubbleType.eBT_PetHurt:
                numberSptPre = "num_Base";
                RefreshHurtImg(str);
                break;
            case Bubble.BubbleType.eBT_CriticalBaseHurt:
            case Bubble.BubbleType.eBT_CriticalSkillHurt:
                numberSptPre = "num_Critical";
                RefreshCriticalHurt(str);
                break;
            //玩家受伤
            case Bubble.BubbleType.eBT_SelfHurt:
                numberSptPre = "num_Self";
                // Drops the first character before drawing, e.g. "-120" draws "120"; str needs at
                // least one character, as Remove(0, 1) throws on an empty string.
                str = str.Remove(0, 1);
                RefreshHurtImg(str);
                break;
            case Bubble.BubbleType.eBT_Miss:
            case Bubble.BubbleType.eBT_Dodge:
                RefreshWordImage(pType);
                break;
            default:
                break;
        }
    }

    private void RefreshHurtImg(string pstr)
    {
        CriticalLightBlock.SetActive(false);
        NumberBlock.SetActive(true);
        ((RectTransform)NumberBlock.transform).anchoredPosition = Vector2.zero;
        numberPrefab.SetActive(true);

        // Each character c is drawn with the sprite named prefix + "_" + c, e.g. num_Base and '7'
        // give num_Base_7.
        int len = pstr.Length;
        //初始化数字之间的局相对位置
        numberPos = new float[len];
        numberDistance = mLogic.imgDistance;
        ResetNumberPos(numberPos);
        
        for (int i = 0; i < pstr.Length; i++)
        {
            GameObject numberItem;
            // Only the first numberPic.Length - 1 pooled images are reused; e.g. with 4 images and
            // 5 digits, digits 0 to 2 reuse them and digits 3 and 4 are new copies tracked in
            // numberList.
            if (i < numberPic.Length - 1)
            {
                numberItem = numberPic[i];
            }
            else
            {
                numberItem = Instantiate(numberPrefab);
                numberList.Add(numberItem);
            }
            numberItem.SetActive(true);
            string resName = numberSptPre + "_" + pstr[i];
            
            // Every digit shares numberPrefab's parent so the offsets from ResetNumberPos are in
            // one space; SetAsLastSibling keeps sibling order matching string order.
            numberItem.transform.SetParent(numberPrefab.transform.parent);
            numberItem.transform.localScale = Vector3.one;

            numberItem.transform.localPosition = new Vector3(numberPos[i], 0, 0);
          
            Image image = numberItem.GetComponent<Image>();

            UIManagerExten.SetSpriteByName(image, resName);
            image.SetNativeSize();
            numberItem.transform.SetAsLastSibling();
        }
        // Hides pooled images left over from a longer earlier number.
        for (int i = pstr.Length; i < numberPic.Length; i++)
        {
            numberPic[i].SetActive(false);
        }
        numberPrefab.SetActive(false);
        RectTransform worldRect = (RectTransform)WorldsBlock.transform;
        // Collapses and hides the word block that a critical or word bubble may have left on this
        // pooled object.
        worldRect.sizeDelta = Vector3.zero;
        worldRect.anchoredPosition = Vector2.zero;
        WorldsBlock.SetActive(false);

        // The simple path restarts the Update timer from zero; the other path hands the bubble to
        // mLogic a frame later.
        if(isSimpleAni)
        {
            isShowBubble = true;
            timer = 0;
        }
        else
        {
            StartCoroutine(mLogic.ShowAniLate(transform));
        }

        
    }

    public void RefreshCriticalHurt(string pstr)
    {
        NumberBlock.SetActive(true);
        numberPrefab.SetActive(true);

        RectTransform numberRect = (RectTransform)NumberBlock.transform;

        int len = pstr.Length;
        //初始化数字之间的局相对位置
        numberPos = new float[len];
        numberDistance = mLogic.imgDistance;
        ResetNumberPos(numberPos);

        for (int i = 0; i < pstr.Length; i++)
        {
            GameObject numberItem;
            if (i < numberPic.Length - 1)
            {
                numberItem = numberPic[i];
            }
            else
            {
                numberItem = Instantiate(numberPrefab);
                numberList.Add(numberItem);
            }
            numberItem.SetActive(true);
            string resName = numberSptPre + "_" + pstr[i];

            numberItem.transform.SetParent(numberPrefab.transform.parent);
            numberItem.transform.localScale = Vector3.one;

            numberItem.transform.localPosition = new Vector3(numberPos[i], 0, 0);

            Image image = numberItem.GetComponent<Image>();
            UIManagerExten.SetSpriteByName(image, resName);
            image.SetNativeSize();
            numberItem.transform.SetAsLastSibling();

        }
        for (int i = pstr.Length; i < numberPic.Length; i++)
        {
            numberPic[i].SetActive(false);
        }
        numberPrefab.SetActive(false);
        // With deltaHeight 60, digits sit at y -30 and the word sprite at y +30.
        numberRect.localPosition = new Vector3(0, -deltaHeight / 2);
        Image worldImg = WorldsBlock.GetComponent<Image>();

        UIManagerExten.SetSpriteByName(worldImg, "font_baoji");
        worldImg.SetNativeSize();

        RectTransform worldRect = (RectTransform)WorldsBlock.transform;
        worldRect.anchoredPosition = new Vector2(0, deltaHeight / 2);
        WorldsBlock.SetActive(true);

        // The critical light is shown only on the coroutine path.
        CriticalLightBlock.SetActive(!isSimpleAni);
        if (isSimpleAni)
        {
            isShowBubble = true;
            timer = 0;
        }
        else
        {
            StartCoroutine(mLogic.ShowAniLate(transform));
        }
    }


    private void RefreshWordImage(Bubble.BubbleType pType)
    {
        CriticalLightBlock.SetActive(false);
        NumberBlock.SetActive(true);
        // The number block is reset to zero position and size and then hidden, so only the word
        // sprite shows.
        numberPrefab.SetActive(true);
        RectTransform numberRect = (RectTransform)NumberBlock.transform;
        numberRect.anchoredPosition = Vector2.zero;
        numberRect.sizeDelta = Vector2.zero;
        NumberBlock.SetActive(false);

        Image worldImg = WorldsBlock.GetComponent<Image>();
        string resName = string.Empty;
        switch (pType)
        {
            case Bubble.BubbleType.eBT_Miss:
                resName = "font_weimingzhong";
                break;
            case Bubble.BubbleType.eBT_Dodge:
                resName = "font_shanbi";
                break;
            default:
                resName = string.Empty;
                break;
        }
        UIManagerExten.SetSpriteByName(worldImg, resName);
        worldImg.SetNativeSize();
        RectTransform worldRect = (RectTransform)WorldsBlock.transform;
        worldRect.anchoredPosition = Vector2.zero;
        WorldsBlock.SetActive(true);

        if (isSimpleAni)
        {
            isShowBubble = true;
            timer = 0;
        }
        else
        {
            StartCoroutine(mLogic.ShowAniLate(transform));
        }
    }


    /// <summary>
    /// 重置数字偏移位置
    /// </summary>
    /// <param name="pNumberPos"></param>
    private void ResetNumberPos(float[] pNumberPos)
    {
        // Centres the digits on zero, numberDistance apart; with 25, three digits give -25, 0, 25
        // and four give -37.5, -12.5, 12.5, 37.5. An empty array is left as is.
        if (pNumberPos.Length == 1)//一位数
        {
            pNumberPos[0] = 0;//没有偏移
        }
        else if (pNumberPos.Length == 2)//两位数
        {
            pNumberPos[0] = -numberDistance / 2;
            pNumberPos[1] = numberDistance / 2;
        }
        else if (pNumberPos.Length > 2)
        {//三位或者四位数
            int num = pNumberPos.Length;//数字个数
            bool isOdd = (num % 2) == 1;//是否是奇数
            if (isOdd)
            {
                // mid is the 1-based position of the centre digit, which gets offset 0.
                int mid = num / 2 + 1;
                for (int i = 0; i < num; i++)
                {
                    int j = i + 1;
                    //小于中间的肯定是负数
                    if (j < mid)
                    {
                        pNumberPos[i] = (j - mid) * numberDistance;
                    }//大于中间的正数
                    else if (j > mid)
                    {
                        pNumberPos[i] = (j - mid) * numberDistance;
                    }//中间偏移是0
                    else if (j == mid)
                    {
                        pNumberPos[i] = 0;
                    }
                }
            }
            //偶数
            else
            {
                int mid = num / 2;//偶数，直接除以2
                for (int i = 0; i < num; i++)
                {
                    int j = i + 1;
                    if (j <= mid)
                    {
                        pNumberPos[i] = (j - mid) * numberDistance - numberDistance / 2;
                    }
                    else if (j > mid)
                    {
                        // Lowering j by one for the right half mirrors the left half, so offsets
                        // are symmetric around zero.
                        j--;
                        pNumberPos[i] = (j - mid) * numberDistance + numberDistance / 2;
                    }

                }
            }
        }
    }

    public void DoRelease()
    {
        for (int i = 0; i < numberList.Count; i++)
        {
            if (numberList[i] != null)
            {
                // Only the extra instantiated digits are destroyed; pooled numberPic images stay
                // for the next show.
                DestroyImmediate(numberList[i]);               
            }
        }
        numberList.Clear();
        if(mCanvasGroup)
        {
            // Restores full opacity, since the simple path fades alpha towards 0 at the end.
            mCanvasGroup.alpha = 1;
        }
        isShowBubble = false;
        //防止累加
        timer = 0;
        if(!isSimpleAni)
        {
            BubblePoolManager.Instance.curHighShowCount--;
        }
    }

}
