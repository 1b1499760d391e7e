/*
 * Refreshes the hero HUD each frame and turns joystick and button input into commands on the
 * hero's FingerControl. That control is read fresh through Finger, so a missing level or hero, or
 * an auto-fight of another kind, turns input off. Start lays out the skill buttons, and clicks are
 * routed by button name. A combo count builds up inside a three-second window that Update closes.
 * A pause request waits in pausePending until any panel animation is over.
 */
using UnityEngine;
using UnityEngine.UI;

// The fight screen: hero HP, joystick, skill and roll buttons, auto and pause, combo counter, the bag the
// drops fly to, and the in-level guide hints.
public class sdFightUi : RPGPanelBase<sdFightUi>
{
    public MPJoystick mJoyStick;
    const float ComboKeep = 3f;
    int[] skills = new int[0];
    /// <summary>
    /// guideId -1 means no skill hint is showing; guideButton is the 1-based button the hint sits
    /// over.
    /// </summary>
    int combo, guideId = -1, guideButton;
    float comboEnd;
    bool pausePending;

    public override void Awake()
    {
        base.Awake();
        mJoyStick.OnJoyStickTouchBegin += OnJoyStick;
        mJoyStick.OnJoyStickTouchMove += OnJoyStick;
        mJoyStick.OnJoyStickTouchEnd += OnJoyStickEnd;
    }

    void Start()
    {
        skills = Singleton<sdGameSkillMgr>.Instance.GetCurSkills();
        for (int i = 1; i <= 3; i++)
        {
            Transform btn = getPanelObject("Skill" + i);
            btn.gameObject.SetActive(i <= skills.Length);
            // Button i shows skills[i - 1], so with two skills Skill3 is hidden and Skill1 and
            // Skill2 are named.
            if (i <= skills.Length) btn.Find("Name").GetComponent<Text>().text = sdConfDataMgr.Instance().GetSkill(skills[i - 1].ToString())["strName"] as string;
        }
        getPanelObject("PetSkill").gameObject.SetActive(sdGameLevel.instance.mainChar.Retainer != null);
        getPanelObject("Auto").Find("On").gameObject.SetActive(sdGameLevel.instance.AutoMode);
        getPanelObject<Text>("HeroName").text = SDNetGlobal.playerList[SDNetGlobal.lastSelectRole].mRoleName;
        getPanelObject<Text>("HeroLevel").text = "Lv." + sdGameLevel.instance.mainChar.GetProp("Level");
    }

    FingerControl Finger
    {
        get
        {
            sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
            // This is null when the hero's auto-fight is not a FingerControl, and every input path
            // checks for that.
            return hero == null ? null : hero.autoFight as FingerControl;
        }
    }

    // The stick's screen direction, turned into the ground plane as the camera sees it.
    static Vector3 ToWorld(Vector2 v)
    {
        sdGameCamera cam = sdGameLevel.instance.mainCamera;
        Vector3 forward = cam == null ? Vector3.forward : cam.transform.forward;
        forward.y = 0f;
        // A camera looking straight down has almost no flat forward, so world forward replaces it
        // rather than normalizing a near-zero vector.
        forward = forward.sqrMagnitude < 0.0001f ? Vector3.forward : forward.normalized;
        // Right is up crossed with forward, so stick (1,0) moves right on screen and (0,1) moves
        // away from the camera.
        return (Vector3.Cross(Vector3.up, forward) * v.x + forward * v.y).normalized;
    }

    void OnJoyStick(Vector2 v)
    {
        getPanelObject("JoyStickGuide").gameObject.SetActive(false);
        if (Finger != null) Finger.SetMove(ToWorld(v));
    }

    void OnJoyStickEnd()
    {
        if (Finger != null) Finger.SetMove(Vector3.zero);
    }

    public override void OnButtonClicked(Button btn)
    {
        string name = btn.name;
        // The digits after the five-letter prefix give the 1-based index, e.g. Skill2 gives 2.
        if (name.StartsWith("Skill")) CastSkill(int.Parse(name.Substring(5)));
        else if (name == "PetSkill") CastPetSkill();
        else if (name == "Roll" && Finger != null) Finger.Roll(sdGameLevel.instance.mainChar.TargetFaceDirection);
        else if (name == "Auto")
        {
            sdGameLevel.instance.AutoMode = !sdGameLevel.instance.AutoMode;
            btn.transform.Find("On").gameObject.SetActive(sdGameLevel.instance.AutoMode);
            if (Finger != null) Finger.ResearchTarget();
        }
        else if (name == "PauseBtn") AppGamePause();
        else if (name == "ResumeBtn")
        {
            getPanelObject("PausePanel").gameObject.SetActive(false);
            Singleton<TimeScaleControl>.Instance.SetPause(false);
        }
        else if (name == "QuitBtn")
        {
            Singleton<TimeScaleControl>.Instance.ResetTimeScale();
            Singleton<sdUICharacter>.Instance.TuiTu_To_WorldMap();
        }
    }

