/*
 * Looks up a step table by the largest key not above n, scanning every pair once. For example, n 5
 * with keys 1→10, 3→20 and 7→30 gives 20, and n 0 gives 0.
 */
using System.Collections.Generic;

public static class MathG
{
    /// <summary>
    /// 取不大于 n 的最大键对应的值，没有这样的键时为 0
    /// </summary>
    public static int GetMaxValueInDic(int n, Dictionary<int, int> dict)
    {
        int maxKey = int.MinValue;
        int value = 0;
        foreach (var pair in dict)
        {
            if (pair.Key <= n && pair.Key >= maxKey)
            {
                maxKey = pair.Key;
                value = pair.Value;
            }
        }
        return value;
    }
}
