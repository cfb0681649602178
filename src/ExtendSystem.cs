/*
 * Extension helpers on string arrays. GetIntValue parses one entry, and StartIndexOf checks that
 * each paired string holds its search text at or shortly after a given offset, returning the
 * largest end index.
 */
using System;

public static class ExtendSystem
{
    public static int GetIntValue(this string[] arrayStrings, int posi)
    {
        int num = 0;
        if (arrayStrings.Length > posi)
        {
            // An out-of-range position or unparsable text gives 0.
            int.TryParse(arrayStrings[posi], out num);
        }
        return num;
    }

    public static int StartIndexOf(this string[] chaines, string[] findChaines, int posiInChaine, int startErrorPossible)
    {
        int num = -1;
        int num2 = Math.Min(chaines.Length, findChaines.Length);
        for (int i = 0; i < num2; i++)
        {
            // Only the first min(lengths) pairs are compared, and any miss returns -1.
            int num3 = chaines[i].StartsWidthLastIndex(findChaines[i], posiInChaine, startErrorPossible);
            if (num3 < 0)
            {
                return -1;
            }
            num = Math.Max(num, num3);
        }
        return num;
    }

    public static int StartsWidthLastIndex(this string chaine, string findChaine, int posiInChaine, int startErrorPossible)
    {
        int num = 0;
        // Identical strings return 0, not an end index.
        if (chaine == findChaine)
        {
            return num;
        }
        bool flag = chaine.Remove(0, posiInChaine).StartsWith(findChaine);
        // Tries offsets posiInChaine + 1 up to posiInChaine + startErrorPossible + 1. Remove
        // throws past the string's end, and that is treated as no match.
        while (!flag && num <= startErrorPossible)
        {
            num++;
            try
            {
                flag = chaine.Remove(0, posiInChaine + num).StartsWith(findChaine);
            }
            catch (Exception)
            {
                flag = false;
            }
        }
        // Example: "ab:xy", "xy", offset 2, tolerance 1: offset 2 fails, offset 3 matches,
        // returning 2 + 1 + 2 = 5.
        return (!flag) ? -1 : (posiInChaine + num + findChaine.Length);
    }
}
