/*
 * Reads the current culture's group separator and currency decimal separator on each access.
 */
using System.Globalization;


namespace PacketParser.Settings
{
    public class NumberFormatSettings
    {
        public string NumberGroupingFormat => NumberFormatInfo.CurrentInfo.NumberGroupSeparator;

        public string DecimalSeprator => NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
    }


}
