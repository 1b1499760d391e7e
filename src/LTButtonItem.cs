/*
 * Base for a button item that reports its mItemId as a string through mCallBack when clicked.
 * Subclasses can override the click, the button animation and the position reset.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LTButtonItem : MonoBehaviour
{
    public Button mBtn;
    public CallBack_Void_S mCallBack;
    public int mItemId;
    protected int paramTId;
    protected Vector3 prePos;
    protected Sequence mSeque;

    public virtual void Awake()
    {
        // The starting local position is kept for subclasses to return to.
        prePos = this.transform.localPosition;
        // A listener is added only when the button is found here; a button assigned in the
        // inspector gets no listener from this class.
        if (mBtn == null)
        {
            mBtn = this.GetComponent<Button>();

            if (mBtn != null)
            {
                mBtn.onClick.AddListener(OnBtnClick);
            }
        }
    }
    public virtual void OnDestroy()
    {
        if (mBtn != null)
        {
            mBtn.onClick.RemoveListener(OnBtnClick);
        }
    }
    public virtual void OnBtnClick()
    {

        if (mCallBack != null)
        {
            mCallBack(mItemId.ToString());
        }
    }

    public virtual Tween DoBtnAni(Transform pDesTrans, CallBack_Void pCall = null)
    {
        // Returns mSeque, which this class never sets, so the result is null unless a subclass
        // builds it.
        return mSeque;
    }

    public virtual void ResetLocalPos()
    {

    }
}
