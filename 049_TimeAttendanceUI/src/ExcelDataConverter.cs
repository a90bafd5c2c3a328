/*
 * Turns cell text into numbers or booleans, returning the caller's default instead of throwing
 * when text is null or fails to parse.
 */
using System.Linq;

public static class ExcelDataConverter
{
    public static long ToLong(string input,long defaultValue=0) {
        return long.TryParse(input, out long result) ? result : defaultValue;
    }
    public static int ToInt(string input, int defaultValue = 0) {
        // Out-of-range text such as "3000000000" fails to parse, so the default is returned.
        return int.TryParse(input, out int result) ? result : defaultValue;
    }
    public static short ToShort(string input, short defaultValue = 0)
    {
        return short.TryParse(input, out short result) ? result : defaultValue;
    }
    public static double ToDouble(string input, double defaultValue = 0)
    {
        // Any number style with the invariant culture reads "1,234.5" as 1234.5 on any machine
        // locale.
        return double.TryParse(input, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double result) ? result : defaultValue;
    }
    public static decimal ToDecimal(string input, decimal defaultValue = 0)
    {
        return decimal.TryParse(input, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal result) ? result : defaultValue;
    }

    public static bool ToBool(string input, bool defaultValue = false)
    {
        // Only "true" or "false", in any letter case, parse; "1" or "yes" give the default.
        return bool.TryParse(input, out bool result) ? result : defaultValue;
    }
}