    void CastSkill(int index)
    {
        if (Finger == null || index > skills.Length) return;
        // Tapping the hinted button ends the guide: it hides the hint, records the guide as shown
        // and lifts the pause.
        if (index == guideButton && guideId >= 0)
        {
            getPanelObject("SkillGuide").gameObject.SetActive(false);
            Singleton<LTRookieGuideManager>.Instance.SetShowGuideFlag(guideId);
            Singleton<TimeScaleControl>.Instance.SetPause(false);
            guideId = -1;
        }
        int reason = 0;
        // On failure, reason picks the Error_<n> message; on success, every skill effect widget,
        // inactive ones included, plays for that skill.
        if (!Finger.CastSkill(skills[index - 1], ref reason))
            Singleton<sdUICharacter>.Instance.ShowMsgLine(sdConfDataMgr.Instance().GetShowStr("Error_" + reason), Color.yellow);
        else
            foreach (FightUISkillEffect effect in GetComponentsInChildren<FightUISkillEffect>(true)) effect.ShowEffect(skills[index - 1]);
    }

    // The carried pet's special skill, on request.
    void CastPetSkill()
    {
        sdGameMonster pet = sdGameLevel.instance.mainChar.Retainer as sdGameMonster;
        if (pet == null) return;
        int reason = 0;
        int skill = (int)sdConfDataMgr.Instance().GetPetTemplate(pet.templateID.ToString())["SpSkill"];
        // The skill cast is the one in the pet template's SpSkill column.
        if (!((PetAutoFight)pet.autoFight).DoXPSkill(skill, ref reason))
            Singleton<sdUICharacter>.Instance.ShowMsgLine(sdConfDataMgr.Instance().GetShowStr("Error_" + reason), Color.yellow);
    }

    public void ShowComboWnd(bool show, int count)
    {
        // Hits inside the window add to the count and hits after it start over. For example, 5 at
        // 2.0 s then 3 at 4.5 s shows 8, but a later 3 at 9 s shows 3.
        combo = show ? (Time.time < comboEnd ? combo : 0) + count : 0;
        comboEnd = show ? Time.time + ComboKeep : 0f;
        getPanelObject("ComboWnd").gameObject.SetActive(show);
        getPanelObject<Text>("ComboNum").text = combo.ToString();
    }

    public void AddComboTime(long seconds)
    {
        // Only an open window is extended; comboEnd 0 means the window is closed.
        if (comboEnd > 0f) comboEnd += seconds;
    }

    // The hint over skill button btnIndex; tapping that button clears it and marks the guide seen.
    public void WildBoarImgAni(int guideId, int btnIndex)
    {
        this.guideId = guideId;
        guideButton = btnIndex;
        Transform hint = getPanelObject("SkillGuide");
        hint.position = getPanelObject("Skill" + btnIndex).position;
        hint.gameObject.SetActive(true);
    }

    public void ShowJoyStickGuide()
    {
        getPanelObject("JoyStickGuide").gameObject.SetActive(true);
    }

    public void AppGamePause()
    {
        getPanelObject("PausePanel").gameObject.SetActive(true);
        pausePending = true;
        // While the panel base reports an animation playing, the time-scale pause is left for
        // TryPauseCurGame.
        if (!isPlayingAni) TryPauseCurGame();
    }

    // A pause asked for while a panel was animating in waits until its animation is over.
    public void TryPauseCurGame()
    {
        // Clearing the flag first means each request pauses only once, however many calls follow.
        if (!pausePending) return;
        pausePending = false;
        Singleton<TimeScaleControl>.Instance.SetPause(true);
    }

    void Update()
    {
        sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (hero != null)
        {
            // MaxHP 0 would divide by zero, so the bar shows empty; HP 300 of 1200 fills a
            // quarter.
            getPanelObject<Image>("HPFill").fillAmount = hero.MaxHP > 0 ? (float)hero.HP / hero.MaxHP : 0f;
            getPanelObject<Text>("HPText").text = hero.HP + "/" + hero.MaxHP;
        }
        // Once its time has passed, the combo window closes and the count resets to zero.
        if (comboEnd > 0f && Time.time >= comboEnd) ShowComboWnd(false, 0);
    }
}
