/*
 * Loads tutorial steps from a config table into mGuideTemplataInfo, keyed by guide ID, and decides
 * when each may appear. A step is reached through a registered LTGuideTrigger listing its ID,
 * which ManualTriggerGuide prefers, or directly through ShowGuideUIByGuideId, which opens the
 * guide UI only for the current step. Finishing a forced step goes through DoForceBtnClick, which
 * advances progress, saves show-once flags and chains to the next step. InitData must run first,
 * since lookups index the dictionary and throw on unknown IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values count from 0 in order, so InitData casts the table's integer guideType straight onto
/// them.
/// </summary>
public enum LTGuideType
{
	Force = 0,	//强制（如第一次点击技能按钮，将只有技能容许被点击）
	incidental  , //与新手指引点击触发无关（如宠物驯化，宠物装备）
	FingerHintGuide , //手指提示
	ClickTipGuideBtn,	//单纯提示点击按钮
	SlidingGuide,		//虚拟摇杆
	PetEquipGuide,		//宠物装备，脸脸提示
	ShowMessage,
	PromptGuide
}

public enum LTGuideID  {
	GuideID_FirstBossFightSelfWeaponAtk = 10302,
	GuideID_OpeningFight = 10101,
	GuideID_CUpgradeSkill = 10306,
	PET_BUY = 11002,
	PET_UPGRADE = 11008,
}

/// <summary>
/// Runs the step-by-step tutorial. Progress is a saved group index (ForceGuideGroupIndex) plus an
/// in-memory sub-step (mForceGuideGroupSubIndex). A step shows only when its groupSubIndex is the
/// sub-step plus one.
/// </summary>
public class LTRookieGuideManager : Singleton<LTRookieGuideManager> {
	/// <summary>
	/// Set by CheckFingerGuide; nothing in this class clears it.
	/// </summary>
	public bool isBtnClickInFingerGuide;
	public bool IsGuideBtn = false;
	private LTRookieGuideInfo currookieInfo;
	/// <summary>
	/// Latched true once a SlidingGuide step becomes current; nothing in this class resets it.
	/// </summary>
	private bool isJoyStickGuide = false;
	public bool IsSlidingGuide;
	public Vector2 SlidingStarPos;
	public Vector2 SlidingEndPos;
	public bool IsShowGuideUI;
	public bool IsShowGuideUIMask;
	/// <summary>
	/// Not saved, so each session restarts at sub-step 0 while the group index persists.
	/// </summary>
	public int mForceGuideGroupSubIndex = 0;
	/// <summary>
	/// True when GameSwitchData is absent or its guide switch is off; most checks below then answer
	/// false.
	/// </summary>
	public bool IsShieldGuide{
		get{ 
			if(GameSwitchData.instance == null)
				return true;
			return !GameSwitchData.instance.IsOpenGuide;
		}
	}
	public LTRookieGuideInfo CurRookieInfo{
		get{ return currookieInfo;}
		// The value must be non-null, since its guide type is read at once; a SlidingGuide also
		// shows the joystick hint if the fight UI is active.
		set{
			currookieInfo = value;
			if(currookieInfo.GetGuideType() == LTGuideType.SlidingGuide){
				isJoyStickGuide = true;
				if(RPGPanelBase<sdFightUi>.instance != null && RPGPanelBase<sdFightUi>.instance.gameObject.activeInHierarchy)
					RPGPanelBase<sdFightUi>.instance.ShowJoyStickGuide ();
			}
		}
	}

	public Dictionary<int,RookieGuideData> mGuideTemplataInfo = new Dictionary<int, RookieGuideData> ();

	public List<LTGuideTrigger> mGuideTriggerList = new List<LTGuideTrigger>();

	/// <summary>
	/// Adds at most once, so repeated registration is harmless.
	/// </summary>
	public void RegisterGuideTrigger(LTGuideTrigger pTri){
		if(mGuideTriggerList.Contains(pTri) == false){
			mGuideTriggerList.Add(pTri);
		}
	}

	public void RemoveGuideTrigger(LTGuideTrigger pTri){
		if(mGuideTriggerList.Contains(pTri)){
			mGuideTriggerList.Remove(pTri);
		}
	}

	public void RefreshGuideTrigger(){
		for(int i=0;i<mGuideTriggerList.Count;i++){
			mGuideTriggerList[i].OnEnable();
		}
	}

	/// <summary>
	/// The first registered trigger listing the ID handles it; with no match the step is shown
	/// directly, subject to the current-step check.
	/// </summary>
	public void ManualTriggerGuide(int mGuideid){
		// 优先遍历指定列表中相同guiID的LTRookieGuideInfo对象
		for(int i=0;i<mGuideTriggerList.Count;i++){
			LTGuideTrigger tri = mGuideTriggerList[i];
			for(int m =0;m<tri.mData.Count;m++){
				LTRookieGuideInfo info = tri.mData[m];
				if(info.mGuideId == mGuideid){
					tri.DoGuideTrigger(mGuideid);
					return ;
				}
			}
		}

		ShowGuideUIByGuideId(mGuideid);
	}
	
	/// <summary>
	/// Walks the next-guide chain past steps that are current, show-once and already seen,
	/// advancing the sub-step per skip. E.g. in group 2 at sub-step 0, a seen step with
	/// groupSubIndex 1 and next B moves the sub-step to 1 and lands on B; a seen step ending the
	/// chain leaves ID 0, which shows nothing unless a trigger lists 0.
	/// </summary>
	public void ManualTriggerGuideNextFrame(int mguideId){
		RookieGuideData data = mGuideTemplataInfo [mguideId];
		int guideid = mguideId;
		while(true){
			if(data.groupIndex != -1 && data.groupIndex == ForceGuideGroupIndex && mForceGuideGroupSubIndex == data.groupSubIndex-1 && data.isShowOnce && GetShowGuideFlag(data.guideID)){
				if(data.nextGuideId == 0){
					guideid = 0;
					break;
				}else{					
					mForceGuideGroupSubIndex += 1;
					data = mGuideTemplataInfo [data.nextGuideId];
					guideid = data.guideID;
				}
			}else
				break;
		}
		// With the chain exhausted at group 3, sub-step 2, the sub-step moves to 3 and guide 10304
		// is offered if now allowed.
		if(ForceGuideGroupIndex == 3 && mForceGuideGroupSubIndex == 2 && guideid == 0){	//添加引导战车的状态
			mForceGuideGroupSubIndex +=1;
			if(Singleton<LTRookieGuideManager>.Instance.IsCanShowGuideUI(10304)){
				Singleton<LTRookieGuideManager>.Instance.ManualTriggerGuide(10304);
			}
			return ;
		}
		Singleton<LTRookieGuideManager>.Instance.ManualTriggerGuide(guideid);
	}
	
	/// <summary>
	/// A repeated guideID overwrites the earlier row; a bad blackBgEnterTime is logged and keeps
	/// the 0.3 default, while bad integer fields throw.
	/// </summary>
	public void InitData(Hashtable pTable){
		IDictionaryEnumerator IDE = pTable.GetEnumerator ();
		while (IDE.MoveNext()) {
			Hashtable itemTable= (Hashtable)IDE.Value;
			RookieGuideData data = new RookieGuideData();
			data.guideID = int.Parse(itemTable["guideID"].ToString());
			data.groupIndex = int.Parse(itemTable["guideGroupIndex"].ToString());
			data.guideDes = itemTable["guideDes"].ToString();
			data.guideType = (LTGuideType)int.Parse(itemTable["guideType"].ToString());
			data.isGroupClosure = int.Parse(itemTable["IsGroupClosure"].ToString()) ==1;
			data.groupSubIndex = int.Parse(itemTable["guideGroupSubIndex"].ToString());
			data.nextGuideId = int.Parse(itemTable["nextGuideId"].ToString());
			data.isShowOnce = int.Parse(itemTable["guideTimes"].ToString()) == 1;
			data.msgPos = itemTable["guideMsgPos"].ToString();
			data.soundPath = itemTable["SoundPath"].ToString();
			data.closeUISoundPath = itemTable["CloseUISoundPath"].ToString();
			try{
				data.bgEnterTime = float.Parse(itemTable["blackBgEnterTime"].ToString());
			}catch(System.Exception){
				Debug.Log("ID"+ data.guideID);
			}
			mGuideTemplataInfo[data.guideID] = data;
		}
	}

	/// <summary>
	/// Needs CurRookieInfo set. A group-closing step saves the next group and resets the sub-step
	/// (closing group 2 stores 3, sub 0); other grouped steps advance the sub-step and ungrouped
	/// ones leave progress alone.
	/// </summary>
	public void DoForceBtnClick(){
		RookieGuideData data = mGuideTemplataInfo [CurRookieInfo.mGuideId];

		if(data.isGroupClosure){
			ForceGuideGroupIndex = data.groupIndex + 1;
			mForceGuideGroupSubIndex = 0;
		}else{
			if(CurRookieInfo.GetGuideGroup() != -1){
				mForceGuideGroupSubIndex ++;
			}
		}
		if(data.isShowOnce)
			SetShowGuideFlag(data.guideID);

		if(data.nextGuideId != 0){
			Singleton<LTRookieGuideManager>.Instance.ManualTriggerGuideNextFrame(data.nextGuideId);
		}
	}

	// 对应 引导组连续 里 最后一个guideID编号
	public bool GetShowGuideFlag(int guideid){
		return LPlayerUtils.GetInt("GetShowGuideFlag" + guideid, 0) == 1;
	}
	/// <summary>
	/// Stored as 1 per ID under a prefixed player key; nothing here clears it.
	/// </summary>
	public void SetShowGuideFlag(int guideid){
		LPlayerUtils.Save ("GetShowGuideFlag" + guideid, 1);
	}

	public bool GetShowGuideFlag(LTGuideID guideid){
		return GetShowGuideFlag( ((int) guideid));
	} 
	
	public void SetShowGuideFlag(LTGuideID guideid){
		SetShowGuideFlag( ((int) guideid));
	}

	/// <summary>
	/// Force steps go through the trigger lookup; every other type is shown directly.
	/// </summary>
	public void OnTriggerGuideInGame(int pGuideId){
		RookieGuideData data = mGuideTemplataInfo [pGuideId];
		LTGuideType type = data.guideType;
		switch(type){
		case LTGuideType.Force:
			ManualTriggerGuide(pGuideId);
			break;
		default:
			{
				ShowGuideUIByGuideId(pGuideId);
				break;
			}
		}
	}

	/// <summary>
	/// ID 0 means no step. IsGuideBtn and CurRookieInfo are set before opening the UI because the
	/// UI is handed CurRookieInfo.
	/// </summary>
	public void ShowGuideUIByGuideId(int pGuideid){
		if (pGuideid == 0)
			return;
		RookieGuideData data = mGuideTemplataInfo [pGuideid];
		LTRookieGuideInfo tempInfo = new LTRookieGuideInfo();
		tempInfo.mGuideGroupId = data.groupIndex;
		tempInfo.mGuideGroupSubIndx = data.groupSubIndex;

		tempInfo.mGuideId = data.guideID;
		tempInfo.mType = data.guideType;

		if(tempInfo.GetGuideGroup() == this.ForceGuideGroupIndex&&mForceGuideGroupSubIndex == tempInfo.GetGuideSubIndex()-1)
        {
		    Singleton<LTRookieGuideManager>.Instance.IsGuideBtn  = true;
		    Singleton<LTRookieGuideManager>.Instance.CurRookieInfo = tempInfo;
		    Singleton<sdUICharacter>.Instance.ShowLTRookieGuideUI(this.CurRookieInfo);
		}
	}

	/// <summary>
	/// Saved between sessions; a new player starts in group 1.
	/// </summary>
	public int ForceGuideGroupIndex{
		get{
			return LPlayerUtils.GetInt ("RookieGuide_ForceGuideGroupIndex", 1);
		}
		set{
			LPlayerUtils.Save("RookieGuide_ForceGuideGroupIndex", value);
		}
	}
	public void DoPlayerSliding(){

	}

	/// <summary>
	/// Grouped steps are blocked once a show-once step is seen and otherwise allowed only when
	/// current; ungrouped steps (-1) are allowed while their flag is unset, show-once or not.
	/// </summary>
	public bool IsCanShowGuideUI(int guideID){
		RookieGuideData data = mGuideTemplataInfo [guideID];
		if(data.groupIndex != -1){
			if(data.isShowOnce && GetShowGuideFlag(data.guideID)){
				return false;
			}else{
				if(data.groupIndex == Singleton<LTRookieGuideManager>.Instance.ForceGuideGroupIndex && Singleton<LTRookieGuideManager>.Instance.mForceGuideGroupSubIndex == data.groupSubIndex-1){
					return true;
				}
			}
		}else{
			if(!Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(data.guideID)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Thresholds: group 1 is the guided game; groups 1 and 2 also count as forced guidance, hide
	/// level rewards and mute suit music.
	/// </summary>
	public bool IsGuideGame(){
		if(this.IsShieldGuide)
			return false;
        else if (this.ForceGuideGroupIndex <= 1)
        {
            return true;
        }else{
			return false;
		}
	}

	public bool IsForceGuidance(){
		if(this.IsShieldGuide)
			return false;
        else if (this.ForceGuideGroupIndex <= 2)
        {
            return true;
        }else{
			return false;
		}
 	}

	public bool IsHideShowLevelReward(){
		if(this.IsShieldGuide)
			return false;
        else if (this.ForceGuideGroupIndex <= 2)
        {
            return true;
        }else{
			return false;
		}
 	}

	public bool IsGuideJoySkick(){
		if(this.IsShieldGuide)
			return false;
		if((this.isJoyStickGuide)&&ForceGuideGroupIndex == 1)
			return true;
		return false;
	}

	public int GetGuideGroupIndex(){
		if(this.IsShieldGuide)
			return -1;
		return ForceGuideGroupIndex;
	}

	/// <summary>
	/// Runs the first non-null entry whose flag is unset.
	/// </summary>
	public void ShowGuideByManualControl(LTGuideTrigger tri){
		if(Singleton<LTRookieGuideManager>.Instance.IsShieldGuide)
			return;
		for(int i=0;i<tri.mData.Count;i++){
			LTRookieGuideInfo info = tri.mData[i];
			if(info != null&& !Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(info.mGuideId)){
				tri.DoGuideByManualControl(i);
				return ;
			}
		}
	}

	/// <summary>
	/// Not gated by IsShieldGuide: true from group 3 on.
	/// </summary>
	public bool IsGuidePetSkillPlayBtn(){
		if(ForceGuideGroupIndex > 2)
			return true;
		return false;
	}

	public void CheckFingerGuide()
	{
		if(CurRookieInfo != null && CurRookieInfo.GetGuideType() == LTGuideType.FingerHintGuide)
			isBtnClickInFingerGuide = true;
		
	}

	public void PlayShowUIMusic(string soundPath){
		if(QualityManager.HideSound)
			return ;
		Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic (soundPath);
	}

	/// <summary>
	/// 进入购买换装界面，是否不会播放换装的音效
	/// </summary>
	/// <returns><c>true</c>, if show guide in select UI was ised, <c>false</c> otherwise.</returns>
	public bool IsShowGuideInSelectUI(){
		if(this.IsShieldGuide)
			return false;
        else if (this.ForceGuideGroupIndex <= 2)
        {
            return true;
        }else{
			return false;
		}
	}

	/// <summary>
	/// True until the PET_UPGRADE flag is saved, and also while in groups 1 and 2.
	/// </summary>
	public bool IsShowGuideInPetUI(){
		if(this.IsShieldGuide)
			return false;
		if(!GetShowGuideFlag(LTGuideID.PET_UPGRADE))
			return true;
		if (this.ForceGuideGroupIndex <= 2)
        {
            return true;
        }else{
			return false;
		}
	}
}

/// <summary>
/// groupIndex -1 marks a step outside any group; bgEnterTime keeps 0.3 when its parse fails.
/// </summary>
public class RookieGuideData{
	public int guideID;
	public int groupIndex = -1;
	public string guideDes;
	public LTGuideType guideType = LTGuideType.Force;
	public bool isGroupClosure;
	public int groupSubIndex = -1;
	public int nextGuideId;
	public bool isShowOnce;
	public string msgPos;
	public float bgEnterTime = 0.3f;
	public string soundPath;
	public string closeUISoundPath;
}
