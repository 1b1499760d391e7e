/*
 * Holds a lazily created, shared instance per type T, and a pet fighter that extends monster
 * auto-fighting with follow and retreat distances and timings and hands XP skill requests to its
 * pet-specific auto state.
 */
using System;
using UnityEngine;

public class TSingleton<T>
{
    private static T instance = default(T);
    public static T GetSingleton()
    {
        // The first call builds T through its parameterless constructor, and later calls return
        // that same object.
        if (instance == null)
            instance = Activator.CreateInstance<T>();

        return instance;
    }

    public static void RleaseSingleton()
    {
        // After this reset, the next GetSingleton call builds a fresh instance.
        instance = default(T);
    }
}


public class PetAutoFight : MonsterAutoFight
{
    protected bool mAutoRetreat = false;//是否进入撤退

    //跟随距离
    protected float mFollowDistance = 3;
    //战斗跟随距离
    protected float mBattleFollowDistance = 8;

    //侦察撤退间隔
    protected float mRetreatDetectInterval = 2;
    //侦察撤退距离
    protected float mRetreatDetectMinDistance = 2;
    //撤退延时
    protected float mRetreatElapseTime = 1.0f;

    public float FollowDistance { get { return mFollowDistance; } set { mFollowDistance = value; } }
    public float BattleFollowDistance { get { return mBattleFollowDistance; } set { mBattleFollowDistance = value; } }

    public bool AutoRetreat { get { return mAutoRetreat; } set { mAutoRetreat = value; } }
    public float RetreatDetectInterval { get { return mRetreatDetectInterval; } set { mRetreatDetectInterval = value; } }
    public float RetreatDetectMinDistance { get { return mRetreatDetectMinDistance; } set { mRetreatDetectMinDistance = value; } }
    public float RetreatElapseTime { get { return mRetreatElapseTime; } set { mRetreatElapseTime = value; } }

    protected override AutoState CreateAutoState()
    {
        // Gives this fighter a pet-specific auto state in place of the base one.
        return new PetAutoState();
    }

    public bool DoXPSkill(int iSkillID, ref int iErrorCode)
    {
        // Expects the base's auto state to be the PetAutoState made above.
        PetAutoState kPetAutoState = kAutoState as PetAutoState;
        return kPetAutoState.DoXPSkill(iSkillID, this, ref iErrorCode);
    }
}
