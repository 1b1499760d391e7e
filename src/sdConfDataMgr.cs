/*
 * Loads tab-separated text tables from Resources on first request, types each cell by the table's
 * type row, and caches the result by name. A missing file is cached as null. Thin getters wrap
 * GetTable and Row. A few members build and cache typed records, or fill other managers'
 * collections in LoadAll. The score helpers sum properties weighted by the score table.
 * OnRunCloneHaseTable copies loaded tables one per call under the same lock that GetTable uses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Config tables: src/Resources/Config/<name>.txt, tab-separated (names row, types row, rows; '#' = comment).
// GetTable(name): first column (typed) -> row Hashtable (column -> typed value); a table whose only other
// column is named "Value" maps key -> value. Loaded on first use and cached.
public class sdConfDataMgr
{
    static sdConfDataMgr m_Instance;
    readonly Dictionary<string, Hashtable> m_Tables = new Dictionary<string, Hashtable>();
    readonly Dictionary<string, Hashtable> m_Clones = new Dictionary<string, Hashtable>();
    Hashtable m_QuickEnd;
    Hashtable m_PackageDB;
    readonly Dictionary<int, LTPushManager.LevelItemPushConfigData> m_LevelPush = new Dictionary<int, LTPushManager.LevelItemPushConfigData>();

    public static sdConfDataMgr Instance()
    {
        if (m_Instance == null)
            m_Instance = new sdConfDataMgr();
        return m_Instance;
    }

    public Hashtable GetTable(string name)
    {
        lock (m_Tables)
        {
            Hashtable table;
            if (!m_Tables.TryGetValue(name, out table))
            {
                // A missing asset stores null, so later calls return null without trying to load
                // again.
                TextAsset text = Resources.Load<TextAsset>("Config/" + name);
                table = text == null ? null : Parse(text.text);
                m_Tables[name] = table;
            }
            return table;
        }
    }

    static Hashtable Parse(string text)
    {
        Hashtable table = new Hashtable();
        string[] names = null, types = null;
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            // Blank and '#' lines are skipped before the header is taken, so comments may precede
            // the names row.
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] cells = line.Split('\t');
            if (names == null) { names = cells; continue; }
            if (types == null) { types = cells; continue; }
            // The key takes the first column's type. An int key column must be looked up with an
            // int: Row("levelexp", 2015) finds the row and Row("levelexp", "2015") does not.
            object key = Cell(types[0], cells[0]);
            if (names.Length == 2 && names[1] == "Value")
            {
                // In a two-column table whose second column is Value, the key maps to the typed
                // value itself, and a missing cell reads as empty.
                table[key] = Cell(types[1], cells.Length > 1 ? cells[1] : "");
                continue;
            }
            Hashtable row = new Hashtable();
            // Short rows fill the missing cells with "", which becomes 0, 0f, false or "" by type.
            // A duplicate key overwrites the earlier row.
            for (int i = 0; i < names.Length; i++)
                row[names[i]] = Cell(types[i], i < cells.Length ? cells[i] : "");
            table[key] = row;
        }
        return table;
    }

    static object Cell(string type, string s)
    {
        s = s.Trim();
        switch (type.Trim())
        {
            // Empty int and float cells become zero. A bool is true only for "1" or "true" in any
            // letter case. Unknown types stay trimmed strings.
            case "int": return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
            case "float": return s.Length == 0 ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
            case "bool": return s == "1" || s.ToLowerInvariant() == "true";
            default: return s;
        }
    }

    Hashtable Row(string table, object key)
    {
        Hashtable t = GetTable(table);
        // Null when the table or key is missing, or when the entry is a plain value from a Value
        // table.
        return t == null ? null : t[key] as Hashtable;
    }

    static int[] Ints(object cell)
    {
        // Turns a semicolon list into ints, so "3;10;25" gives {3,10,25} and an int cell 5 gives
        // {5}. A null or empty cell gives null, not an empty array, and a non-numeric part throws.
        string s = cell == null ? "" : cell.ToString();
        if (s.Length == 0)
            return null;
        string[] parts = s.Split(';');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            values[i] = int.Parse(parts[i]);
        return values;
    }

    // Items: tid string -> row.
    public Hashtable GetItemTable() { return GetTable("item"); }
    public Hashtable GetItemById(string tid) { return Row("item", tid); }

    public string GetItemSpriteNameById(string tid)
    {
        Hashtable item = GetItemById(tid);
        // An unknown tid gives an empty string.
        return item == null ? string.Empty : item["IconPath"].ToString();
    }

    // Merge/production rows by input tid string (U1..U3 inputs, P1 product).
    public Hashtable GetItemProdsTabel() { return GetTable("itemprods"); }

    // Weapon awakening: null when the weapon is at its top awake level.
    public Hashtable GetFormula(string tid) { return Row("formula", tid); }

    // Exp of one item-upgrade step at level lv; null past the last level.
    public Hashtable GetItemUp(string tid, int lv)
    {
        // The tid only gates the lookup; the itemup row depends on lv alone, so every known item
        // shares the same level rows.
        return GetItemById(tid) == null ? null : Row("itemup", lv);
    }

    // Exp the role needs to leave this level; 0 at the top level.
    public int GetLevelExp(string job, string level)
    {
        // The key packs job and level as job*1000+level, so job "2" and level "15" give 2015.
        // Distinct pairs stay distinct only while level is below 1000. Non-numeric strings throw.
        Hashtable row = Row("levelexp", int.Parse(job) * 1000 + int.Parse(level));
        return row == null ? 0 : (int)row["Exp"];
    }

    public Hashtable GetSkillList() { return GetTable("skill"); }
    public Hashtable GetSkill(string id) { return Row("skill", id); }
    public Hashtable m_MonsterSkillInfo { get { return GetTable("monsterskill"); } }

    public Hashtable GetMonsterInfo(int tid) { return Row("Monster", tid); }
    public Hashtable GetLevelScoreTabel() { return GetTable("levelscore"); }

    public string GetShowStr(string key)
    {
        Hashtable t = GetTable("showstr");
        // An unknown key, or a missing showstr table, returns the key itself.
        return t != null && t.ContainsKey(key) ? t[key].ToString() : key;
    }

    public Hashtable GetPetTemplateTable() { return GetTable("pet"); }
    public Hashtable GetPetTemplate(string id) { return Row("pet", id); }

    // Combat score: sum of property x weight over the "score" table's rows (role and pet alike).
    int Score(System.Func<string, float> prop, int skillLevel)
    {
        float sum = 0f;
        foreach (DictionaryEntry e in GetTable("score"))
        {
            string name = e.Key.ToString();
            // Each score row is keyed by a property name and read for its Weight. The SkillLevel
            // row uses the skillLevel argument instead of a property.
            float weight = (float)((Hashtable)e.Value)["Weight"];
            sum += weight * (name == "SkillLevel" ? skillLevel : prop(name));
        }
        // Truncated, so a property of 100 at weight 0.5 plus SkillLevel 3 at weight 2.25 gives
        // 56.75, which becomes 56.
        return (int)sum;
    }

    static float Num(Hashtable props, string key)
    {
        object v = props == null ? null : props[key];
        float f;
        // A null table, a missing key or a non-numeric value counts as 0. Invariant parsing reads
        // "1.5" the same in any locale.
        return v != null && float.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
    }

    public int NewPlayerScore()
    {
        // With no level instance the score is 0. Role scores pass skill level 0, so a SkillLevel
        // row adds nothing.
        if (sdGameLevel.instance == null)
            return 0;
        return Score(p => LTRoleAttrMgr.Instance.GetRoleAttr(p), 0);
    }

    public int GetNewPetScore(ulong dbid, int skillLevel)
    {
        Hashtable props = Singleton<sdNewPetMgr>.Instance.GetPetPropertyFromDBID(dbid);
        return Score(p => Num(props, p), skillLevel);
    }

    public int GetNewPetScoreByTemplateID(int tid, int skillLevel)
    {
        Hashtable template = GetPetTemplate(tid.ToString());
        return Score(p => Num(template, p), skillLevel);
    }

    // Loops the model's idle clip (the first clip whose name holds "idle", else its default clip).
    public void OnModelPlayIdleAnm(GameObject model)
    {
        // A null model, or no Animation on it or its children, does nothing. Otherwise the first
        // Animation found is used.
        Animation anim = model == null ? null : model.GetComponentInChildren<Animation>();
        if (anim == null)
            return;
        foreach (AnimationState state in anim)
        {
            // Lower-casing lets names such as "Idle01" match.
            if (state.name.ToLowerInvariant().Contains("idle"))
            {
                state.wrapMode = WrapMode.Loop;
                anim.Play(state.name);
                return;
            }
        }
        // The fallback leaves the default clip's wrap mode unchanged.
        anim.Play();
    }

    // Role stars per suit, 0..5, saved.
    public int GetRoleStarLevel(int suitId) { return LPlayerUtils.GetInt("RoleStarLevel_" + suitId, 0); }
    /// <summary>
    /// Clamping means AddRoleStarLevel at 5 saves 5 again, and negative levels save 0.
    /// </summary>
    public void SetRoleStarLevel(int suitId, int level) { LPlayerUtils.Save("RoleStarLevel_" + suitId, Mathf.Clamp(level, 0, 5)); }
    public void AddRoleStarLevel(int suitId) { SetRoleStarLevel(suitId, GetRoleStarLevel(suitId) + 1); }

    // Per-role settings, saved; "" when unset.
    public string GetRoleSetting(string key) { return LPlayerUtils.GetString("RoleSetting_" + key, string.Empty); }
    public void SetRoleSetting(string key, string value) { LPlayerUtils.Save("RoleSetting_" + key, value); }

    // Sweep settings: int level id -> QuickEndConfigData.
    public Hashtable getQuickEndConfig()
    {
        // Built once on first call and cached, so later reads never see a changed quickend table.
        // Duplicate levelids keep the last row.
        if (m_QuickEnd == null)
        {
            m_QuickEnd = new Hashtable();
            foreach (DictionaryEntry e in GetTable("quickend"))
            {
                Hashtable row = (Hashtable)e.Value;
                QuickEndConfigData data = new QuickEndConfigData();
                data.levelid = (int)row["levelid"];
                data.quickEndTime = (int)row["quickEndTime"];
                data.coin = (int)row["coin"];
                // Empty list cells become empty arrays here, while package and VIP records keep
                // null.
                data.items = Ints(row["items"]) ?? new int[0];
                data.itemsPercent = Ints(row["itemsPercent"]) ?? new int[0];
                data.minCounts = Ints(row["minCounts"]) ?? new int[0];
                data.maxCounts = Ints(row["maxCounts"]) ?? new int[0];
                m_QuickEnd[data.levelid] = data;
            }
        }
        return m_QuickEnd;
    }

    // Reward box and push offer of a level-map index.
    public LTPushManager.LevelItemPushConfigData getLevelItemPushConfig(int index)
    {
        LTPushManager.LevelItemPushConfigData data;
        // Misses are cached too: an index with no row stores null and is not looked up again.
        if (!m_LevelPush.TryGetValue(index, out data))
        {
            Hashtable row = Row("levelitempush", index);
            data = row == null ? null : new LTPushManager.LevelItemPushConfigData(row);
            m_LevelPush[index] = data;
        }
        return data;
    }

    // Gift packages: int package id -> ItemPackageData.
    public Hashtable m_ItemPackageDB
    {
        get
        {
            if (m_PackageDB == null)
            {
                m_PackageDB = new Hashtable();
                foreach (DictionaryEntry e in GetTable("itempackage"))
                {
                    Hashtable row = (Hashtable)e.Value;
                    ItemPackageData data = new ItemPackageData();
                    data.packageID = (int)row["packageID"];
                    // Empty list cells stay null in these records.
                    data.suitIDs = Ints(row["suitIDs"]);
                    data.itemTIDs = Ints(row["itemTIDs"]);
                    data.itemCounts = Ints(row["itemCounts"]);
                    m_PackageDB[data.packageID] = data;
                }
            }
            return m_PackageDB;
        }
    }

    // Worker-thread step before a level: deep-copies one loaded table not yet copied; true once all are.
    public bool OnRunCloneHaseTable()
    {
        // Picks the first loaded, not-yet-copied table in enumeration order under the lock, and
        // copies it outside the lock. Each call copies at most one table, so a caller repeats
        // until it returns true. Null (missing) tables are never picked.
        string name = null;
        Hashtable source = null;
        lock (m_Tables)
        {
            foreach (KeyValuePair<string, Hashtable> t in m_Tables)
                if (t.Value != null && !m_Clones.ContainsKey(t.Key)) { name = t.Key; source = t.Value; break; }
        }
        if (name == null)
            return true;
        Hashtable copy = new Hashtable();
        // Row Hashtables get a shallow Clone, so the copy can change cells without touching the
        // cached row. Plain values from Value tables are copied as they are.
        foreach (DictionaryEntry e in source)
            copy[e.Key] = e.Value is Hashtable ? ((Hashtable)e.Value).Clone() : e.Value;
        lock (m_Tables)
            m_Clones[name] = copy;
        return false;
    }

    // Start hook: hands the tables that managers take through their Init methods.
    public void LoadAll()
    {
        // Each table is parsed on first use here. A missing file hands the manager null.
        Singleton<LTShopManager>.Instance.InitData(GetTable("shop"));
        Singleton<LTRookieGuideManager>.Instance.InitData(GetTable("rookieguide"));
        WeaponSharedLvEquipManager.Init(GetTable("weaponsharedlv"));
        LoadWeaponTemplates();
        LoadVipList();
    }

    void LoadWeaponTemplates()
    {
        Dictionary<int, WeaponTempData> list = Singleton<WeaponTemplateManager>.Instance.mData;
        // The manager's dictionary is cleared and refilled, so a repeat call replaces entries
        // instead of adding to them. Entries are keyed by templateID, and the last duplicate wins.
        list.Clear();
        foreach (DictionaryEntry e in GetTable("weapontemplate"))
        {
            Hashtable row = (Hashtable)e.Value;
            WeaponTempData data = new WeaponTempData();
            data.templateID = (int)row["templateID"];
            data.WName = row["WName"].ToString();
            data.itemID = (int)row["itemID"];
            data.showWepaonId = (int)row["showWepaonId"];
            data.weaponSkillList = Ints(row["weaponSkillList"]) ?? new int[0];
            list[data.templateID] = data;
        }
    }

    void LoadVipList()
    {
        Dictionary<int, VipData> list = Singleton<LTVipManager>.Instance.vipList;
        // Cleared and refilled like the weapon templates, keyed by vipLevel.
        list.Clear();
        foreach (DictionaryEntry e in GetTable("vip"))
        {
            Hashtable row = (Hashtable)e.Value;
            VipData data = new VipData();
            data.vipLevel = (int)row["vipLevel"];
            data.vipName = row["vipName"].ToString();
            data.suitID = (int)row["suitID"];
            data.ItemIDs = Ints(row["ItemIDs"]);
            data.ItemCounts = Ints(row["ItemCounts"]);
            list[data.vipLevel] = data;
        }
    }
}
