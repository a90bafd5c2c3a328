/*
 * Splits a fixed-width barcode into price, tracking number, date and time fields using a letter
 * pattern of the same length. Each field's letter marks its positions in the pattern, and the
 * matching characters are cut out of the barcode. Errors are logged and swallowed, leaving IsValid
 * false.
 */
using System;
using PacketParser.Entities;

namespace PacketParser
{
    public class PossBarcodeSeprator
    {
        #region props
        public string Barcode { get; private set; }
        public string Pattern { get; private set; }
        public bool IsValid { get; private set; }

        public decimal Price { get; private set; }
        public string PeygiriNo { get; set; }
        public string DateSh { get; set; }
        public string Time { get; set; }

        #endregion


        #region constructor
        public PossBarcodeSeprator(string pattern, string barcode)
        {
            // The monitor is disposed when the block ends, so it spans the whole construction.
            using (new JaegerMonitor())
            try
            {
                    Barcode = barcode;
                    // Pattern must be stored before the check, because GetSpecialParameter reads
                    // Pattern and Barcode from the properties and not from its arguments;
                    // uppercasing lets lowercase letters match too.
                    Pattern = pattern.ToUpper();
                    IsValid = CheckBarcodeWithPattern(barcode, pattern);
                
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                
            }
        }

        #endregion

        #region private methods
        private bool CheckBarcodeWithPattern(string barcode, string pattern)
        {
            using (new JaegerMonitor())
            try
            {

                // The length is compared against the pattern as passed, before uppercasing.
                if (barcode.Length != pattern.Length)
                    return false;

                // The barcode counts as valid only when the price is greater than zero.
                Price = Utilities.ParseToDecimal(GetSpecialParameter("A").Trim(), 0);
                PeygiriNo = GetSpecialParameter("B").Trim();
                DateSh = GetSpecialParameter("C").Trim();
                Time = GetSpecialParameter("D").Trim();

                return  Price > 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                
                return false;
            }

        }

        private string GetSpecialParameter(string ch)
        {
            using (new JaegerMonitor())
            try
            {

                // Takes the letter's first position, and counts its occurrences as pieces after a
                // split minus one. For pattern "AAAABBB" and barcode "1250999", A gives index 0
                // and length 4, so "1250", and B gives "999". A letter's positions are therefore
                // read as one contiguous block.
                int indexFrom = Pattern.IndexOf(ch);
                int length = Pattern.Split(Convert.ToChar(ch)).Length - 1;
                if (indexFrom < 0)
                    return "";

                if (length == 0)
                    return "";

                return Barcode.Substring(indexFrom, length);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                
                return "";
            }
        }

        #endregion
    }
}
