using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The fight: auto-fight, damage and drops, the player's controls, the level's scripts and its end.
public class FightTests
{
    const string ToLevel = "click CloseBtn\nwait 1\nclick StartGameBtn\nwait 1\nclick StartGame\nwait 3\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\n";
    static sdMainChar Hero { get { return sdGameLevel.instance.mainChar; } }

    static sdGameMonster Monster(string name)
    {
        return GameObject.Find("Level_1_1").transform.Find(name).GetComponent<sdGameMonster>();
    }

    [Fact]
    public void Fight_AutoHeroWalksToNearestGoblinAndHitsIt()
    {
        using (var run = new GameRun())
        {
            Assert.Contains("HPText: Text \"500/500\"", run.Do(ToLevel + "screen"));
            sdGameMonster goblin = Monster("Area1/Goblin1");
            string fight = run.Do("click Auto\nscreen");
            Assert.Contains("On: Image", fight);
            for (int i = 0; i < 20 && !fight.Contains("Digit1: Image num_"); i++) fight = run.Do("wait 0.2\nscreen");
            Assert.Contains("Digit1: Image num_", fight);
            run.Do("wait 2");
            Assert.True(goblin.HP < goblin.MaxHP);
            // The far goblins don't see the hero: it walks to them.
            for (int i = 0; i < 20 && Hero.transform.position.z < 5f; i++) run.Do("wait 1");
            Assert.True(Hero.transform.position.z >= 5f);
            Assert.DoesNotContain("HPText: Text \"500/500\"", run.Do("wait 3\nscreen"));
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
            for (int i = 0; i < 90 && !screen.Contains("Victory"); i++) screen = run.Do("wait 1\nscreen");
            Assert.Contains("Title: Text \"胜利\"", screen);
            Assert.Contains("ItemICon: Image Item_205", screen);
            Assert.Contains("mStar: Image zdsl_xing", screen);
            Assert.Equal(new int[] { 1, 1, 1 }, sdLevelInfo.levelInfos[0].StarList);
            Assert.True(sdLevelInfo.levelInfos[1].valid);
        }
    }

    [Fact]
    public void Fight_JoystickWalksHeroIntoThePitAndTheLevelIsLost()
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            JoyAreaPointerDown area = RPGPanelBase<sdFightUi>.instance.getPanelObject("JoyArea").GetComponent<JoyAreaPointerDown>();
            area.OnPointerDown(new PointerEventData(null) { position = new Vector2(100f, 100f) });
            area.OnDrag(new PointerEventData(null) { position = new Vector2(100f, 0f) });
            run.Do("wait 1");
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

    [Theory]
    [InlineData(0f, 2.8f, true, true)]
    [InlineData(0f, 2.8f, false, false)]
    [InlineData(0f, 3.2f, true, false)]
    [InlineData(180f, 2f, true, false)]
    public void Fight_StrikeHitsBodiesItsSphereTouchesAhead(float bearing, float distance, bool capsule, bool hit)
    {
        using (var run = new GameRun())
        {
            run.Do(ToLevel);
            GameObject go = new GameObject("Target");
            go.transform.position = Quaternion.Euler(0f, bearing, 0f) * Vector3.forward * distance;
            if (capsule) go.AddComponent<CapsuleCollider>();
            sdGameMonster m = go.AddComponent<sdGameMonster>();
            m.templateID = 20001;
            run.Do("wait 0.1");
            var found = sdGameLevel.instance.battleSystem.FindTargets(Hero, Vector3.zero, Vector3.forward, 2.5f, 120f, true);
            Assert.Equal(hit, found.Contains(m));
        }
    }
}
