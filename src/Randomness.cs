/*
 * Shared random helpers: a float draw in [0, 1) and an in-place shuffle of a list of ints.
 */
using System.Collections.Generic;

public static class Randomness
{
    private static readonly System.Random random = new System.Random();

    public static float Rnd()
    {
        // 24 random bits: every float value is exact and below 1, where a rounded double could reach 1.
        return random.Next(1 << 24) / (float)(1 << 24);
    }

    /// <summary>
    /// Fisher-Yates shuffle: every order of the list is equally likely.
    /// </summary>
    public static void ShuffleListOfInts(List<int> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
