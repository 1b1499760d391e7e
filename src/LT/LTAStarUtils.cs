/*
 * Holds the search-node and tree-node types the path finder uses, plus geometry helpers: a
 * bounding box over points and a ray–triangle test that Walkable runs against nav mesh triangles.
 */
using UnityEngine;

namespace LT
{
    public class LTAStarSearchNode
    {
        /// <summary>
        /// Straight-line distance from this node's point to the target, used as the heuristic part
        /// of weight().
        /// </summary>
        public float distance = 0f;
        public Vector3 p = new Vector3();
        public LTAStarSearchNode parent;
        public LTAStarCoord v;
        /// <summary>
        /// Cost walked from the start; it stays 0 for the start node, which has no parent.
        /// </summary>
        public float walk_distance = 0f;

        /// <summary>
        /// Must run after parent is set, since it adds the step to the parent's cost.
        /// </summary>
        public void SetStepWeight(float fStep)
        {
            if (this.parent != null)
            {
                this.walk_distance = this.parent.walk_distance + fStep;
            }
        }

        public float weight()
        {
            return this.walk_distance + (this.distance * LTAStarPathFinder.HeuristicWeightScale);
        }
    }

    public static class LTAStarUtils
    {
        /// <summary>
        /// vArray must hold at least one point, because its first point seeds min and max.
        /// </summary>
        public static void CalcBound(Vector3[] vArray, ref Vector3 bound_min, ref Vector3 bound_max)
        {
            Vector3 min = vArray[0];
            Vector3 max = vArray[0];
            for (int i = 0; i < vArray.Length; i++)
            {
                Vector3 t = vArray[i];
                if (min.x > t.x) min.x = t.x;
                if (min.y > t.y) min.y = t.y;
                if (min.z > t.z) min.z = t.z;
                if (max.x < t.x) max.x = t.x;
                if (max.y < t.y) max.y = t.y;
                if (max.z < t.z) max.z = t.z;
            }

            bound_min = min;
            bound_max = max;
        }

        //射线和三角形求交。若射线与三角形相交则返回true,距离小于distance，若不相交则返回false；  
        public static bool Ray_Triangle(Ray ray, Vector3 v0, Vector3 v1, Vector3 v2, ref float distance)
        {
            // Möller–Trumbore test: u and v are barycentric coordinates scaled by det, so no
            // division is needed until the hit distance t.
            Vector3 E1 = v1 - v0;
            Vector3 E2 = v2 - v0;

            Vector3 N = Vector3.Cross(ray.direction, E2);
            float det = Vector3.Dot(E1, N);

            Vector3 T;
            // Flipping T when det is negative makes det positive, so the same range checks serve
            // both triangle windings.
            if (det > 0)
            {
                T = ray.origin - v0;
            }

            else
            {
                T = v0 - ray.origin;
                det = -det;
            }


            //射线和三角形平面平行  
            if (det < 0.0001f) return false;


            float u, v;
            u = Vector3.Dot(T, N);
            if (u < 0 || u > det) return false;


            Vector3 Q = Vector3.Cross(T, E1);

            v = Vector3.Dot(ray.direction, Q);
            if (v < 0 || u + v > det) return false;

            float t = Vector3.Dot(E2, Q) / det;
            // Hits behind the origin or beyond the current distance are rejected; a hit shrinks
            // distance, so later calls with the same variable keep only nearer hits.
            if (t < 0 || t > distance) return false;

            distance = t;
            return true;
        }
    }


    public class Node
    {
        /// <summary>
        /// Sort key: the search node's weight at the time it was pushed.
        /// </summary>
        public float f;
        public Node left;
        public Node next;
        public LTAStarSearchNode obj;
        /// <summary>
        /// Tree parent, which Pop needs to relink a removed node's right subtree.
        /// </summary>
        public Node parent;
        public Node pre;
        public Node right;
    }
}
