using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The fight: auto-fight, damage and drops, the player's controls, the level's scripts and its end.
public class FightTests
{
    const string ToLevel = "click CloseBtn\nwait 1\nclick StartGameBtn\nwait 1\nclick StartGame\nwait 3\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\n";
    static sdMainChar Hero { get { return sdGameLevel.instance.mainChar; } }

    // The fill the screen shows on the first image so named (1 when it shows none).
    static float Fill(string screen, string name)
    {
        Match m = Regex.Match(screen, " " + name + @": Image[^\n]*?(?: fill ([\d.]+))?\n");
        Assert.True(m.Success);
        return m.Groups[1].Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 1f;
    }

    static sdGameMonster Monster(string name)
    {
        return GameObject.Find("Level_1_1").transform.Find(name).GetComponent<sdGameMonster>();
    }

    // The boss area's trigger is hit, as the hero walking in does: the boss comes in.
    static void WakeBoss()
    {
        GameObject.Find("Level_1_1").transform.Find("BossArea").GetComponent<LevelGameObjectActive>().OnTriggerHitted(null, new int[] { 0, 0, 0, 1 });
    }

    // The scene's sound list with the key "roar", as the PlayMaker audio action finds it.
    static void AddRoarSound()
    {
        GameObject sounds = new GameObject("Sounds");
        sounds.SetActive(false);
        sounds.AddComponent<SoundListForPlayMaker>().keyPathList.Add(new SoundListForPlayMaker.keyPath { key = "roar", path = "roar01" });
        sounds.SetActive(true);
    }

    // A first state that plays the roar and sends ROARED when it stops.
    static void AddRoarState(Fsm fsm)
    {
        fsm.AddState("Roar");
        var roar = fsm.AddAction<PlayAudioByClipPath>("Roar");
        roar.ClipKey = "roar";
        roar.finishedEvent = FsmEvent.GetFsmEvent("ROARED");
    }

    [Fact]
    public void Fight_AutoHeroWalksToNearestGoblinAndHitsIt()
    {
        using (var run = new GameRun())
        {
            Assert.Contains("HPText: Text \"500/500\"", run.Do(ToLevel + "screen"));
            // Hits are random; a fixed seed keeps the goblin alive through its bar's drain.
            UnityEngine.Random.InitState(1);
            sdGameMonster goblin = Monster("Area1/Goblin1");
            string fight = run.Do("click Auto\nscreen");
            Assert.Contains("On: Image", fight);
            for (int i = 0; i < 40 && !fight.Contains("Digit1: Image num_"); i++) fight = run.Do("wait 0.1\nscreen");
            Assert.Contains("Digit1: Image num_", fight);
            // The goblin's HP bar: the fill drops at once, the shadow behind it drains down to it.
            string bar = run.Do("wait 0.1\nscreen");
            Assert.InRange(Fill(bar, "Shadow"), Fill(bar, "Fill") + 0.01f, 0.99f);
            Assert.Equal(Fill(bar, "Fill"), Fill(run.Do("wait 0.4\nscreen"), "Shadow"));
            // The hero's own hurt shows every digit.
            int hp = Hero.HP;
            for (int i = 0; i < 30 && Hero.HP == hp; i++) fight = run.Do("wait 0.1\nscreen");
            Assert.Matches(string.Join(@"\n\s*", (hp - Hero.HP).ToString().Select((d, i) => "Digit" + (i + 1) + ": Image num_Self_" + d)), fight);
            run.Do("wait 2");
            Assert.True(goblin.HP < goblin.MaxHP);
            // The far goblins don't see the hero: it walks to them.
            for (int i = 0; i < 20 && Hero.transform.position.z < 5f; i++) run.Do("wait 1");
            Assert.True(Hero.transform.position.z >= 5f);
            Assert.DoesNotContain("HPText: Text \"500/500\"", run.Do("wait 3\nscreen"));
        }
    }

    // A UI canvas that already holds the bubbles' parent (as a scene's canvas may): the hits still show their numbers.
    [Fact]
    public void Fight_HitNumbersShowUnderABubbleParentTheCanvasAlreadyHolds()
    {
        using (var run = new GameRun())
        {
            new GameObject("BubbleParent").transform.SetParent(UIManagerExten.UiCanvas.transform);
            string fight = run.Do(ToLevel + "click Auto\nscreen");
            for (int i = 0; i < 40 && !fight.Contains("Digit1: Image num_"); i++) fight = run.Do("wait 0.1\nscreen");
            Assert.Contains("Digit1: Image num_", fight);
        }
    }

