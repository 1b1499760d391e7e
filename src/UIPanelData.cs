/*
 * Reads the string stored under a key in two parallel lists and converts it to the requested type.
 * An AnimationCurve string is parsed into keys, and any other type is converted directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Named values set in the view: keys[i] names values[i]. An AnimationCurve is written "time,value;time,value;...".
public class UIPanelData : MonoBehaviour
{
    public List<string> keys = new List<string>();
    public List<string> values = new List<string>();

    public T getValue<T>(string key)
    {
        int i = keys.IndexOf(key);
        // A missing key, or a key with no matching slot in values, returns the type's default
        // (null, 0 or false).
        if (i < 0 || i >= values.Count)
            return default(T);
        string v = values[i];
        if (typeof(T) == typeof(AnimationCurve))
        {
            AnimationCurve curve = new AnimationCurve();
            foreach (string k in v.Split(';'))
            {
                string[] p = k.Split(',');
                // Both numbers are parsed with the invariant culture, so "0.5,1" adds a key at
                // time 0.5 with value 1 in any locale.
                curve.AddKey(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
            }
            return (T)(object)curve;
        }
        // A string that cannot convert throws instead of returning the default.
        return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
    }
}
