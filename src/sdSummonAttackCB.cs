/// <summary>
/// Routes a summon's attack and hit callbacks into the battle system and the summon, using the
/// summon's skill info and position.
/// </summary>
public class sdSummonAttackCB : sdAttackCB
{
    public sdSkillSummon summon;

    public override void OnAttack(sdActorInterface _gameActor, int index)
    {
        sdBattleSystem battleSys = sdGameLevel.instance.battleSystem;
        int comboNum = battleSys.DoSDAttack(_gameActor, summon.info, summon.transform.position, index, this);
        // The combo window appears only for summons cast by the player's main character that
        // scored hits.
        if (summon.castActor == sdGameLevel.instance.mainChar && comboNum > 0)
        {
            Singleton<sdUICharacter>.Instance.ShowComboWnd(true, comboNum);
        }
    }

    public override int OnHit(sdActorInterface _gameActor, System.Collections.Generic.List<sdActorInterface> lstMonster, int iHitPointIndex, object userdata, HeaderProto.ESkillEffect eSkilleffect)
    {
        return summon.OnHit(lstMonster, eSkilleffect);
    }
}
