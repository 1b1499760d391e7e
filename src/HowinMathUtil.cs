using UnityEngine;

public class HowinMathUtil : HowinInstanceEasy<HowinMathUtil>
{
    // Index picked with chance weight[i] / sum; all weights 0 picks uniformly.
    public int RandomWeight(int[] weights)
    {
        int sum = 0;
        for (int i = 0; i < weights.Length; i++)
            sum += Mathf.Max(0, weights[i]);
        if (sum <= 0)
            return Random.Range(0, weights.Length);
        int r = Random.Range(0, sum);
        for (int i = 0; i < weights.Length; i++)
        {
            r -= Mathf.Max(0, weights[i]);
            if (r < 0)
                return i;
        }
        return weights.Length - 1;
    }

    // Fills dst with distinct values of [min, max) in random order (a shuffle); extra slots repeat the cycle.
    public void RandomArrayInRange(int min, int max, int[] dst)
    {
        int n = max - min;
        if (n <= 0)
            return;
        int[] pool = new int[n];
        for (int i = 0; i < n; i++)
            pool[i] = min + i;
        for (int i = n - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int t = pool[i];
            pool[i] = pool[j];
            pool[j] = t;
        }
        for (int i = 0; i < dst.Length; i++)
            dst[i] = pool[i % n];
    }
}
