/*
 * Drives one level's item-push node on the level map, which has a locked look (lockGo) and an
 * unlocked look (unlockgo plus a road image filled from 0 to 1). Each OnEnable resets the node to
 * locked. Level 4 is then unlocked at once if it has been reached. Every other level goes through
 * CoroutineHelper to DoUnLockAni, which either plays a fill-and-fade sequence or shows the node
 * unlocked straight away, depending on the level manager. Clicks are ignored while locked unless
 * test_DLock is set. Clicks open the reward panel while the reward has not been taken.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class LTLevelItemPush : MonoBehaviour {

    public int LevelIndex;

    public Image road;
    public CanvasGroup unlockgo;
    public GameObject lockGo = null;
    
    public Button mBtn = null;
    bool isLock = false;

    public bool test_DLock = false;
    public bool test_DGet = false;

    private DG.Tweening.Sequence mSeq = null;

    public void Awake()
    {
        if(mBtn != null)
        {
            mBtn.onClick.AddListener(OnBtnClick);
        }
    }

    public void OnDestroy()
    {
        if (mBtn != null)
        {
            mBtn.onClick.RemoveListener(OnBtnClick);
        }
    }

    /// <summary>
    /// With test_DGet set, the reward panel opens even if the reward was already taken.
    /// </summary>
    public void OnBtnClick()
    {
        if(!test_DLock && isLock)
        {
            return;
        }

        if (test_DGet || !Singleton<NewLevelManger>.Instance.isLevelItemPushRewardGet(LevelIndex))
        {
            TreasureBoxRewardPanel.ShowPanel(LevelIndex);
            return;
        }

        PushConfigStruct.PushResult pushResult = sdConfDataMgr.Instance().getLevelItemPushConfig(LevelIndex).pushData.getPushResult(true);
    }

	public void OnEnable () 
    {
        // Every enable starts from the locked state, and only the branches below unlock the node
        // and clear isLock.
        isLock = true;
        unlockgo.gameObject.SetActive(false);
        lockGo.SetActive(true);

        if (Singleton<NewLevelManger>.Instance.isLevelItemPushRewardGet(LevelIndex))
        {
            if(sdConfDataMgr.Instance().getLevelItemPushConfig(LevelIndex).pushData.getPushResult(false) == null)
            {
            }
        }

        //这里临时处理一下新手，如果是新手，那么给他触发引导
        if (LevelIndex == 4)
        {
            // For level 4, the guide is shown through this object's LTGuideTrigger, if it has one,
            // while the level is still new.
            if (Singleton<NewLevelManger>.Instance.IsNewLevelIndex(LevelIndex))
            {
                LTGuideTrigger pTrigger = GetComponent<LTGuideTrigger>();
                if(pTrigger != null){
                    Singleton<LTRookieGuideManager>.Instance.ShowGuideByManualControl(pTrigger);
                }
            }

            // Level 4 skips the animation. It unlocks as soon as the manager's current level index
            // has reached 4, and otherwise stays locked.
            if (Singleton<NewLevelManger>.Instance.LevelIndex >= LevelIndex)
            {
                unlockgo.alpha = 1;
                road.fillAmount = 1;
                unlockgo.gameObject.SetActive(true);
                lockGo.gameObject.SetActive(false);
                isLock = false;
            }
        }
        else
        {
            CoroutineHelper.StartYieldWaitFramesCallback(1f, DoUnLockAni);
        }
	}


    /// <summary>
    /// Handles three cases. A level that is shown and new plays the unlock sequence. A level that
    /// is not shown unlocks immediately. A level that is shown but not new stays locked.
    /// </summary>
    void DoUnLockAni()
    {
        if (Singleton<NewLevelManger>.Instance.IsShowLevelItemPush(LevelIndex) && Singleton<NewLevelManger>.Instance.IsNewLevelIndex(LevelIndex))
        {
            // Any running sequence is killed first, so two sequences never drive the same fill and
            // alpha.
            if (mSeq != null)
            {
                mSeq.Kill();
                mSeq=null;
            }

            mSeq = DOTween.Sequence();
            unlockgo.gameObject.SetActive(true);
            lockGo.SetActive(false);
            unlockgo.alpha = 0;
            road.fillAmount = 0;

            // Both tweens are appended, so the road fills over 0.5 s and only then does unlockgo
            // fade in over 0.5 s, about 1 s in all.
            var pTween = road.DOFillAmount(1, 0.5f);
            mSeq.Append(pTween);


            pTween = unlockgo.DOFade(1, 0.5f);
            mSeq.Append(pTween);

            // The node stays locked until the sequence completes. The handler then pins the final
            // values and tells the manager the animation was shown.
            mSeq.OnComplete(() =>
            {
                unlockgo.alpha = 1;
                road.fillAmount = 1;
                Singleton<NewLevelManger>.Instance.SetShowItemPushAni(LevelIndex);
                isLock = false;
            });

        }
        else if (!Singleton<NewLevelManger>.Instance.IsShowLevelItemPush(LevelIndex))
        {
            unlockgo.alpha = 1;
            road.fillAmount = 1;
            unlockgo.gameObject.SetActive(true);
            lockGo.gameObject.SetActive(false);
            isLock = false;
        }
        else
        {
            lockGo.SetActive(true);
        }
    }


    /// <summary>
    /// Context-menu entry that replays the unlock sequence in the editor, with a 1 s road fill.
    /// </summary>
    [ContextMenu("PlayAni")]
    void set()
    {
        CoroutineHelper.StartYieldWaitFramesCallback(1f, TestSet);
    }

    void TestSet()
    {

        if (mSeq != null)
        {
            mSeq.Kill();
            mSeq = null;
        }

        mSeq = DOTween.Sequence();

        unlockgo.gameObject.SetActive(true);
        lockGo.SetActive(false);
        unlockgo.alpha = 0;
        road.fillAmount = 0;

        var pTween = road.DOFillAmount(1, 1f);


        mSeq.Append(pTween);

        pTween = unlockgo.DOFade(1, 0.5f);
        mSeq.Append(pTween);

        // Unlike DoUnLockAni, this completion does not clear isLock, though it still records the
        // animation as shown.
        mSeq.OnComplete(() =>
            {
                unlockgo.alpha = 1;
                road.fillAmount = 1;
                Singleton<NewLevelManger>.Instance.SetShowItemPushAni(LevelIndex);
            });
    }
}
