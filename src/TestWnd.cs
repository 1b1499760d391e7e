using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using DG.Tweening;
using System;
using System.Reflection;

public class TestWnd : RPGPanelBase<TestWnd>
{  
    /// <summary>
    /// Dress id typed in the dress test section; both the dress data buttons and the dress look
    /// buttons use it as typed.
    /// </summary>
    private string dressId = string.Empty;

    /// <summary>
    /// Camera rotation x, y and duration as typed; they are parsed with float.Parse only when the
    /// rotate button is pressed.
    /// </summary>
    private string E_rotatex = string.Empty;
    private string E_rotatey = string.Empty;
    private string E_rotatet = string.Empty;

    /// <summary>
    /// Shared by every row of the PayTest section, so typing an id or count in one row changes it
    /// in all the other rows.
    /// </summary>
    private string id = string.Empty;
    private string count = string.Empty;

    /// <summary>
    /// Scroll positions for the scroll views in OnGUI; they live in fields because immediate-mode
    /// GUI keeps no state between calls.
    /// </summary>
    private Vector2 scroll;
    private Vector2 mainch_pro;
    private Vector2 p_pro;
    private Vector2 l_pro;
    private Vector2 s_pro;

    /// <summary>
    /// Foldout states of the MainCharBaseProp section, for the role, pet, level and skill lists.
    /// </summary>
    private bool showCHp;
    private bool showPTp;
    private bool showLTp;
    private bool showSTp;
    #region 显示隐藏

