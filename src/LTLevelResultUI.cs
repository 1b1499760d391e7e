/*
 * Shows the result panel after a battle. On victory, RefreshVicInfo seeds the player's and the
 * carried pet's level, experience and bar from values stored in sdUICharacter, fills the target
 * markers and reward slots, and arms Update to count the gained experience upward frame by frame.
 * The player count starts after a one second delay. When it ends, or the player is already capped,
 * it sets petStartLevelAni so the pet count runs next. On defeat, RefreshFailInfo only swaps the
 * visible block and shows the back button, and clicks are ignored while the victory lock is set.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using CliProto;
//战报统计 打开面板后数值增加
public class LTLevelResultUI : RPGPanelBase<LTLevelResultUI>
{
    /// <summary>
    /// Three target markers are looked up in Awake as "tartget1" to "tartget3", and
    /// RefreshTargetItem indexes its description and result lists with the same indices, so each
    /// list needs at least three entries.
    /// </summary>
    GameObject[] TargetItem = new GameObject[3];
    GameObject[] RewardItem = new GameObject[4];
    GameObject rewardItemPrefab;
    GameObject rewardItemParent;
    /// <summary>
    /// Reward slot cache keyed by position: instances cloned from rewardItemPrefab stay here and
    /// are reused by later victories instead of being created again.
    /// </summary>
    Dictionary<int, GameObject> rewardItems = new Dictionary<int, GameObject>();
    //有 无 通关lable UI节点
    GameObject victoryBlock;
    GameObject failBlock;

    //经验条 增加数值
    Text expValue;
    //经验条
    GameObject lvPic;
    //等级文本
    GameObject curLevel;
    GameObject nextLevel;

    //战胜junshi condition  Block
    GameObject levelValueDesCharVic;
    GameObject LevelValueDesPetVic;

    //战胜junshi 经验值
    Text petExpValue; 
    //战胜junshi 经验条
    GameObject petlvPic;
    //战胜junshi 等级文本
    GameObject petCurLevel;
    //宠物经验信息Block
    GameObject mPetLevelBlock;

    //战斗结束后 等级界面
    bool startLevelAni = false;
    bool expStop = true;

    /// <summary>
    /// True when the config returns 0 needed exp for m_level; Update then ends the player count at
    /// once and hands over to the pet.
    /// </summary>
    bool lvMax = false;
    /// <summary>
    /// Player counters: exp is the whole gain from the result, curExp the experience inside the
    /// current level as it climbs, and nowexp how much of the gain has been counted so far.
    /// </summary>
    int exp;
    int curExp;
    int nowexp = 0;
    int m_level;
    int m_job;

    /// <summary>
    /// Set on a level-up by both the player count and the pet count.
    /// </summary>
    bool bLvup = false;

    bool petStartLevelAni = false;
    bool petExpStop = true;

    bool petLvMax = false;
    int petExp;
    /// <summary>
    /// Kept as UInt64 so it compares directly with the need returned by GetPetCurLevelNeedExp.
    /// </summary>
    UInt64 petCurExp;
    /// <summary>
    /// Float counterpart of nowexp; it is compared with the int petExp and cast back to int for the
    /// overshoot.
    /// </summary>
    float petNowexp = 0;
    int m_petlevel;
    int m_petabillity;
    uint m_Pettemplateid;   // 宠物种族ID

    bool bpetLvup = false;

    //result data

    Text expValueFail;
    Text expValueVic;

    Text levelValueDecCharFail;
    Text levelValueDecPetFail;

    Text CharLevelFail;
    Text PetLevelFail;

    Image CharLevelImg;
    Image PetLevelImg;

    GameObject backBtnGo;
    //战斗胜利后短暂锁定按钮点击
    public bool IsLocked;

    /// <summary>
    /// Seconds Update waits before the player count starts; delayTimer is reset to 0 by each
    /// RefreshVicInfo.
    /// </summary>
    float delayShowAni = 1.0f;
    float delayTimer = 0;

    /// <summary>
    /// Looks up every node once by name through getPanelObject after base.Awake; later methods use
    /// these references without lookups of their own.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        victoryBlock = getPanelObject("Victory").gameObject;
        failBlock = getPanelObject("Fail").gameObject;
        lvPic = getPanelObject("MainForeground").gameObject;
        expValue = getPanelObject("Mainexp").GetComponent<Text>();
        curLevel = getPanelObject("MainLevel").gameObject;

        petExpValue = getPanelObject("petexp").GetComponent<Text>();
        petlvPic = getPanelObject("PetForeground").gameObject;
        petCurLevel = getPanelObject("petLevel").gameObject;
       
        mPetLevelBlock = getPanelObject("Partner").gameObject;

        levelValueDesCharVic = getPanelObject("LevelValuDes").gameObject;
        LevelValueDesPetVic = getPanelObject("petLevelValuDes").gameObject;

        backBtnGo = getPanelObject("BackBtn").gameObject;

        //fail 
        levelValueDecCharFail = getPanelObject<Text>("LevelValuDesFail");
        levelValueDecPetFail = getPanelObject<Text>("PetLevelValuDesFail");

        CharLevelFail = getPanelObject<Text>("MainLevelFail");
        PetLevelFail = getPanelObject<Text>("petLevelFail");

        PetLevelImg = getPanelObject<Image>("PetForegroundFail");
        CharLevelImg = getPanelObject<Image>("MainForegroundFail");


        // Node names are 1-based, so index 0 maps to "tartget1".
        for (int i = 0; i < TargetItem.Length; i++)
        {
            TargetItem[i] = getPanelObject("tartget"+(i+1)).gameObject;
        }
        rewardItemPrefab = getPanelObject("ItemPrefab").gameObject;
        rewardItemParent = getPanelObject("rewardItemParent").gameObject;
    }


    public void OnEnable()
    {
        base.OnEnable();
        sdUICharacter.Instance.SetFingtTrigger(true);
    }

    void Update()
    {
        // Player phase; returns early each frame until delayTimer reaches delayShowAni.
        if (startLevelAni)
        {
            delayTimer += Time.deltaTime;
            if (delayTimer < delayShowAni)
                return;   

            // Fetched for the current m_level every frame, so a level-up on an earlier frame is
            // picked up here. A value of 0 means the level is capped.
            int lvup = sdConfDataMgr.Instance().GetLevelExp(m_job.ToString(), m_level.ToString());

            if (lvMax)
            {
                expStop = true;
                petStartLevelAni = true;
                startLevelAni = false;
            }
            else
            {
                // The step is a 120th of the gain, so the count takes about 120 frames: a gain of
                // 600 adds 5 per frame. Gains under 120 give 0, raised to 1, so they take exp
                // frames.
                int expStep = exp / 120;
                if (expStep <= 0)
                {
                    expStep = 1;
                }
                // Both counters move by the same step: nowexp feeds the "+" text and curExp feeds
                // the bar.
                nowexp += expStep;
                curExp += expStep;
                if (nowexp >= exp)
                {
                    expStop = true;
                    petStartLevelAni = true;
                    startLevelAni = false;
                    // The last step can overshoot the gain; addexp is the overshoot, subtracted so
                    // the level-up below and the final text use the exact total. E.g. gain 250, step 2:
                    // nowexp ends at 250 with no overshoot, but gain 251 ends at 252 and addexp is 1.
                    int addexp = nowexp - exp;
                    curExp -= addexp;
                    levelValueDesCharVic.GetComponent<Text>().text = curExp + "/" + lvup;
                }
                expValue.text = "+" + nowexp.ToString();
                // A capped level fills the bar and clears the "+" text; lvMax stops the count on
                // the next frame.
                if (lvup == 0)
                {
                    lvMax = true;
                    lvPic.GetComponent<Image>().fillAmount = 1.0f;
                    levelValueDesCharVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    expValue.text = string.Empty;
                }
                if (lvPic != null)
                {
                    if (lvup == 0)
                    {
                        lvMax = true;
                        lvPic.GetComponent<Image>().fillAmount = 1.0f;
                        levelValueDesCharVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    }
                    else
                    {
                        // At most one level-up is applied per frame. E.g. lvup 100, curExp 98 and
                        // step 5 give 103, so the level rises and curExp becomes 3 before the bar
                        // is drawn.
                        if (curExp >= lvup)
                        {
                            bLvup = true;
                            m_level++;
                            curExp -= lvup;
                            lvup = sdConfDataMgr.Instance().GetLevelExp(m_job.ToString(), m_level.ToString());
                            if (curLevel != null)
                            {
                                curLevel.GetComponent<Text>().text = m_level.ToString();
                            }
                            if (nextLevel != null)
                            {
                                nextLevel.GetComponent<Text>().text = string.Format(LanguageManager.GetString("LevelCurr"), (m_level + 1).ToString());                    
                            }
                        }
                        // lvup was just reloaded for the new level; if that level is capped it is
                        // 0 and shows full at once, as lvMax would on a next frame that the last
                        // step does not have.
                        lvPic.GetComponent<Image>().fillAmount = lvup == 0 ? 1.0f : ((float)curExp / (float)lvup);
                        levelValueDesCharVic.GetComponent<Text>().text = lvup == 0 ? LanguageManager.GetString("LevelFull") : curExp + "/" + lvup;

                    }
                }

            }
        }

        // Pet phase: runs only after the player phase has set petStartLevelAni and only if a pet
        // is carried. It has no delay of its own.
        if (petStartLevelAni && Singleton<sdNewPetMgr>.Instance.IsCarryPet())
        {
            // Like lvup, re-read each frame for the current pet level, ability and template; 0
            // means capped.
            UInt64 petLvup = Singleton<sdNewPetMgr>.Instance.GetPetCurLevelNeedExp(m_Pettemplateid, m_petabillity, m_petlevel);
            
            //置状态 停止动画
            if(petLvMax)
            {               
                petStartLevelAni = false;
                petExpStop = true;
            }
            else
            {
                // Same step rule as the player. petExp equals exp, so both counts advance by the
                // same amount per frame.
                int petExpStep = petExp / 120;
                if (petExpStep <= 0)
                {
                    petExpStep = 1;
                }
                petNowexp += petExpStep;
                // petCurExp is unsigned; the cast of petExpStep relies on it being at least 1 here.
                petCurExp += (ulong)petExpStep;
                if (petNowexp >= petExp)
                {
                    petStartLevelAni = false;
                    petExpStop = true;
                    // Overshoot of the final step, taken off so the level-up below and the closing
                    // text use the exact total.
                    int addpetexp = (int)petNowexp - petExp;
                    petCurExp -= (ulong)addpetexp;
                    LevelValueDesPetVic.GetComponent<Text>().text = petCurExp + "/" + petLvup;
                }
                petExpValue.text = "+" + petNowexp.ToString();
                if (petLvup == 0)
                {
                    petLvMax = true;
                    LevelValueDesPetVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    petExpValue.text = string.Empty;
                    petlvPic.GetComponent<Image>().fillAmount = 1.0f;
                }
                if (petlvPic != null)
                {
                    if (petLvup == 0)
                    {
                        petLvMax = true;
                        petlvPic.GetComponent<Image>().fillAmount = 1.0f;
                        LevelValueDesPetVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    }
                    else
                    {
                        // Pet level-up, one per frame, mirroring the player branch; it updates the
                        // pet level text through the "LevelCurr" format.
                        if (petCurExp >= petLvup)
                        {
                            bLvup = true;
                            m_petlevel++;
                            petCurExp -= petLvup;
                            petLvup = Singleton<sdNewPetMgr>.Instance.GetPetCurLevelNeedExp(m_Pettemplateid, m_petabillity, m_petlevel);
                            if (petCurLevel != null)
                            {
                                petCurLevel.GetComponent<Text>().text = string.Format(LanguageManager.GetString("LevelCurr"), m_petlevel.ToString());
                            }
                        }

                        // A capped new level (need 0) shows full at once, as for the player.
                        petlvPic.GetComponent<Image>().fillAmount = petLvup == 0 ? 1.0f : ((float)petCurExp / (float)petLvup);
                        LevelValueDesPetVic.GetComponent<Text>().text = petLvup == 0 ? LanguageManager.GetString("LevelFull") : petCurExp + "/" + petLvup;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clears the click lock after one second; WaitForSeconds runs on scaled time, so a changed
    /// Time.timeScale stretches or shortens the wait.
    /// </summary>
    IEnumerator UnlockUI()
    {
        yield return new WaitForSeconds(1.0f);
        IsLocked = false;
    }
    /// <summary>
    /// 战斗胜利时调用该处刷新显示数据.
    /// </summary>
    /// <param name="result">Result.</param>
    public void RefreshVicInfo(CliProto.SC_TREASURE_CHEST_NTF result)
    {
        // On victory the back button stays hidden and every button is locked for a second, so the
        // result cannot be closed at once.
        backBtnGo.SetActive(false);
        IsLocked = true;
        StartCoroutine(UnlockUI());

        victoryBlock.SetActive(true);
        failBlock.SetActive(false);

        // The pet is shown the same gain as the player.
        exp = result.m_Experience;
        petExp = exp;
        // The panel is kept for the next victory, so the counts and the delay start afresh.
        nowexp = 0;
        petNowexp = 0;
        delayTimer = 0;
        expStop = false;
        petExpStop = false;

        // Only the player phase is armed here; Update turns the pet phase on when the player phase
        // ends.
        startLevelAni = true;
        petStartLevelAni = false;
        // Without a main character and its Property, curExp, m_level and m_job keep whatever they
        // held before, and the bar and texts are not reset.
        if (sdGameLevel.instance != null&& sdGameLevel.instance.mainChar != null && sdGameLevel.instance.mainChar.Property != null)
        {
            // The count starts from sdUICharacter's oldExp and oldLevel, and Update adds the gain
            // on top of them.
            curExp = Singleton<sdUICharacter>.Instance.oldExp;
            m_level = Singleton<sdUICharacter>.Instance.oldLevel;

            // The Job property goes through ToString and int.Parse, which throws a FormatException
            // if it is not an integer.
            m_job = int.Parse(sdGameLevel.instance.mainChar.Property["Job"].ToString());
            int needExp = sdConfDataMgr.Instance().GetLevelExp(m_job.ToString(), m_level.ToString());
            if (needExp == 0)
            {
                lvMax = true;
            }
            else
            {
                lvMax = false;
            }



            // Both branches set the level text; the capped branch shows "LevelFull" and clears the
            // "+" text instead of showing current over needed exp.
            if (curLevel != null)
            {
                if (needExp == 0)
                {
                    curLevel.GetComponent<Text>().text = m_level.ToString();
                    levelValueDesCharVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    expValue.text = string.Empty;
                }
                else
                {
                    curLevel.GetComponent<Text>().text = m_level.ToString();
                    levelValueDesCharVic.GetComponent<Text>().text = curExp + "/" + needExp;
                }
            }

            if (lvPic != null)
            {
                if (needExp == 0)
                {
                    lvPic.GetComponent<Image>().fillAmount = 1.0f;
                }
                else
                {
                    lvPic.GetComponent<Image>().fillAmount = ((float)curExp / (float)needExp);
                }
            }
        }


        // Pet values are seeded from sdUICharacter's petOldLevel and petOldExp plus the carried
        // pet's ability and template ID, which Update needs to re-query the pet's level need.
        if (Singleton<sdNewPetMgr>.Instance.IsCarryPet())
        {
            mPetLevelBlock.SetActive(true);

            UInt64 uiPetUId = Singleton<sdNewPetMgr>.Instance.GetCarriedPetuID();
            SClientPetInfo cliPetInfo = Singleton<sdNewPetMgr>.Instance.GetPetInfo(uiPetUId);

            m_petlevel = Singleton<sdUICharacter>.Instance.petOldLevel;
            m_petabillity = cliPetInfo.m_iAbility;
            m_Pettemplateid = cliPetInfo.m_uiTemplateID;

            petCurExp = Singleton<sdUICharacter>.Instance.petOldExp;
            UInt64 petNeedExp = Singleton<sdNewPetMgr>.Instance.GetPetCurLevelNeedExp(cliPetInfo.m_uiTemplateID, cliPetInfo.m_iAbility, m_petlevel);

            petExpValue.text = string.Empty;            
            // A capped pet sets petLvMax, so its count stops on its first frame.
            if (petNeedExp == 0)
            {
                petLvMax = true;
            }
            else
            {
                petLvMax = false;
                petExpStop = false;
            }


            if (petCurLevel != null)
            {
                if (petNeedExp == 0)
                {
                    petCurLevel.GetComponent<Text>().text = string.Format(LanguageManager.GetString("LevelCurr"), m_petlevel.ToString());
                    LevelValueDesPetVic.GetComponent<Text>().text = LanguageManager.GetString("LevelFull");
                    petExpValue.text = string.Empty;
                }
                else
                {
                    petCurLevel.GetComponent<Text>().text = string.Format(LanguageManager.GetString("LevelCurr"), m_petlevel.ToString());
                    LevelValueDesPetVic.GetComponent<Text>().text = petCurExp + "/" + petNeedExp;
                }
            }
             
            if (petlvPic != null)
            {
                if (petNeedExp == 0)
                {
                    petlvPic.GetComponent<Image>().fillAmount = 1.0f;
                }
                else
                {
                    petlvPic.GetComponent<Image>().fillAmount = (float)petCurExp / (float)petNeedExp;
                }
            }
        }
        else
        {
            // With no pet carried, the partner block is still shown but zeroed: empty bar, no exp
            // text and level "0". The pet phase never runs because IsCarryPet is checked again in
            // Update.
            mPetLevelBlock.SetActive(true);
            petlvPic.GetComponent<Image>().fillAmount = 0; 
            LevelValueDesPetVic.GetComponent<Text>().text = string.Empty;
            petCurLevel.GetComponent<Text>().text = string.Format(LanguageManager.GetString("LevelCurr"), "0");
            petExpValue.text = string.Empty;
        }
        if (result != null)
        {
            // A fightScore of -1 marks all three targets as unmet; any other value uses the stored
            // score results.
            RefreshTargetItem((int)result.m_LevelID, Singleton<sdUICharacter>.Instance.fightScore);

            int count = result.m_Items.m_ItemCount;
            RectTransform rect = (RectTransform)(rewardItemParent.transform);
            // The reward row is 100 units per item once there are more than four, else a fixed
            // 400. E.g. 6 items give 600 and 3 items give 400.
            if (count > 4)
            {
                rect.sizeDelta = new Vector2(count * 100, 0);
            }
            else
            {
                rect.sizeDelta = new Vector2(400, 0);
            }
            for (int i = 0; i < count; i++)
            {
                // Reuses the cached slot at this position if it still exists; otherwise a new
                // clone is made and stored under the same key.
                if (rewardItems.ContainsKey(i) && rewardItems[i] != null)
                {
                    GameObject item = rewardItems[i];
                    item.SetActive(true);
                    int tID = result.m_Items.m_Items[i].m_TID;
                    LTShowItemInfo lt = item.GetComponent<LTShowItemInfo>();
                    lt.RefreshItem(tID);
                }
                else
                {
                    GameObject item = Instantiate(rewardItemPrefab);
                    // Setting transform.parent keeps the world scale, so localScale is reset to
                    // one to match the parent's layout.
                    item.transform.parent = rewardItemParent.transform;
                    item.transform.localScale = Vector3.one;
                    // Clones are activated explicitly, because the prefab itself is deactivated
                    // below and later clones would start inactive.
                    item.SetActive(true);
                    rewardItems[i] = item;

                    int tID = result.m_Items.m_Items[i].m_TID;
                    LTShowItemInfo lt = item.GetComponent<LTShowItemInfo>();
                    lt.RefreshItem(tID);
                }
            }
            // Slots cached from an earlier victory with more rewards are hidden.
            for (int i = count; rewardItems.ContainsKey(i); i++)
            {
                rewardItems[i].SetActive(false);
            }
            // The prefab node only serves as a template and stays hidden once the slots are built.
            rewardItemPrefab.SetActive(false);
        }
    }

	/// <summary>
	/// Defeat shows the back button at once, with no lock, no experience count and no rewards.
	/// </summary>
	public void RefreshFailInfo(int pLevelID)
	{
		
        backBtnGo.SetActive(true);
		
		victoryBlock.SetActive(false);
		failBlock.SetActive(true);
	}

	/// <summary>
	/// Descriptions come per level ID, while the met or unmet flags come from getScoreResult; a
	/// result of 1 marks a target as met.
	/// </summary>
	void RefreshTargetItem( int plevelid ,int score = 0)
	{
		List<string> descriptions = Singleton<LevelScoreManager>.Instance.getDescriptions(plevelid);
		List<int> results = Singleton<LevelScoreManager>.Instance.getScoreResult();
		for (int i = 0; i <TargetItem.Length; i++)
		{
			TargetItem[i].GetComponent<LTLevelResultTargetItem>().TargetDes = descriptions[i];
			if(score ==-1)
			{
				TargetItem[i].GetComponent<LTLevelResultTargetItem>().RefreshInfo(false);
			}
			else
			{
				TargetItem[i].GetComponent<LTLevelResultTargetItem>().RefreshInfo(results[i]==1);
			}
		}
	}

	/// <summary>
	/// Clicks are dropped while IsLocked is set. Each of the four known buttons leaves through
	/// OnGoRoleSelectBtnClick and differs only in the mBackType it sets first. GoRoleSelectBtn and
	/// BackBtn both set NONE, and unknown names do nothing.
	/// </summary>
	public override void OnButtonClicked(Button btn)
	{
        if (IsLocked)
            return;

		if(btn.name == "GoRoleSelectBtn")
		{
            sdUICharacter.Instance.mBackType = BackRoleSelectUIType.NONE;
			OnGoRoleSelectBtnClick();

		}
        else if (btn.name == "RoleBtn")
        {
            sdUICharacter.Instance.mBackType = BackRoleSelectUIType.EQUITMENT;
            OnGoRoleSelectBtnClick();
        }
        else if (btn.name == "PetBtn")
        {
            sdUICharacter.Instance.mBackType = BackRoleSelectUIType.PARTNER;
            OnGoRoleSelectBtnClick();
        }
        else if (btn.name == "BackBtn")
        {
            sdUICharacter.Instance.mBackType = BackRoleSelectUIType.NONE;
            OnGoRoleSelectBtnClick();
        }
	}

    /// <summary>
    /// Restores the time scale and the trigger flag set in OnEnable before leaving for the world
    /// map, so the next scene starts from normal time.
    /// </summary>
    public void OnGoRoleSelectBtnClick()
	{		
        TimeScaleControl.Instance.ResetTimeScale();
        sdUICharacter.Instance.SetFingtTrigger(true);
		sdUICharacter.Instance.TuiTu_To_WorldMap ();
	}
}
