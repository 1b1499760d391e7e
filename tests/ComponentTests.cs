/*
 * Runs the game through GameRun, whose script lines (click, press, type, wait, screen) drive the
 * UI, and checks both the screen dump that run.Do returns and the state of components reached
 * through singletons and FindObjectOfType. Each test that starts a GameRun disposes it at the end
 * of its using block. Tests that change process-wide settings (quality level, platform, memory
 * size, screen height, frame rate) put them back in a finally block, to level 3, LinuxPlayer,
 * 4096, 720 and -1, so later tests start alike. The drop table and animation tests call game code
 * directly, with no run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Pools, sound, infrastructure, widgets and world components, where the game uses them.
public class ComponentTests
{
    /// <summary>
    /// Script prefix that clicks CloseBtn and waits one second; tests put their own clicks for the
    /// screen that follows after it.
    /// </summary>
    const string Hub = "click CloseBtn\nwait 1\n";

    [Fact]
    public void Pools_HubStarUpgradeFlashesForTwoSecondsAndReusesTheEffect()
    {
        using (var run = new GameRun())
        {
            sdGameItemMgr.Instance.SetCoin(10000);
            Assert.Contains("RoleUpgrade(Clone): Image", run.Do(Hub + "click RoleUpgradeBtn\nwait 1.5\nscreen"));
            EffectItem flash = Object.FindObjectOfType<EffectItem>();
            // One more second puts the flash 2.5 seconds past its click, beyond its two-second
            // life: it leaves the screen and is detached from its parent, not destroyed, since the
            // same object is checked below.
            Assert.DoesNotContain("RoleUpgrade(Clone)", run.Do("wait 1\nscreen"));
            Assert.Null(flash.transform.parent);
            Assert.Contains("RoleUpgrade(Clone): Image", run.Do("click RoleUpgradeBtn\nwait 0.5\nscreen"));
            // Single proves no second EffectItem was made for the second upgrade; Same proves it
            // is the first flash handed out again.
            Assert.Same(flash, Assert.Single(Object.FindObjectsOfType<EffectItem>()));
        }
    }

    [Fact]
    public void EffectPool_ShowsAtTheBindPointForItsLifeThenReusesOrFollows()
    {
        using (var run = new GameRun())
        {
            Transform bind = new GameObject("self").transform;
            bind.position = new Vector3(5, 0, 0);
            EffectPool.Instance.PreLoad("Effect/UI/Weapon01");
            EffectControl c = EffectPool.Instance.Show("Effect/UI/Weapon01", bind, Vector3.zero, Quaternion.identity, Vector3.one, 1f);
            Assert.Same(bind, c.transform.parent);
            Assert.True(c.gameObject.activeSelf);
            // The effect was shown with a life of 1 second, so at 1.2 seconds it must be inactive
            // and back off the bind point.
            run.Do("wait 1.2");
            Assert.False(c.gameObject.activeSelf);
            Assert.Null(c.transform.parent);
            // Shown again with a life of 0 and the last flag true; the asserts below expect it to
            // stay active after two seconds and keep no parent, yet its x follows the bind point
            // as it moves from 5 to 7.
            Assert.Same(c, EffectPool.Instance.Show("Effect/UI/Weapon01", bind, Vector3.zero, Quaternion.identity, Vector3.one, 0, null, true));
            bind.position = new Vector3(7, 0, 0);
            run.Do("wait 2");
            Assert.True(c.gameObject.activeSelf);
            Assert.Null(c.transform.parent);
            Assert.Equal(7f, c.transform.position.x);
        }
    }

    [Fact]
    public void Sound_SuitSwitchPlaysItsClipAndAllUISoundIsSilentUnderHideSound()
    {
        using (var run = new GameRun())
        {
            run.Do(Hub + "click switch_stui_Right\nwait 0.1");
            AudioSource[] sources = Singleton<LTPlayUISoundMgr>.Instance.GetComponents<AudioSource>();
            Assert.True(sources[0].isPlaying);
            run.Do("wait 1.5");
            Assert.False(sources[0].isPlaying);
            // Level 0 is below 1, the range where the quality test expects
            // QualityManager.HideSound to be true.
            QualitySettings.SetQualityLevel(0);
            try
            {
                run.Do("click switch_stui_Right\nwait 0.1");
                Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic("UI_sound/chushi_show1");
                Singleton<LTPlayUISoundMgr>.Instance.PlayBtnAudioSource("UI_sound/click");
                Assert.False(sources[0].isPlaying || sources[1].isPlaying);
                var list = new GameObject("Sounds").AddComponent<SoundListForPlayMaker>();
                run.Do("wait 0.1");
                // Unity's overloaded == makes a destroyed component equal null, which Assert.Null
                // would not see, so this checks the new SoundListForPlayMaker was destroyed within
                // a tenth of a second under HideSound.
                Assert.True(list == null);
            }
            finally { QualitySettings.SetQualityLevel(3); }
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 512, 1080, 0, 30)]
    [InlineData(RuntimePlatform.Android, 4096, 720, 1, 35)]
    [InlineData(RuntimePlatform.IPhonePlayer, 2048, 1440, 2, 40)]
    [InlineData(RuntimePlatform.Android, 0, 1440, 3, 45)]
    [InlineData(RuntimePlatform.LinuxPlayer, 512, 600, 3, -1)]
    public void Quality_TheStartPicksTheTierFromMemoryAndScreen(RuntimePlatform platform, int memory, int height, int level, int fps)
    {
        // Platform, memory and screen height are set before GameRun starts, since the asserts read
        // the level, frame rate and flags just after the start.
        Application.platform = platform;
        SystemInfo.systemMemorySize = memory;
        Screen.height = height;
        try
        {
            using (new GameRun())
            {
                Assert.Equal(level, QualitySettings.GetQualityLevel());
                Assert.Equal(fps, Application.targetFrameRate);
                // The flags follow the level: the 4096 MB, 720 px Android row gives level 1, so
                // IsLow is true while HideSound and ShowEffect are false.
                Assert.Equal(level < 2, QualityManager.IsLow);
                Assert.Equal(level < 1, QualityManager.HideSound);
                Assert.Equal(level >= 2, QualityManager.ShowEffect);
            }
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            SystemInfo.systemMemorySize = 4096;
            Screen.height = 720;
            QualitySettings.SetQualityLevel(3);
            Application.targetFrameRate = -1;
        }
    }

    [Fact]
    public void Drops_RollOneItemAGroupUpToTheDropCountFromTheXmlTable()
    {
        var table = TSingleton<sdResourceDependenceTable>.GetSingleton();
        table.LoadLevelDropsTable("Config/leveldrops", false);
        var counts = new Hashtable { { "201", new[] { "1", "2", "3" } }, { "205", new[] { "1", "2" } }, { "211", new[] { "5" } } };
        // An item's count runs from its least to its most, both ends included.
        var seen = new System.Collections.Generic.HashSet<string>();
        // A fixed seed makes the thirty rolls repeat run to run, so the checks below on which
        // counts were seen are stable.
        UnityEngine.Random.InitState(1);
        for (int i = 0; i < 30; i++)
        {
            var drops = table.GetDropItems(1001, 0);
            // Level 1001 gives two drops on every roll, each an item ID from counts with one of
            // its allowed counts.
            Assert.Equal(2, drops.Count);
            foreach (Hashtable d in drops)
            {
                Assert.Contains((string)d["Count"], (string[])counts[d["ItemID"]]);
                seen.Add(d["ItemID"] + "x" + d["Count"]);
            }
        }
        // Within the seeded rolls the top count of item 201 (3) and of item 205 (2) each turn up
        // at least once.
        Assert.Contains("201x3", seen);
        Assert.Contains("205x2", seen);
        // Level 1002 rolls nothing, and an unknown level gives an empty list rather than throwing.
        Assert.Empty(table.GetDropItems(1002, 0));
        Assert.Empty(table.GetDropItems(9999, 0));
    }

    [Fact]
    public void Widgets_ShopBannerAdvancesWrapsAndFollowsItsMarks()
    {
        using (var run = new GameRun())
        {
            Assert.Contains("Mark_0: Toggle on", run.Do(Hub + "click ShopBtn\nwait 1\nscreen"));
            ScrollPage page = RPGPanelBase<LTShopUI>.instance.mScrollPage;
            ScrollRect rect = page.GetComponent<ScrollRect>();
            // Ten seconds with no touch move the banner on by itself to the second mark, scrolled
            // to the right end.
            Assert.Contains("Mark_1: Toggle on", run.Do("wait 10\nscreen"));
            Assert.InRange(rect.horizontalNormalizedPosition, 0.95f, 1f);
            Assert.Contains("Mark_0: Toggle on", run.Do("click Mark_0\nwait 1\nscreen"));
            Assert.InRange(rect.horizontalNormalizedPosition, 0f, 0.05f);
            run.Do("click Mark_1\nwait 1");
            // From the second mark, the next automatic step wraps to the first page, exactly at
            // position 0 and fully visible.
            Assert.Contains("Mark_0: Toggle on", run.Do("wait 10\nscreen"));
            Assert.Equal(0f, rect.horizontalNormalizedPosition);
            Assert.Equal(1f, page.GetComponent<CanvasGroup>().alpha);
        }
    }

    [Theory]
    [InlineData(-120f, 0f, "Mark_1: Toggle on")]
    [InlineData(-50f, 0f, "Mark_0: Toggle on")]
    [InlineData(-120f, 0.5f, "Mark_0: Toggle on")]
    [InlineData(120f, 0f, "Mark_0: Toggle on")]
    public void Widgets_ShopBannerFlickMovesOnePageElseSnapsBack(float offset, float seconds, string mark)
    {
        using (var run = new GameRun())
        {
            run.Do(Hub + "click ShopBtn\nwait 1");
            ScrollPage page = RPGPanelBase<LTShopUI>.instance.mScrollPage;
            // Rows: a 120 px left drag ended at once turns the page; a 50 px drag, or the same 120
            // px over half a second, snaps back; a 120 px right drag on the first page stays on
            // it.
            page.OnBeginDrag(new PointerEventData(null) { position = new Vector2(400, 0) });
            run.Do("wait " + seconds);
            page.OnEndDrag(new PointerEventData(null) { position = new Vector2(400 + offset, 0) });
            Assert.Contains(mark, run.Do("wait 1\nscreen"));
        }
    }

    [Fact]
    public void Widgets_PressTipKeepsItsPlaceWhenItsBoxIsResized()
    {
        using (var run = new GameRun())
        {
            run.Do("click RoleAttr\nwait 0.5\nclick Equip_Advanced\nwait 0.5\npress NeedItem1\nwait 0.5");
            LTPressTipUI tip = RPGPanelBase<LTPressTipUI>.instance;
            Vector2 at = ((RectTransform)tip.msg).anchoredPosition;
            // Recomputing the tip's rect must leave the message at the anchored position it was
            // first laid out at.
            tip.ResetRecttrans();
            Assert.Equal(at, ((RectTransform)tip.msg).anchoredPosition);
        }
    }

    [Fact]
    public void Panels_ClosedWhileTheirOpenAnimationWaitsOpenAgainWithoutTheMask()
    {
        using (var run = new GameRun())
        {
            // No wait after the click, so the panel is hidden while its open animation is still
            // pending.
            run.Do(Hub + "click RedeemCodeBtn");
            Singleton<sdUICharacter>.Instance.HideLTRedeemCodeUI();
            string s = run.Do("wait 1\nclick RedeemCodeBtn\nwait 1\nscreen");
            Assert.Contains("LTRedeemCodeUI(Clone)", s);
            Assert.DoesNotContain("AniMask", s);
            // The reopened panel keeps no CanvasGroup, nor the AniMask that the interrupted
            // opening would have used.
            Assert.Null(RPGPanelBase<LTRedeemCodeUI>.instance.GetComponent<CanvasGroup>());
        }
    }

    [Fact]
    public void Panels_APageWithoutConfigLogsItsClicksUnderAnEmptyName()
    {
        using (var run = new GameRun())
        {
            PanelConfigDataManager.panelConfigDatas.Remove("LTSelectRoleUI");
            // With the page's config removed, its clicks are still logged, with an empty page name
            // before the button name.
            Assert.Contains("SDK page log:  StartGameBtn 0_-1", run.Log(Hub + "click StartGameBtn\nwait 1"));
        }
    }

    [Fact]
    public void World_SetAnimationPutsTheClipAtItsIndexAndKeepsTheOthersInOrder()
    {
        Animation anim = new GameObject("Model").AddComponent<Animation>();
        foreach (string name in new[] { "idle", "run", "attack" })
            anim.AddClip(new AnimationClip { name = name }, name);
        AnimationClip hit = new AnimationClip { name = "hit" };
        // SetAnimation returns the clip it was given and puts it in the slot at index 1.
        Assert.Same(hit, NgAnimation.SetAnimation(anim, 1, hit));
        Assert.Equal(new[] { "idle", "hit", "attack" }, System.Array.ConvertAll(new[] { 0, 1, 2 }, i => NgAnimation.GetAnimationByIndex(anim, i).name));
        // An index past the last clip gives null rather than throwing.
        Assert.Null(NgAnimation.GetAnimationByIndex(anim, 3));
    }

    [Fact]
    public void World_RoleAttrShowsTheHeroModelIdlingOnTheUILayer()
    {
        using (var run = new GameRun())
        {
            run.Do(Hub + "click RoleAttr\nwait 0.5");
            // Exactly one LoadModelCpnt exists, and its first child is the loaded model, which it
            // holds alone.
            Transform model = Assert.Single(Object.FindObjectsOfType<LoadModelCpnt>()).transform.GetChild(0);
            Assert.Equal(1, model.parent.childCount);
            Assert.Equal(LayerMask.NameToLayer("UI"), model.gameObject.layer);
            Assert.Equal(100f, model.localScale.x);
            Assert.False(model.FindChildByName("dummy_right_weapon_at").gameObject.activeSelf);
            Assert.True(model.GetComponent<Animation>().IsPlaying("normal_idle"));
        }
    }
}
