/*
 * Models a capsule as a segment that starts at point and runs along dir for length, widened by
 * radius, and tests it against spheres and other capsules. SetInfo fills the fields from a Unity
 * collider or a CharacterController. SetCCDInfo stretches a moving sphere into a capsule over its
 * path. The IsIntersect overloads only read these fields, so a setter must run first. The
 * capsule-to-capsule test reduces to sphere tests.
 */
using UnityEngine;

#region old
public class sdCapsuleShape
{
    public Vector3 point;//线段起点
    public Vector3 dir;//线段方向
    public float length;//线段长度
    public float radius;//半径
    public ShapeType type;//类型

    #region get point deatil
    /// <summary>
    /// x is how far p projects along the axis from point, and y is p's perpendicular distance from
    /// the infinite axis line.
    /// </summary>
    private Vector2 GetPoint(Vector3 p)
    {
        Vector2 detail;
        detail = new Vector2();

        Vector3 pp = p - point;//垂足方位
        //计算夹角 pp costheat
        detail.x = Vector3.Dot(pp, dir);
        //计算点到线段的距离
        float magnitude = pp.magnitude;//矢量的模长
        detail.y = Mathf.Sqrt(magnitude * magnitude - detail.x * detail.x);

        return detail;
    }
    #endregion
    #region IsIntersect
    public bool IsIntersect(Vector3 p, float r)
    {
        Vector3 pp = p - point;//垂足方位
        float dis = Vector3.Dot(pp, dir);
        float mag = pp.magnitude;

        float disf = r + radius;

        // A projection before the start or past the end makes the nearest segment point an
        // endpoint; otherwise it is the foot of the perpendicular. With radii 0.5 and 0.5 the
        // limit is 1, so a centre 0.8 off the middle of the axis hits, but exact touching does
        // not.
        if (dis <= 0)
        {
            return mag < disf;
        }
        else if (dis >= length)
        {
            return Vector3.Distance(point + dir * length, p) < disf;
        }
        return Mathf.Sqrt(mag * mag - dis * dis) < disf;
    }
    public bool IsIntersect(sdCapsuleShape c)
    {
        Vector3 second_dir = c.dir;
        Vector3 first_dir = dir;
        Vector3 start = c.point - point;
        Vector3 end = start + c.dir * c.length;

        // start and end are c's endpoints relative to point. Adding point back tests a sphere of
        // c's radius at each end.
        bool hit = IsIntersect(start + point, c.radius);
        if (hit)
        {
            return hit;
        }
        hit = IsIntersect(end + point, c.radius);
        if (hit)
        {
            return hit;
        }

        float dot_start = Vector3.Dot(start, first_dir);
        float dot_end = Vector3.Dot(end, first_dir);

        float dis = radius + c.radius;

        // If both ends of c lie beyond the same end of this segment by at least the radius sum, no
        // part of c can come close enough.
        if ((dot_start <= -dis && dot_end <= -dis)
            || (dot_start >= length + dis && dot_end >= length + dis))
        {
            return false;
        }
        //计算是否平行
        float dot_twodir = Vector3.Dot(second_dir, first_dir);
        // For near-parallel axes the cross product below is near zero and cannot be normalised
        // reliably, so such pairs are decided only by the endpoint tests.
        if (dot_twodir > 0.9999f || dot_twodir < -0.9999f)
        {
            return false;
        }

        //判断线段与线段的距离,是否大于两半径之和
        Vector3 second = Vector3.Cross(second_dir, first_dir);
        second.Normalize();


        //判断所有的点 距离second_dir的距离是否小于两半径之和
        float magnitude = Vector3.Dot(start, second);
        if (Mathf.Abs(magnitude) > length + dis)
        {
            return false;
        }

        //计算垂线 and 交点
        second_dir = Vector3.Cross(first_dir, second);
        second_dir.Normalize();

        //moni 二维坐标
        Vector2 pointStar = new Vector2(Vector3.Dot(start, second_dir), Vector3.Dot(start, second));
        Vector2 pointEnd = new Vector2(Vector3.Dot(end, second_dir), Vector3.Dot(end, second));

        Vector2 line_dir = pointEnd - pointStar;
        float dis_new = line_dir.magnitude;
        line_dir.Normalize();
        float dot = Vector2.Dot(-pointStar, line_dir);
        //交点判断
        if (dot <= 0.0f)
        {
            return false;
        }

        if (dot >= dis_new)
        {
            return false;
        }

        // dot / dis_new is the fraction along c; 1.5 of 3 picks c's midpoint, which is then tested
        // as a sphere.
        Vector3 plot = c.point + c.dir * c.length * dot / dis_new;

        return IsIntersect(plot, c.radius);
    }
    #endregion
    #region About CCD
    public void SetInfo(Collider collider)
    {
        if (collider.GetType() == typeof(CapsuleCollider))
        {
            CapsuleCollider capsule = (CapsuleCollider)collider;

            // Distance between hemisphere centres, centred: height 3 and radius 0.5 give length 2,
            // from center+1 to center-1 on the axis; a capsule no taller than its width is a sphere.
            length = Mathf.Max(capsule.height - capsule.radius * 2, 0f);
            radius = capsule.radius;
            point = capsule.transform.TransformPoint(capsule.center);

            // Directions 0, 1 and 2 are the local X, Y and Z axes. dir points down the axis, so
            // the step after this moves point to the positive end.
            if (capsule.direction == 0)
            {
                dir = capsule.transform.TransformDirection(new Vector3(-1, 0, 0));
            }
            else if (capsule.direction == 1)
            {
                dir = capsule.transform.TransformDirection(new Vector3(0, -1, 0));
            }
            else if (capsule.direction == 2)
            {
                dir = capsule.transform.TransformDirection(new Vector3(0, 0, -1));
            }
            point -= dir * (length * 0.5f);
            type = ShapeType.eCapsule;
        }
        else if (collider.GetType() == typeof(SphereCollider))
        {
            SphereCollider sc = (SphereCollider)collider;
            point = sc.transform.TransformPoint(sc.center);
            radius = sc.radius;
            // This branch leaves length and dir as they were.
            type = ShapeType.eSphere;
        }
    }
    public void SetCCDInfo(Collider collider, Vector3 lastPosition)
    {
        if (collider.GetType() == typeof(CapsuleCollider))
        {
            SetInfo(collider);
        }
        else if (collider.GetType() == typeof(SphereCollider))
        {
            SphereCollider sc = (SphereCollider)collider;
            point = sc.transform.TransformPoint(sc.center);
            radius = sc.radius;

            // A sphere 3 units from lastPosition becomes a capsule of length 3 from its current
            // centre back to where it was.
            Vector3 v = lastPosition - point;

            length = v.magnitude;
            dir = v.normalized;
            type = ShapeType.eCapsule;
        }
    }
    #endregion

    #region For Role
    public void SetInfo(CharacterController colli)
    {
        // This uses the same Y-axis layout as the CapsuleCollider branch, but length is not
        // clamped at zero.
        length = colli.height - colli.radius * 2;
        radius = colli.radius;
        point = colli.transform.TransformPoint(colli.center);
        dir = colli.transform.TransformDirection(new Vector3(0, -1, 0));
        point -= dir * (length * 0.5f);
        type = ShapeType.eCapsule;
    }
    #endregion
}

#endregion
