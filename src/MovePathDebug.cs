/*
 * Draws gizmos for a movement path. The most recently woken instance becomes the static instance.
 * Callers hand over a path, a position and a target through SetPath. OnDrawGizmos then draws a
 * blue line from position to target, a large red sphere on the first waypoint joined to the
 * position, and small spheres with segments along the rest. Everything is drawn one unit above the
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MovePathDebug : MonoBehaviour
{
    public static MovePathDebug instance;

    void Awake()
    {
        instance = this;
    }
    List<Vector3> mWalkPath;
    Vector3 pos;
    Vector3 tar;
    public void SetPath(List<Vector3> mWalkPath, Vector3 pos, Vector3 tar)
    {
        // The list reference is kept, not copied, so later changes by the caller show in the
        // drawing.
        this.mWalkPath = mWalkPath;
        this.pos = pos;
        this.tar = tar;
    }

    void OnDrawGizmos()
    {
        Vector3 lift = Vector3.up;
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(pos + lift, tar + lift);

        if (mWalkPath == null || mWalkPath.Count == 0)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(mWalkPath[0] + lift, 0.4f);
        Gizmos.DrawLine(pos + lift, mWalkPath[0] + lift);
        
        if (mWalkPath.Count < 2)
            return;
        for (int i = 1; i < mWalkPath.Count; i++)
        {
            Gizmos.DrawSphere(mWalkPath[i] + lift, 0.1f);
            Gizmos.DrawLine(mWalkPath[i] + lift, mWalkPath[i - 1] + lift);
        }
    }
}
