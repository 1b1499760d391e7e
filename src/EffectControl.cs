/*
 * Wraps one effect instance for the pool. Init caches its transform, its object and every child
 * Animation, inactive ones included, and must run before the placement and activation methods,
 * which use those cached fields. The pool then places the effect and adds an auto-destroy
 * component and a follow component. Each is added on first use and reused on later shows. Enabling
 * and disabling the object switches the animations' culling mode.
 */
using UnityEngine;

//特效控制器
public class EffectControl : MonoBehaviour
{
    Transform self;
    GameObject selfObj;

    string effectPath; //特效对应资源路径
    public string EffectPath { get { return effectPath; } }

    sdAutoDestory autoDestory; //自动销毁处理
    sdAdjustPosition follow; //跟随处理

    /// <summary>
    /// Starts empty because AddComponent on an active object runs OnEnable before Init can fill the
    /// array, and the culling loop must then do nothing.
    /// </summary>
    Animation[] anis = new Animation[0];

    public void Init(string effectPath)
    {
        this.effectPath = effectPath;
        self = base.transform;
        selfObj = base.gameObject;

        anis = GetComponentsInChildren<Animation>(true);
    }

    public void Reset()
    {
    }


    public void SetActive(bool isShow)
    {
        selfObj.SetActive(isShow);
    }

    public void OnEnable()
    {
        setAniCullingType(true);
    }

    public void OnDisable()
    {
        setAniCullingType(false);
    }

    /// <summary>
    /// 设置动画更新模式 显示时设置 AlwaysAnimate 隐藏时设置 BasedOnRenderers
    /// </summary>
    /// <param name="isShow"></param>
    void setAniCullingType(bool isShow)
    {
        for (int i = 0; i < anis.Length; i++)
        {
            // Visible effects animate even when off screen; hidden ones fall back to
            // renderer-based culling.
            anis[i].cullingType = (isShow) ? AnimationCullingType.AlwaysAnimate : AnimationCullingType.BasedOnRenderers;
        }
    }

    //设置本地位置
    public void SetLocalSite(Transform parentTr, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        self.parent = parentTr;
        self.localPosition = pos;
        self.localRotation = rot;
        self.localScale = scale;
    }

    //设置销毁数据
    public void SetAutoDestoryData(float life,sdGameActor actor)
    {
        if (autoDestory == null)//获取销毁器
        {
            autoDestory = selfObj.AddComponent<sdAutoDestory>();
            autoDestory.SetEffectControl(this);//(调用销毁器的隐藏方法)
        }

        autoDestory.SetLife(life, actor);

        // A life of zero or below disables the destroyer, so the effect stays until it is hidden
        // by hand; PreLoad relies on this by passing 0.
        if (life > 0)
        {
            autoDestory.enabled = true;
        }
        else
        {
            autoDestory.enabled = false;
        }
    }

    //设置跟随对象数据
    public void SetFollow(Transform parentTr, Vector3 gapPos)
    {
        if (follow == null)//找到组件
        {
            follow = selfObj.AddComponent<sdAdjustPosition>();
        }

        follow.parent = parentTr;//设置跟随对象
        follow.posOffset = gapPos;//跟踪偏移值

        // With a null parent the follow component is kept but disabled, so a reused instance stops
        // tracking its last target.
        if (parentTr != null)
        {
            follow.enabled = true;
        }
        else
        {
            follow.enabled = false;
        }
    }
}
