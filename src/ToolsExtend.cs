/*
 * Transform and int extension helpers: estimate how long a particle effect hierarchy plays, format
 * seconds as hh:mm:ss, and search a transform's descendants depth-first by name.
 */
using UnityEngine;

public static class ToolsExtend
{
    public static float GetParticleTotalTime(this Transform tran)
    {
        ParticleSystem[] parSys = tran.GetComponentsInChildren<ParticleSystem>();

        float totalTime = 0;
        foreach (ParticleSystem p in parSys)
        {
            if (p.enableEmission)
            {
                if (p.loop)
                {
                    // Returns -1 to mark an endless effect; any enabled looping system ends the
                    // scan.
                    return -1.0f;
                }
                float tmpTime = 0;
                if (p.emissionRate <= 0)
                {
                    //单一粒子发射器
                    tmpTime = p.startDelay + p.startLifetime;
                }
                else
                {
                    // A continuous emitter lasts for its delay plus the longer of duration and
                    // lifetime; for example, delay 0.5, duration 2 and lifetime 3 give 3.5.
                    tmpTime = p.startDelay + Mathf.Max(p.duration, p.startLifetime);
                }

                if (tmpTime > totalTime)
                    totalTime = tmpTime;
            }
        }
        return totalTime;
    }

    public static string GetSecondToHour(this int pSecond)
    {
        if (pSecond <= 0)
            return string.Empty;

        // For example, 3725 gives 1 hour, 2 minutes and 5 seconds, formatted as "01:02:05"; hours
        // above 99 print with more digits.
        int hour = pSecond / 3600;
        int min = (pSecond - hour * 3600) / 60;
        int sec = pSecond - hour * 3600 - min * 60;

        return hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
    }

    public static Transform FindChildByName(this Transform node, string str)
    {
        // Children are checked directly first; otherwise each child's subtree is searched in order
        // and the first match is returned.
        Transform ts = node.FindChild(str);

        if (ts == null)
        {
            for (int i = 0; i < node.childCount; i++)
            {
                ts = FindChildByName(node.GetChild(i), str);
                if (ts != null)
                {
                    return ts;
                }
            }
        }
        return ts;
    }
}
