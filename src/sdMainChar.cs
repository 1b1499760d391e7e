/*
 * Sets up the player hero. Create builds the model and UI avatar and fills the stats, and
 * InitFight must follow before combat to add the weapon skills, the job's roll skill, the touch
 * controller and the player clock. RefreshProp rebuilds Property from the global base properties,
 * the RoleProp row for the level and the equipment bonuses, and keeps current HP within the new
 * MaxHP. Suit changes set dressSuitID and show or hide the avatar's Dress node, and the suit also
 * picks the avatar's idle clip. The hero's death is passed on to the level.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class sdMainChar : sdGameActor
{
    public sdActorInterface Retainer;
    public GameObject avatarNode;
    public bool IsShowReliveUI = true;
    public bool IsFailShowRedScreen;
    public int dressSuitID = -1;

    public RoleJob BaseJob { get { return (RoleJob)GetProp("Job"); } }

    public object this[string key]
    {
        // A missing key gives an empty string, not null.
        get { return Property.ContainsKey(key) ? Property[key] : string.Empty; }
    }

    // The hero (model "Model/MainChar") with its stats and passive states, and its avatar for the UI ("Model/MainCharAvatar").
    public static sdMainChar Create(Transform parent)
    {
        GameObject go = Instantiate(Resources.Load("Model/MainChar")) as GameObject;
        go.name = "MainChar";
        go.transform.parent = parent;
        sdMainChar hero = go.AddComponent<sdMainChar>();
        hero.actorType = ActorType.AT_Player;
        // The name label shows the last selected role's name from SDNetGlobal.playerList.
        go.GetComponentInChildren<UnityEngine.UI.Text>().text = SDNetGlobal.playerList[SDNetGlobal.lastSelectRole].mRoleName;
        hero.avatarNode = Instantiate(Resources.Load("Model/MainCharAvatar")) as GameObject;
        hero.RefreshProp();
        hero.RefreshAvatar();
        hero.InitPassiveStates();
        return hero;
    }

    public void InitFight()
    {
        // The roll skill is looked up by Job, which RefreshProp always fills (0 by default).
        foreach (int id in Singleton<sdGameSkillMgr>.Instance.GetCurSkills()) skillTree.AddSkill(id);
        skillTree.AddSkill(Singleton<sdGameSkillMgr>.Instance.GetActiveRoll(this));
        FingerControl fc = new FingerControl();
        fc.SetActor(this);
        autoFight = fc;
        TargetEffectTarget = TargetEffect.Create();
        BindClock(TSingleton<TimeControlUtil>.GetSingleton().Player);
    }

    // Stats: the role record's base properties, the level's row of RoleProp, plus the equipped items, the weapon
    // in hand and the item its shared weapon level (weaponsharedlv) stands for.
    public void RefreshProp()
    {
        Hashtable baseProp = Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"] as Hashtable;
        // -1 marks that there is no HP yet, as on the call from Create, so HP starts full.
        int hp = Property.ContainsKey("HP") ? HP : -1;
        // Works on a copy, so the edits below leave the global base properties unchanged.
        Property = baseProp == null ? new Hashtable() : new Hashtable(baseProp);
        if (!Property.ContainsKey("Level")) Property["Level"] = 1;
        // Experience falls back to Exp, then to 0.
        if (!Property.ContainsKey("Experience")) Property["Experience"] = Property.ContainsKey("Exp") ? Property["Exp"] : 0;
        if (!Property.ContainsKey("Job")) Property["Job"] = 0;
        string[] keys = { "MaxHP", "AtkDmgMin", "AtkDmgMax", "Def", "Cri" };
        // A missing row sets the five stats to 0 and leaves MoveSpeed as it was.
        Hashtable row = sdConfDataMgr.Instance().GetTable("RoleProp")[GetProp("Level")] as Hashtable;
        foreach (string k in keys) Property[k] = row == null ? 0 : row[k];
        if (row != null) Property["MoveSpeed"] = row["MoveSpeed"];
        int weapon = Singleton<WeaponTemplateManager>.Instance.GetWeaponItemTempIdByIndex(Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex);
        WeaponSharedLvEquipManager.WeaponSharedLvEquipItem shared = WeaponSharedLvEquipManager.getEquipItemByWeapon(weapon);
        // The equipped items, the weapon and the item for its shared weapon level; a tid of 0 is
        // skipped.
        foreach (int tid in LTRoleAttrMgr.Instance.GetRoleCurEquipItemIDs().Concat(new[] { weapon, shared == null ? 0 : shared.TargetEquipTID }))
        {
            Hashtable item = tid == 0 ? null : sdConfDataMgr.Instance().GetItemById(tid.ToString());
            if (item == null) continue;
            foreach (string k in keys)
            {
                int v;
                // Only values that parse as ints add up: row MaxHP 500 plus an item's MaxHP 80
                // gives 580.
                if (item[k] != null && int.TryParse(item[k].ToString(), out v)) Property[k] = GetProp(k) + v;
            }
        }
        // HP 600 with a new MaxHP of 580 becomes 580; on the first call HP is full.
        Property["HP"] = hp < 0 ? MaxHP : Mathf.Min(hp, MaxHP);
    }

    public void SetDressBySid(string suitId, bool preview = false)
    {
        int sid;
        // A non-numeric suit id becomes -1, no suit.
        dressSuitID = int.TryParse(suitId, out sid) ? sid : -1;
        RefreshAvatar();
    }

    public void SetPlayerEmptyDress()
    {
        dressSuitID = -1;
        RefreshAvatar();
    }

    // The avatar's "Dress" node shows while a suit is worn.
    public void RefreshAvatar()
    {
        Transform dress = avatarNode.transform.Find("Dress");
        // Both 0 and -1 hide the Dress node.
        if (dress != null) dress.gameObject.SetActive(dressSuitID > 0);
    }

    public void PlayAvatarIdleAni()
    {
        int index = Singleton<LTRoleSuitManager>.Instance.GetIndexBySuitId(dressSuitID);
        SuitSimpleData suit = dressSuitID > 0 ? Singleton<LTRoleSuitManager>.Instance.GetSuitData(index) : null;
        // Falls back to "idle01" when no suit is worn or the suit has no idle clip name.
        ShowAvatarAni(suit != null && !string.IsNullOrEmpty(suit.IdelAniName) ? suit.IdelAniName : "idle01");
    }

    public float ShowAvatarAni(string clip)
    {
        Animation a = avatarNode.GetComponent<Animation>();
        // Without an Animation or the clip, nothing plays and 0 is returned; otherwise the clip's
        // length is returned.
        if (a == null || a[clip] == null) return 0f;
        a.Play(clip, PlayMode.StopAll);
        return a[clip].length;
    }

    protected override void OnDead()
    {
        base.OnDead();
        // The level is told only after the base death handling.
        if (sdGameLevel.instance != null) sdGameLevel.instance.OnMainCharDead();
    }
}
