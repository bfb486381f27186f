using System;
using System.Globalization;

/// <summary>
/// Formats big values for display : 999, 1.5K, 2.3M, 4.0B
/// </summary>
public static class ValueConvertor
{
    private static readonly string[] suffixes = new string[] { "K", "M", "B" };

    public static string ConvertDoubleToString(double value)
    {
        if (value < 1000)
        {
            return Math.Floor(value).ToString("0", CultureInfo.InvariantCulture);
        }

        int i = -1;
        while (value >= 1000 && i < suffixes.Length - 1)
        {
            value /= 1000;
            i++;
        }
        // one decimal, cut (not rounded) so that 999999 stays 999.9K
        value = Math.Floor(value * 10) / 10;
        return value.ToString("0.0", CultureInfo.InvariantCulture) + suffixes[i];
    }
}
