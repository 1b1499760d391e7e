/*
 * Walk state for pets that turns the actor's pet skill-level effect on after the base enter and
 * off after the base leave.
 */
using System.Collections;
using UnityEngine;

public class PassiveStatePetWalk : PassiveStateWalk
{
    public PassiveStatePetWalk(Hashtable data)
        : base(data)
    {
    }

    public override void Enter(sdGameActor _gameActor)
    {
        base.Enter(_gameActor);
        _gameActor.ShowPetSkillLevelEffect(true);
    }
    public override void Leave(sdGameActor _gameActor)
    {
        base.Leave(_gameActor);
        _gameActor.ShowPetSkillLevelEffect(false);
    }
}
