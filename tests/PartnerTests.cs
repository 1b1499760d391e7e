/*
 * Checks the partner (pet) panel by feeding scripted commands (click, type, wait, screen) to a
 * GameRun and reading back the screen dump and the pet manager's state. The helpers build script
 * text that joins end to end because every command ends in a newline: Open opens the panel,
 * AddFragments types an item id and a count into the input fields and clicks add, and OwnPet2
 * chains both with a synthesis. PetRecord reaches the stored record through the pet info's
 * database id. Each test owns a fresh GameRun inside a using block, so the run is disposed when
 * the test ends.
 */
using System.Collections;
using Xunit;

// The partner (pet) panel, opened from the hub's PetBtn. Pet 2 (20 fragments of item 1102) is preselected on
// a fresh save; pet 1 needs 10 of item 1101; pet 3 is locked until level-map index 5.
public class PartnerTests
{
    /// <summary>
    /// The half-second wait lets the panel finish opening before the next command reaches its
    /// buttons.
    /// </summary>
    const string Open = "click PetBtn\nwait 0.5\n";

    static string AddFragments(int item, int count)
    {
        // Sets the item id field first and the count field second, then clicks add; item 1102 with
        // count 20 gives "type InputFieldid 1102\ntype InputFieldcout 20\nclick add\n".
        return "type InputFieldid " + item + "\ntype InputFieldcout " + count + "\nclick add\n";
    }

    // Makes pet 2 (the preselected one) from fragments, with extra fragments left over.
    static string OwnPet2(int extra = 0)
    {
        // Pet 2 costs 20 fragments, so `extra` is what is left afterwards; for example, extra 15
        // adds 35 and leaves 15.
        return Open + AddFragments(1102, 20 + extra) + "click synthetiseBtn\nwait 0.1\n";
    }

    static Hashtable PetRecord(int tid)
    {
        SClientPetInfo info = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(tid);
        // This returns null while the pet is not owned. Callers index the result straight away, so
        // call it only after the pet exists.
        return info == null ? null : Singleton<sdNewPetMgr>.Instance.GetPetRecord(info.m_uuDBID);
    }

    [Fact]
    public void PetBtn_OpensCarouselWithSelectedPetInfo()
    {
        using var run = new GameRun();
        string s = run.Do(Open + "screen");
        // The carousel shows entries Item0 to Item3 and no Item4, so four pets are listed.
        Assert.Contains("Item0: Image pet_icon_1", s);
        Assert.Contains("Item2: Image pet_icon_3", s);
        Assert.Contains("Item3: Image pet_icon_4", s);
        Assert.DoesNotContain("Item4", s);
        Assert.Contains("PetNameImg: Image pet_img_2", s);
        Assert.Contains("skillDes: Text \"雷击\"", s);
        // The count reads held over needed for the preselected pet 2: nothing held on a fresh
        // save, against the 20 it costs.
        Assert.Contains("FragmentCost: Text \"0/20\"", s);
        Assert.Contains("CarryPetBtn: Button", s);
        Assert.DoesNotContain("PetskillBlock", s);
    }

    [Fact]
    public void SelectingPets_ChangesInfo_LockedPetShowsLocking()
    {
        using var run = new GameRun();
        string s = run.Do(Open + "click Item0\nwait 0.5\nscreen");
        Assert.Contains("PetNameImg: Image pet_img_1", s);
        Assert.Contains("FragmentCost: Text \"0/10\"", s);
        // After choosing Item0, the model at list index 1 is the active one.
        Assert.True(RPGPanelBase<LTPartnerUI>.instance.mPetModelList[1].activeSelf);
        // Item2 is pet 3, which is locked on a fresh save. Tapping it shows the lock message and
        // leaves pet 1's info on screen.
        s = run.Do("click Item2\nscreen");
        Assert.Contains("MsgLine: Text \"尚未解锁\"", s);
        Assert.Contains("PetNameImg: Image pet_img_1", s);
    }

    [Theory]
    [InlineData(19, false)]
    [InlineData(23, true)]
    public void Synthetise_MakesPetOnlyWithEnoughFragments(int fragments, bool made)
    {
        using var run = new GameRun();
        // With 19 fragments the synthesis is one short. With 23 it succeeds: 23 − 20 = 3 are left,
        // while a failure keeps all 19.
        string s = run.Do(Open + AddFragments(1102, fragments) + "click synthetiseBtn\nwait 0.1\nscreen");
        Assert.Equal(made, Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(2));
        Assert.Equal(made ? 3 : 19, sdNewPetMgr.GetFragmentCount(1102));
        if (made)
            Assert.Contains("AlreadyCarry: Button", s);
        else
            Assert.Contains("MsgText: Text \"没有足够的碎片\"", s);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(6, 5)]
    public void UpgradeBtn_RaisesLevelToTheTopAndUnlocksButtons(int clicks, int level)
    {
        using var run = new GameRun();
        run.Do(OwnPet2());
        // Each click raises the level by one: one click gives 2, but six clicks stop at 5, which
        // is the top.
        for (int i = 0; i < clicks; i++)
            run.Do("click upgradeBtn");
        Assert.Equal(level, (int)PetRecord(2)["Lv"]);
        // OwnPet2 with no extra leaves 0 fragments, so breaking through is refused for lack of
        // fragments.
        Assert.Contains("MsgLine: Text \"碎片不足\"", run.Do("click BreakPetBtn\nscreen"));
    }

