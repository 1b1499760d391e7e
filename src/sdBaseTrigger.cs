/*
 * Base for level triggers that pair each leave receiver with up to four integers. Awake parses the
 * text parameters once into iLeaveParams, one entry per receiver, for subclasses to use when the
 * trigger is left.
 */
using System.Collections.Generic;
using UnityEngine;

// A level trigger: when it is left it passes each leaveReceivers[i] its leaveParams[i] ("a,b,c,d").
public abstract class sdBaseTrigger : sdTriggerReceiver
{
    public bool OnceLife = true;
    public sdTriggerReceiver[] leaveReceivers = new sdTriggerReceiver[0];
    public string[] leaveParams = new string[0];
    protected List<TriggerParam> iLeaveParams = new List<TriggerParam>();

    protected virtual void Awake()
    {
        // Uses the receiver count, so surplus texts are ignored and missing ones still yield an
        // entry.
        iLeaveParams = ParseParams(leaveParams, leaveReceivers.Length);
    }

    public static List<TriggerParam> ParseParams(string[] texts, int count)
    {
        List<TriggerParam> list = new List<TriggerParam>();
        for (int i = 0; i < count; i++)
        {
            TriggerParam p = new TriggerParam();
            // A missing or empty text leaves its TriggerParam unset. Only the first four numbers
            // are read, so "3,0,7,9,5" sets p[0..3] to 3, 0, 7 and 9. A non-numeric part makes
            // int.Parse throw.
            string[] parts = i < texts.Length && texts[i].Length > 0 ? texts[i].Split(',') : new string[0];
            for (int j = 0; j < parts.Length && j < 4; j++) p[j] = int.Parse(parts[j]);
            list.Add(p);
        }
        return list;
    }

    public abstract override void OnTriggerHitted(GameObject obj, int[] param);

    protected virtual void WhenLeaveTrigger(GameObject obj, int[] param) { }
}
