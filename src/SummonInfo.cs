/*
 * Plain data holder for one summon, with defaults: IDs, start and target positions, scale,
 * rotation, flags and two untyped user slots.
 */
using UnityEngine;

public class SummonInfo {

    public int summonID=0;
    public int skillID=0;
    public Vector3 pos = Vector3.zero;
    public bool bParabola = false;
    public Vector3 targetPos = Vector3.zero;
    public Vector3 scale = Vector3.one;
    public Quaternion rotate = Quaternion.identity;
    public object userdata=null;
    public object userdata1 = null;
    public bool bFly = true;
}
