/*
 * Finds a walking route for an actor between two points. A straight line is tried first, sampled
 * every CellSize, and only when it is blocked does a grid A* search run, with its open list kept
 * in an unbalanced binary tree. A point is walkable when a downward ray hits a triangle cached by
 * LoadNavMesh and no other live injected actor is within 0.6 of it on the ground plane.
 * LoadNavMesh must therefore run after the level's navigation mesh exists, or only actors block
 * cells. Results go into the caller's list, which is cleared first, and the return value tells
 * which method produced them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LT
{
    // A* over a grid of CellSize on the ground: a cell is walkable when it lies on the level's nav mesh
    // (any ground when there is none) and no injected actor stands on it.
    public class LTAStarPathFinder
    {
        /// <summary>
        /// Multiplies the straight-line distance in weight(); above 1 it favours cells nearer the
        /// target, so the route found may be longer than the shortest one.
        /// </summary>
        public static float HeuristicWeightScale = 1.5f;
        public const float CellSize = 0.5f;
        public const EPathFindType Straight = (EPathFindType)1, AStar = (EPathFindType)2;
        /// <summary>
        /// Caps how many nodes are popped; once reached, FindPath gives up and returns None.
        /// </summary>
        const int MaxSteps = 4000;
        /// <summary>
        /// These stay empty until LoadNavMesh fills them; while they are empty, Walkable skips the
        /// mesh test.
        /// </summary>
        static Vector3[] navVerts = new Vector3[0];
        static int[] navIndices = new int[0];

        public static void LoadNavMesh()
        {
            NavMesh.Triangulate(out navVerts, out navIndices);
        }

        static bool Walkable(Vector3 p, sdGameActor self)
        {
            if (navIndices.Length > 0)
            {
                // The ray starts 50 above p and reaches 100 down, so a triangle within 50 above or
                // below p counts as ground.
                Ray ray = new Ray(p + Vector3.up * 50f, Vector3.down);
                float dis = 100f;
                bool onMesh = false;
                for (int i = 0; i + 2 < navIndices.Length && !onMesh; i += 3)
                    onMesh = LTAStarUtils.Ray_Triangle(ray, navVerts[navIndices[i]], navVerts[navIndices[i + 1]], navVerts[navIndices[i + 2]], ref dis);
                if (!onMesh) return false;
            }
            foreach (sdActorInterface a in sdActorInterface.actors)
            {
                sdGameActor g = a as sdGameActor;
                if (g == null || g == self || !g.injected || g.IsDead()) continue;
                Vector3 d = g.transform.position - p;
                // 0.36 is 0.6 squared: an actor closer than 0.6 on the ground plane blocks the
                // point, whatever its height.
                if (d.x * d.x + d.z * d.z < 0.36f) return false;
            }
            return true;
        }

        static LTAStarCoord Coord(Vector3 p)
        {
            // Rounds to the nearest cell: x = 1.3 gives 2.6, which becomes 3.
            return new LTAStarCoord(Mathf.RoundToInt(p.x / CellSize), Mathf.RoundToInt(p.z / CellSize));
        }

        static bool LineWalkable(Vector3 from, Vector3 to, sdGameActor self)
        {
            // Only interior points are sampled. A distance of 1.2 gives steps 3 and checks at 1/3
            // and 2/3. Any distance of 0.5 or less checks nothing and counts as walkable.
            int steps = Mathf.CeilToInt(Vector3.Distance(from, to) / CellSize);
            for (int i = 1; i < steps; i++)
                if (!Walkable(Vector3.Lerp(from, to, (float)i / steps), self)) return false;
            return true;
        }

        public static EPathFindType FindPath(sdGameActor self, Vector3 from, Vector3 to, List<Vector3> path)
        {
            path.Clear();
            if (LineWalkable(from, to, self))
            {
                // A straight route is just the destination.
                path.Add(to);
                return Straight;
            }
            LTAStarCoord goal = Coord(to);
            Dictionary<long, LTAStarSearchNode> best = new Dictionary<long, LTAStarSearchNode>();
            HashSet<long> closed = new HashSet<long>();
            LTAStarSearchNode start = new LTAStarSearchNode { p = from, v = Coord(from), distance = Vector3.Distance(from, to) };
            Node open = null;
            Push(ref open, start);
            for (int steps = 0; open != null && steps < MaxSteps; steps++)
            {
                LTAStarSearchNode cur = Pop(ref open);
                // A cell can be queued more than once; copies popped after the first cost at least
                // as much and are dropped here.
                if (!closed.Add(cur.v.Key)) continue;
                if (cur.v.x == goal.x && cur.v.z == goal.z)
                {
                    // Starts at the goal cell's parent and stops before the start node, so the
                    // path holds intermediate cell centres followed by the exact target.
                    for (LTAStarSearchNode n = cur.parent; n != null && n.parent != null; n = n.parent) path.Insert(0, n.p);
                    path.Add(to);
                    return AStar;
                }
                for (int dx = -1; dx <= 1; dx++)
                    for (int dz = -1; dz <= 1; dz++)
                    {
                        LTAStarCoord c = new LTAStarCoord(cur.v.x + dx, cur.v.z + dz);
                        if ((dx == 0 && dz == 0) || closed.Contains(c.Key)) continue;
                        // Neighbour cells take the start height, so every waypoint but the last
                        // sits at from.y.
                        Vector3 p = new Vector3(c.x * CellSize, from.y, c.z * CellSize);
                        bool isGoal = c.x == goal.x && c.z == goal.z;
                        // The goal cell is accepted even when blocked, for example by the actor
                        // being approached.
                        if (!isGoal && !Walkable(p, self)) continue;
                        LTAStarSearchNode n = new LTAStarSearchNode { p = p, v = c, parent = cur, distance = Vector3.Distance(p, to) };
                        // A diagonal step costs 1.414 × 0.5 ≈ 0.707 and a straight step costs 0.5.
                        n.SetStepWeight((dx != 0 && dz != 0 ? 1.414f : 1f) * CellSize);
                        LTAStarSearchNode old;
                        // Skips the neighbour when a route at least as short to that cell is
                        // already recorded.
                        if (best.TryGetValue(c.Key, out old) && old.walk_distance <= n.walk_distance) continue;
                        best[c.Key] = n;
                        Push(ref open, n);
                    }
            }
            return EPathFindType.None;
        }

        // The open list is a binary tree ordered by weight; Pop takes its leftmost (cheapest) node.
        static void Push(ref Node root, LTAStarSearchNode obj)
        {
            // Equal weights go right, so among ties the node pushed first pops first.
            Node node = new Node { obj = obj, f = obj.weight() };
            if (root == null)
            {
                root = node;
                return;
            }
            Node at = root;
            while (true)
            {
                if (node.f < at.f)
                {
                    if (at.left == null) { at.left = node; break; }
                    at = at.left;
                }
                else
                {
                    if (at.right == null) { at.right = node; break; }
                    at = at.right;
                }
            }
            node.parent = at;
        }

        static LTAStarSearchNode Pop(ref Node root)
        {
            // Requires a non-null root. The leftmost node has no left child, so its right subtree
            // takes its place.
            Node min = root;
            while (min.left != null) min = min.left;
            if (min.right != null) min.right.parent = min.parent;
            if (min.parent == null) root = min.right;
            else min.parent.left = min.right;
            return min.obj;
        }
    }
}
