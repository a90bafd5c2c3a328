/*
 * Reports the grouping and decimal separators of the current culture for number formatting. Both
 * properties read NumberFormatInfo.CurrentInfo on each access, and each returns null if reading
 * fails.
 */
using System;
using System.Globalization;

namespace FormCustom.CurrencyTextBox.FormatNumbers
{
    
    public class NumberFormat {
        
        public static string NumberGroupingFormat
        {
            get
            {
                string functionReturnValue = default( string );
                try {
                    // CurrentInfo follows the calling thread's current culture, so threads with
                    // different cultures can get different separators.
                    functionReturnValue = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
                }
                catch ( Exception ex ) {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "NumberGroupingFormat", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\NumberFormatter.vb", 12 );
                }
                return functionReturnValue;
            }
            // Assigned values are discarded; the result always comes from the culture.
            set
            {
            }
        }
        
        public static string DecimalSeprator
        {
            get
            {
                string functionReturnValue = default( string );
                try {
                    // This is the currency decimal separator, which some cultures set differently
                    // from the plain number decimal separator.
                    functionReturnValue = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator.ToString();
                }
                catch ( Exception ex ) {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "DecimalSeprator", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\NumberFormatter.vb", 25 );
                }
                return functionReturnValue;
            }
            set
            {
            }
        }
    }
}
