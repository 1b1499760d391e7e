/*
 * Moves a level object through a list of point transforms at speed units a second, scaled by the
 * caller's speedScale each frame. Both move kinds share ObstacleAttribute. Init must bind the
 * moved and the turned transforms before any Update. MoveTo places the object and turns the facer
 * to its horizontal heading, and Arrive advances the point index and raises the callbacks. The
 * line kind walks to each point in turn, while the spline kind follows a Catmull-Rom curve one
 * segment at a time.
 */
using System;
using UnityEngine;

// A scripted move for a level object: along the points in straight lines (Line) or on a smooth curve through them (Spline).
public class MonsterMoveComponent : MonoBehaviour
{
    public ObstacleMoveType type;
    public MoveObstacleAttribute moveObstacleAttribute = new MoveObstacleAttribute();
    public SplineObstacleAttribute splineObstacleAttribute = new SplineObstacleAttribute();

    public abstract class ObstacleAttribute
    {
        public Transform[] points = new Transform[0];
        public float speed = 3f;
        public Action finishCallBack;
        protected Action changeCallBack;
        protected Transform mover, facer;
        protected int index;

        public void SetMoveFinishCallBack(Action callback) { finishCallBack = callback; }
        public void SetMoveChangeCallBack(Action callback) { changeCallBack = callback; }

        public void Init(Transform moveTrans, Transform faceTrans)
        {
            mover = moveTrans;
            facer = faceTrans;
            index = 0;
        }

        protected void MoveTo(Vector3 pos)
        {
            Vector3 dir = pos - mover.position;
            dir.y = 0f;
            // The facer only turns when the flat step is longer than 0.01, so a vertical move or a
            // standstill keeps the last heading and LookRotation never gets a zero vector.
            if (dir.sqrMagnitude > 0.0001f) facer.rotation = Quaternion.LookRotation(dir);
            mover.position = pos;
        }

        // Passing a point raises the change callback; passing the last one the finish callback, once.
        protected void Arrive()
        {
            index++;
            if (changeCallBack != null) changeCallBack();
            if (index < points.Length) return;
            // The finish callback is cleared before it runs, so a new callback set from inside it
            // is kept, and later Arrive calls don't repeat the old one.
            Action done = finishCallBack;
            finishCallBack = null;
            if (done != null) done();
        }
    }

    [Serializable]
    public class MoveObstacleAttribute : ObstacleAttribute
    {
        public void Reset()
        {
            index = 0;
            // Reset teleports the object to the first point with index 0, so the next Update
            // targets that same point, arrives at once and raises the change callback.
            if (points.Length > 0) mover.position = points[0].position;
        }

        public float GetTotalDis()
        {
            float dis = 0f;
            // Adds the straight legs between consecutive points, which gives 0 for fewer than two
            // points.
            for (int i = 1; i < points.Length; i++) dis += Vector3.Distance(points[i - 1].position, points[i].position);
            return dis;
        }

        public void Update(float speedScale)
        {
            if (index >= points.Length) return;
            Vector3 to = points[index].position;
            MoveTo(Vector3.MoveTowards(mover.position, to, speed * speedScale * Time.deltaTime));
            // MoveTowards never overshoots, so the object lands exactly on the point and falls
            // within the 0.001 tolerance.
            if (Vector3.Distance(mover.position, to) < 0.001f) Arrive();
        }
    }

    [Serializable]
    public class SplineObstacleAttribute : ObstacleAttribute
    {
        float t;

        /// <summary>
        /// Indices are clamped to the ends, so the first and last segments reuse an end point as
        /// their outer control point.
        /// </summary>
        Vector3 P(int i) { return points[Mathf.Clamp(i, 0, points.Length - 1)].position; }

        public void Update(float speedScale)
        {
            // A one-point path finishes on its first Update, and an empty one never does.
            if (index >= points.Length - 1)
            {
                if (index < points.Length) Arrive();
                return;
            }
            Vector3 p0 = P(index - 1), p1 = P(index), p2 = P(index + 1), p3 = P(index + 2);
            // t grows by the distance moved over the segment's chord. With speed 3, speedScale 1
            // and 0.1 s over a 6-unit chord, t gains 0.05. The 0.001 floor stops coincident points
            // from dividing by zero.
            t += speed * speedScale * Time.deltaTime / Mathf.Max(Vector3.Distance(p1, p2), 0.001f);
            float u = Mathf.Min(t, 1f);
            MoveTo(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u));
            if (t < 1f) return;
            t = 0f;
            Arrive();
            // Once the second-to-last point is passed, the last point counts as reached too, so
            // the finish callback fires on that same frame.
            if (index == points.Length - 1) Arrive();
        }
    }
}
