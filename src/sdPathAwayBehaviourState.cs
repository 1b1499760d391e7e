/*
 * Runs a move-away behaviour by forwarding enter, update and leave to a MonsterAwayPath component
 * on the monster, passing its settings object on entry. The component is looked up on the first
 * entry and kept. Each forwarded call happens only while the component exists and is enabled.
 */
using UnityEngine;

public class sdPathAwayBehaviourState : sdBehaviourState
{
    public PathAwayVO pathAwayVO = new PathAwayVO();
    public sdPathAwayBehaviourState()
    {
        mBSType = EBehaviourStateType.enBST_Path_Away;
    }

    public override object Clone()
    {
        var state = new sdPathAwayBehaviourState();
        // The settings are copied into the clone's own PathAwayVO, so editing one state's settings
        // does not change the other.
        state.pathAwayVO.SetData(this.pathAwayVO);
        return state;
    }

    MonsterAwayPath awayPath;
    public override void DoEnterState()
    {
        if (!mIsInState)
        {
            mIsInState = true;
            if (awayPath == null)
            {
                // A failed lookup leaves the field null, so the lookup is tried again on the next
                // entry.
                awayPath = mBehaviourAdvancedState.MonsterAutoFightComponent.Monster.GetComponent<MonsterAwayPath>();
            }
            if (awayPath != null && awayPath.enabled)
            {
                awayPath.DoEnterState(this.pathAwayVO);
            }
        }

    }

    public override void DoLeaveState()
    {
        if (mIsInState)
        {
            mIsInState = false;
            // If the component was disabled after entry, its DoLeaveState is not called.
            if (awayPath != null && awayPath.enabled)
            {
                awayPath.DoLeaveState();
            }
        }
    }

    public override void UpdateState()
    {
        if (!mIsInState)
            return;

        if (awayPath != null && awayPath.enabled)
        {
            awayPath.UpdateState();
        }
    }

    public enum PathAwayType
    {
        Random,
        Sequence,
    }

    public class PathAwayVO
    {
        public float delayTime = 0.0f;
        public PathAwayType pathAwayType = PathAwayType.Random;
        public float radius = 0.0f;

        /// <summary>
        /// Copies field by field into this existing object; a null source throws
        /// NullReferenceException.
        /// </summary>
        public void SetData(PathAwayVO srcVO)
        {
            this.delayTime = srcVO.delayTime;
            this.pathAwayType = srcVO.pathAwayType;
            this.radius = srcVO.radius;
        }

    }
}