    [Fact]
    public void Fight_KilledGoblinsDropLootIntoTheLevelBagAndCallTheBoss()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel + "click Auto");
            string screen = "";
            for (int i = 0; i < 40 && !screen.Contains("哥布林首领"); i++) screen = run.Do("wait 1\nscreen");
            Assert.Contains("Name: Text \"哥布林首领\"", screen);
            run.Do("wait 1");
            Assert.Equal(5, SDGlobal.tmpBag.itemList.Find(t => t.itemId == 201).itemCount);
            Assert.Equal(50, SDGlobal.tmpBag.money);
            Assert.Equal(5, Singleton<LevelScoreManager>.Instance.getKilledMonsterCount(20001));
        }
    }

    [Fact]
    public void Fight_BossKillShowsChestThenVictoryAndSavesStars()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel + "click Auto");
            string screen = "";
            bool slowed = false, chest = false;
            for (int i = 0; i < 180 && !screen.Contains("Victory"); i++)
            {
                screen = run.Do("wait 0.5\nscreen");
                // Bullet time at the boss kill, until the level end resets it; then the chest falls by the hero.
                slowed |= Time.timeScale < 1f;
                GameObject box = GameObject.Find("baoxiang(Clone)");
                chest |= box != null && Vector3.Distance(box.transform.position, Hero.transform.position) <= 3.5f;
            }
            Assert.True(slowed);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(chest);
            Assert.Contains("Title: Text \"胜利\"", screen);
            Assert.Contains("ItemICon: Image Item_205", screen);
            Assert.Contains("mStar: Image zdsl_xing", screen);
            Assert.Equal(new int[] { 1, 1, 1 }, sdLevelInfo.levelInfos[0].StarList);
            Assert.True(sdLevelInfo.levelInfos[1].valid);
            // The bullet time is over: a pause in the next level resumes at full speed.
            run.Do("wait 3\nclick GoRoleSelectBtn\nwait 2\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\nclick PauseBtn\nwait 0.5\nclick ResumeBtn\nwait 0.5");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    // Quitting in the boss's slow motion: a pause in the next level resumes at full speed, not in the old slow motion.
    [Fact]
    public void Fight_QuitInTheBossSlowMotionThenPauseResumesTheNextLevelAtFullSpeed()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            WakeBoss();
            run.Do("wait 6");
            sdGameMonster boss = Monster("BossArea/Boss");
            boss.OnHurt(Hero, boss.MaxHP, false);
            run.Do("wait 0.5");
            Assert.True(Time.timeScale < 1f);
            run.Do("click PauseBtn\nwait 0.1\nclick QuitBtn\nwait 1\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\nclick PauseBtn\nwait 0.5\nclick ResumeBtn\nwait 0.5");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void Fight_JoystickWalksHeroIntoThePitAndTheLevelIsLost()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel + "press JoyArea\ndrag JoyArea 0 -400\nwait 1");
            Assert.True(Hero.transform.position.z < -3f);
            string screen = run.Do("wait 4\nscreen");
            Assert.Contains("Title: Text \"失败\"", screen);
            Assert.DoesNotContain("Victory", screen);
        }
    }

    [Fact]
    public void Fight_RollDashesThenCoolsDownAndPauseFreezesTime()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            Vector3 from = Hero.transform.position;
            run.Do("click Roll\nwait 0.5");
            Assert.True(Vector3.Distance(from, Hero.transform.position) > 3f);
            Assert.Contains("MsgLine: Text \"技能冷却中\"", run.Do("click Roll\nwait 0.1\nscreen"));
            Assert.Contains("ResumeBtn: Button", run.Do("click PauseBtn\nwait 0.5\nscreen"));
            Assert.Equal(0f, Time.timeScale);
            run.Do("click ResumeBtn\nwait 0.5");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void Fight_MonsterTurnsOnItsHitterAndGivesUpAfterThreeSecondsWithoutHits()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            GameObject go = new GameObject("Far");
            go.transform.position = new Vector3(0f, 0f, -30f);
            sdGameMonster m = go.AddComponent<sdGameMonster>();
            m.templateID = 20001;
            run.Do("wait 1");
            Assert.Null(m.autoFight.GetAttackTarget());
            sdGameLevel.instance.battleSystem.Damage(Hero, m, 10);
            run.Do("wait 1");
            Assert.Same(Hero, m.autoFight.GetAttackTarget());
            Assert.True(go.transform.position.z > -29f);
            run.Do("wait 3");
            Assert.Null(m.autoFight.GetAttackTarget());
        }
    }

    // A goblin that gives up its chase idles out of the fight, its idle insert clip in turn.
    [Fact]
    public void Fight_GoblinGivingUpItsChasePlaysItsIdleInsertClip()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel + "press JoyArea\ndrag JoyArea 400 0\nwait 6\nrelease");
            sdGameMonster goblin = Monster("Area1/Goblin1");
            Assert.Null(goblin.autoFight.GetAttackTarget());
            for (int i = 0; i < 30 && !goblin.AnimController.IsPlaying("idle03"); i++) run.Do("wait 0.1");
            Assert.True(goblin.AnimController.IsPlaying("idle03"));
        }
    }

    [Theory]
    [InlineData(0f, 2.8f, true, true)]
    [InlineData(0f, 2.8f, false, false)]
    [InlineData(0f, 3.2f, true, false)]
    [InlineData(180f, 2f, true, false)]
    [InlineData(0f, 2.8f, true, true, 6f)]
    public void Fight_StrikeHitsBodiesItsSphereTouchesAhead(float bearing, float distance, bool capsule, bool hit, float height = 2f)
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            GameObject go = new GameObject("Target");
            go.transform.position = Quaternion.Euler(0f, bearing, 0f) * Vector3.forward * distance;
            // A body stands on the ground, its capsule height tall.
            if (capsule) { CapsuleCollider c = go.AddComponent<CapsuleCollider>(); c.height = height; c.center = new Vector3(0f, height * 0.5f, 0f); }
            sdGameMonster m = go.AddComponent<sdGameMonster>();
            m.templateID = 20001;
            run.Do("wait 0.1");
            var found = sdGameLevel.instance.battleSystem.FindTargets(Hero, Vector3.zero, Vector3.forward, 2.5f, 120f, true);
            Assert.Equal(hit, found.Contains(m));
        }
    }

    // Level scripts: a trigger the hero steps into fires its receiver, each doing its own thing.
    [Theory]
    [InlineData("round")]
    [InlineData("rescue")]
    [InlineData("camera")]
    [InlineData("sound")]
    [InlineData("move")]
    public void Fight_TriggerTheHeroStepsIntoFiresItsReceiver(string kind)
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            GameObject zone = new GameObject("Zone"), target = new GameObject("Target");
            zone.transform.position = new Vector3(4f, 0f, -4f);
            target.transform.position = new Vector3(-4f, 0f, 2f);
            zone.AddComponent<SphereCollider>();
            sdPhysicsTrigger trigger = kind == "move" ? zone.AddComponent<sdLevelMovePosition>() : zone.AddComponent<sdPhysicsTrigger>();
            sdTriggerReceiver r = null;
            if (kind == "round") r = target.AddComponent<LevelDefendRoundTip>();
            if (kind == "rescue") r = target.AddComponent<LevelRescueCompanionTip>();
            if (kind == "camera") r = target.AddComponent<LevelCameraDistance>();
            if (kind == "sound")
            {
                AudioSource a = target.AddComponent<AudioSource>();
                a.clip = Resources.Load<AudioClip>("Music/horn");
                a.loop = true;
                r = target.AddComponent<sdLevelSound>();
            }
            if (r is LevelDefendRoundTip) ((LevelDefendRoundTip)r).MaxRound = 3;
            if (r is LevelCameraDistance) { ((LevelCameraDistance)r).distance = new Vector3(0f, 4f, -3f); ((LevelCameraDistance)r).quat = Quaternion.identity; ((LevelCameraDistance)r).time = 1f; }
            if (trigger is sdLevelMovePosition) ((sdLevelMovePosition)trigger).target = target;
            trigger.enterReceivers = r == null ? new sdTriggerReceiver[0] : new[] { r };
            trigger.enterParams = new[] { "2,0,0,1" };
            Hero.transform.position = zone.transform.position;
            string screen = run.Do("wait 1.5\nscreen");
            if (kind == "round") Assert.Contains("MsgLine: Text \"防守波数 2/3\"", screen);
            if (kind == "rescue") Assert.Contains("MsgLine: Text \"还有2名同伴等待救援\"", screen);
            if (kind == "camera") Assert.True(Vector3.Distance(new Vector3(0f, 4f, -3f), sdGameLevel.instance.mainCamera.transform.position - Hero.transform.position) < 0.01f);
            if (kind == "sound") Assert.True(target.GetComponent<AudioSource>().isPlaying);
            if (kind == "move") Assert.Equal(target.transform.position, Hero.transform.position);
        }
    }

    // An FSM built as the scene's would be: a roar, a walk along a path, a wait until seen and until a clip plays, a shader.
    [Fact]
    public void Fight_FsmActionsRunTheirStepsInTurn()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            AddRoarSound();
            GameObject go = new GameObject("Statue"), a = new GameObject("A"), b = new GameObject("B");
            go.SetActive(false);
            a.transform.position = new Vector3(2f, 0f, 3f);
            b.transform.position = new Vector3(2f, 0f, 6f);
            AudioSource audio = go.AddComponent<AudioSource>();
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            Animation anim = go.AddComponent<Animation>();
            anim.clips = new[] { Resources.Load<AnimationClip>("skill01") };
            MonsterMoveComponent path = go.AddComponent<MonsterMoveComponent>();
            path.moveObstacleAttribute.points = new[] { a.transform, b.transform };
            var fsm = go.AddComponent<PlayMakerFSM>().Fsm;
            AddRoarState(fsm);
            fsm.AddState("Walk", new MonsterMoveAction { movePath = new FsmObject { Value = path }, speedToward = 2f, moveFinishEvent = FsmEvent.GetFsmEvent("ARRIVED") });
            fsm.AddState("Watch", new CameraViewCheck { inViewEvent = FsmEvent.GetFsmEvent("SEEN"), everyFrame = true, onlyOnce = true });
            fsm.AddState("Wait", new AnimationChecker { aniClipName = "skill01", triggerEvent = FsmEvent.GetFsmEvent("STRUCK"), everyFrame = true, onlyOnce = true });
            fsm.AddState("Glow", new SetShader { materialIndex = new FsmInt(), shader = new FsmObject { Value = Shader.Find("Glow") } });
            fsm.AddTransition("Roar", "ROARED", "Walk");
            fsm.AddTransition("Walk", "ARRIVED", "Watch");
            fsm.AddTransition("Watch", "SEEN", "Wait");
            fsm.AddTransition("Wait", "STRUCK", "Glow");
            go.SetActive(true);
            run.Do("wait 0.5");
            Assert.True(audio.isPlaying);
            Assert.Equal("Roar", fsm.ActiveStateName);
            run.Do("wait 2");
            Assert.True(Vector3.Distance(b.transform.position, go.transform.position) < 0.01f);
            Assert.Equal("Wait", fsm.ActiveStateName);
            anim.Play("skill01");
            run.Do("wait 0.2");
            Assert.Equal("Glow", fsm.ActiveStateName);
            Assert.Equal("Glow", go.GetComponent<MeshRenderer>().material.shader.name);
        }
    }

    // The boss comes in under its banner: the camera turns on it, the hero and the fight screen are held, then let go.
    [Fact]
    public void Fight_BossEntranceHoldsTheFightThenReleasesIt()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            WakeBoss();
            Assert.Contains("bossName: Text \"哥布林首领\"", run.Do("wait 1\nscreen"));
            sdGameMonster boss = Monster("BossArea/Boss");
            Animation anim = boss.GetComponent<Animation>();
            for (int i = 0; i < 40 && !anim.IsPlaying("show01"); i++) run.Do("wait 0.1");
            Assert.True(anim.IsPlaying("show01"));
            Assert.DoesNotContain("sdFightUi", run.Do("screen"));
            Assert.True(Hero.HasDebuffState(HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE));
            Assert.False(Singleton<LevelScoreManager>.Instance.IsFight);
            Assert.Contains("HPText", run.Do("wait 2\nscreen"));
            Assert.False(Hero.HasDebuffState(HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE));
            Assert.True(Singleton<LevelScoreManager>.Instance.IsFight);
        }
    }

    // Quitting from the pause panel while the boss banner shows: the map, and nothing thrown as the banner goes.
    [Fact]
    public void Fight_QuitWhileTheBossBannerShowsGoesBackToTheMap()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            WakeBoss();
            Assert.Contains("bossName: Text \"哥布林首领\"", run.Do("wait 1\nscreen"));
            Assert.DoesNotContain("Exception", run.Log("click PauseBtn\nwait 1\nclick QuitBtn\nwait 1"));
            Assert.Contains("LTLevelMapUI(Clone)", run.Do("screen"));
        }
    }

    // A boss entrance scripted in PlayMaker, as a scene may have it: the fight is held until the FSM calls back.
    [Fact]
    public void Fight_PlayMakerBossEntranceHoldsTheFightUntilItsFsmCallsBack()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            AddRoarSound();
            Transform area = GameObject.Find("Level_1_1").transform.Find("BossArea");
            GameObject boss = area.Find("Boss").gameObject;
            Object.DestroyImmediate(boss.GetComponent<sdMovieScene>());
            boss.AddComponent<AudioSource>();
            PlayMakerMovieScene movie = boss.AddComponent<PlayMakerMovieScene>();
            movie.fsm = boss.AddComponent<PlayMakerFSM>();
            Fsm fsm = movie.fsm.Fsm;
            AddRoarState(fsm);
            fsm.AddState("End", new SendMessage { functionName = "PlayMakerMovieComplete" });
            fsm.AddTransition("Roar", "ROARED", "End");
            WakeBoss();
            Assert.Null(fsm.ActiveStateName);
            for (int i = 0; i < 40 && fsm.ActiveStateName == null; i++) run.Do("wait 0.1");
            Assert.Equal("Roar", fsm.ActiveStateName);
            Assert.DoesNotContain("sdFightUi", run.Do("screen"));
            Assert.True(Hero.HasDebuffState(HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE));
            Assert.Contains("HPText", run.Do("wait 2\nscreen"));
            Assert.False(Hero.HasDebuffState(HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE));
            Assert.True(Singleton<LevelScoreManager>.Instance.IsFight);
            Assert.False(movie.fsm.enabled);
        }
    }

    // A PlayMaker trigger with no FSM has nothing to play: it completes at once and leaves no movie mode behind.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Fight_PlayMakerTriggerWithoutAnFsmLeavesNoMovieMode(bool levelEnd)
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            GameObject go = new GameObject("Cutscene");
            go.AddComponent<PlaymakerGameControl>();
            LevelLeaveTrigger t = levelEnd ? go.AddComponent<LevelPlaymakerTrigger_LevelEnd>() : go.AddComponent<LevelPlaymakerTrigger>();
            t.leaveReceivers = new sdTriggerReceiver[0];
            t.OnTriggerHitted(null, new int[4]);
            string screen = run.Do("wait 0.5\nscreen");
            Assert.False(sdGameLevel.instance.sceneMovie);
            Assert.True(sdGameLevel.instance.mainCamera.CameraCom.enabled);
            Assert.Equal(!levelEnd, screen.Contains("HPText"));
        }
    }

    // The third pet's freeze holds the monsters' side still while it plays (their clock is paused), then lets it go.
    [Fact]
    public void Fight_PetFreezeHoldsTheMonstersStillWhileItPlays()
    {
        using (var run = new GameRun())
        {
            foreach (uint level in new uint[] { 11011, 11021, 11031, 11041 }) sdLevelInfo.EndLevel(level, new[] { 1, 1, 1 });
            run.Do("click PetBtn\nwait 0.5\nclick Item2\nwait 0.5\ntype InputFieldid 1103\ntype InputFieldcout 30\nclick add\nclick synthetiseBtn\nwait 0.1\nclick CarryPetBtn\nclick LTPartnerUI(Clone)/BackBtn\nwait 1\n" + ToLevel);
            sdGameMonster goblin = Monster("Area1/Goblin1");
            sdGameActor pet = (sdGameActor)Hero.Retainer;
            Hero.transform.position = goblin.transform.position - new Vector3(0f, 0f, 8f);
            pet.transform.position = goblin.transform.position - new Vector3(0f, 0f, 3f);
            goblin.OnHurt(Hero, 1, false);
            // Its first freeze may already be under way: the next one, once it has cooled down.
            for (int i = 0; i < 30 && pet.logicTSM.currentState.id == 9003; i++) run.Do("wait 0.1");
            for (int i = 0; i < 150 && pet.logicTSM.currentState.id != 9003; i++) run.Do("wait 0.1");
            Assert.Equal(9003, pet.logicTSM.currentState.id);
            // The hero and the pet step back and the hero strikes: a goblin free to act would come after them.
            Vector3 held = goblin.transform.position;
            Hero.transform.position = held - new Vector3(0f, 0f, 5f);
            pet.transform.position = Hero.transform.position;
            goblin.OnHurt(Hero, 1, false);
            run.Do("wait 1.2");
            Assert.Equal(held, goblin.transform.position);
            run.Do("wait 1.5");
            Assert.NotEqual(held, goblin.transform.position);
        }
    }

    // The boss's behaviour tree: at half HP its rage part shows, it stops chasing and smashes whoever comes near.
    [Fact]
    public void Fight_BossAtHalfHealthTurnsToItsRagePhase()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            WakeBoss();
            run.Do("wait 6");
            sdGameMonster boss = Monster("BossArea/Boss");
            GameObject rage = boss.transform.Find("Rage").gameObject;
            Hero.transform.position = boss.transform.position - new Vector3(0f, 0f, 2f);
            boss.OnHurt(Hero, 250, false);
            run.Do("wait 1");
            Assert.False(rage.activeSelf);
            boss.OnHurt(Hero, 100, false);
            run.Do("wait 1");
            Assert.True(rage.activeSelf);
            Assert.False(boss.autoFight.Enable);
            for (int i = 0; i < 80 && !boss.AnimController.IsPlaying("skill01"); i++) run.Do("wait 0.1");
            Assert.True(boss.AnimController.IsPlaying("skill01"));
        }
    }

    // Passive states: idle and run clips; the run's dust shows from its second start on; the carried pet idles in its aura.
    [Fact]
    public void Fight_IdleAndRunPlayTheirClipsAndEffectsAndThePetIdlesInItsAura()
    {
        using (var run = new GameRun())
        {
            run.Do("click PetBtn\nwait 0.5\ntype InputFieldid 1102\ntype InputFieldcout 20\nclick add\nclick synthetiseBtn\nwait 0.5\nclick LTPartnerUI(Clone)/BackBtn\nwait 1\n" + ToLevel);
            Assert.True(Hero.Retainer.transform.Find("SkillLevelEffect").gameObject.activeSelf);
            Assert.True(Hero.AnimController.IsPlaying("idle01"));
            JoyAreaPointerDown area = RPGPanelBase<sdFightUi>.instance.getPanelObject("JoyArea").GetComponent<JoyAreaPointerDown>();
            for (int i = 0; i < 2; i++)
            {
                area.OnPointerDown(new PointerEventData(null) { position = new Vector2(100f, 100f) });
                area.OnDrag(new PointerEventData(null) { position = new Vector2(200f, 100f) });
                run.Do("wait 0.3");
                Assert.True(Hero.AnimController.IsPlaying("run01"));
                Assert.Equal(i == 1, Hero.GetComponentInChildren<EffectControl>() != null);
                area.OnPointerUp(new PointerEventData(null));
                run.Do("wait 0.3");
            }
            Assert.Null(Hero.GetComponentInChildren<EffectControl>());
        }
    }

    // A static monster off screen is frozen; when the camera comes to it, it wakes and goes for the hero.
    [Fact]
    public void Fight_StaticMonsterFreezesOffScreenAndWakesWhenSeen()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            sdGameMonster wolf = GameObject.Find("Level_1_1/Wolf").GetComponent<sdGameMonster>();
            Vector3 at = wolf.transform.position;
            Assert.False(wolf.enabled);
            Hero.transform.position = at - new Vector3(0f, 0f, 6f);
            run.Do("wait 1");
            Assert.True(wolf.enabled);
            Assert.Same(Hero, wolf.autoFight.GetAttackTarget());
            Assert.NotEqual(at, wolf.transform.position);
        }
    }

    // Off the path, once seen: the thief runs through its escape points and is gone without its loot; the sentry
    // walks its round.
    [Fact]
    public void Fight_ThiefFleesThroughItsPointsAndTheSentryWalksItsRound()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            sdGameMonster thief = Monster("Thief"), sentry = Monster("Sentry");
            Hero.transform.position = new Vector3(52f, 0f, 0f);
            run.Do("wait 2");
            Assert.True(sentry.transform.position.x > 54.5f);
            run.Do("wait 2");
            Assert.True(sentry.transform.position.x < 54f);
            Assert.True(thief.IsDead());
            Assert.True(thief.transform.position.z > 8f);
            Assert.Equal(0, SDGlobal.tmpBag.money);
        }
    }

    // A sentry walking to and fro on a path of one point goes to it and stays there.
    [Fact]
    public void Fight_SentryPingPongingOnOnePointStaysOnIt()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            sdGameMonster sentry = Monster("Sentry");
            Hero.transform.position = new Vector3(52f, 0f, 0f);
            run.Do("wait 0.5");
            MonsterWalkPath walk = sentry.GetComponent<MonsterWalkPath>();
            walk.pointData = new[] { new Vector3(53f, 0f, -4f) };
            walk.DoEnterState(new sdPathWalkBehaviourState.PathWalkVO { pathWalkType = sdPathWalkBehaviourState.PathWalkType.Pingpong });
            Assert.DoesNotContain("Exception", run.Log("wait 3"));
            Assert.True(Vector3.Distance(walk.pointData[0], sentry.transform.position) <= 1.5f);
        }
    }

    // The stake's chain stretches to the wolf each frame and hides once the wolf is gone.
    [Fact]
    public void Fight_ChainStretchesToItsTargetAndHidesWhenItIsGone()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            Transform stake = GameObject.Find("Level_1_1/Stake").transform, wolf = GameObject.Find("Level_1_1/Wolf").transform;
            Vector3[] v = stake.GetComponent<MeshFilter>().mesh.vertices;
            Assert.True(Vector3.Distance(wolf.position - stake.position, v[1] - v[0]) < 0.01f);
            Assert.True(stake.GetComponent<MeshRenderer>().enabled);
            // Raised above the stake, the chain still lies inside its mesh's bounds, end to end.
            wolf.position = stake.position + new Vector3(1f, 4f, 0f);
            run.Do("wait 0.1");
            Bounds b = stake.GetComponent<MeshFilter>().mesh.bounds;
            Assert.True(b.Contains(Vector3.zero) && b.Contains(wolf.position - stake.position));
            Object.Destroy(wolf.gameObject);
            run.Do("wait 0.2");
            Assert.False(stake.GetComponent<MeshRenderer>().enabled);
        }
    }

    // The diamond gift drop shows as it starts its flight and flies to the drop bag.
    [Fact]
    public void Fight_DiamondGiftDropShowsAndFliesToTheBag()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            RectTransform bag = (RectTransform)RPGPanelBase<sdFightUi>.instance.getPanelObject("DropTarget");
            GameObject go = new GameObject("DiamondGift");
            go.transform.SetParent(bag.parent);
            go.AddComponent<RectTransform>();
            go.AddComponent<UnityEngine.UI.Button>();
            UIDropPushItem gift = go.AddComponent<UIDropItem_DiamondGiftEntrence>();
            gift.TargetPoint = bag;
            UnityEngine.Random.InitState(1);
            gift.DoDropAni(Hero.transform.position);
            Assert.Contains("DiamondGift: Button", run.Do("wait 0.3\nscreen"));
            Assert.Contains("DiamondGift: Button", run.Do("wait 1.5\nscreen"));
            Assert.True(Vector2.Distance(bag.anchoredPosition + bag.sizeDelta.y * 0.5f * Vector2.up, ((RectTransform)go.transform).anchoredPosition) < 50f);
        }
    }

    // Only the listed skill shows its effect on the fight UI; it slides in, then is hidden again.
    [Fact]
    public void Fight_SkillCastShowsItsUIEffectThenHidesIt()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            Assert.DoesNotContain("SkillEffect_Move", run.Do("click Skill2\nwait 0.3\nscreen"));
            Assert.Contains("MsgLine: Text \"当前状态无法使用\"", run.Do("click Skill1\nwait 0.1\nscreen"));
            Assert.Contains("SkillEffect_Move: Image", run.Do("wait 1\nclick Skill1\nwait 0.3\nscreen"));
            Assert.DoesNotContain("SkillEffect_Move", run.Do("wait 1\nscreen"));
        }
    }
}