    public void Update()
    {
        // The touch check short-circuits, so GetTouch(4), the fifth finger, is read only once at
        // least five touches exist; it fires on the frame that finger lands.
        if (Input.GetKeyDown(KeyCode.I) || (Input.touchCount >= 5 && Input.GetTouch(4).phase == TouchPhase.Began))
        {
            // Flips the first child, the panel's visible root, while this object and its Update
            // keep running.
            transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeInHierarchy);
        }
    }

    /// <summary>
    /// Both base hooks get empty bodies, so this panel does no cancel-list bookkeeping.
    /// </summary>
    protected override void Add2CancelList() {}
    protected override void RemoveFromCancelList(){}

    #endregion

    public static void init()
    {
        init(false);
    }
    public static void init(bool isActive)
    {
        // The callback receives the loaded panel and sets its first child to the requested state.
        UIManagerExten.LoadPanel<TestWnd>("LocalUIPrefab/UITestWnd",
            (obj) =>
            {
                obj.transform.GetChild(0).gameObject.SetActive(isActive);
            }, false);
    }
    #region 函数

    /// <summary>
    /// Logs the type name followed directly by the id; for example, a type printed as X with id 5
    /// logs "X5".
    /// </summary>
    private static void GetPackageCall(GetPackageCallbackType type, int id)
    {
        Debug.Log(type.ToString() + id);
    }

    /// <summary>
    /// Each check is a separate if rather than else-if; since the names differ, one click runs at
    /// most one branch. Input fields are parsed with int, uint or ulong Parse, so empty or
    /// non-numeric text throws before any action runs.
    /// </summary>
    public override void OnButtonClicked(UnityEngine.UI.Button btn)
    {
        if (btn.name == "Unlock")
        {
            UnlockAllLevel(true);
        }
        if (btn.name == "lUnlock")
        {
            UnlockAllLevel(false);
        }
        if (btn.name == "UnlockOne")
        {
            // StarNum must hold three numbers split by '_'; for example, "3_2_1" gives {3, 2, 1},
            // and fewer parts throw IndexOutOfRangeException.
            string[] starstr = getPanelObject<InputField>("StarNum").text.Split('_');
            sdLevelInfo.EndLevel(uint.Parse(getPanelObject<InputField>("LevelID").text), new int[] { int.Parse(starstr[0]), int.Parse(starstr[1]), int.Parse(starstr[2]) });
        }
        if (btn.name == "LearnAllActiveSkill")
        {
            LearnAllSkill();
        }
        if (btn.name == "AddSPoint")
        {
            // Adds 100 to the stored skill points first, then reads the new total back for the
            // skill manager, and only then writes the record.
            HashTableUtils.AddInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.SkillPoint, 100);
            sdGameSkillMgr.Instance.SetSkillPoint(HashTableUtils.GetInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.SkillPoint, "0"));
            RoleRecordData.Save();
        }
        if (btn.name == "GetItem")
        {
            // Item template id and count come from the itid and icnt fields; the first argument is
            // always 0 here.
            sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, int.Parse(getPanelObject<InputField>("itid").text), int.Parse(getPanelObject<InputField>("icnt").text));    
        }
        if (btn.name == "RemoveItem")
        {
            RemoveItem(ulong.Parse(getPanelObject<InputField>("Removeiid").text));  
        }
        if (btn.name == "GetMoney")
        {
            // The same field sets both diamonds and coins to that amount; this is an assignment,
            // not an addition.
            sdGameItemMgr.Instance.SetDiamond(int.Parse(getPanelObject<InputField>("GetMoneyCount").text));
            sdGameItemMgr.Instance.SetCoin(int.Parse(getPanelObject<InputField>("GetMoneyCount").text));
        }
        if (btn.name == "GetPet")
        {
            // Sends twenty separate pet-add notifications, all for id 934.
            for (int i = 0; i < 20; i++)
            {
                sdPetMsg.msg_SC_PET_ADD_NTF_Offline(934);
            }
        }
        if (btn.name == "Close")
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        if (btn.name == "GC")
        {
            GC.Collect();
        }
        // As shown, this branch only runs a garbage collection, the same as the GC button.
        if(btn.name == "deleteCfg")
        {
            GC.Collect();
        }
        if (btn.name == "deleteRoledata")
        {
            // The role record is cleared before the collection runs.
            RoleRecordData.ClearData();
            GC.Collect();
        }
    }

    /// <summary>
    /// Ids below 999 take the bag path and the rest take the equipment path; for example, 5 goes to
    /// the bag, while 999 and 1000 go to equipment.
    /// </summary>
    private void RemoveItem(ulong uuid)
    {
        if (uuid < 999)
        {
            sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_LEAVE_NTF_Offline(uuid);
        }
        else
        {
            sdItemMsg.msg_SCID_ROLE_EQUIP_SINGLE_LEAVE_NTF_Offline(uuid);
        }

    }

    /// <summary>
    /// Walks the whole skill config and keeps active skills (byIsPassive 0) whose byJob matches the
    /// role's stored job. It sends one offline skill-info notification per match, with the uid
    /// parsed from its string. byJob and byIsPassive must be boxed ints or the casts throw, and the
    /// record is saved once after the loop.
    /// </summary>
    private static void LearnAllSkill()
    {
        Hashtable alllist = sdConfDataMgr.Instance().GetSkillList();
        int userjob = HashTableUtils.GetInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.Job, "0");
        foreach (DictionaryEntry item in alllist)
        {
            Hashtable skill = item.Value as Hashtable;
            int sjob = (int)skill["byJob"];
            int sispass = (int)skill["byIsPassive"];
            if (sispass == 0/*主动技能*/&& userjob == sjob/*玩家职业匹配*/)
            {
                sdSkillMsg.msg_SCID_SKILL_INFO_NTF_Offline((uint)(int.Parse(skill["uid"] as string)));
            }
        }
        RoleRecordData.Save();
    }

    /// <summary>
    /// Marks every in-memory level valid, with zero uses and 3 crystals. With isSave, the stored
    /// level table is cleared and rebuilt with one entry per level, keyed by level id, then saved.
    /// With false, only the LevelItem objects change.
    /// </summary>
    private static void UnlockAllLevel(bool isSave)
    {
        LevelItem[] items = sdLevelInfo.levelInfos;
        Hashtable localTable = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
        if (isSave)
            localTable.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            LevelItem lvInfo = items[i];
            lvInfo.valid = true;
            lvInfo.usedTimes = 0;
            lvInfo.crystal = 3;

            if (isSave)
            {
                Hashtable loaclInfo = new Hashtable();
                HashTableUtils.SetUInt(loaclInfo, LocalRecordKey.LevelID, (uint)lvInfo.levelID);
                loaclInfo[LocalRecordKey.LevelUsedTimes] = 0.ToString();
                loaclInfo[LocalRecordKey.LevelStar] = "3";
                loaclInfo[LocalRecordKey.LevelStar_List] = "1_1_1";
                // The key is read back from the entry, so it is in whatever form SetUInt stored
                // the level id.
                localTable.Add(loaclInfo[LocalRecordKey.LevelID], loaclInfo);
            }
        }
        if (isSave)
            RoleRecordData.Save();
    }

    #endregion

    /// <summary>
    /// Set from the checkbox OnGUI draws while the Log panel toggle is on; it is public, so other
    /// code can read it.
    /// </summary>
    public bool droplog = false;

    /// <summary>
    /// Set from the checkbox OnGUI draws while the DebugDraw panel toggle is on.
    /// </summary>
    public bool DebugDraw = false;

    /// <summary>
    /// Unity can call this several times per frame, once per GUI event, so every section and lookup
    /// below reruns each time. The sections are independent ifs, each gated by a prefab toggle that
    /// is looked up on every call.
    /// </summary>
    public void OnGUI()
    {
        if (getPanelObject<Toggle>("ShowDebug").isOn)
        {
            GUILayout.Label("时装测试");
            GUILayout.BeginHorizontal();
            GUILayout.Label("传入ID:");
            dressId = GUILayout.TextField(dressId);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("套装数据");
            if (GUILayout.Button("装备皮肤"))
            {
                sdItemMsg.notifyDressItem(dressId, 1);
            }
            if (GUILayout.Button("卸掉皮肤"))
            {
                sdItemMsg.notifyDressItem(dressId, 0);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("套装外观");
            if (GUILayout.Button("换套装"))
            {
                sdGameLevel.instance.mainChar.SetDressBySid(dressId, true);
            }
            if (GUILayout.Button("清套装外观"))
            {
                sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
            }
            GUILayout.EndHorizontal();

            // The global entries are cast with as, so a value that is not a Hashtable becomes null
            // and Count throws.
            if (Singleton<sdGlobalDatabase>.Instance.globalData["MainCharDressInfo"] != null)
            {
                GUILayout.Label("sdGlobalDatabase_Dress:" + (Singleton<sdGlobalDatabase>.Instance.globalData["MainCharDressInfo"] as Hashtable).Count);
            }
            if (RoleRecordData.GetTable(LocalRecordKey.Dress) != null)
            {
                Hashtable table = RoleRecordData.GetTable(LocalRecordKey.Dress);
                GUILayout.Label("RoleRecordData_Dress:" + table.Count);
            }
            if (Singleton<sdGlobalDatabase>.Instance.globalData["MainCharItemInfo"] != null)
            {
                GUILayout.Label("sdGlobalDatabase_Item:" + (Singleton<sdGlobalDatabase>.Instance.globalData["MainCharItemInfo"] as Hashtable).Count);
            }
            if (RoleRecordData.GetTable(LocalRecordKey.Equip) != null)
            {
                Hashtable table = RoleRecordData.GetTable(LocalRecordKey.Equip);
                GUILayout.Label("RoleRecordData:_Item:" + table.Count);
            }
        }


        if (getPanelObject<Toggle>("ShowItemDB").isOn)
        {
            bool hasremove = false;
            // 999999 is only a placeholder; it is used only when a remove button has set
            // hasremove.
            ulong uuid = 999999;
            if (Singleton<sdGameItemMgr>.Instance.itemDB != null)
            {
                scroll = GUILayout.BeginScrollView(scroll);
                foreach (DictionaryEntry item in Singleton<sdGameItemMgr>.Instance.itemDB)
                {
                    sdGameItem eitem = item.Value as sdGameItem;
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("移除", GUILayout.Width(40)))
                    {
                        hasremove = true;
                        uuid = eitem.instanceID;
                    }
                    // The config row for the template must exist, or indexing its ShowName throws.
                    GUILayout.Box("ID:" + eitem.instanceID + "_tid:" + eitem.templateID + "__pos:" + eitem.equipPos + "_" + sdConfDataMgr.Instance().GetItemById(eitem.templateID.ToString())["ShowName"] + "_数量:" + eitem.count + "_背包:" + eitem.bagIndex + "       ");
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
                // Removal waits until the loop and scroll view have ended, so itemDB is not
                // changed while it is enumerated, and at most one item is removed per pass.
                if (hasremove)
                {
                    RemoveItem(uuid);
                }
            }
        }
        // This Log toggle also gates the drop-log checkbox near the end of OnGUI.
        if (getPanelObject<Toggle>("Log").isOn)
        {
            GUILayout.Label("x值");
            E_rotatex = GUILayout.TextField(E_rotatex);
            GUILayout.Label("y值");
            E_rotatey = GUILayout.TextField(E_rotatey);
            GUILayout.Label("时间");
            E_rotatet = GUILayout.TextField(E_rotatet);
            if (GUILayout.Button("开始旋转"))
            {
                // Empty or non-numeric text throws FormatException when the button is pressed.
                sdGameLevel.instance.mainCamera.SetCameraRotation(float.Parse(E_rotatex), float.Parse(E_rotatey), float.Parse(E_rotatet));
            }
        }
        // Every row here reuses id and count, so a value typed in one row shows in all rows; all
        // parsing happens on the button press.
        if (getPanelObject<Toggle>("PayTest").isOn)
        {
            GUILayout.Label(LAldenia.Instance.UID);
            GUILayout.BeginHorizontal(GUILayout.MinWidth(300));
            GUILayout.Label("金币:");
            int jcount = LItemManager.Instance.GetItem(2).Count;
            GUILayout.Label(jcount.ToString(), GUILayout.MinWidth(50));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("钻石:");
            int zcount = LItemManager.Instance.GetItem(1).Count;
            GUILayout.Label(zcount.ToString(), GUILayout.MinWidth(50));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("ID:");
            id = GUILayout.TextField(id);
            GUILayout.Label("数量:");
            count = GUILayout.TextField(count);

            if (GUILayout.Button("购买"))
            {
                // The buy, upgrade and max-level buttons each pass null first, then log the result
                // code, the message and both returned ints, joined by '_'.
                LPayLogicExten.dealBuy(null, int.Parse(id), int.Parse(count), true, (r, i1, i2) =>
                {
                    Debug.Log(r.code + "_" + r.message + "_" + i1 + "_" + i2);
                });
            }
            if (GUILayout.Button("升级"))
            {
                LPayLogicExten.dealUpgrade(null, int.Parse(id), int.Parse(count), (r, i1, i2) =>
                {
                    Debug.Log(r.code + "_" + r.message + "_" + i1 + "_" + i2);
                });
            }
            if (GUILayout.Button("满级"))
            {
                LPayLogicExten.dealQuickUpgrade(null, int.Parse(id), int.Parse(count), (r, i1, i2) =>
                {
                    Debug.Log(r.code + "_" + r.message + "_" + i1 + "_" + i2);
                });
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("碎片ID:");
            id = GUILayout.TextField(id);
            GUILayout.Label("数量:");
            count = GUILayout.TextField(count);

            if (GUILayout.Button("更新碎片"))
            {
                sdPetMsg.msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(int.Parse(id), int.Parse(count));
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("礼包:");
            id = GUILayout.TextField(id);

            if (GUILayout.Button("获得礼包"))
            {
                Singleton<ItemPackageMgr>.Instance.notifyGetPackageItem(int.Parse(id));
            }

            if (GUILayout.Button("测试推送礼包"))
            {
                Debug.LogError("测试推送礼包:" + Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled(int.Parse(id)));
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("页面ID:");
            id = GUILayout.TextField(id);
            if (GUILayout.Button("测试页面推送礼包"))
            {
                Debug.LogError("测试页面推送礼包:" + Singleton<ServerDataManager>.Instance.tryPushPackage(int.Parse(id)));
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("解锁关卡类型:");
            id = GUILayout.TextField(id);
            GUILayout.Label("数量:");
            count = GUILayout.TextField(count);

            if (GUILayout.Button("解锁关卡"))
            {
                // A new LSDKInf_Imply is created on each press; the id field is cast to
                // LOpenLevelType and the count field gives the amount.
                LSDKInf lsdk = new LSDKInf_Imply();
                lsdk.OpenLevel(int.Parse(count), (LOpenLevelType)((int.Parse(id))));
            }

            GUILayout.EndHorizontal();

            if (GUILayout.Button("已解锁关卡"))
            {
                Debug.LogError("已解锁关卡" + ((LSDKInf)new LSDKInf_Imply()).GetGameLevel(true));
            }


            if (GUILayout.Button("物品数据Log"))
            {
                Debug.LogError(LItemManager.Instance.GetItemDataString());
            }

            #region 

            GUILayout.BeginHorizontal();
            GUILayout.Label("ItemID:");
            id = GUILayout.TextField(id);
            GUILayout.Label("数量:");
            count = GUILayout.TextField(count);
            // isBasicDataChanged is a field so the checkbox keeps its state between GUI passes.
            isBasicDataChanged = GUILayout.Toggle(isBasicDataChanged, "基础数据已改变");
            if (GUILayout.Button("物品数量变化接口"))
            {
                ((LSDKInf)new LSDKInf_Imply()).ChangeItemCount(int.Parse(id), int.Parse(count), isBasicDataChanged);
            }
            GUILayout.EndHorizontal();
            #endregion

            // The item data string is rebuilt on every GUI pass while this section is shown.
            string str = LItemManager.Instance.GetItemDataString();
            GUILayout.Label(str);
        }

        if (getPanelObject<Toggle>("MainCharBaseProp").isOn)
        {
            showCHp = GUILayout.Toggle(showCHp, "显示角色属性");
            GUILayout.BeginHorizontal();
            GUILayout.Label("增加等级");
            rolelevel = GUILayout.TextField(rolelevel);
            if (GUILayout.Button("增加角色等级"))
            {
                // Runs AddExp rolelevel times, so "3" gives three calls, each reading the current
                // Exp from MainCharBaseProp again; the loop bound is reparsed on every iteration.
                for (int i = 0; i < int.Parse(rolelevel); i++)
                {
                    sdEnterScene.msg_SCID_SELF_BASE_PRO_AddExp((int)(Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"] as Hashtable)["Exp"]);
                }
            }
            GUILayout.EndHorizontal();
            if (showCHp)
            {
                Hashtable ht = Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"] as Hashtable;
                mainch_pro = GUILayout.BeginScrollView(mainch_pro);
                foreach (DictionaryEntry item in ht)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(item.Key.ToString(), GUILayout.Width(200));
                    GUILayout.Label(item.Value.ToString(), GUILayout.Width(100));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }

            showPTp = GUILayout.Toggle(showPTp, "显示宠物属性");
            if (showPTp)
            {
                SClientPetInfo pt = sdNewPetMgr.Instance.GetPetInfo(sdNewPetMgr.Instance.GetCarriedPetuID());
                // With no carried pet, this return ends OnGUI for the pass, so the level and skill
                // lists and the toggles below are not drawn.
                if (pt == null)
                    return;
                // Lists every public instance field of the pet info by reflection; a null field
                // value makes ToString throw.
                FieldInfo[] ft = typeof(SClientPetInfo).GetFields(BindingFlags.Instance | BindingFlags.Public);
                p_pro = GUILayout.BeginScrollView(p_pro);
                for (int i = 0; i < ft.Length; i++)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(ft[i].ToString(), GUILayout.Width(200));
                    GUILayout.Label(ft[i].GetValue(pt).ToString(), GUILayout.Width(100));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }
            showLTp = GUILayout.Toggle(showLTp, "显示关卡属性");
            if (showLTp)
            {
                l_pro = GUILayout.BeginScrollView(l_pro, GUILayout.Width(500));
                LevelItem[] levelList = sdLevelInfo.levelInfos;
                for (int i = 0; i < levelList.Length; i++)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(levelList[i].levelID.ToString(), GUILayout.Width(100));
                    GUILayout.Label(levelList[i].valid.ToString(), GUILayout.Width(100));
                    GUILayout.Label(levelList[i].crystal.ToString(), GUILayout.Width(100));
                    int[] starlist = levelList[i].StarList;
                    string str = string.Empty;
                    // Joins the stars with '_', so {3, 2, 1} gives "3_2_1"; an empty list leaves
                    // the label empty.
                    if (starlist.Length > 0)
                    {
                        str = starlist[0].ToString();
                        for (int j = 1; j < starlist.Length; j++)
                        {
                            str += "_" + starlist[j].ToString();
                        }
                    }
                    GUILayout.Label(str, GUILayout.Width(100));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }

            showSTp = GUILayout.Toggle(showSTp, "显示技能属性");
            if (showSTp)
            {
                s_pro = GUILayout.BeginScrollView(s_pro, GUILayout.Width(500));
                Hashtable skillList = sdGameSkillMgr.Instance.GetCurWeaponSkillList();
                // Each value must be an sdGameSkill; its template id keys the config lookup, and
                // that config entry must contain strName.
                IDictionaryEnumerator itr = skillList.GetEnumerator();
                while (itr.MoveNext())
                {
                    GUILayout.BeginHorizontal();

                    int skillid = (itr.Value as sdGameSkill).templateID;
                    Hashtable skillinfoT = sdConfDataMgr.Instance().GetSkill(skillid.ToString());
                    string str = sdGameSkillMgr.Instance.GetSkillLevel(skillid).ToString();
                    string strname = skillinfoT["strName"].ToString();
                    string stetail = sdGameSkillMgr.Instance.GetSkillDes(skillid);
                    bool isMaxlevel = sdGameSkillMgr.Instance.IsMaxSkillLevel(skillid);

                    GUILayout.Label(skillid.ToString(), GUILayout.Width(100));
                    GUILayout.Label(strname, GUILayout.Width(100));
                    GUILayout.Label(str, GUILayout.Width(100));
                    GUILayout.Label(isMaxlevel.ToString(), GUILayout.Width(100));
                    GUILayout.Label(stetail, GUILayout.Width(100));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }
        }
        if (getPanelObject<Toggle>("Log").isOn)
        {
            droplog = GUILayout.Toggle(droplog, "显示物品掉落Log");
        }
        if (getPanelObject<Toggle>("DebugDraw").isOn)
        {
            DebugDraw = GUILayout.Toggle(DebugDraw, "调试绘制Log");
        }
    }

    public override void TryPushCurUIPackage()
    {

    }


    #region 

    private bool isBasicDataChanged = false;

    /// <summary>
    /// These four values are only stored by DebugDrawLine and DebugDrawSphere and are hidden from
    /// the Inspector; nothing in this class draws them.
    /// </summary>
    [HideInInspector]
    public Vector3 drawLine1;
    [HideInInspector]
    public Vector3 drawLine2;
    [HideInInspector]
    public Vector3 drawSpPos;
    [HideInInspector]
    public float drawSpSize;
    public void DebugDrawLine(Vector3 _drawLine1, Vector3 _drawLine2)
    {
        drawLine1 = _drawLine1;
        drawLine2 = _drawLine2;
    }
    public void DebugDrawSphere(Vector3 _drawSpPos, float _drawSpSize)
    {
        drawSpPos = _drawSpPos;
        drawSpSize = _drawSpSize;
    }
    #endregion

    #region 

    private string p_petid = "0";

    /// <summary>
    /// Typed count for the add-level button; it is parsed with int.Parse on each press.
    /// </summary>
    private string rolelevel = string.Empty;

    #endregion
}
