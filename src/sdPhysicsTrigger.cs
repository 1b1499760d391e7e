/*
 * Start parses the enter parameters once, and each frame Update compares the hero's distance on
 * the ground plane with the radius to decide whether the hero is inside. Enter or leave fires only
 * on a change of that inside flag. Hits sent from other triggers through OnTriggerHitted fire only
 * the enter side and leave the flag alone. Leaving uses the base class's leaveReceivers and
 * iLeaveParams and may switch the trigger off for good.
 */
using System.Collections.Generic;
using UnityEngine;

// A trigger volume (its Collider's radius, 1 without one) that the hero walks into and out of: on enter it
// passes each enterReceivers[i] its enterParams[i], on leave the leave receivers theirs.
public class sdPhysicsTrigger : sdBaseTrigger
{
    public bool live = true;
    public sdTriggerReceiver[] enterReceivers = new sdTriggerReceiver[0];
    public string[] enterParams = new string[0];
    protected List<TriggerParam> iEnterParams = new List<TriggerParam>();
    /// <summary>
    /// Starts false, so a hero who is already within range fires enter on the first frame that has
    /// a hero.
    /// </summary>
    bool inside;

    protected virtual void Start()
    {
        // WhenEnterTrigger reads iEnterParams[i] for each receiver index, so the parse is given
        // the receiver count.
        iEnterParams = ParseParams(enterParams, enterReceivers.Length);
    }

    float Radius()
    {
        Collider c = GetComponent<Collider>();
        if (c is SphereCollider) return ((SphereCollider)c).radius;
        if (c is CapsuleCollider) return ((CapsuleCollider)c).radius;
        return 1f;
    }

    void Update()
    {
        sdMainChar hero = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (hero == null) return;
        Vector3 d = hero.transform.position - transform.position;
        d.y = 0f;
        // Height is ignored, and the distance is taken from the transform, not the collider's
        // center. For example, a sphere of radius 2 with lossyScale (3, 1, 1.5) reaches 2 × 3 = 6.
        bool now = d.magnitude <= Radius() * Mathf.Max(transform.lossyScale.x, transform.lossyScale.z);
        if (now == inside) return;
        inside = now;
        // The flag is updated before this check, so crossings made while not live are tracked
        // silently and are not replayed if live comes back.
        if (!live) return;
        if (now) WhenEnterTrigger(hero.gameObject, new int[4]);
        else WhenLeaveTrigger(hero.gameObject, new int[4]);
    }

    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        // The flag is untouched here, so a later step out of range can still fire leave.
        if (live) WhenEnterTrigger(obj, param);
    }

    protected virtual void WhenEnterTrigger(GameObject obj, int[] param)
    {
        for (int i = 0; i < enterReceivers.Length; i++)
            if (enterReceivers[i] != null) enterReceivers[i].OnTriggerHitted(gameObject, iEnterParams[i].v);
    }

    protected override void WhenLeaveTrigger(GameObject obj, int[] param)
    {
        base.WhenLeaveTrigger(obj, param);
        for (int i = 0; i < leaveReceivers.Length; i++)
            if (leaveReceivers[i] != null) leaveReceivers[i].OnTriggerHitted(gameObject, iLeaveParams[i].v);
        // After the first leave with OnceLife set, neither Update nor OnTriggerHitted fires
        // anything again.
        if (OnceLife) live = false;
    }
}
