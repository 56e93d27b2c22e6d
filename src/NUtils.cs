/*
 * Formats large money values as short strings with a suffix, converts BigInt arrays to and from
 * strings, and writes seconds as an hours, minutes and seconds label. FormatMoney indexes three
 * parallel tables: compare holds the lower bound of each suffix range, divider holds the value
 * that leaves one decimal digit, and letter holds the suffix.
 */
using System;
using System.Collections.Generic;
using Swensen;

public class NUtils
{
    /// <summary>
    /// Powers of a thousand from 10^3 upward; entries i and i+1 bound the range that gets
    /// letter[i].
    /// </summary>
    private static BigInt[] compare =
    {
        BigInt.Parse("1000"),
        BigInt.Parse("1000000"),
        BigInt.Parse("1000000000"),
        BigInt.Parse("1000000000000"),
        BigInt.Parse("1000000000000000"),
        BigInt.Parse("1000000000000000000"),
        BigInt.Parse("1000000000000000000000"),
        BigInt.Parse("1000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000000000000000"),
        BigInt.Parse("1000000000000000000000000000000000000000000000000000000000")
    };

    /// <summary>
    /// Each entry is compare[i] / 10, so dividing by it keeps the whole part plus one tenths digit.
    /// </summary>
    private static BigInt[] divider =
    {
        BigInt.Parse("100"),
        BigInt.Parse("100000"),
        BigInt.Parse("100000000"),
        BigInt.Parse("100000000000"),
        BigInt.Parse("100000000000000"),
        BigInt.Parse("100000000000000000"),
        BigInt.Parse("100000000000000000000"),
        BigInt.Parse("100000000000000000000000"),
        BigInt.Parse("100000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000000000000000"),
        BigInt.Parse("100000000000000000000000000000000000000000000000000000000")
    };

    private static string[] letter =
    {
        "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai", "aj", "ak", "al", "am", "an", "ao"
    };

    public static string FormatMoney(BigInt number)
    {
        if (number < compare[0])
        {
            return number.ToString();
        }
        // The loop stops one entry short of the table, so values at or above the last compare
        // entry return "Inf.".
        for (var i = 0; i < compare.Length - 1; i++)
        {
            if (number >= compare[i] && number < compare[i + 1])
            {
                var numMoney = number/divider[i];
                var money = numMoney.ToString();

                // A trailing 0 in the tenths place is dropped instead of printed: 1000 gives "10"
                // and then "1K", while 1234 gives "12" and then "1.2K". The division truncates, so
                // 1999 gives "1.9K".
                if (money[money.Length - 1] != '0')
                {
                    money = money.Insert(money.Length - 1, ".");
                }
                else
                {
                    money = money.Remove(money.Length - 1, 1);
                }

                money += letter[i];

                return money;
            }
        }

        return "Inf.";
    }


    /// <summary>
    /// Parses each entry with BigInt.Parse; the output matches bigIntsToStrings in length and
    /// order.
    /// </summary>
    public static BigInt[] stringsToBigInts(string[] strs)
    {
        var result = new BigInt[strs.Length];
        for (var i = 0; i < strs.Length; i++)
            result[i] = BigInt.Parse(strs[i]);

        return result;
    }

    public static string[] bigIntsToStrings(BigInt[] ints)
    {
        var result = new string[ints.Length];
        for (var i = 0; i < ints.Length; i++)
            result[i] = ints[i].ToString();

        return result;
    }

    /// <summary>
    /// 3725 gives "1h 2m 5s", and 59 gives " 0m 59s" with a leading space. 3600 gives "1h 0m "
    /// because zero seconds are skipped once hours are shown. TimeSpan.Hours excludes whole days,
    /// so 90000 seconds also shows as "1h 0m ".
    /// </summary>
    public static string FormatSecondsToTime(int seconds)
    {
        var result = string.Empty;
        var time = new TimeSpan(0, 0, seconds);
        var hoursAdded = false;

        if (time.Hours > 0)
        {
            hoursAdded = true;
            result += string.Format("{0}h", time.Hours);
        }
        result += string.Format(" {0}m ", time.Minutes);
        if (time.Seconds > 0 || !hoursAdded)
        {
            result += string.Format("{0}s", time.Seconds);
        }

        return result;
    }
}
