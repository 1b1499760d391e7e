/*
 * Builds and owns the running level. Create sets up the hero and an avatar camera and, outside the
 * select-role scene, the battle system, navigation, camera, pet, fight panel and the scene's
 * content. Awake publishes the component as the static instance other code reaches. EndLevel
 * closes the fight once, applies a win's rewards and level record, and ShowResult opens the result
 * panel after a delay. OnDestroy releases the shared path manager and, for a fight level, the
 * bubble pool, but only while this is still the published instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LT;

// The level being played (or the select-role scene): its hero, pet, camera, battle system and fight screen.
public class sdGameLevel : MonoBehaviour
{
    public enum LevelType { NONE, Login, SelectRole, TuiTu }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; sdBaseState and skill hits reach the battle system
    /// and hero through it.
    /// </summary>
    public static sdGameLevel instance;
    public LevelType levelType;
    public int levelID;
    public sdMainChar mainChar;
    public sdGameCamera mainCamera;
    public GameObject avatarCamera;
    public GameObject petSkillGO;
    public bool AutoMode;
    public bool sceneMovie;
    public sdTuiTuEnd tuiTuEnd;
    public sdBattleSystem battleSystem = new sdBattleSystem();
    public int expGained;
    /// <summary>
    /// Guards EndLevel so a death and a win, or two deaths, produce only one result.
    /// </summary>
    bool ended;

    // Called once a scene is loaded: the select-role scene gets the hero's data and avatar, any other scene
    // is a level with the hero, the carried pet, the camera and the fight screen.
    public static sdGameLevel Create(string scene)
    {
        GameObject go = new GameObject("sdGameLevel");
        // AddComponent runs Awake at once on this active object, so instance already points here
        // while the hero and pet below are built.
        sdGameLevel level = go.AddComponent<sdGameLevel>();
        level.levelType = scene == SelectChar.SceneName ? LevelType.SelectRole : LevelType.TuiTu;
        level.mainChar = sdMainChar.Create(go.transform);
        level.avatarCamera = new GameObject("AvatarCamera", typeof(Camera));
        level.avatarCamera.transform.position = new Vector3(0f, -100f, 0f);
        level.mainChar.avatarNode.transform.parent = level.avatarCamera.transform;
        level.petSkillGO = new GameObject("PetSkillShow");
        // The select-role scene stops here with the hero hidden: no battle system, camera, pet or
        // fight panel.
        if (level.levelType == LevelType.SelectRole)
        {
            level.mainChar.gameObject.SetActive(false);
            return level;
        }
        level.levelID = sdLevelInfo.GetCurLevelId();
        level.battleSystem.init();
        LTAStarPathFinder.LoadNavMesh();
        PassiveStateEndAble.isEnd = false;
        level.mainCamera = sdGameCamera.Create();
        level.mainChar.InitFight();
        // Retainer is null when no pet is carried or its template row is missing.
        level.mainChar.Retainer = level.CreatePet();
        DropMgr.Instance.Clear();
        BubblePoolManager.Instance.InitPool();
        Singleton<LevelScoreManager>.Instance.IsFight = true;
        UIManagerExten.LoadPanel<sdFightUi>(null);
        // The scene's own content (monsters, areas, triggers) from its view "Scene/<scene>".
        Object content = Resources.Load("Scene/" + scene);
        // A missing view leaves the level without that content and without an error; a found one
        // is renamed to the scene name.
        if (content != null) Instantiate(content).name = scene;
        return level;
    }

    const int PetAttackSkill = 30001;

    // The carried pet fights beside the hero with the pet table's stats, a bite and its special skill.
    sdGameMonster CreatePet()
    {
        SClientPetInfo info = Singleton<sdNewPetMgr>.Instance.IsCarryPet() ? Singleton<sdNewPetMgr>.Instance.GetPetInfo(Singleton<sdNewPetMgr>.Instance.GetCarriedPetuID()) : null;
        Hashtable row = info == null ? null : sdConfDataMgr.Instance().GetPetTemplate(info.m_uiTemplateID.ToString());
        if (row == null) return null;
        Object model = Resources.Load(row["Res"] as string);
        GameObject go = model == null ? new GameObject() : Instantiate(model) as GameObject;
        go.name = "Pet";
        go.transform.position = mainChar.transform.position + mainChar.transform.right * 1.5f;
        // While the object is inactive, the added sdGameMonster's Awake waits until
        // SetActive(true) below, after its stats, skills and AI are set.
        go.SetActive(false);
        sdGameMonster pet = go.AddComponent<sdGameMonster>();
        pet.actorType = ActorType.AT_Pet;
        pet.templateID = (int)info.m_uiTemplateID;
        pet.petSkillLevel = info.m_PetZXCSkillLevel;
        pet.beatPriority = EBeatPriority.BP_Middle;
        foreach (string k in new string[] { "Name", "AtkDmgMin", "AtkDmgMax", "Def", "MaxHP", "Cri" }) pet.Property[k] = row[k];
        pet.Property["HP"] = row["MaxHP"];
        pet.Property["MoveSpeed"] = mainChar.Property["MoveSpeed"];
        pet.Property["BodyType"] = 0;
        pet.skillTree.AddSkill(PetAttackSkill);
        pet.skillTree.AddSkill((int)row["SpSkill"]);
        PetAutoFight af = new PetAutoFight();
        af.SetActor(pet);
        pet.autoFight = af;
        pet.InitPassiveStates();
        pet.BindClock(TSingleton<TimeControlUtil>.GetSingleton().Pet);
        go.SetActive(true);
        pet.ActiveHPUI();
        return pet;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // An older level destroyed after a newer one's Awake must not clear the newer instance or
        // release its shared systems.
        if (instance != this) return;
        instance = null;
        battleSystem.finl();
        TSingleton<PathManager>.RleaseSingleton();
        if (levelType == LevelType.TuiTu) BubblePoolManager.Instance.ReleasePool();
    }

    void Update()
    {
        TSingleton<PathManager>.GetSingleton().Update();
    }

    // Touch control of the hero: off, the joystick area goes and the hero stops.
    public void SetFingerObjectActive(bool active)
    {
        sdFightUi ui = RPGPanelBase<sdFightUi>.instance;
        // The joystick's grandparent object is toggled, taking everything under it along.
        if (ui != null) ui.mJoyStick.transform.parent.parent.gameObject.SetActive(active);
        FingerControl fc = mainChar == null ? null : mainChar.autoFight as FingerControl;
        // Only a FingerControl-driven hero is stopped; turning control back on does not restart
        // movement.
        if (!active && fc != null) fc.SetMove(Vector3.zero);
    }

    public void OnMainCharDead()
    {
        EndLevel(false);
    }

    // Won: exp and the goals' stars are kept and the picked-up items go to the role; either way the result
    // screen follows after a short wait.
    public void EndLevel(bool win)
    {
        if (ended) return;
        ended = true;
        Singleton<LevelScoreManager>.Instance.IsFight = false;
        Singleton<LevelScoreManager>.Instance.IsFight_Boss = false;
        SetFingerObjectActive(false);
        CliProto.SC_TREASURE_CHEST_NTF ntf = new CliProto.SC_TREASURE_CHEST_NTF();
        ntf.m_LevelID = (uint)levelID;
        ntf.m_Experience = expGained;
        // A loss sends only the level id and expGained; the exp is not applied to the role.
        if (win)
        {
            List<HeaderProto.SXITEM> items = new List<HeaderProto.SXITEM>();
            foreach (TempItem t in SDGlobal.tmpBag.itemList) items.Add(new HeaderProto.SXITEM { m_TID = t.itemId, m_CT = t.itemCount });
            // A bag with 3 of item 5 and 1 of item 8 gives two SXITEM entries and m_ItemCount 2.
            ntf.m_Items.m_Items = items.ToArray();
            ntf.m_Items.m_ItemCount = items.Count;
            sdLevelInfo.EndLevel((uint)levelID, Singleton<LevelScoreManager>.Instance.getScoreResult().ToArray());
            sdEnterScene.msg_SCID_SELF_BASE_PRO_AddExp(expGained);
        }
        StartCoroutine(ShowResult(win, ntf));
    }

    IEnumerator ShowResult(bool win, CliProto.SC_TREASURE_CHEST_NTF ntf)
    {
        // WaitForSeconds uses scaled time, so a zero time scale holds the result back.
        yield return new WaitForSeconds(1.5f);
        Singleton<sdUICharacter>.Instance.HideFightUi();
        UIManagerExten.LoadPanel<LTLevelResultUI>(go =>
        {
            // LoadPanel either shows the open result panel again or builds one whose Awake sets
            // instance, so instance exists when this callback runs.
            if (win) RPGPanelBase<LTLevelResultUI>.instance.RefreshVicInfo(ntf);
            else RPGPanelBase<LTLevelResultUI>.instance.RefreshFailInfo(levelID);
        });
    }
}
