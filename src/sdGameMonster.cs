/*
 * Sets up a scene monster in Start from its row of the Monster table: stats, skills, drops, an
 * auto-fight AI with its behaviour state, and the monster clock. It then keeps a floating HP bar
 * in step with damage, and on death it hands out drops, score and exp and tells its deadReceivers.
 * RefreshHPUI sets the fill at once and starts the shadow drain, which Update runs down over
 * HpAniTime. A boss tells its receivers only after the bullet-time slowdown and the return to
 * normal speed. Every monster is scheduled for destruction two seconds after death.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class sdGameMonster : sdGameActor
{
    public int templateID;
    public EBeatPriority beatPriority = EBeatPriority.BP_Middle;
    public SDMonsterDrop DropInfo = new SDMonsterDrop();
    public sdBehaviourAdvancedState behaviourState;
    // The scene's receivers told of this monster's death (e.g. a wave gate or the level end).
    public sdTriggerReceiver[] deadReceivers = new sdTriggerReceiver[0];
    // A boss (set in the scene) comes in under its name banner and starts the boss clock.
    public bool isBoss;
    bool noDrop;
    GameObject hpUI;
    // The bar's drain: the shadow behind the fill runs down to it over HpAniTime.
    HpReduceAni hpAni;
    float hpAniTimer;
    const float HpAniTime = 0.5f;

    // A monster placed in the scene reads its row of the Monster table; a pet is set up by PetSpawn.
    void Start()
    {
        // A filled Property means the stats were given before Start, and the table row must not
        // overwrite them.
        if (Property.Count > 0) return;
        actorType = ActorType.AT_Monster;
        groupID = 1;
        // templateID is the row key; with no row the monster gets no stats, skills or AI.
        Hashtable row = sdConfDataMgr.Instance().GetTable("Monster")[templateID] as Hashtable;
        if (row == null) return;
        foreach (DictionaryEntry e in row) Property[e.Key] = e.Value;
        // HP starts at MaxHP, so a table monster starts with full health.
        Property["HP"] = row["MaxHP"];
        // Skills is a ';'-separated id list, and empty pieces are skipped: "101;102;" adds 101 and
        // 102.
        foreach (string id in (row["Skills"] as string).Split(';'))
            if (id.Length > 0) skillTree.AddSkill(int.Parse(id));
        DropInfo.money = (int)row["Money"];
        // Drops are "tid:count" entries split by ';', and the count defaults to 1: "5001:2;5002"
        // gives items {5001, 5002} and itemCount {2, 1}.
        if ((row["Drops"] as string).Length > 0)
        {
            string[] drops = (row["Drops"] as string).Split(';');
            DropInfo.items = new int[drops.Length];
            DropInfo.itemCount = new int[drops.Length];
            for (int i = 0; i < drops.Length; i++)
            {
                string[] d = drops[i].Split(':');
                DropInfo.items[i] = int.Parse(d[0]);
                DropInfo.itemCount[i] = d.Length > 1 ? int.Parse(d[1]) : 1;
            }
        }
        MonsterAutoFight maf = new MonsterAutoFight();
        maf.EyeDistance = (float)row["EyeDistance"];
        maf.ChaseDistance = (float)row["ChaseDistance"];
        maf.SetActor(this);
        autoFight = maf;
        // The behaviour state is loaded after maf is set up, because it is built around that AI.
        behaviourState = sdBehaviourAdvancedState.Load(maf, templateID);
        InitPassiveStates();
        BindClock(TSingleton<TimeControlUtil>.GetSingleton().Monster);
        // A static monster's model freezes it while off screen.
        StaticMonsterControl still = GetComponentInChildren<StaticMonsterControl>();
        if (still != null) still.Init();
        // Only a boss flags the level as a boss fight and loads the banner.
        if (!isBoss) return;
        Singleton<LevelScoreManager>.Instance.IsFight_Boss = true;
        UIManagerExten.LoadPanel<ShowBossName>(go => RPGPanelBase<ShowBossName>.instance.RefreshUI(Property["Name"] as string, gameObject));
    }

    public EBeatPriority GetBeatPriority() { return beatPriority; }

    /// <summary>
    /// The bar is made from the prefab once, 2.5 units above the monster, and is reused; each call
    /// shows it, writes the name and refreshes the fill.
    /// </summary>
    public void ActiveHPUI()
    {
        if (hpUI == null)
        {
            hpUI = Instantiate(Resources.Load("Prefab/MonsterHpBar")) as GameObject;
            hpUI.transform.parent = transform;
            hpUI.transform.localPosition = new Vector3(0f, 2.5f, 0f);
        }
        hpUI.SetActive(true);
        Text label = hpUI.GetComponentInChildren<Text>();
        if (label != null) label.text = Property["Name"] as string;
        RefreshHPUI();
    }

    /// <summary>
    /// The bar is hidden but kept for the next ActiveHPUI, and MonsterHpShowLogic is told either
    /// way.
    /// </summary>
    public void DeactiveHPUI()
    {
        if (hpUI != null) hpUI.SetActive(false);
        MonsterHpShowLogic.Instance.onDeactiveUI(this);
    }

    void RefreshHPUI()
    {
        if (hpUI == null) return;
        // hpAni is built on the first refresh, with toFillValue 1 for a full bar.
        if (hpAni == null)
        {
            hpAni = new HpReduceAni { shadowImg = hpUI.transform.Find("Shadow"), foregroundImg = hpUI.transform.Find("Fill"), toFillValue = 1f };
            hpAni.SetImageDepth();
        }
        // HP 30 of MaxHP 120 gives 0.25; a MaxHP of 0 shows an empty bar.
        float fill = MaxHP > 0 ? (float)HP / MaxHP : 0f;
        // An unchanged fill does not restart the drain.
        if (fill == hpAni.toFillValue) return;
        // The shadow starts from where it stands now, so a hit during a drain carries on from the
        // part-drained position.
        hpAni.preFillValue = hpAni.shadowImg.GetComponent<Image>().fillAmount;
        hpAni.toFillValue = fill;
        hpAni.foregroundImg.GetComponent<Image>().fillAmount = hpAni.toFillValue;
        hpAni.isAniStart = true;
        // Each hit gives the drain the full 0.5 seconds again.
        hpAniTimer = HpAniTime;
    }

    public override void OnHurt(sdActorInterface attacker, int damage, bool critical)
    {
        base.OnHurt(attacker, damage, critical);
        // Only a live AT_Monster reports the hit, but the bar is refreshed for any type.
        if (actorType == ActorType.AT_Monster && !IsDead()) MonsterHpShowLogic.Instance.OnMonsterHurtHandler(this);
        RefreshHPUI();
    }

    public void NoDropKill()
    {
        // noDrop makes OnDead skip DropMgr, so it is set before HP is drained to zero.
        noDrop = true;
        AddHP(-HP);
    }

    public void PlayAudio(string path)
    {
        // With sound hidden or no path, nothing plays; the AudioSource is added on first use and
        // reused.
        if (QualityManager.HideSound || string.IsNullOrEmpty(path)) return;
        AudioSource source = GetComponent<AudioSource>();
        if (source == null) source = gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    protected override void OnDead()
    {
        base.OnDead();
        // Drops, score, exp and the death notice belong to AT_Monster only; other actor types stop
        // after the base handling.
        if (actorType != ActorType.AT_Monster) return;
        DeactiveHPUI();
        if (!noDrop) DropMgr.Instance.AddDropInfo(this);
        Singleton<LevelScoreManager>.Instance.OnMonsterKilled(templateID);
        if (sdGameLevel.instance != null) sdGameLevel.instance.expGained += GetProp("Exp");
        if (isBoss) StartCoroutine(DieInBulletTime());
        else TellDeath();
        Destroy(gameObject, 2f);
    }

    void TellDeath()
    {
        // Null receivers are skipped, and each receiver gets the monster's object and a new
        // four-int array.
        foreach (sdTriggerReceiver r in deadReceivers)
            if (r != null) r.OnTriggerHitted(gameObject, new int[4]);
    }

    // A boss dies in bullet time, for the level's default slow-motion time (WinAreaParam.BossDieTime); the same control
    // then ramps the speed back to 1, and the boss tells the level end.
    IEnumerator DieInBulletTime()
    {
        Singleton<TimeScaleControl>.Instance.UpdateBulletTime(0.2f, 2f);
        // WinAreaParam is looked up in the scene here; the wait is in real time, so the slowdown
        // does not stretch it.
        yield return new WaitForSecondsRealtime(FindObjectOfType<WinAreaParam>().BossDieTime);
        Singleton<TimeScaleControl>.Instance.UpdateBulletTime(1f, 2f);
        while (Time.timeScale < 1f) yield return null;
        TellDeath();
    }

    protected override void Update()
    {
        base.Update();
        // The behaviour state ticks only while the monster is alive.
        if (behaviourState != null && !IsDead()) behaviourState.Update();
        if (hpAni != null && hpAni.isAniStart)
        {
            // The timer counts down to 0, the shadow follows GetFillValue, and the drain stops
            // when the timer reaches 0.
            hpAniTimer = Mathf.Max(0f, hpAniTimer - Time.deltaTime);
            hpAni.shadowImg.GetComponent<Image>().fillAmount = hpAni.GetFillValue(hpAniTimer, HpAniTime);
            hpAni.isAniStart = hpAniTimer > 0f;
        }
    }
}
