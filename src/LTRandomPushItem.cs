/*
 * Handles a tap on a push item. Each tap reads and advances a click counter saved through
 * LPlayerUtils. The first two taps hide the item and grant 500 coins. Later taps hide it, report a
 * push result, and send a page-click log if a SendPageClickLogHandler is attached.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 随便提醒道具
/// </summary>
public partial class LTRandomPushItem : MonoBehaviour
{

    private Button mBtn;
    /// <summary>
    /// 动画起点位置
    /// </summary>
    public Transform aniFrom;
    /// <summary>
    ///  动画目的地位置
    /// </summary>
    public Transform aniTo;
    /// <summary>
    /// X方向动画曲线
    /// </summary>
    public AnimationCurve xAxis;
    /// <summary>
    /// Y方向动画曲线
    /// </summary>
    public AnimationCurve yAxis;
    /// <summary>
    /// 气球图标
    /// </summary>
    public Image balloon;
    /// <summary>
    /// DOTween
    /// </summary>
    Tweener mTwen;
    /// <summary>
    /// DOTween Sequence
    /// </summary>
    Sequence mSeq;
    /// <summary>
    /// 推荐数据
    /// </summary>
    PushConfigStruct mPushdata;

    /// <summary>
    /// 点击次数
    /// </summary>
    public int ClickCount
    {
        // Reading this has a side effect: it returns the stored count and saves count + 1, so
        // every read counts as a click. For example, a stored 2 returns 2 and leaves 3.
        get
        {
            int n = LPlayerUtils.GetInt("LTRandomPushItem_ClickCount", 0);
            LPlayerUtils.Save("LTRandomPushItem_ClickCount", n + 1);
            return n;
        }

    }

    public void Awake()
    {

        // The Button is looked up only while mBtn is unset, so the listener is added once per
        // component.
        if (mBtn == null)
        {
            mBtn = GetComponent<Button>();
            if (mBtn != null)
            {
                mBtn.onClick.AddListener(OnBtnClick);
            }
        }
    }

    public void OnEnable()
    {

    }

    public void OnDestroy()
    {
        if (mBtn != null)
        {
            mBtn.onClick.RemoveListener(OnBtnClick);
        }
    }

    /// <summary>
    ///  点击事件
    /// </summary>
    public void OnBtnClick()
    {
        // Read exactly once per tap, because each read advances the saved counter.
        int clickCount = ClickCount;
        // Counts 0 and 1 give the same coin reward; from count 2 onward the push path runs.
        if (clickCount == 0)
        {
            gameObject.SetActive(false);
            Singleton<sdGameItemMgr>.Instance.AddCoin(500);
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("HaveTip") + 500 + LanguageManager.GetString("CoinText"));
            return;
        }
        else if (clickCount == 1)
        {
            gameObject.SetActive(false);
            Singleton<sdGameItemMgr>.Instance.AddCoin(500);
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("HaveTip") + 500 + LanguageManager.GetString("CoinText"));

            return;
        }
        else
        {
            gameObject.SetActive(false);
            mPushdata.getPushResult(true);
            SendPageClickLogHandler log = gameObject.GetComponent<SendPageClickLogHandler>();
            if (log != null)
            {
                log.SendLogPage();
            }
        }
    }

    /// <summary>
    /// 隐藏气球图标
    /// </summary>
    void HideBalloon()
    {
        // Hides only the balloon image, not this item.
        balloon.gameObject.SetActive(false);
    }
}
