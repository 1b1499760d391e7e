/*
 * Holds the timing, offset and spacing settings shared by bubble animations and the hooks that
 * NewBubbleItem.Update calls each frame with the elapsed time. The base hooks move and scale
 * nothing, never report hidden and return alpha 0, so a subclass used on that path overrides them.
 * DoOnComplete ends a bubble by releasing its NewBubbleItem and returning the object to
 * BubblePoolManager's pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening.Core;
using DG.Tweening;

public partial class NewBubbleBaseLogic {
   
    //X方向偏移
    public float OffsetX;
    //y方向偏移
    public float OffSetY;

    public float InOffsetY = 20f;

    public float OutOffsetY = 20f;

    //扰动随机值
    public float RandomOffSet;

    public Transform m_Tran;

    protected Sequence mSeq;

    //保持起始位置不变，配合scale伸缩，保持位移
    public Vector3 PrePos;
    //进入动作
    public float mInTime = 0.18f;
    //停留时间
    public float mShowTime = 0.2f;

    public float mOutTime = 0.2f;
    //Image 间距
    public float imgDistance = 25f;

    //动画需要在PrePos设置，
    //因为设置成了动态加载的，如果放在tran上结算不正确

    public NewBubbleBaseLogic()
    {
    }

    public IEnumerator ShowAniLate(Transform pTran)
    {
        m_Tran = pTran;
        // Yields one frame, so DoBubbleAni runs on the frame after the coroutine starts.
        yield return null;
        DoBubbleAni(pTran);
    }

    public virtual void DoOnComplete(Transform pTran = null)
    {
        if(pTran == null)
        {
            pTran = m_Tran;
        }
      

        NewBubbleItem mValue = pTran.GetComponent<NewBubbleItem>();
        if (mValue)
        {
            mValue.DoRelease();
        }
        

        //将气泡放回池中
        BubblePoolManager.Instance.ReturnBubbleToPool(pTran.gameObject);
    }

    public virtual bool IsHide(float time)
    {
        return false;
    }

    public virtual void CalPos(Transform pTran, float time)
    {

    }

    public virtual float CalAlpha(float time)
    {
        return 0;
    }
    public virtual void CalScale(Transform pTran, float time)
    {

    }
}
