/*
 * Tests of the rookie guide that drive the game through GameRun and its console actions (click,
 * wait, tap, drag, key, screen). They check the printed screen dump, the LTRookieGuideManager
 * singleton's flags and group index, saved PlayerPrefs and Time.timeScale. Guided tests walk the
 * forced chain from the hub into the first level and on through the pet and role panels. Restarts
 * go through GameRun.Start or RunProcess, which read the saved prefs again, so saved progress is
 * tested across starts. Tests run on the guide singleton one at a time, since GameRun turns test
 * parallelization off.
 */
using UnityEngine;
using Xunit;

// The rookie guide: steps on the panels' buttons, the saved progress, the in-level prompts and the queries.
public class GuideTests
{
    /// <summary>
    /// Takes a guided new player from the hub's first step into the first level: confirm, start,
    /// release the prompt area, start the game, tap the finger away, pick Level1 and challenge. It
    /// ends with the swipe step showing and the game paused.
    /// </summary>
    const string ToLevel = "click ConfirmBtn\nwait 1\nclick StartGameBtn\nwait 1\nclick PromptGuideClickArea\nwait 1\nclick StartGame\nwait 3\ntap\nwait 1\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\n";
    /// <summary>
    /// Searches every button under the select-role panel, inactive ones included, for the one whose
    /// name ends in StartGameBtn. Array.Find gives null when none matches, so reading .gameObject
    /// would then throw.
    /// </summary>
    static GameObject StartBtn() { return System.Array.Find(RPGPanelBase<LTSelectRoleUI>.instance.GetComponentsInChildren<UnityEngine.UI.Button>(true), b => b.name.EndsWith("StartGameBtn")).gameObject; }
    static LTRookieGuideManager Guide { get { return Singleton<LTRookieGuideManager>.Instance; } }

    [Fact]
    public void Guide_ForceStepLiftsStartButtonAdvancesSavedGroupAndResumesAfterRestart()
    {
        using (var run = new GameRun(guide: true))
        {
            // While the first step's text shows, the guide's bg lies over the hub, so a click on
            // ShopBtn is refused and no shop opens.
            string w = run.Do("screen\nclick ShopBtn");
            Assert.Contains("GuideDes: Text \"欢迎来到冒险世界！跟着指引开始你的第一场战斗\"", w);
            Assert.Contains("tap on ShopBtn refused: bg covers it", w);
            // After ConfirmBtn the step moves onto StartGameBtn. The shop is still blocked, a
            // finger sits under the button, and the button's Canvas is lifted to sortingOrder 200
            // so it is drawn above the bg.
            string force = run.Do("click ConfirmBtn\nwait 1\nclick ShopBtn\nscreen");
            Assert.Contains("tap on ShopBtn refused: bg covers it", force);
            Assert.DoesNotContain("LTShopUI", force);
            Assert.Contains("    StartGameBtn: Button\n      GuideFinger: Image guide_finger", force.Replace("\r", ""));
            Assert.Contains("GuideDes: Text \"点击开始游戏\"", force);
            Assert.Equal(200, StartBtn().GetComponent<Canvas>().sortingOrder);
            // Finishing the step opens the ready panel and saves group 2; the default of 1 passed
            // to GetInt is what an unsaved key would read. The button's override sorting is
            // dropped again.
            string next = run.Do("click StartGameBtn\nwait 1\nscreen");
            Assert.Contains("ReadyWarUI(Clone)", next);
            Assert.Contains("GuideDes: Text \"一切就绪，点击出战\"", next);
            Assert.Equal(2, PlayerPrefs.GetInt("RookieGuide_ForceGuideGroupIndex", 1));
            Assert.False(StartBtn().GetComponent<Canvas>().overrideSorting);

            // A separate process on the same data folder starts from the saved group. The first
            // two texts are not shown, and the ready-panel step comes back.
            string again = run.RunProcess("screen\nclick StartGameBtn\nwait 1\nscreen");
            Assert.DoesNotContain("欢迎来到冒险世界", again);
            Assert.DoesNotContain("点击开始游戏", again);
            Assert.Contains("GuideDes: Text \"一切就绪，点击出战\"", again);
        }
    }

