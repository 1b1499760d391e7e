/*
 * Runs a path-walk behaviour by forwarding enter, update and leave to a MonsterWalkPath component
 * on the monster, handing it the PathWalkVO settings on entry. The component is looked up on the
 * first entry and kept. Unlike the update call, enter and leave are forwarded whether or not the
 * component is enabled.
 */
using UnityEngine;

public class sdPathWalkBehaviourState : sdBehaviourState
{
    public PathWalkVO pathWalkVO = new PathWalkVO();
    public sdPathWalkBehaviourState()
    {
        mBSType = EBehaviourStateType.enBST_Path_Walk;
    }

    public override object Clone()
    {
        var state = new sdPathWalkBehaviourState();
        // Copies the settings values into the clone's own PathWalkVO instead of sharing one
        // object.
        state.pathWalkVO.SetData(this.pathWalkVO);
        return state;
    }

    MonsterWalkPath walkPath;
    public override void DoEnterState()
    {
        if (!mIsInState)
        {
            mIsInState = true;
            if (walkPath == null)
            {
                // If the monster has no such component, the field stays null and the lookup is
                // tried again on the next entry.
                walkPath = mBehaviourAdvancedState.MonsterAutoFightComponent.Monster.GetComponent<MonsterWalkPath>();
            }
            if (walkPath != null)
            {
                walkPath.DoEnterState(pathWalkVO);
            }
        }
    }

    public override void DoLeaveState()
    {
        if (mIsInState)
        {
            mIsInState = false;
            if (walkPath != null)
            {
                // The component is left even when disabled, which pairs with DoEnterState, which
                // also ignores enabled.
                walkPath.DoLeaveState();
            }
        }
    }

    public override void UpdateState()
    {
        if (!mIsInState)
            return;

        // Per-frame updates are skipped while the component is disabled, though its enter and
        // leave calls still happen.
        if (walkPath != null && walkPath.enabled)
        {
            walkPath.UpdateState();
        }
    }

    public enum PathWalkType
    {
        Loop,
        Random,
        Pingpong,
    }


    public class PathWalkVO
    {
        public float delayTime = 0.0f;
        public float intervalTime = 0.0f;
        /// <summary>
        /// Starts at -1; SetData passes the value through unchanged.
        /// </summary>
        public int count = -1;
        public PathWalkType pathWalkType = PathWalkType.Loop;

        public void SetData(PathWalkVO srcVO)
        {
            this.delayTime = srcVO.delayTime;
            this.intervalTime = srcVO.intervalTime;
            this.count = srcVO.count;
            this.pathWalkType = srcVO.pathWalkType;
        }
    }
}
