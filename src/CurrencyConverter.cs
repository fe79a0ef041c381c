using System;
using System.Globalization;

/// <summary>
/// Money text. Amounts below a million are written whole with thousand separators, e.g. 12345 gives
/// "12,345". Larger amounts are cut to two decimals and followed by their unit letters: M, B, T,
/// then aa, ab, ... zz for each further power of 1000, e.g. 1234567 gives "1.23M".
/// </summary>
public class CurrencyConverter
{
    static readonly string[] units = { "", "K", "M", "B", "T" };

    public static string GetCurrencyIntoString(double value)
    {
        if (value < 1000000.0)
        {
            return Math.Floor(value).ToString("#,0", CultureInfo.InvariantCulture);
        }

        int power = (int)Math.Floor(Math.Log10(value) / 3);
        if (value < Math.Pow(1000, power))
        {
            power--;
        }
        // Rounded at the sixth decimal first, so 1150000 cuts to 1.15 and not to 1.14.
        double number = Math.Floor(Math.Round(value / Math.Pow(1000, power) * 100, 6)) / 100;

        return number.ToString("0.00", CultureInfo.InvariantCulture) + GetUnit(power);
    }

    static string GetUnit(int power)
    {
        if (power < units.Length)
        {
            return units[power];
        }

        int index = power - units.Length;
        return string.Concat((char)('a' + index / 26), (char)('a' + index % 26));
    }

    /// <summary>
    /// The unit letters at the end of a text from GetCurrencyIntoString; empty when it has none.
    /// </summary>
    public static string GetCurrentDigit(string currency)
    {
        return currency.Substring(GetUnitStart(currency));
    }

    /// <summary>
    /// The number part of a text from GetCurrencyIntoString, without its unit letters.
    /// </summary>
    public static string RemoveCurrentDigit(string currency)
    {
        return currency.Substring(0, GetUnitStart(currency));
    }

    static int GetUnitStart(string currency)
    {
        int start = currency.Length;
        while (start > 0 && char.IsLetter(currency[start - 1]))
        {
            start--;
        }
        return start;
    }

    /// <summary>
    /// A small amount with at most two decimals, e.g. 1.5 gives "1.5" and 0.125 gives "0.13"; amounts
    /// of a million or more are written as GetCurrencyIntoString does.
    /// </summary>
    public static string GetDoubleDigit(double value)
    {
        if (value < 1000000.0)
        {
            return value.ToString("#,0.##", CultureInfo.InvariantCulture);
        }

        return GetCurrencyIntoString(value);
    }
}
