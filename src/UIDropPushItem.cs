/*
 * Base for clickable UI drops that fly from a world position to a target on screen. DoDropAni
 * places the item over the world point, scales it up and starts stage 0, where it smooth-damps to
 * a random nearby point. Stage 1 steers it, with an extra push along the launch direction, onto
 * the top edge of TargetPoint, and stage 2 leaves it there. Subclasses supply OnClicked, which the
 * button calls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public abstract class UIDropPushItem : MonoBehaviour
{
    public RectTransform TargetPoint;



    /// <summary>
    /// Static, so the root canvas and its size are looked up once and shared by every drop item.
    /// </summary>
    static Vector3 canvasSize;
    static Canvas RootCanvas;
    RectTransform thisRectt;
    protected abstract void OnClicked();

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


    
    Vector2 curVelocity;
    Vector3 randomPos;
    Vector2 randomDirection;
    float randomMoveDir;
    float time;
    /// <summary>
    /// stage -1 空 0 第一阶段 1 第二阶段 2第三阶段
    /// </summary>
    int stage = -1;
    void Awake()
    {
        gameObject.SetActive(false);
        thisRectt = transform as RectTransform;
        if(RootCanvas == null)
        {
            RootCanvas = UIManagerExten.getRootCanvas();
            canvasSize = (RootCanvas.transform as RectTransform).sizeDelta;
        }
        GetComponent<Button>().onClick.AddListener(() => {
            OnClicked();
        });
    }

    public void DoDropAni(Vector3 fromWorldPos)
    {
        if (Camera.main == null)
        {
            gameObject.SetActive(false);
            return;
        }
        Vector3 vp = Camera.main.WorldToViewportPoint(fromWorldPos);
        // Viewport coordinates run from 0 to 1 and are scaled by the canvas size, so viewport
        // (0.5, 0.25) on a 1920x1080 canvas gives (960, 270).
        thisRectt.anchoredPosition3D = new Vector3(vp.x * canvasSize.x, vp.y * canvasSize.y, 0);
        thisRectt.localScale = Vector3.one * startScale;
        thisRectt.DOScale(1, startScaleTime).SetEase(scaleease);
        
        // With the defaults, the direction is up rotated about Z by 110 to 250 degrees, so the
        // drop launches mostly downward.
        randomDirection = Quaternion.Euler(new Vector3(0, 0, Random.Range(RandomDirec_from, RandomDirec_to))) * Vector3.up;
        curVelocity = randomDirection * Stage1Velocity;
        // Integer Random.Range excludes the max, so the distance factor is 0.50 to 0.99 of
        // Stage1Length and randomMoveDir below is -1.00 to 0.99.
        randomPos = randomDirection * Stage1Length * Random.Range(50, 100) * 0.01f + thisRectt.anchoredPosition;
        randomMoveDir = Random.Range(-100, 100) * 0.01f;
        stage = 0;
        time = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // The stage checks are sequential ifs, so when one stage ends the next begins in the same
        // frame. curVelocity carries over between stages.
        if(stage == -1)
        {
            gameObject.SetActive(false);
        }

        if (stage == 0)
        {
            time += Time.deltaTime;
            if (time >= stage1time)
            {
                stage = 1;
                time = 0;
            }
            else
            {
                // The smooth time shrinks as the stage runs out, pulling the item in faster near
                // the end.
                thisRectt.anchoredPosition = Vector2.SmoothDamp(thisRectt.anchoredPosition,
                    randomPos, ref curVelocity, stage1time - time);
            }
        }

        if(stage == 1)
        {
            time += Time.deltaTime;
            if( time >= stage2time)
            {
                stage = 2;
                time = 0;
            }
            else
            {
                if (time <= stage2VelocityTime)
                {
                    // A negative randomMoveDir pushes back against the launch direction and a
                    // positive one pushes further along it.
                    curVelocity += randomDirection * Stage2Velocity * Time.deltaTime * randomMoveDir;
                }
                // The target is TargetPoint's anchored position raised by half its scaled height.
                // TargetPoint must be set before stage 1 runs.
                thisRectt.anchoredPosition = Vector2.SmoothDamp(thisRectt.anchoredPosition,
                    TargetPoint.anchoredPosition + TargetPoint.sizeDelta.y * 0.5f * Vector2.up * TargetPoint.localScale.y, ref curVelocity, stage2time - time);
            }
        }
    }
}
