/*
 * Base for UI panels: one static instance per panel type, children looked up by tagged name, open
 * and close animations behind a shared input mask, cancel-key handling and page logging. Awake
 * indexes the children and subscribes to scene loads. OnEnable registers the panel for the cancel
 * key, hides it through a CanvasGroup and starts the open animation; OnDisable removes the
 * registration. Open and close animations add to a mask count held in UIManagerExten and shared by
 * all panels, and the mask is hidden only when that count reaches zero. On scene load the panel
 * destroys itself unless its config marks it persistent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DoozyUI;
using System;
using DG.Tweening;

public abstract class RPGPanelBase<T> : MonoBehaviour ,ILogPage,IClickCancel,IUIPanelData
{
    /// <summary>
    /// Each panel type T has its own static field, since every closed generic type keeps separate
    /// statics. The last instance to run Awake wins.
    /// </summary>
    public static T instance;
    /// <summary>
    /// True while an open or close animation runs. It blocks a second animation and makes ClickAble
    /// return false.
    /// </summary>
    public bool isPlayingAni;
    private bool isWaitingStartAni;

    [HowinInspectorButton("开始动画", "PlayDoozyuiStartAni")]
    public bool t1;

    [HowinInspectorButton("结束动画", "PlayDoozyuiEndAni")]
    public bool t2;

    private delegate void eachUIElementCallback(UIElement element);

    private Dictionary<string, Transform> SavedPanelObject = new Dictionary<string, Transform>();

    /// <summary>
    /// An empty array means the elements have not been found yet; see getPanelUIElement.
    /// </summary>
    private UIElement[] elementList = new UIElement[0];

    #region Mono
    // Use this for initialization
    virtual public void Awake()
    {
        // Subclasses that override Awake must call this first, because getPanelObject only finds
        // children indexed by SaveObjects.
        AddBundleLoad();
        SaveObjects(transform);
        // Fills the static instance with this panel's component of type T.
        instance = GetComponent<T>();
    }

    // Use this for enable
    virtual public void OnEnable()
    {
        // The panel is made transparent before the open animation, which makes it visible again
        // after its wait. HideUIMask here only hides the mask if no animation holds the shared
        // count.
        Add2CancelList();
        TryPushCurUIPackage();
        HideUIMask();
        SetPanelVisable(false);
        PlayDoozyuiStartAni();
    }

    public virtual void TryPushCurUIPackage()
    {
        // A PushID of -1 skips the push.
        if (getPanelConfigData()!=null && getPanelConfigData().PushID!=-1)
        {
            LTPushManager.Instance.tryPushPackageUI(getPanelConfigData().PushID);
        }
    }

    protected void OnStartLoadScene()
    {
        // A panel without config data counts as not persistent and is destroyed.
        if (getPanelConfigData() ==null || getPanelConfigData().Persistent == 0)
        {
            Destroy(this.gameObject);
        }
    }
    // Use this for destroy
    public virtual void OnDestroy()
    {
        RemoveBundleLoad();
    }

    protected virtual void AddBundleLoad()
    {
        // Subscribing is skipped when no ResourceMgr instance exists; RemoveBundleLoad mirrors
        // this check.
        ResourceMgr loader = ResourceMgr.Instance;
        if (loader != null)
        {
            loader.StartLoadSceneEvent += OnStartLoadScene;
        }
    }

    protected virtual void RemoveBundleLoad()
    {
        ResourceMgr loader = ResourceMgr.Instance;
        if (loader != null)
        {
            loader.StartLoadSceneEvent -= OnStartLoadScene;
        }
    }
    #endregion

    #region UI动画与遮罩

    #region 开始动画
    public void PlayDoozyuiStartAni()
    {
        // With the time scale at or below zero, the panel is just shown with no animation.
        if (Time.timeScale <= 0)
        {
            SetPanelVisable(true);
            return;
        }

        UIElement[] ie =  getPanelUIElement();
        // Elements are flagged not visible first so that Show plays their in animation. A panel
        // without animated elements is simply made visible.
        if (ie.Length > 0)
        {
            setEachUIElement(ie, (element) =>
            {
                element.isVisible = false;
            });
            StartCoroutine(PlayDoozyuiStartAni(false));
        }
        else
        {
            SetPanelVisable(true);
        }
        
    }

    /// <summary>
    /// True applies the shown state at once with no mask or wait, false runs the timed animation.
    /// </summary>
    IEnumerator PlayDoozyuiStartAni(bool instantAction)
    {
        //先设定为不可见
        if (!instantAction)
        {

            // An inactive panel, or one already animating, starts nothing on the timed path.
            if (!gameObject.activeInHierarchy ||isPlayingAni)
            {
                yield break;
            }

            // Other panels' HideUIMask calls leave the mask up while this count is above zero.
            curShowMaskCount++;
            ShowUIMask();
            isPlayingAni = true;
            SetPanelVisable(false);
            // 为了让DOTween能正常启动 需要先等待几帧
            isWaitingStartAni = true;
            yield return null;
            yield return null;
            isWaitingStartAni = false;
            SetPanelVisable(true);
        }
        // The instant path comes straight here: each active element is snapped to its shown state
        // and flagged not visible again, ready for the next timed open.
        UIElement[] ie = getPanelUIElement();

        UIManager.firstPass = false;        
        setEachUIElement(ie, (element) =>
        {
            if (element.gameObject.activeInHierarchy)
            {
                element.Show(instantAction);
                if (instantAction)
                {
                    element.isVisible = false;
                }
            }
               
        });
        if (!instantAction)
        {
            // Runs after the longest in animation finishes and gives back the mask count and the
            // busy flag taken above.
            CoroutineHelper.StartYieldWaitSecondsCallback(getInAnimationsFinishTime(ie),
                () =>
                {
                    curShowMaskCount--;
                    HideUIMask();
                    isPlayingAni = false;
                    if (RPGPanelBase<sdFightUi>.instance!=null)
                    {
                        RPGPanelBase<sdFightUi>.instance.TryPauseCurGame();
                    }
                });
        }
    }
    #endregion


    // Use this for disable
    public virtual void OnDisable()
    {
        RemoveFromCancelList();
        StopAllLoopAnimations();
        // Disabling stops the start animation's coroutine; if it was still waiting its frames, its
        // mask count and busy flag are given back here, as its callback would have done.
        if (isWaitingStartAni)
        {
            isWaitingStartAni = false;
            isPlayingAni = false;
            curShowMaskCount--;
            HideUIMask();
        }
    }

    public void StopAllLoopAnimations()
    {
        UIElement[] ie = getPanelUIElement();
        setEachUIElement(ie, (element) =>
        {
            UIAnimator.StopLoopAnimations(element.transform, element.GetElementData);
        });
    }

    #region 结束动画
    public void PlayDoozyuiEndAni()
    {
        // Does nothing while the panel is inactive or animating. A panel without animated elements
        // is deactivated at once, with no mask.
        if (!gameObject.activeInHierarchy || isPlayingAni)
        {
            return;
        }
        UIElement[] ie = getPanelUIElement();
        if (ie.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        isPlayingAni = true;
        curShowMaskCount++;
        ShowUIMask();
        setEachUIElement(ie, (element) =>
        {
            element.Hide();
        });
        CoroutineHelper.StartYieldWaitSecondsCallback(getOutAnimationsFinishTime(ie),
            () =>
            {
                isPlayingAni = false;
                // The instant path never yields, so it runs to completion inside StartCoroutine.
                // It has to be started before SetActive(false), because a coroutine cannot start
                // on an inactive object.
                StartCoroutine(PlayDoozyuiStartAni(true));
                gameObject.SetActive(false);
                curShowMaskCount--;
                HideUIMask();
            });
    }
    #endregion

    /// <summary>
    /// Animates only the active children whose element name matches, found fresh on each call. It
    /// does not use the mask or the busy flag that the whole-panel animations use.
    /// </summary>
    public void PlayDoozyuiAniByElementName(string elementName, bool isStart, bool instantAction = false)
    {
        var ie = getPanelUIElementByElementName(elementName);

        if (isStart)
        {
            setEachUIElement(ie, (element) =>
            {
                element.isVisible = false;
            });

            UIManager.firstPass = false;
            setEachUIElement(ie, (element) =>
            {
                element.Show(instantAction);
                if (instantAction)
                {
                    element.isVisible = false;
                }
            });
        }
        else
        {
            setEachUIElement(ie, (element) =>
            {
                element.isVisible = true;
                element.Hide(instantAction);
            });
        }
    }

    public void StopAllLoopAnimationsByElementName(string elementName)
    {
        var ie = getPanelUIElementByElementName(elementName);
        setEachUIElement(ie, (element) =>
        {
            UIAnimator.StopLoopAnimations(element.transform, element.GetElementData);
        });
    }

    protected UIElement[] getPanelUIElementByElementName(string elementName)
    {
        List<UIElement> result = new List<UIElement>();
        // Without includeInactive, only active children are returned.
        UIElement[] ies = transform.GetComponentsInChildren<UIElement>();
        for (int i = 0; i < ies.Length; i++)
        {
            if (ies[i].elementNameReference.elementName == elementName)
            {
                result.Add(ies[i]);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// The mask and its count live in UIManagerExten, so all panels share one mask and one count.
    /// </summary>
    private Transform _uimask
    {
        get
        {
            return UIManagerExten._uimask;
        }
        set
        {
            UIManagerExten._uimask = value;
        }
    }

    private int curShowMaskCount
    {
        get
        {
            return UIManagerExten._uimaskCount;
        }
        set
        {
            UIManagerExten._uimaskCount = value;
        }
    }

    protected void ShowUIMask()
    {
        // The mask is looked up lazily as the root canvas child "AniMask" and kept once found. If
        // it is missing, showing and hiding do nothing.
        if (_uimask == null && UIManagerExten.getRootCanvas() != null)
        {
            _uimask = UIManagerExten.getRootCanvas().transform.FindChild("AniMask");
        }
        if (_uimask != null )
        {
            _uimask.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// For example, two panels opening together raise the count to 2. The first to finish lowers it
    /// to 1 and the mask stays; the second lowers it to 0 and the mask is hidden.
    /// </summary>
    protected void HideUIMask()
    {
        if (_uimask == null && UIManagerExten.getRootCanvas() != null)
        {
            _uimask = UIManagerExten.getRootCanvas().transform.FindChild("AniMask");
        }
        if (_uimask != null && curShowMaskCount <= 0)
        {
            _uimask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hiding adds a CanvasGroup at alpha 0. Showing removes the CanvasGroup altogether rather than
    /// resetting its alpha, so any CanvasGroup on the panel root is removed too. Destroy takes
    /// effect at the end of the frame.
    /// </summary>
    private void SetPanelVisable(bool visable)
    {
        if (visable) {
            if (gameObject.GetComponent<CanvasGroup>() != null)
            {
                GameObject.Destroy(gameObject.GetComponent<CanvasGroup>());
            }
        }
        else
        {
            if (gameObject.GetComponent<CanvasGroup>() == null)
            {
                gameObject.AddComponent<CanvasGroup>();
            }
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    /// <summary>
    /// Returns the longest out time over the elements, or 0 for an empty array, so the close
    /// callback waits for the slowest element.
    /// </summary>
    protected float getOutAnimationsFinishTime(UIElement[] ie)
    {
        float max = 0;
        for (int i = 0; i < ie.Length; i++)
        {
            max = Mathf.Max(ie[i].GetOutAnimationsFinishTime(), max);
        }
        return max;
    }

    protected float getInAnimationsFinishTime(UIElement[] ie)
    {
        float max = 0;
        for (int i = 0; i < ie.Length; i++)
        {
           max= Mathf.Max(ie[i].GetInAnimationsFinishTime(),max);
        }
        return max;
    }

    private IEnumerator WaitforSecondsCallback(float time,CallBack_Void callback)
    {       
        // A time of zero or less calls back in the same frame without waiting.
        if (time>0)
        {
            yield return new WaitForSeconds(time);
        }
        callback();
    }

    private void setEachUIElement(UIElement[] ie, eachUIElementCallback call)
    {
        for (int i = 0; i < ie.Length; i++)
        {
            call(ie[i]);
        }
    }

    /// <summary>
    /// 获取面板内部UIElement 用来测试面板动画时间
    /// </summary>
    private UIElement[] getPanelUIElement()
    {
        // Scans inactive children too and caches the result. When no element is named
        // UIPanelAnimation, the cache stays empty and every call scans again.
        if (elementList.Length == 0) {
            List<UIElement> result = new List<UIElement>();
            UIElement[] ies = transform.GetComponentsInChildren<UIElement>(true);
            for (int i = 0; i < ies.Length; i++)
            {
                if (ies[i].elementNameReference.elementName == "UIPanelAnimation")
                {
                    result.Add(ies[i]);
                }
            }
            elementList = result.ToArray();
        }
       
        
        return elementList;
    }
    #endregion

    /// <summary>
    /// Walks all descendants depth first. A child whose name contains "[s]" is stored under its
    /// filtered name and renamed to it. Dictionary.Add throws if two saved children filter to the
    /// same name.
    /// </summary>
    private void SaveObjects(Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform childtrans = trans.GetChild(i);

            if (childtrans.name.Contains("[s]"))
            {
                SavedPanelObject.Add(UIManagerExten.ObjectNameFilter(this, childtrans.name), childtrans);
                if (childtrans.name.Contains("[b]"))
                {
                    Button btn = childtrans.GetComponent<Button>();
                    if (btn!=null)
                        btn.onClick.AddListener(()=> {
                            if (!UIManagerExten.isLoadingPanel)
                            {
                                OnButtonClicked( btn);
                            }
                        });
                }
                childtrans.name = UIManagerExten.ObjectNameFilter(this, childtrans.name);               
            }
            // Recursion continues into every child, saved or not.
            SaveObjects(childtrans);
            childtrans = null;
        }
    }

    virtual public void OnButtonClicked(Button btn)
    {
        
    }

    #region 获取界面上的对象
    public R getPanelObject<R>(string ObjectName) where R : Behaviour
    {
        Transform t = getPanelObject(ObjectName);

        if (t)
        {
            return t.GetComponent<R>();
        }
        return null;
    }

    public Transform getPanelObject(string ObjectName)
    {
        // Tag markers are stripped so callers can pass either the plain name or the tagged name.
        string trueName = ObjectName.Replace("[s]", string.Empty).Replace("[b]", string.Empty);
        if (SavedPanelObject.ContainsKey(trueName))
        {
            return SavedPanelObject[trueName];
        }
        // A missing name logs a warning and returns null; the generic overload then returns null
        // as well.
        Debug.LogWarning("找不到名称对应对象" + ObjectName + "----->检查1.是否重写了Awake 2.名称是否有保存标记");
        return null;
    }
    #endregion

    public PanelConfigData getPanelConfigData()
    {
        return PanelConfigDataManager.getPanelConfigData<T>();
    }

    protected virtual void Add2CancelList()
    {
        UIManagerExten.Add2List(this);
    }

    protected virtual void RemoveFromCancelList()
    {
        UIManagerExten.RemoveFromList(this);
    }

    /// <summary>
    /// 面板响应点击返回(ESC)
    /// 如果不重写的话 
    /// 将会从"BackBtn"开始寻找 找到则触发点击
    /// 若找不到 则从"CloseBtn"开始寻找 找到则触发点击
    /// </summary>
    public virtual void OnClickCalcle()
    {
        Button btn = getPanelObject<Button>("BackBtn");
        if (btn == null)
        {
            btn = getPanelObject<Button>("CloseBtn");
        }
        // The found button must be active and enabled; otherwise the cancel key does nothing.
        if (btn != null && btn.isActiveAndEnabled)
        {
            OnButtonClicked(btn);
        }
            
    }

    public virtual bool ClickAble()
    {
        return (!isPlayingAni);
    }

    #region 面板打点功能

    public string getCurPage()
    {
        // A panel without config data logs an empty page name.
        return getPanelConfigData() != null ? getPanelConfigData().PanelName_CN : string.Empty;
    }

    /// <summary>
    /// 获取打点数据
    /// 附加数据格式 说明号_额外数据
    /// </summary>
    public string getExtralString()
    {
        // The previous page name is added only when the config asks for it.
        string lastPage = "";

        if (getPanelConfigData() != null && getPanelConfigData().isSendPrepanelLogPage)
        {
            lastPage = UIManagerExten.getTopLogPage().PanelName_CN;
        }
        string extralStr = getExtralLogString();
        // The two parts are joined with "_" only when both are present; for example, extra "3_x"
        // and previous page "Shop" give "3_x_Shop". If one part is empty the other is returned
        // alone, and if both are empty the result is "".
        if (!string.IsNullOrEmpty(extralStr)&& !string.IsNullOrEmpty(lastPage))
        {
            return extralStr + "_" + lastPage;
        }
        else
        {
            return extralStr + lastPage;
        }        
    }

    /// <summary>
    /// 获取打点数据
    /// 可重写此方法提供附加额外数据给打点系统 不需要进行登陆到达游戏状态判断
    /// 现重写如下说明
    /// 界面可以决定向打点系统上报的内容
    /// </summary>
    protected virtual string getExtralLogString()
    {                 
        return "";
    }
    #endregion
}
