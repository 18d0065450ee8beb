/*
 * Draws indices with probability proportional to the given weights, using an alias table. The
 * constructor levels every cell to the mean weight by giving each light cell an alias from a heavy
 * one. Next then needs one random number per draw.
 */
using UnityEngine;

public class FastSample
{
    private readonly int[] aliases;
    private readonly float[] distro;
    private readonly float mean;

    public FastSample(params float[] initDistro)
    {
        distro = new float[initDistro.Length];
        float sum = 0;
        for (int i = 0; i < distro.Length; i++)
        {
            distro[i] = initDistro[i];
            sum += distro[i];
        }
        mean = sum / distro.Length;

        var highLowDumps = new int[distro.Length];
        var start = 0;
        var end = highLowDumps.Length - 1;
        for (int i = 0; i < distro.Length; i++)
        {
            if (distro[i] < mean) highLowDumps[start++] = i;
            else highLowDumps[end--] = i;
        }
        // Lows fill from the front and highs from the back, so after this step end points at the
        // first high.
        end++;

        aliases = new int[distro.Length];
        for (int i = 0; i < highLowDumps.Length - 1; i++)
        {
            int low = highLowDumps[i];
            float diff = mean - distro[low];
            int high = highLowDumps[end];
            distro[high] -= diff;
            aliases[low] = high;
            if (distro[high] < mean)
            {
                end++;
            }
        }
        aliases[highLowDumps[highLowDumps.Length - 1]] = highLowDumps[highLowDumps.Length - 1];
    }

    public int Next()
    {
        float randomFloat = Randomness.Rnd() * distro.Length;
        int arrayPosition = Mathf.Min(Mathf.FloorToInt(randomFloat), distro.Length - 1);
        // Example with weights {1, 3}: the mean is 2, and cell 0 keeps 1 and aliases to 1. A draw
        // of 0.375 gives position 0 and percent 1.5, so Next returns 1. Index 0 comes up one time
        // in four.
        float randomPercent = (randomFloat - arrayPosition) * mean;
        if (randomPercent < distro[arrayPosition])
        {
            return arrayPosition;
        }
        else
        {
            return aliases[arrayPosition];
        }
    }
}
