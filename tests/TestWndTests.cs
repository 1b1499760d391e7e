/*
 * Drives the game through GameRun scripts of newline-separated commands (key, click, type, wait,
 * screen) and checks the text dump that screen returns. Some tests instead read game state
 * directly from PlayerPrefs, record tables or managers. Each test makes its own GameRun in a using
 * block, and later Do calls on that run continue from the state the earlier calls left. Counts of
 * repeated markers in the dump stand for numbers of level or item rows.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The GM window (TestWnd): loaded hidden at the start, opened by its enter button or the I key. Its buttons and
// its OnGUI sections (toggled on, drawn on the screen under "UITestWnd(Clone) (OnGUI)") act on the role's data.
public class TestWndTests
{
    /// <summary>
    /// Script that closes the window, passes StartGameBtn and StartGame with a one-second wait
    /// after each, then dumps the level map. Callers that never opened the window strip the leading
    /// click Close.
    /// </summary>
    const string LevelMap = "click Close\nclick StartGameBtn\nwait 1\nclick StartGame\nwait 1\nscreen";

    /// <summary>
    /// Counts non-overlapping matches of what in s. Regex.Escape makes quotes, dots and other
    /// special characters match literally, so a quoted button label can be passed as it is.
    /// </summary>
    static int Count(string s, string what) { return Regex.Matches(s, Regex.Escape(what)).Count; }

    [Fact]
    public void KeyIAndEnterButton_OpenTheWindow_KeyIAndClose_HideIt()
    {
        using var run = new GameRun();
        Assert.DoesNotContain("GetMoney: Button", run.Do("screen"));
        Assert.Contains("GetMoney: Button", run.Do("key I\nscreen"));
        Assert.DoesNotContain("GetMoney: Button", run.Do("key I\nscreen"));
        Assert.Contains("GetMoney: Button", run.Do("click TestWndEnter\nscreen"));
        Assert.DoesNotContain("GetMoney: Button", run.Do("click Close\nscreen"));
    }

    [Fact]
    public void GetMoney_SetsCoinsAndDiamonds_HubShowsSkillRedPoint()
    {
        using var run = new GameRun();
        // Opens RoleAttr and backs out again, so skillRedPoint is looked for on the screen reached
        // after that back button.
        const string Hub = "click RoleAttr\nwait 1\nclick LTRoleAttrUI/BackBtn\nwait 1\nscreen";
        Assert.DoesNotContain("skillRedPoint", run.Do(Hub));
        Assert.Contains("skillRedPoint", run.Do("key I\ntype GetMoneyCount 99999\nclick GetMoney\nclick Close\n" + Hub));
        // The 99999 typed into GetMoneyCount is checked against the stored diamond key, with 0 as
        // the default when the key is absent.
        Assert.Equal(99999, PlayerPrefs.GetInt("sdGameItemMgr_Diamond", 0));
    }

    [Fact]
    public void GetItem_ShowsInItemDB_RemoveItemAndListButton_TakeItemsOut()
    {
        using var run = new GameRun();
        string s = run.Do("key I\ntype itid 201\ntype icnt 5\nclick GetItem\nclick ShowItemDB\nscreen");
        Assert.Contains("_tid:201__pos:0_强化石_数量:5_", s);
        // The row count is read from the live list rather than fixed, so the later asserts check
        // only that each removal takes out exactly one row.
        int rows = Count(s, "Button \"移除\"");
        s = run.Do("type Removeiid 1\nclick RemoveItem\nscreen");
        Assert.DoesNotContain("\"ID:1_tid", s);
        Assert.Equal(rows - 1, Count(s, "Button \"移除\""));
        // Clicks one of the remaining remove buttons, which must take the count from rows - 1 down
        // to rows - 2.
        Assert.Equal(rows - 2, Count(run.Do("click 移除\nscreen"), "Button \"移除\""));
    }

    [Fact]
    public void GetPet_GivesPet934_CarriedListedByThePetPanelAndFightsInALevel()
    {
        using var run = new GameRun();
        string s = run.Do("key I\nclick GetPet\nclick MainCharBaseProp\nclick 显示宠物属性\nscreen");
        Assert.Contains("\"UInt32 m_uiTemplateID\"  \"934\"", s);
        s = run.Do("click Close\nclick PetBtn\nwait 2\nscreen");
        Assert.Contains("PetNameImg: Image pet_img_4", s);
        s = run.Do("click LTPartnerUI/BackBtn\nwait 1\nclick StartGameBtn\nwait 1\nclick StartGame\nwait 3\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2\nscreen");
        Assert.Contains("PetSkill: Button", s);
        // Besides the property dump, the spawned Pet object's own sdGameMonster must carry
        // template 934.
        Assert.Equal(934, GameObject.Find("Pet").GetComponent<sdGameMonster>().templateID);
    }

    [Fact]
    public void Unlock_OpensEveryLevelWithThreeStars_KeptAfterRestart()
    {
        using var run = new GameRun();
        run.Do("key I\nclick Unlock");
        // Unlock was clicked through Do, but the map is read through RunProcess, where the window
        // was never opened, hence no click Close.
        string s = run.RunProcess(LevelMap.Replace("click Close\n", ""));
        Assert.Equal(7, Count(s, "UnLockGO: Image levelmap_open"));
        // 21 is three levelmap_huangse images for each of the 7 open levels.
        Assert.Equal(21, Count(s, "Image levelmap_huangse"));
    }

    [Fact]
    public void LUnlock_OpensLevelsInMemoryOnly()
    {
        using var run = new GameRun();
        Assert.Equal(7, Count(run.Do("key I\nclick lUnlock\n" + LevelMap), "UnLockGO: Image levelmap_open"));
        // The same RunProcess read that shows 7 open levels after Unlock shows only 1 after
        // lUnlock.
        Assert.Equal(1, Count(run.RunProcess(LevelMap.Replace("click Close\n", "")), "UnLockGO: Image levelmap_open"));
    }

    [Theory]
    [InlineData("1_0_1", 2)]
    [InlineData("1_0", 1)]
    public void UnlockOne_EndsTheLevelWithItsStars_ABadStarListChangesNothing(string stars, int open)
    {
        using var run = new GameRun();
        string s = run.Do("key I\ntype LevelID 11011\ntype StarNum " + stars + "\nclick UnlockOne\n" + LevelMap);
        Assert.Equal(open, Count(s, "UnLockGO: Image levelmap_open"));
        // For "1_0_1", open is 2, so 2 huangse images are expected. For "1_0", open is 1 and the
        // ternary expects 0.
        Assert.Equal(open == 2 ? 2 : 0, Count(s, "Image levelmap_huangse"));
    }

    [Fact]
    public void LearnAllActiveSkill_OnlyActiveSkillsOfTheJob_AddSPointSaved_DeleteRoledataClears()
    {
        using var run = new GameRun();
        run.Do("key I\nclick LearnAllActiveSkill\nclick AddSPoint\nclick AddSPoint");
        string learned = PlayerPrefs.GetString("sdGameSkillMgr_Levels");
        Assert.Contains("12003:", learned);
        Assert.DoesNotContain("11009:", learned);
        Assert.DoesNotContain("21001:", learned);
        // After two AddSPoint clicks the Prop table must hold 200 skill points, with "0" as the
        // default if the key is missing.
        Assert.Equal(200, HashTableUtils.GetInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.SkillPoint, "0"));
        Assert.Contains("\"SkillPoint\"  \"200\"", run.Do("click MainCharBaseProp\nclick 显示角色属性\nscreen"));
        run.Do("click Unlock\nclick deleteRoledata");
        Assert.Equal(0, RoleRecordData.GetTable(LocalRecordKey.Prop).Count + RoleRecordData.GetTable(LocalRecordKey.LevelInfo).Count);
        // After deleteRoledata the map must show a single open level, even though Unlock was
        // clicked just before.
        Assert.Equal(1, Count(run.Do(LevelMap), "UnLockGO: Image levelmap_open"));
    }

    [Fact]
    public void CameraTurn_TurnsTheLevelCameraToXYOverTheTime()
    {
        using var run = new GameRun();
        // Enters Level1 first so that sdGameLevel.instance has a main camera to turn.
        run.Do("click CloseBtn\nwait 1\nclick StartGameBtn\nwait 1\nclick StartGame\nwait 3\nclick Level1\nwait 1\nclick ChallengeBtn\nwait 2");
        run.Do("key I\nclick Log\ntype x值 30\ntype y值 90\ntype 时间 1\nclick 开始旋转\nwait 0.5");
        Vector3 half = sdGameLevel.instance.mainCamera.transform.eulerAngles;
        // At 0.5 s of the 1 s turn, y is only checked loosely around the halfway point of 90.
        Assert.InRange(half.y, 20f, 70f);
        run.Do("wait 0.6");
        Vector3 end = sdGameLevel.instance.mainCamera.transform.eulerAngles;
        // After 1.1 s in total the turn must be complete, with each angle matching to two decimal
        // places.
        Assert.Equal(30f, end.x, 2);
        Assert.Equal(90f, end.y, 2);
        Assert.Equal(0f, end.z, 2);
    }

    [Fact]
    public void PayTest_BuyAnswersUnpaid_PaidBuyShowsTheCoins()
    {
        using var run = new GameRun();
        string s = run.Do("key I\nclick PayTest\ntype ID: 2\ntype 数量: 1\nclick 购买\nclick OkBtn\nwait 0.5\nscreen");
        Assert.Contains("MsgLine: Text \"支付失败\"", s);
        Assert.Contains("\"金币:\"  \"0\"", s);
        // The test answer is changed only after the first purchase, so the same buy is tried both
        // unpaid and paid.
        LPayment.SetTestAnswerPaid(true);
        Assert.Contains("\"金币:\"  \"10000\"", run.Do("click 购买\nclick OkBtn\nwait 0.5\nscreen"));
    }

    [Fact]
    public void PayTest_FragmentPackageOpenLevelAndItemCount_ReachTheGame()
    {
        using var run = new GameRun();
        run.Do("key I\nclick PayTest\ntype 碎片ID: 1101\ntype 数量: 7\nclick 更新碎片\ntype 礼包: 702\nclick 获得礼包\n"
            + "type 解锁关卡类型: 1\ntype 数量: 3\nclick 解锁关卡\ntype ItemID: 2\ntype 数量: 50\nclick 物品数量变化接口");
        // The test expects the fragment counts of 1101 and 1102 together to reach 17.
        Assert.Equal(17, sdNewPetMgr.GetFragmentCount(1101) + sdNewPetMgr.GetFragmentCount(1102));
        Assert.True(Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(2));
        Assert.Equal(3, ((LSDKInf)new LSDKInf_Imply()).GetGameLevel(true));
        Assert.Equal(50, sdGameItemMgr.Instance.GetRoleCoinCount());
    }

    [Fact]
    public void AddLevels_AddsTheCurrentExpOncePerLevel()
    {
        using var run = new GameRun();
        // Adds 60 experience before the window opens, so adding one level must leave Level at 2
        // and Experience at 20.
        sdEnterScene.msg_SCID_SELF_BASE_PRO_AddExp(60);
        string s = run.Do("key I\nclick MainCharBaseProp\nclick 显示角色属性\ntype 增加等级 1\nclick 增加角色等级\nscreen");
        Assert.Contains("\"Level\"  \"2\"", s);
        Assert.Contains("\"Experience\"  \"20\"", s);
    }
}