    [Theory]
    [InlineData(15, 1, 5)]
    [InlineData(9, 0, 9)]
    public void BreakPetBtn_NeedsTenFragments(int extra, int up, int left)
    {
        using var run = new GameRun();
        // The first case adds 35 fragments and synthesis spends 20, leaving 15; the break spends
        // 10, leaving 5, and sets Up to 1. With extra 9, the 9 left are too few, so Up stays 0 and
        // 9 remain.
        string s = run.Do(OwnPet2(extra) + "click BreakPetBtn\nscreen");
        Assert.Equal(up, (int)PetRecord(2)["Up"]);
        Assert.Equal(left, sdNewPetMgr.GetFragmentCount(1102));
        if (up == 0)
            Assert.Contains("碎片不足", s);
    }

    [Fact]
    public void CarryPetBtn_CarriesPet_KeptAfterRestart()
    {
        using var run = new GameRun();
        // Owns pet 2 first, then selects pet 1, makes it from 10 of item 1101 and carries it.
        string s = run.Do(OwnPet2() + "click Item0\n" + AddFragments(1101, 10) + "click synthetiseBtn\nwait 0.1\nclick CarryPetBtn\nscreen");
        Assert.Contains("AlreadyCarry: Button", s);
        Assert.True(Singleton<sdNewPetMgr>.Instance.IsCarryPet(1));
        // RunProcess starts the game afresh, so the carried pet 1 shown here must come from saved
        // data.
        s = run.RunProcess(Open + "screen");
        Assert.Contains("PetNameImg: Image pet_img_1", s);
        Assert.Contains("AlreadyCarry: Button", s);
    }

    [Fact]
    public void CarryAndBreak_WithoutPet_AskToGetIt()
    {
        using var run = new GameRun();
        // No pet is owned on a fresh save, so the carry button and the break button each answer
        // with their own ask-to-get message.
        string s = run.Do(Open + "click CarryPetBtn\nclick BreakPetBtn\nscreen");
        Assert.Contains("请先获得该伙伴", s);
        Assert.Contains("请购买此宠物", s);
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void PetSkillUpgrade_AnswersUnpaid_PaidRaisesSkill(bool paid, int skill)
    {
        using var run = new GameRun();
        run.Do(OwnPet2());
        // The payment answer is set before the click, so the upgrade's payment returns this
        // outcome.
        LPayment.SetTestAnswerPaid(paid);
        string s = run.Do("click petSkillUpgradeBtn\nwait 0.1\nscreen");
        // The skill level starts at 1 and a paid upgrade raises it to 2; an unpaid one leaves it
        // at 1.
        Assert.Equal(skill, (int)PetRecord(2)["SkLv"]);
        Assert.Contains(paid ? "Petskilllevel: Text \"等级 2\"" : "支付失败", s);
    }

    [Fact]
    public void PetSkillUpgrade_WithoutPet_ShowsNoPet()
    {
        using var run = new GameRun();
        run.Do(Open);
        // The handler is called directly rather than through a click, with no pet owned.
        RPGPanelBase<LTPartnerUI>.instance.OnPetSkillUpgradeBtnClick();
        Assert.Contains("MsgLine: Text \"尚未拥有该伙伴\"", run.Do("screen"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BuyBtn_AnswersUnpaid_PaidGivesPet(bool paid)
    {
        using var run = new GameRun();
        // The answer is set before the purchase; a paid buy gives the preselected pet 2.
        LPayment.SetTestAnswerPaid(paid);
        string s = run.Do(Open + "click buyBtn\nclick OkBtn\nwait 0.1\nscreen");
        Assert.Equal(paid, Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(2));
        Assert.Contains(paid ? "AlreadyCarry: Button" : "支付失败", s);
    }

    [Fact]
    public void FreeGet_SkillMovie_AddAndBack()
    {
        using var run = new GameRun();
        // With the guide switch on, the free-get button appears on the panel.
        GameSwitchData.instance.IsOpenGuide = true;
        string s = run.Do(Open + "screen");
        Assert.Contains("FreeGetBtn: Button", s);
        s = run.Do("click FreeGetBtn\nwait 0.6\nscreen");
        Assert.DoesNotContain("FreeGetBtn: Button", s);
        Assert.Contains("PetskillBlock", s);
        Assert.Contains("AlreadyCarry: Button", s);
        // Start restarts the game inside the same run, so the free pet and the carry state checked
        // below must survive it.
        run.Start();
        s = run.Do(Open + "click skillMovieButton\nwait 0.1\nscreen");
        Assert.Contains("petSkillDisplay: RawImage", s);
        Assert.Contains("AlreadyCarry: Button", s);
        // Seven fragments of item 1101 count toward pet 1's cost of 10, which shows as 7/10.
        Assert.Contains("FragmentCost: Text \"7/10\"", run.Do("click Item0\nwait 0.5\n" + AddFragments(1101, 7) + "screen"));
        // The path-qualified name picks this panel's BackBtn; the hub's PetBtn showing again
        // proves the panel closed.
        s = run.Do("click LTPartnerUI/BackBtn\nwait 0.5\nscreen");
        Assert.DoesNotContain("LTPartnerUI(Clone)", s);
        Assert.Contains("PetBtn: Button", s);
    }
}
