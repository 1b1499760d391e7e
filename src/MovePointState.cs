/*
 * Begin sends at most one request to the PathManager, and mQueued blocks another AddTask until
 * FindPath runs. FindPath fills mPath through LTAStarPathFinder and reports None first and then
 * the result through NotifyPathFind. Update steers the actor's flat move vector toward the next
 * waypoint. It keeps the actor still while a request is pending and deactivates the state once it
 * is within MinDistance of DstPosition on the ground plane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LT;

// Walks the actor to DstPosition along a path searched through the PathManager queue.
public class MovePointState : BehaviourState
{
    public Action<AutoFight, EPathFindType> NotifyPathFind;
    public Vector3 DstPosition { get; set; }
    public EReachType ReachType { get; set; }
    public float MinDistance { get; set; }
    List<Vector3> mPath = new List<Vector3>();
    AutoFight mOwner;
    bool mQueued;

    public MovePointState() { }

    public List<Vector3> GetCurrentPath() { return mPath; }

    bool Reached(AutoFight c)
    {
        Vector3 d = DstPosition - c.GetPosition();
        d.y = 0f;
        return d.magnitude <= MinDistance;
    }

    public override void Begin(AutoFight c)
    {
        mOwner = c;
        mPath.Clear();
        if (Reached(c))
        {
            Active(false, c);
            return;
        }
        if (!mQueued)
        {
            mQueued = true;
            TSingleton<PathManager>.GetSingleton().AddTask(this);
        }
    }

    public override void End(AutoFight c)
    {
        mPath.Clear();
        c.Actor._moveVector = Vector3.zero;
    }

    public void FindPath()
    {
        mQueued = false;
        // A request whose state was deactivated in the meantime is dropped, and mPath stays empty.
        if (!Active()) return;
        if (NotifyPathFind != null) NotifyPathFind(mOwner, EPathFindType.None);
        EPathFindType result = LTAStarPathFinder.FindPath(mOwner.Actor, mOwner.GetPosition(), DstPosition, mPath);
        if (NotifyPathFind != null) NotifyPathFind(mOwner, result);
    }

    public override void Update(AutoFight c)
    {
        if (Reached(c))
        {
            Active(false, c);
            return;
        }
        Vector3 pos = c.GetPosition();
        // Waypoints closer than 0.3 on the ground plane are dropped, but the last one is always
        // kept, so the actor still heads for the end of the path.
        while (mPath.Count > 1 && Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(mPath[0].x, mPath[0].z)) < 0.3f)
            mPath.RemoveAt(0);
        // With no path yet, the actor heads straight for DstPosition.
        Vector3 dir = (mPath.Count > 0 ? mPath[0] : DstPosition) - pos;
        dir.y = 0f;
        c.Actor._moveVector = mQueued ? Vector3.zero : dir.normalized;
    }
}
