/*
 * Animates a dropped-item icon from a world position into the fight panel's DropTarget bag, then
 * pulses the bag. DoDropAni places the icon and starts stage 0, a damped flight toward a random
 * nearby point. Stage 1 damps toward the top edge of the target with an extra push. Stage 2 pulses
 * the bag and hides the icon. The target, root canvas, canvas size and pulse sequence are static
 * and shared by every drop.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIDropItem : MonoBehaviour
{
    /// <summary>
    /// Resolved lazily from the fight panel. A null cache means the panel object was replaced, so
    /// the pulse sequence built against the old bag is killed and dropped as well.
    /// </summary>
    private static RectTransform TargetPoint {
        get {
            if (_TargetPoint == null) {
                _TargetPoint = (RectTransform)RPGPanelBase<sdFightUi>.instance.getPanelObject("DropTarget");
                // 每次开打都重新生成
                if (tween != null) tween.Kill();
                tween = null;
            }
            return _TargetPoint;
        }
    }
    private static RectTransform _TargetPoint;
    private static Vector3 canvasSize;
    private static Canvas RootCanvas;
    private RectTransform thisRectt;
    public Image DropIcon;
    private Vector2 curVelocity;
    private Vector3 randomPos;
    private Vector2 randomDirection;
    private float randomMoveDir;
    private float time;

    private static Sequence tween;
    
    [HowinInspectorLabel("阶段1 时间")]
    public float stage1time = 0.45f;
    [HowinInspectorLabel("阶段1 初始速度")]
    public float Stage1Velocity = 800;
    [HowinInspectorLabel("阶段1 随机范围长度")]
    public float Stage1Length = 150;
    [HowinInspectorLabel("阶段1 随机范围角度_始")]
    public float RandomDirec_from = 110;
    [HowinInspectorLabel("阶段1 随机范围角度_终")]
    public float RandomDirec_to = 250;
    [HowinInspectorLabel("阶段1 初始缩放")]
    public float startScale = 0.1f;
    [HowinInspectorLabel("阶段1 初始缩放时间")]
    public float startScaleTime = 0.3f;
    public Ease scaleease = Ease.OutExpo;

    [HowinInspectorLabel("阶段2 总时间")]
    public float stage2time = 0.8f;
    [HowinInspectorLabel("阶段2 偏移速度")]
    public float Stage2Velocity = 300;
    [HowinInspectorLabel("阶段2 偏移时间")]
    public float stage2VelocityTime = 0.6f;

    [HowinInspectorLabel("随机旋转")]
    public bool RandomRotation = true;

    private int stage = -1;

    private void Awake()
    {
        thisRectt = (RectTransform)transform;
        // The canvas size is cached on the first Awake only, so later canvas resizes are not
        // picked up.
        if(RootCanvas == null){
            RootCanvas = UIManagerExten.getRootCanvas();
            canvasSize = ((RectTransform)RootCanvas.transform).sizeDelta;
        }
        // Reparenting beside the target puts the icon and the bag in the same anchored space.
        thisRectt.SetParent(TargetPoint.transform.parent);
        thisRectt.transform.localScale = Vector3.one;
        if (RandomRotation) thisRectt.rotation = Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
    }

    /// <summary>
    /// 飞到对应的世界坐标
    /// </summary>
    public void DoDropAni(Vector3 fromWorldPos)
    {
        // Must be called before the first Update, since stage -1 hides the object.
        if(Camera.main == null){ gameObject.SetActive(false);return;}
        Vector3 viewportPos = Camera.main.WorldToViewportPoint(fromWorldPos);
        // Viewport coordinates in 0..1 are scaled by the canvas size. For example, (0.5, 0.25) on
        // a 1920×1080 canvas gives (960, 270). Depth is a random integer from 2000 to 4999.
        thisRectt.anchoredPosition3D = new Vector3(viewportPos.x * canvasSize.x, viewportPos.y * canvasSize.y, Random.Range(2000,5000));
        thisRectt.localScale = Vector3.one * startScale;
        thisRectt.DOScale(1, startScaleTime).SetEase(scaleease);
        // 往随机角度飞
        randomDirection = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(RandomDirec_from, RandomDirec_to))) * Vector3.up;
        // 起始初速度
        curVelocity = randomDirection * Stage1Velocity;
        // 这是当前阶段的无偏移的目标坐标
        randomPos = randomDirection * Stage1Length * Random.Range(50,100) * 0.01f + thisRectt.anchoredPosition;
        // 偏移速度
        randomMoveDir = Random.Range(-100,100) * 0.01f;
        // Both stages use SmoothDamp with the remaining stage time as smoothing time, so the icon
        // closes in as the deadline nears.
        stage = 0;
        time = 0;
    }

    private void Update()
    {
        if(stage == -1){
            gameObject.SetActive(false);
        }
        if(stage == 0){
            if(time >= stage1time){
                stage = 1;
                time = 0;
            } else {
                //当前是缓冲阶段，飞向随机点
                thisRectt.anchoredPosition =  Vector2.SmoothDamp(thisRectt.anchoredPosition, randomPos, ref curVelocity, stage1time - time);
            }
        }
        if(stage == 1){
            // 飞向目标点，但是有个偏移过程
            if(time >= stage2time){
                stage = 2;
                time = 0;
            } else {
                if(time <= stage2VelocityTime){
                    // For the first stage2VelocityTime seconds the velocity is pushed along the
                    // stage-0 direction, forward or backward by randomMoveDir in -1..0.99.
                    curVelocity += randomDirection * Stage2Velocity * Time.deltaTime * randomMoveDir;
                }
                //当前是缓冲阶段，飞向宝箱
                thisRectt.anchoredPosition = Vector2.SmoothDamp(thisRectt.anchoredPosition, TargetPoint.anchoredPosition + TargetPoint.sizeDelta.y * 0.5f * Vector2.up * TargetPoint.localScale.y, ref curVelocity, stage2time - time);
            }
        }
        if(stage == 2){
            // Stage 2 runs on the frame after stage 1 times out, then the object deactivates.
            DoAddAni();
            gameObject.SetActive(false);
            return;
        }
        time += Time.deltaTime;
        if(DropIcon != null){
            // Keeps the icon facing the UI camera despite the random rotation from Awake.
            DropIcon.transform.LookAt(RootCanvas.worldCamera.transform.position);
        }
    }

    /// <summary>
    /// 设置图标 外部调用
    /// </summary>
    public void SetIcon(int itemId)
    {
        if(DropIcon != null){
            // Reactivates the icon's parent and loads the sprite named by the item's IconPath
            // config value.
            DropIcon.transform.parent.gameObject.SetActive(true);
            Hashtable data = sdConfDataMgr.Instance().GetItemById(itemId.ToString());
            string iconName = data["IconPath"].ToString();
            UIManagerExten.SetSpriteByName(DropIcon, iconName);
        }
    }

    /// <summary>
    /// 添加一层的动画
    /// </summary>
    private static void DoAddAni()
    {
        // One sequence is reused for every arrival. Rewinding and restarting it keeps overlapping
        // drops from stacking scale tweens on the bag.
        if(tween != null){
            tween.Rewind(false);
        }
        if(tween == null){
            // SetAutoKill(false) keeps the sequence alive so it can be restarted. It scales to 1.3
            // and back to 1 over 0.1 seconds.
            tween = DOTween.Sequence();
            tween.Append(TargetPoint.DOScale(1.3f, 0.05f))
            .Append(TargetPoint.DOScale(1, 0.05f))
            .SetAutoKill(false);
        }
        tween.Restart(true);
    }

    public static float DoPackageSpriteAni()
    {
        if(TargetPoint != null){
            // The UIDropPackage component is added to the target on first use. The shared canvas
            // size is passed along, and 0 is returned when there is no target.
            UIDropPackage p = TargetPoint.GetComponent<UIDropPackage>();
            if(p == null){
                p = TargetPoint.gameObject.AddComponent<UIDropPackage>();
            }
            return p.DoPackageSpriteAni(canvasSize);
        }
        return 0;
    }
}
