/*
 * Drives one of the weapon-skill buttons that sit at the Top, Right, Bottom or Left position of
 * the role attribute panel. RefreshBtn has to run first: it caches the LTRoleAttrUI panel and sets
 * the starting position from index. Clicking an unlocked button that is not at Right asks the
 * panel to animate by the rotation CalculateAni picks. SetSelfDir(RotateState) then moves mDir one
 * step along that rotation. isShowSkillInfo marks the Right position and isAniStart marks a
 * running animation, and either one blocks clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttrUIWeaponBtn : MonoBehaviour
{
    public SkillBtnType mSkillType;
    public bool isLock;
    public int index;
    public Image mLockImg;
    public Image bgImg;
    /// <summary>
    /// Set by StartAni and cleared by RefreshBtn and SetSelfDir; while it is true, clicks are
    /// ignored and Update holds the world rotation at zero.
    /// </summary>
    private bool isAniStart = false;
    private Button mBtn;
    public BtnDirection mDir;
    /// <summary>
    /// Set to true by every transition in this class that lands on Right and cleared by every other
    /// one, so clicks on the Right button are ignored.
    /// </summary>
    public bool isShowSkillInfo = false;
    /// <summary>
    /// Cached by RefreshBtn; until then a click on an unlocked button does nothing.
    /// </summary>
    private LTRoleAttrUI mInstance;

    public void Awake()
    {
        mBtn = GetComponent<Button>();
        if (mBtn != null)
        {
            mBtn.onClick.AddListener(OnWeaponBtnClick);
        }
    }

    public void OnDestroy()
    {
        if (mBtn != null)
        {
            mBtn.onClick.RemoveListener(OnWeaponBtnClick);
        }
    }

    private void OnWeaponBtnClick()
    {
        // Locked buttons show the yellow NoOpen message and stop before the animation checks are
        // made.
        if (isLock)
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("NoOpen"), Color.yellow);
            return;
        }
        if (isShowSkillInfo || isAniStart) return;
        if (mInstance != null)
        {
            // Example: a Top button sends Clockwise_90, and that rotation carries it to Right.
            mInstance.DoAni(CalculateAni());
        }
        
    }

    public void RefreshBtn()
    {
        mInstance = RPGPanelBase<LTRoleAttrUI>.instance;
        // Resets mDir from index; a value outside 1–4 keeps the previous mDir and leaves
        // isShowSkillInfo false.
        SetSelfDir(index);
        isAniStart = false;

        mLockImg.gameObject.SetActive(isLock);
        string spriteName = "weapon_skill_wp_bg";
        UIManagerExten.SetSpriteByName(bgImg, "PanelAtlas/RoleAttrAtlas", spriteName);
        // Clears any rotation left from an earlier animation so the button starts upright.
        transform.localRotation = Quaternion.identity;
    }
    

    /// <summary>
    /// Picks the rotation that brings this button to Right: Top needs 90° clockwise, Bottom 90°
    /// anticlockwise and Left 180°. Right falls to the default, but a click at Right is filtered
    /// out before this runs.
    /// </summary>
    public RotateState CalculateAni()
    {
        switch (mDir)
        {
            case BtnDirection.Top:
                return RotateState.Clockwise_90;
            case BtnDirection.Bottom:
                return RotateState.AntiClockwise_90;
            case BtnDirection.Left:
                return RotateState.Clockwise_180;
            default:
                return RotateState.Clockwise_90;          
        }
    }

    /// <summary>
    /// Applies a rotation the panel has performed: it clears the animation flag, zeroes the world
    /// rotation and moves mDir one step. An unknown state leaves mDir unchanged.
    /// </summary>
    public void SetSelfDir(RotateState pState)
    {
        isAniStart = false;
        transform.eulerAngles = Vector3.zero;
        switch (pState)
        {
            case RotateState.Clockwise_90:
                DoClockwise_90();
                break;
            case RotateState.AntiClockwise_90:
                DoAntiClockwise_90();
                break;
            case RotateState.Clockwise_180:
                DoClockwise_180();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Maps the index to a position: 1 Top, 2 Right, 3 Bottom, 4 Left. Only Right turns on
    /// isShowSkillInfo.
    /// </summary>
    private void SetSelfDir(int index)
    {
        isShowSkillInfo = false;
        if (index == 1) //顶部
        {
            mDir = BtnDirection.Top;
        }
        if (index == 2)//右边
        {
            mDir = BtnDirection.Right;
            isShowSkillInfo = true;
        }
        if (index == 3)//底部
        {
            mDir = BtnDirection.Bottom;
        }
        if (index == 4)//左边
        {
            mDir = BtnDirection.Left;
        }
    }

    /// <summary>
    /// Clockwise cycle Top→Right→Bottom→Left→Top; only arriving at Right sets isShowSkillInfo.
    /// </summary>
    private void DoClockwise_90()
    {      
        isShowSkillInfo = false;
        switch (mDir)
        {
            case BtnDirection.Top:
                mDir = BtnDirection.Right;
                isShowSkillInfo = true;
                break;
            case BtnDirection.Right:
                mDir = BtnDirection.Bottom;
                break;
            case BtnDirection.Bottom:
                mDir = BtnDirection.Left;
                break;
            case BtnDirection.Left:
                mDir = BtnDirection.Top;
                break;
            default: break;
        }
    }

    /// <summary>
    /// Anticlockwise cycle Top→Left→Bottom→Right→Top; only Bottom→Right sets isShowSkillInfo.
    /// </summary>
    private void DoAntiClockwise_90()
    {
        isShowSkillInfo = false;
        switch (mDir)
        {
            case BtnDirection.Top:
                mDir = BtnDirection.Left;
                break;
            case BtnDirection.Right:
                mDir = BtnDirection.Top;
                break;
            case BtnDirection.Bottom:
                mDir = BtnDirection.Right;
                isShowSkillInfo = true;
                break;
            case BtnDirection.Left:
                mDir = BtnDirection.Bottom;
                break;
            default: break;

        }
    }

    /// <summary>
    /// Swaps opposite positions; only Left→Right sets isShowSkillInfo.
    /// </summary>
    private void DoClockwise_180()
    {
        isShowSkillInfo = false;
        switch (mDir)
        {
            case BtnDirection.Top:
                mDir = BtnDirection.Bottom;
                break;
            case BtnDirection.Right:
                mDir = BtnDirection.Left;
                break;
            case BtnDirection.Bottom:
                mDir = BtnDirection.Top;
                break;
            case BtnDirection.Left:
                mDir = BtnDirection.Right;
                isShowSkillInfo = true;
                break;
        }
    }


    /// <summary>
    /// While an animation runs, zeroing the world rotation every frame cancels any rotation
    /// inherited from parent objects, so the button's contents stay upright.
    /// </summary>
    public void Update()
    {
        if (isAniStart)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    public void StartAni() { isAniStart = true; }
}
