/*
 * Builds a cache of outfit rows from the "dmdssuitconfig.suits" config table and answers lookups
 * against it by 1-based index, suit ID or related weapon. The cache fills lazily: most cache
 * readers call CheckSuitData first, which numbers rows in sorted-key order, so index and ID are
 * two views of the same rows. The equipped index is persisted through LPlayerUtils while the
 * previewed index lives only in memory, and index 0 on either side maps to suit ID -1, the default
 * outfit. Helpers also pick enter music and animation names, check ownership against
 * LocalRecordMgr's owned-suit record, and hide UI effects on a model.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One outfit row as cached by CheckSuitData: Index is its 1-based cache position, item ids are 0
/// where the cell is empty, showAniExtraSkinFilepath stays null for an empty cell, and the NoBuy
/// fields keep the table text unparsed.
/// </summary>
public class SuitSimpleData
{
	public int Index;
    public int suitID;
    public string suitName;
    public int item_1_id;
    public int item_2_id;
    public int item_3_id;
    public int item_4_id;
    public int item_5_id;
    public string ShowAniName;
    public string IdelAniName;
    public string soundPath;
    public int relevantWeaponID;
    public string suitPushUISoundPath;
    public bool IsPerspectiveEffect;
    public string[] showAniExtraSkinFilepath;
    public float EnterAniScaleTime;
    public string NoBuyAtkDmgMin;
    public string NoBuyAtkDmgMax;
    public string NoBuyDef;
    public string NoBuyMaxHP;
    public string NoBuyCri;
    public string NoBuyCombat;
	public int RandomWeight;
}


public class LTRoleSuitManager : Singleton<LTRoleSuitManager>
{
	/// <summary>
	/// Localization key used for the name shown when no outfit row applies.
	/// </summary>
	public const string EmptyDressNameKey = "EmptyDressName";

	/// <summary>
	/// Only OnBuySuitCallBack raises this in this class.
	/// </summary>
	public event CallBack_Void buySuitCallback;

    // 0 代表最初衣服；1,2,3...已购买衣服	
    public int CurRoleSuitIndex
	{
		// Persisted under the "CurRoleSuitIndex" player key, so the equipped outfit survives
		// restarts; reads give 0 when nothing is saved.
		set
		{
			LPlayerUtils.Save ("CurRoleSuitIndex", value);
		}
		get
		{
			return LPlayerUtils.GetInt ("CurRoleSuitIndex", 0);
		}
	}
    
    /// <summary>
    /// -1 for index 0; an index with no cached row throws KeyNotFoundException.
    /// </summary>
    public int CurRoleSuitID
    {
        get
        {
            return this.GetRoleSuitIdByIndex(this.CurRoleSuitIndex);
        }
    }

    public int CurShowRoleSuitID
    {
        get
        {
            return this.GetRoleSuitIdByIndex(this.curShowRoleSuitIndex);
        }
    }

    /// <summary>
    /// Kept only in memory, so it starts at 0 each session and CurShowRoleSuitID reads -1 until
    /// something sets it.
    /// </summary>
    private int curShowRoleSuitIndex;
    public int CurShowRoleSuitIndex
    {
        get
        {
            return this.curShowRoleSuitIndex;
        }
        set
        {
            this.curShowRoleSuitIndex = value;
        }
    }
	
	protected LTRoleSuitManager ()
	{
    }


	/// <summary>
	/// Keyed by Index (1, 2, 3...) and filled by CheckSuitData; key 0 is never stored because the
	/// default outfit has no row.
	/// </summary>
	Dictionary<int, SuitSimpleData> suitData = new Dictionary<int, SuitSimpleData> ();
	
	public int GetSuitCount()
	{
		CheckSuitData ();
		return suitData.Count;
	}
	
	/// <summary>
	/// Index 0 returns -1 without touching the cache; any other index must exist, since the
	/// dictionary indexer throws for negative or out-of-range values.
	/// </summary>
	public int GetRoleSuitIdByIndex(int pIndex)
	{
        this.CheckSuitData();
		if (pIndex == 0)
		{
			return -1;
		}
		return suitData[pIndex].suitID;
	}

    /// <summary>
    /// Maps the weapon template id to its BaseId through the item config, then returns a cached row
    /// whose relevantWeaponID matches, or null when none does.
    /// </summary>
    public SuitSimpleData GetSuitByRelevantWeapon(int weaponTID)
    {
        int weaponBaseId = int.Parse(sdConfDataMgr.Instance().GetItemById(weaponTID.ToString())["BaseId"].ToString());
        foreach (KeyValuePair<int, SuitSimpleData> pair in this.suitData)
        {
            if (pair.Value.relevantWeaponID == weaponBaseId)
            {
                return pair.Value;
            }
        }
        return null;
    }

    public string getSuitNameByRelevantWeapon(int weaponTID)
    {
        SuitSimpleData data = LTRoleSuitManager.Instance.GetSuitByRelevantWeapon(weaponTID);
        if (data != null)
        {
            return data.suitName;
        }
        return LanguageManager.GetString(LTRoleSuitManager.EmptyDressNameKey);
    }

    /// <summary>
    /// -1 comes only from index 0, so the default outfit gets the localized empty name; other
    /// indices read the cached row's name.
    /// </summary>
    public string getSuitNameBySuitIndex(int index)
    {
        int suitId = this.GetRoleSuitIdByIndex(index);
        if (suitId == -1)
        {
            return LanguageManager.GetString(LTRoleSuitManager.EmptyDressNameKey);
        }
        return this.GetSuitData(index).suitName;
    }

	//根据衣服id得到衣服名称
	public string getSuitNameBySuitId(int id)
	{
		SuitSimpleData data = LTRoleSuitManager.Instance.GetSuitDataBySuitID (id);
        if(data == null)
        {
            return LanguageManager.GetString(LTRoleSuitManager.EmptyDressNameKey);
        }
        return data.suitName;
    }

    //根据衣服id得到衣服头像图片名字
    public string getSuitHeadImageBySuitId(int id)
    {
        // Reads the raw config table rather than the cache, keyed by the ID as text; an ID with no
        // row gets the fixed fallback image name.
        System.Collections.Hashtable table = LTRoleSuitManager.Instance.GetSuitTabel();
        string key = id.ToString();
        if (!table.ContainsKey(key))
        {
            return "headimgxyy";
        }
        System.Collections.Hashtable itemTable = table[key] as System.Collections.Hashtable;
        return itemTable["HeadImg"].ToString();
    }

    /// <summary>
    /// Reverse of GetRoleSuitIdByIndex; returns -1 rather than 0 when no row carries the ID, so
    /// check the result before using it as an index.
    /// </summary>
    public int GetIndexBySuitId(int suitID)
    {
        this.CheckSuitData();
        foreach (KeyValuePair<int, SuitSimpleData> pair in this.suitData)
        {
            if (suitID == pair.Value.suitID)
            {
                return pair.Key;
            }
        }
        return -1;
    }
	/// <summary>
	/// Fills only while the cache is empty, so an empty table leaves nothing cached and is read
	/// again next call. Keys are sorted with ArrayList's default comparer; with string keys the
	/// order is textual, so "2", "10", "3" get indices 1 for "10", 2 for "2", 3 for "3". The "-1"
	/// row is skipped and uses no index.
	/// </summary>
	void CheckSuitData()
	{
		if (suitData.Count == 0) {

			Hashtable table = GetSuitTabel ();
			ArrayList keys = new ArrayList (table.Keys);
			keys.Sort ();
            int index = 0;
			for (int i = 0; i < keys.Count; i++)
            {
                if(keys[i].ToString() == "-1")
                {
                    continue;
                }
                Hashtable itemTable = (Hashtable)table[keys[i].ToString()];
                SuitSimpleData data = new SuitSimpleData();
                data.suitID = int.Parse(itemTable["SID"].ToString());
				// Each of the five item cells is read alike: an empty string gives 0, anything
				// else must parse as an int.
				int itemId = 0;
				if(itemTable["Item1.ItemID"].ToString()!=string.Empty){
					itemId = int.Parse(itemTable["Item1.ItemID"].ToString());
				}
						
                data.item_1_id = itemId;
				itemId = 0;
				if(itemTable["Item2.ItemID"].ToString()!=string.Empty){
					itemId = int.Parse(itemTable["Item2.ItemID"].ToString());
				}
                data.item_2_id = itemId;
				itemId = 0;
				if(itemTable["Item3.ItemID"].ToString()!=string.Empty){
					itemId = int.Parse(itemTable["Item3.ItemID"].ToString());
				}
                data.item_3_id = itemId;
				itemId = 0;
				if(itemTable["Item4.ItemID"].ToString()!=string.Empty){
					itemId = int.Parse(itemTable["Item4.ItemID"].ToString());
				}
                data.item_4_id = itemId;
				itemId = 0;
				if(itemTable["Item5.ItemID"].ToString()!=string.Empty){
					itemId = int.Parse(itemTable["Item5.ItemID"].ToString());
				}
                data.item_5_id = itemId;
                data.IdelAniName = itemTable["IdleAni"].ToString();
                data.ShowAniName = itemTable["EnterAni"].ToString();
                data.suitName = itemTable["Name"].ToString();
                data.soundPath = itemTable["EnterSoundPath"].ToString();
                data.suitPushUISoundPath = itemTable["SuitPushUISoundPath"].ToString();
                data.relevantWeaponID = int.Parse(itemTable["RelevantWeaponID"].ToString());
                // Only the value 1 turns the effect on.
                data.IsPerspectiveEffect = int.Parse(itemTable["PerspectiveEffect"].ToString()) == 1;

				// Semicolon-separated, so "a;b" gives two paths.
				string extraSkinPaths = itemTable["ShowAniExtraSkinFilePart"].ToString();
				if(!string.IsNullOrEmpty(extraSkinPaths)){
					data.showAniExtraSkinFilepath = extraSkinPaths.Split(';');
				}

                data.EnterAniScaleTime = float.Parse(itemTable["EnterAniScaleTime"].ToString());


				data.NoBuyAtkDmgMin = itemTable["NoBuyAtkDmgMin"].ToString();
				data.NoBuyAtkDmgMax = itemTable["NoBuyAtkDmgMax"].ToString();
				data.NoBuyDef = itemTable["NoBuyDef"].ToString();
				data.NoBuyMaxHP = itemTable["NoBuyMaxHP"].ToString();
				data.NoBuyCri = itemTable["NoBuyCri"].ToString();
				data.NoBuyCombat = itemTable["NoBuyCombat"].ToString();
				data.RandomWeight = int.Parse(itemTable["RandomWeight"].ToString());

                // Incremented before use so the first kept row gets 1, leaving 0 for the default
                // outfit and keeping Index equal to the dictionary key.
                index++;
                data.Index = index;
                suitData.Add(index,data);
			}
		}
	}

    /// <summary>
    /// 0 and negatives give null, so callers can treat the default outfit as having no row;
    /// positive indices past the cache throw.
    /// </summary>
    public SuitSimpleData GetSuitData(int pIndex)
    {
        this.CheckSuitData();
        if (pIndex <= 0)
        {
            return null;
        }
        return this.suitData[pIndex];
    }

    public SuitSimpleData GetSuitDataBySuitID(int sid)
    {
        this.CheckSuitData();
        using (Dictionary<int, SuitSimpleData>.Enumerator enumerator = this.suitData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.suitID == sid)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Counts straight from the config table without building the cache, skipping "-1" as
    /// CheckSuitData does; a missing table gives 0.
    /// </summary>
    public int GetRoleSuitCount()
    {
        Hashtable suitTabel = this.GetSuitTabel();
        int count = 0;
        if (suitTabel != null)
        {
            IDictionaryEnumerator enumerator = suitTabel.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string key = enumerator.Key.ToString();
                if (key != "-1")
                {
                    count++;
                }
            }
        }
        return count;
    }

    public Hashtable GetSuitTabel()
    {
        return sdConfDataMgr.Instance().GetTable("dmdssuitconfig.suits");
    }

    /// <summary>
    /// Silent when sound is hidden or IsShowGuideInSelectUI holds; an index with no row (0 or
    /// below) plays a fixed default clip instead of a suit sound.
    /// </summary>
    public void PlaySuitEnterMusic(int index)
    {
        if (QualityManager.HideSound)
        {
            return;
        }
        if (!this.IsPlaySuitEnterMusic())
        {
            return;
        }
        SuitSimpleData suitData = this.GetSuitData(index);
        if (suitData != null)
        {
            Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(suitData.soundPath);
        }
        else
        {
            Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic("UI_sound/chushi_show1");
        }
    }

    private bool IsPlaySuitEnterMusic()
    {
        if (Singleton<LTRookieGuideManager>.Instance.IsShowGuideInSelectUI())
        {
            return false;
        }
        return true;
    }

    public void PlayPetEnterMusic(string musicPath)
    {
        if (!this.IsPlayPetEnterMusic())
        {
            return;
        }
        if (!QualityManager.HideSound)
        {
            Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(musicPath);
        }
    }

    public bool IsPlayPetEnterMusic()
    {
        if (Singleton<LTRookieGuideManager>.Instance.IsShowGuideInPetUI())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The default outfit (-1) always counts as owned; otherwise the suit ID, as text, must be a
    /// key of the owned-suit record, and a missing record means not owned.
    /// </summary>
    public bool IsBuyCurSuit(int suitid)
    {
        if (suitid == -1)
        {
            return true;
        }
        Hashtable dressSuits = TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits();
        if (dressSuits != null)
        {
            if (dressSuits.ContainsKey(suitid.ToString()))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Highest cache Index among owned suits, e.g. owning rows at Index 2 and 5 gives 5; -1 when
    /// nothing is owned or no record exists.
    /// </summary>
    public int GetBuyLastSuitIndex()
    {
        Hashtable dressSuits = TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits();
        if (dressSuits != null)
        {
            int lastIndex = -1;
            using (Dictionary<int, SuitSimpleData>.Enumerator enumerator = this.suitData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    SuitSimpleData data = enumerator.Current.Value;
                    if (dressSuits.ContainsKey(data.suitID.ToString()) && (data.Index > lastIndex))
                    {
                        lastIndex = data.Index;
                    }
                }
            }
            return lastIndex;
        }
        return -1;
    }

    /// <summary>
    /// A suit ID with no row gets the fixed default animation name; otherwise the row's enter
    /// animation is read through its Index.
    /// </summary>
    public string GetRoleShowName(int suitID)
    {
        SuitSimpleData suitDataBySuitID = this.GetSuitDataBySuitID(suitID);
        if (suitDataBySuitID == null)
        {
            return "warrior_idle_01";
        }
        int index = suitDataBySuitID.Index;
        if (index == 0)
        {
            return "warrior_idle_01";
        }
        return Singleton<LTRoleSuitManager>.Instance.GetSuitData(index).ShowAniName;
    }

    /// <summary>
    /// Same lookup as GetRoleShowName, returning the idle animation.
    /// </summary>
    public string GetRoleIdleName(int suitID)
    {
        SuitSimpleData suitDataBySuitID = this.GetSuitDataBySuitID(suitID);
        if (suitDataBySuitID == null)
        {
            return "warrior_idle_01";
        }
        int index = suitDataBySuitID.Index;
        if (index == 0)
        {
            return "warrior_idle_01";
        }
        return Singleton<LTRoleSuitManager>.Instance.GetSuitData(index).IdelAniName;
    }

    /// <summary>
    /// Index 0 yields no row, so the default outfit never matches a weapon.
    /// </summary>
    public bool IsCurWeaponMathWithCurSuit()
    {
        int curWeaponBaseId = Singleton<sdGameItemMgr>.Instance.GetCurWeaponBaseId();
        SuitSimpleData suitData = this.GetSuitData(this.CurRoleSuitIndex);
        if (suitData != null && (suitData.relevantWeaponID == curWeaponBaseId))
        {
            return true;
        }
        return false;
    }


	/// <summary>
	/// The null check makes the call do nothing when nobody has subscribed.
	/// </summary>
	public void OnBuySuitCallBack()
	{
		if(buySuitCallback != null){
			buySuitCallback();
		}
	}

	/// <summary>
	/// Handles item slots 1 and 2 only: takes the last segment of each item's UI effect path as the
	/// effect name ("fx/ui/glow" gives "glow") and deactivates direct children of the anchor whose
	/// names contain it. Anchor "rendernode" means the model root; another anchor is searched under
	/// the model and skipped if absent. Suit -1, item id 0 or an empty path or anchor change
	/// nothing.
	/// </summary>
	public void HideSuitModelEffect(int suitId, GameObject model)
	{
		if (suitId == -1)
			return;
		SuitSimpleData suitdata = GetSuitDataBySuitID (suitId);
		Hashtable itemTable = null;
		string effectPath;
		string effectName;
		string nodeName ;
		if (suitdata.item_1_id != 0) {
			itemTable = sdConfDataMgr.Instance().GetItemById(suitdata.item_1_id.ToString());
			effectPath = itemTable["EffectPathUI"].ToString();
			nodeName = itemTable["EffectAnchor"].ToString();
			if(!string.IsNullOrEmpty(effectPath) && !string.IsNullOrEmpty(nodeName)){
				string[] pathSplit = effectPath.Split('/');
				effectName = pathSplit[(pathSplit.Length -1)];
				
				Transform parentNode;
				if(nodeName == "rendernode"){
					parentNode = model.transform;
				}else{
					parentNode = model.transform.FindChildByName(nodeName);
				}
				
				if(parentNode != null){
					for (int i = 0; i < parentNode.childCount; i++) {
						Transform t = parentNode.GetChild(i);
						if (t.name.Contains (effectName)) {
							t.gameObject.SetActive (false);
						}
					}
				}
			}
		}

		if (suitdata.item_2_id != 0) {
			itemTable = sdConfDataMgr.Instance().GetItemById(suitdata.item_2_id.ToString());
			effectPath = itemTable["EffectPathUI"].ToString();
			nodeName = itemTable["EffectAnchor"].ToString();
			if(!string.IsNullOrEmpty(effectPath) && !string.IsNullOrEmpty(nodeName)){
				string[] pathSplit = effectPath.Split('/');
				effectName = pathSplit[(pathSplit.Length -1)];
				
				Transform parentNode;
				if(nodeName == "rendernode"){
					parentNode = model.transform;
				}else{
					parentNode = model.transform.FindChildByName(nodeName);
				}
				
				if(parentNode != null){
					for (int i = 0; i < parentNode.childCount; i++) {
						Transform t = parentNode.GetChild(i);
						if (t.name.Contains (effectName)) {
							t.gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
}
