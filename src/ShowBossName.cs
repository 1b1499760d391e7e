/*
 * Shows a boss name banner before a boss fight. RefreshUI hides the boss, shows the banner and
 * blocks skills on the main character and its retainer. Three seconds later a coroutine lifts the
 * block, sets LevelScoreManager's fight flag again, reveals the boss, hands it to its movie scene
 * and plays the "BossNameShow" elements. If the panel is disabled before then, OnDisable undoes
 * the block and reveals the boss.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using HeaderProto;

public partial class ShowBossName : RPGPanelBase<ShowBossName>
{

    public Text mBossName;
    public GameObject Bosschuxian;
    public GameObject bg;
    public GameObject block;
    public ShowNameCallback mCallback;

    bool isLockedSkill;

    /// <summary>
    /// Looks up its children through the base index, so base.Awake must run first. All three parts
    /// start hidden.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        mBossName = this.getPanelObject<Text>("bossName");
        Bosschuxian = this.getPanelObject("BOSSchuxian").gameObject;
        bg = this.getPanelObject("Image").gameObject;
        block = this.getPanelObject("block").gameObject;

        Bosschuxian.SetActive(false);
        block.SetActive(false);
        bg.SetActive(false);
    }

    DG.Tweening.Sequence mSeq;

    GameObject mBossGo;
    string showAniName = "BossNameShow";
    float aniDuration = 3;
    public void OnEnable()
    {
        base.OnEnable();
        // Clears the busy flag that the base open animation may just have set, so ClickAble and
        // PlayDoozyuiEndAni are not blocked while it plays.
        isPlayingAni = false;
    }
    /// <summary>
    /// Needs sdGameLevel.instance with its main character, and a boss object to hide and later
    /// reveal.
    /// </summary>
    public void RefreshUI(string pName, GameObject pBossgo)
    {

        LevelScoreManager.Instance.IsFight = false;
        mBossName.text = pName;
        mBossGo = pBossgo;
        mBossGo.SetActive(false);

        Bosschuxian.SetActive(true);
        bg.SetActive(false);

        // The same state is put on both actors here and taken off both in UnlockSkill.
        ECreatureActionState state = ECreatureActionState.CREATURE_ACTION_STATE_LIMIT_SKILL;
        sdActorInterface retainer = sdGameLevel.instance.mainChar.Retainer;
        if (retainer!=null)
        {
            retainer.AddDebuffState(state);
        }
        sdGameLevel.instance.mainChar.AddDebuffState(state);
        isLockedSkill = true;
        StartCoroutine(ShowBossTextAni());
    }

    IEnumerator ShowBossTextAni()
    {
        yield return new WaitForSeconds(3);
        UnlockSkill();

        LevelScoreManager.Instance.IsFight = true;
        mBossGo.SetActive(true);
        BaseMovieScene movieScene = mBossGo.GetComponent<BaseMovieScene>();
        if (movieScene!=null)
        {
            // The movie scene gets a target only when the boss's parent holds an sdLevelArea.
            sdLevelArea area = mBossGo.transform.parent.gameObject.GetComponent<sdLevelArea>();
            if (area!=null)
            {
                movieScene.SetTarget(mBossGo, area);
            }
        }
        bg.SetActive(false);
        Bosschuxian.SetActive(false);
        block.SetActive(true);
        PlayDoozyuiAniByElementName(showAniName, true);
    }

    public void OnDisable()
    {
        // Disabling stops the coroutine, so if skills are still locked, the lock and the hidden
        // boss are undone here.
        if (isLockedSkill)
        {
            UnlockSkill();
            LevelScoreManager.Instance.IsFight = true;
            mBossGo.SetActive(true);
        }
    }

    private void UnlockSkill()
    {
        ECreatureActionState state = ECreatureActionState.CREATURE_ACTION_STATE_LIMIT_SKILL;
        sdActorInterface retainer = sdGameLevel.instance.mainChar.Retainer;
        if (retainer != null)
        {
            retainer.RemoveDebuffState(state);
        }
        sdGameLevel.instance.mainChar.RemoveDebuffState(state);
        isLockedSkill = false;
    }

    /// <summary>
    /// Waits two frames before calling DoShowAni.
    /// </summary>
    IEnumerator ShowAni()
    {
        yield return null;
        yield return null;
        DoShowAni();
    }
}