    [Fact]
    public void Guide_PromptFingerForceAndSwipeStepsOnTheWayIntoTheFirstLevel()
    {
        using (var run = new GameRun(guide: true))
        {
            // StartGame stays not interactable until the prompt click area has been clicked.
            string prompt = run.Do("click ConfirmBtn\nwait 1\nclick StartGameBtn\nwait 1\nscreen");
            Assert.Contains("StartGame: Button (not interactable)", prompt);
            Assert.Contains("PromptGuideClickArea: Button", prompt);
            Assert.Contains("StartGame: Button\n", run.Do("click PromptGuideClickArea\nwait 1\nscreen").Replace("\r", ""));
            // Three seconds are waited for the finger to appear. A tap removes it and marks step
            // 10003 as seen.
            string finger = run.Do("click StartGame\nwait 3\nscreen");
            Assert.Contains("GuideFinger: Image guide_finger", finger);
            Assert.DoesNotContain("GuideFinger", run.Do("tap\nwait 1\nscreen"));
            Assert.True(Guide.GetShowGuideFlag(10003));
            string level = run.Do("click Level1\nwait 1\nclick ChallengeBtn\nwait 2\nscreen");
            // Inside the level the swipe step shows a pressed drag finger. A 5,5 drag is too short
            // to end it, while a 0,200 drag closes the guide UI, moves to group 3 and lets time
            // run again.
            Assert.Contains("DragFinger: Image guide_finger_press", level);
            Assert.Contains("GuideDes: Text \"滑动屏幕翻滚，躲开敌人的攻击\"", level);
            Assert.Contains("DragFinger", run.Do("drag SlidingBlock 5 5\nwait 1\nscreen"));
            Assert.DoesNotContain("LTRookieGuideUI", run.Do("drag SlidingBlock 0 200\nwait 1\nscreen"));
            Assert.Equal(3, Guide.ForceGuideGroupIndex);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void Guide_NewPlayerIsGuidedToTheFirstVictoryThenThroughThePetAndRolePanels()
    {
        using (var run = new GameRun(guide: true))
        {
            run.Do(ToLevel);
            // The swipe step pauses the level with a time scale of 0.
            Assert.Equal(0f, Time.timeScale);
            run.Do("drag SlidingBlock 0 200\nwait 1\nclick Auto");
            string hint = "";
            // Polls with one-second waits, at most ten, until the skill hint shows; that hint
            // pauses time again until Skill1 is clicked.
            for (int i = 0; i < 10 && !hint.Contains("SkillGuide"); i++) hint = run.Do("wait 1\nscreen");
            Assert.Contains("SkillGuide: Image", hint);
            Assert.Equal(0f, Time.timeScale);
            Assert.DoesNotContain("SkillGuide", run.Do("click Skill1\nwait 1\nscreen"));
            Assert.True(Guide.GetShowGuideFlag(10102));
            Assert.Equal(1f, Time.timeScale);
            string s = "";
            // Up to 90 one-second rounds, each clicking Skill2, until the dump shows the victory
            // panel.
            for (int i = 0; i < 90 && !s.Contains("Victory"); i++) s = run.Do("wait 1\nclick Skill2\nscreen");
            Assert.Contains("Title: Text \"胜利\"", s);

            // Back in the hub the pet panel opens on its free-get step, and the bg refuses its
            // back button.
            s = run.Do("wait 3\nclick PetBtn\nwait 2\nclick LTPartnerUI/BackBtn\nscreen");
            Assert.Contains("GuideDes: Text \"获得你的第一只精灵\"", s);
            Assert.Contains("FreeGetBtn: Button\n      GuideFinger", s.Replace("\r", ""));
            Assert.Contains("tap on LTPartnerUI/BackBtn refused: bg covers it", s);
            Assert.Contains("GuideDes: Text \"升级精灵技能可以提升精灵战斗力\"", run.Do("click FreeGetBtn\nwait 1\nscreen"));
            // Upgrading with Item0 raises the pet of template 2 to level 2 and marks PET_UPGRADE
            // as seen.
            Assert.Contains("PetNameImg: Image pet_img_1", run.Do("click ConfirmBtn\nwait 1\nclick upgradeBtn\nclick Item0\nwait 1\nscreen"));
            Assert.Equal(2, Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(2).m_iLevel);
            Assert.True(Guide.GetShowGuideFlag(LTGuideID.PET_UPGRADE));

            // Reopening the pet panel after its steps are seen must not throw before the
            // skill-upgrade step shows.
            s = run.Do("click LTPartnerUI/BackBtn\nwait 1\nclick PetBtn\nwait 2\nclick LTPartnerUI/BackBtn\nwait 1\nclick WeaponSkill\nwait 2\nscreen");
            Assert.DoesNotContain("Exception", s);
            Assert.Contains("GuideDes: Text \"升级技能可以提升战斗力\"", s);
            Assert.DoesNotContain("LTRookieGuideUI", run.Do("click SkillItem0/SkillUpgradeBtn\nwait 1\nscreen"));
            // The weapon step follows. After the weapon upgrade the group index is 4 and the role
            // panel shows its equip block.
            s = run.Do("click LTRoleAttrUI/BackBtn\nwait 1\nclick WeanponBtn\nwait 2\nscreen");
            Assert.Contains("GuideDes: Text \"升级武器获得更强力量\"", s);
            Assert.Contains("WeaponAtkTextCurr: Text \"攻击70\"", run.Do("click weaponUpgradeBtn\nwait 1\nscreen"));
            Assert.Equal(4, Guide.ForceGuideGroupIndex);
            Assert.Contains("EquipBlock", run.Do("click LTRoleAttrUI/BackBtn\nwait 1\nclick RoleAttr\nwait 2\nscreen"));
        }
    }

    [Fact]
    public void Guide_BossSkillPromptsOnceForItsOwnSkill()
    {
        using (var run = new GameRun(guide: true))
        {
            run.Do(ToLevel + "drag SlidingBlock 0 200\nwait 1");
            // The boss area is switched on by hand. The loop waits, at most ten seconds, until the
            // boss has its NotifySkillEnter hook and the fight UI is active.
            GameObject area = GameObject.Find("Level_1_1").transform.Find("BossArea").gameObject;
            area.SetActive(true);
            sdGameMonster boss = area.transform.Find("Boss").GetComponent<sdGameMonster>();
            for (int i = 0; i < 10 && (boss.NotifySkillEnter == null || !sdFightUi.instance.gameObject.activeInHierarchy); i++) run.Do("wait 1");
            // Skill 30001 brings no prompt, so time keeps running. 30002 shows the skill hint and
            // pauses; once Skill2 marks 10302 as seen, the same skill no longer pauses.
            boss.NotifySkillEnter(30001);
            Assert.Equal(1f, Time.timeScale);
            boss.NotifySkillEnter(30002);
            Assert.Contains("SkillGuide: Image", run.Do("screen"));
            Assert.Equal(0f, Time.timeScale);
            run.Do("click Skill2\nwait 1");
            Assert.True(Guide.GetShowGuideFlag(10302));
            boss.NotifySkillEnter(30002);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void Guide_ForceStepShownTwiceOnAButtonPutsItBackUnderTheUIAndLeavesEscapeWorking()
    {
        using (var run = new GameRun())
        {
            // With the guide off, the seven-day panel opens first and must be closed to reach the
            // hub buttons.
            run.Do("click LTSevenDayRewardUI/CloseBtn\nwait 1");
            UnityEngine.UI.Button redeem = GameObject.Find("RedeemCodeBtn").GetComponent<UnityEngine.UI.Button>();
            // A hand-made step on the redeem button, shown twice. Each time the button must still
            // open its panel, and afterwards its Canvas must no longer override sorting.
            var step = new LTRookieGuideInfo { mGuideId = 10004, mClickBtn = redeem };
            for (int i = 0; i < 2; i++)
            {
                Guide.CurRookieInfo = step;
                Singleton<sdUICharacter>.Instance.ShowLTRookieGuideUI(step);
                Assert.Contains("LTRedeemCodeUI(Clone)", run.Do("wait 1\nclick RedeemCodeBtn\nwait 1\nscreen"));
                run.Do("click LTRedeemCodeUI/CloseBtn\nwait 1");
            }
            Assert.False(redeem.GetComponent<Canvas>().overrideSorting);
            // Escape closes the redeem panel once the guide is gone.
            Assert.DoesNotContain("LTRedeemCodeUI", run.Do("click RedeemCodeBtn\nwait 1\nkey Escape\nwait 1\nscreen"));
        }
    }

    [Fact]
    public void Guide_SwitchedOffShowsNoStepAndQueriesAnswerOff()
    {
        using (var run = new GameRun())
        {
            // With the guide switched off, no guide UI shows, the guide is shielded, every query
            // answers false and the group index reads -1.
            string hub = run.Do("click LTSevenDayRewardUI/CloseBtn\nwait 1\nclick StartGameBtn\nwait 1\nscreen");
            Assert.DoesNotContain("LTRookieGuideUI", hub);
            Assert.True(Guide.IsShieldGuide);
            Assert.False(Guide.IsGuideGame() || Guide.IsForceGuidance() || Guide.IsShowGuideInSelectUI() || Guide.IsShowGuideInPetUI());
            Assert.Equal(-1, Guide.GetGuideGroupIndex());
        }
    }

    /// <summary>
    /// Group 1 is the guide game and forced, group 2 only forced, group 3 only guides the pet skill
    /// play button. The pet-UI query is true in every group until PET_UPGRADE is seen, then it
    /// follows forced; for example group 3 gives false after the flag.
    /// </summary>
    [Theory]
    [InlineData(1, true, true, false)]
    [InlineData(2, false, true, false)]
    [InlineData(3, false, false, true)]
    public void Guide_QueriesFollowTheSavedGroup(int group, bool guideGame, bool forced, bool petSkillBtn)
    {
        using (var run = new GameRun(guide: true))
        {
            Guide.ForceGuideGroupIndex = group;
            Assert.Equal(guideGame, Guide.IsGuideGame());
            Assert.Equal(forced, Guide.IsForceGuidance());
            Assert.Equal(forced, Guide.IsHideShowLevelReward());
            Assert.Equal(petSkillBtn, Guide.IsGuidePetSkillPlayBtn());
            Assert.Equal(group, Guide.GetGuideGroupIndex());
            Assert.True(Guide.IsShowGuideInPetUI());
            Guide.SetShowGuideFlag(LTGuideID.PET_UPGRADE);
            Assert.Equal(forced, Guide.IsShowGuideInPetUI());
        }
    }

    [Fact]
    public void Guide_SeenStepOfTheHubChainIsSkippedToTheNextOnReopen()
    {
        using (var run = new GameRun(guide: true))
        {
            // Marking step 10000 as seen and starting again skips the hub's first text. The chain
            // opens on the start step, at sub index 1.
            Guide.SetShowGuideFlag(10000);
            run.Start();
            string hub = run.Do("screen");
            Assert.DoesNotContain("欢迎来到冒险世界", hub);
            Assert.Contains("GuideDes: Text \"点击开始游戏\"", hub);
            Assert.Equal(1, Guide.mForceGuideGroupSubIndex);
        }
    }
}
