/*
 * Prebuilds number strings so that frequent lookups return cached strings instead of allocating
 * new ones.
 */
using UnityEngine;

public class StringsCache
{
    static string[] numbers;
    static string[] numbersWithZeroes;
    static StringsCache()
    {
        // Covers 0 to 1499 as plain strings and 0 to 9 padded to two digits, such as "05"; other
        // values, including negatives, fall back to a new ToString.
        numbers = new string[1500];
        numbersWithZeroes = new string[10];
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i] = i.ToString();
            if (i < numbersWithZeroes.Length)
                numbersWithZeroes[i] = i.ToString("00");
        }
    }

    public static string GetNumber(int i)
    {
        if (i < numbers.Length && i >= 0)
            return numbers[i];
        return i.ToString();
    }

    public static string GetNumberWithZero(int i)
    {
        if (i < numbersWithZeroes.Length && i >= 0)
            return numbersWithZeroes[i];
        return i.ToString("00");
    }
}
