/*
 * Counts trigger hits and, on the hit that brings count to zero, runs the OnTriggerHit hook that
 * subclasses override; later hits are ignored. Subclasses call WhenLeaveTrigger to forward a hit
 * to each leave receiver, paired by index with parameters that Awake parses from leaveParams.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = System.Random;
using DG.Tweening;

/// <summary>
/// 离开触发器,入口触发触发器
/// </summary>
public class LevelLeaveTrigger : sdTriggerReceiver
{
    ///离开时回调触发器
    public sdTriggerReceiver[] leaveReceivers;

    public string[] leaveParams;

    protected List<TriggerParam> iLeaveParams = new List<TriggerParam>();

    [HowinInspectorLabel("命中次数")]
    public int count = 1;
    
    protected virtual void Awake()
    {
        if (leaveParams != null && leaveParams.Length > 0)
        {
            // Each string has the form "a,b,c,d" and fills slots 0-3; missing slots keep
            // TriggerParam's default. An empty string still adds an entry, so indexes stay aligned
            // with leaveReceivers.
            for (int i = 0; i < leaveParams.Length; i++)
            {
                TriggerParam tmp = new TriggerParam();
                
                if (leaveParams[i].Length > 0)
                {
                    string[] strs = leaveParams[i].Split(',');
                    if (strs.Length > 0)
                    {
                        tmp[0] = int.Parse(strs[0]);
                    }
                    if (strs.Length > 1)
                    {
                        tmp[1] = int.Parse(strs[1]);
                    }
                    if (strs.Length > 2)
                    {
                        tmp[2] = int.Parse(strs[2]);
                    }
                    if (strs.Length > 3)
                    {
                        tmp[3] = int.Parse(strs[3]);
                    }
                }

                iLeaveParams.Add(tmp);
            }
        }
    }

    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        if (count <= 0)
        {
            return;
        }

        count -= 1;
        if (count == 0)
        {
            OnTriggerHit();
        }
    }

    protected virtual void OnTriggerHit()
    {
    }

    protected void WhenLeaveTrigger()
    {
        // Here count is a loop-local bound that hides the hit-counter field. iLeaveParams must
        // have an entry for every receiver index.
        for (int i = 0, count = leaveReceivers.Length; i < count; i++)
        {
            if (leaveReceivers[i] != null)
            {
                leaveReceivers[i].OnTriggerHitted(this.gameObject, iLeaveParams[i].v);
            }
        }
    }
}
