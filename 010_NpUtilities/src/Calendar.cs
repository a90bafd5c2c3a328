/*
 * Wraps PacketParser's date conversion and number formatting behind static NpUtilities entry
 * points, and rewrites report files so they refer to those entry points. Calendar and ClsAdad only
 * forward to PacketParser, turning null string input into zero or an empty string first.
 * StimulReportFixer reads a whole file as UTF-8 and runs an ordered chain of literal replacements.
 * It then writes the result to a target path, logs any failure and returns that path either way.
 */
using PacketParser.Assistance;
using System;

namespace NpUtilities
{
    public static class Calendar
    {
        public static string MiladiToShamsi(DateTime dateM)
        {
            return PacketParser.Calendar.MiladiToShamsi(dateM);
        }
        public static string MiladiToShamsiHorofi(DateTime dateM)
        {
            // The year is taken from the MiladiToShamsi string rather than from dateM, converted
            // with AdadToHoroof, and appended after a single space to the yearless long date.
            return PacketParser.LanguageAndCalendar.Instance.CaltureCalender.ToLongDateWithoutYear(dateM) + ' ' + PacketParser.Assistance.NumberManager.AdadToHoroof(PacketParser.LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate( MiladiToShamsi(dateM) ));
        }
    }
    public static class ClsAdad
    {        
        public static string AdadToHoroof(decimal number) { return NumberManager.AdadToHoroof(number); }
        public static string AdadToHoroof(long number) { return NumberManager.AdadToHoroof(number); }
        /// <summary>
        /// A null string is treated as zero, so it yields the AdadToHoroof text for 0 rather than
        /// an empty result.
        /// </summary>
        public static string AdadToHoroof(string number) { return NumberManager.AdadToHoroof(number == null ? 0 : PacketParser.Utilities.ParseToDecimal(number)); }

        public static string Adad(long number) { return number.ToString("N0"); }
        public static string Adad(decimal number) { return number.ToString("N0"); }
        /// <summary>
        /// Unlike the AdadToHoroof overload, null gives an empty string here instead of a formatted
        /// zero. "N0" rounds to whole numbers and groups digits using the current culture.
        /// </summary>
        public static string Adad(string number) { return (number == null ? "" : PacketParser.Utilities.ParseToDecimal(number).ToString("N0")); }

        public static string ToString(decimal value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString(value, pointAfterDecimal); }
        public static string ToString(double value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString(value, pointAfterDecimal); }
        public static string ToString(float value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString(value, pointAfterDecimal); }
        /// <summary>
        /// The int and short overloads are cast to decimal and reuse the decimal formatting path.
        /// </summary>
        public static string ToString(int value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString((decimal)value, pointAfterDecimal); }
        public static string ToString(short value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString((decimal)value, pointAfterDecimal); }
        /// <summary>
        /// A null string is formatted as zero.
        /// </summary>
        public static string ToString(string value, short pointAfterDecimal = 3) { return PacketParser.Utilities.ToString(value == null ? 0 : PacketParser.Utilities.ParseToDecimal(value), pointAfterDecimal); }
    }    
    public static class StimulReportFixer
    {
        /// <summary>
        /// You can use this method only one time. Because it cannot replace requiered files twice. The second time will replace NpUtilities.NpUtilities if NpUtilities.Calendar will not replace
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string FixReport(string path)
        {
            // The source file is overwritten in place.
            return FixReport(path, path);
        }
        public static string FixReport(string original, string targetPath)
        {
            try
            {
                var encoding = System.Text.Encoding.UTF8;
                var txt = System.IO.File.ReadAllText(original, encoding);

                // Replacements are case-sensitive and run in order, each one acting on the
                // previous result.
                txt = txt.Replace("Calendar.CLSNpUtilities.Calendar.MiladiToShamsi", "Calendar.MiladiToShamsi");
                txt = txt.Replace("currencyTextBox.CLSNpUtilities.Calendar.MiladiToShamsi", "NpUtilities.Calendar.MiladiToShamsi");
                txt = txt.Replace("currencyTextBox.CLSAdad.Adad", "NpUtilities.ClsAdad.Adad");

                txt = txt.Replace("CurrencyTextBox.dll", "NpUtilities.dll");
                txt = txt.Replace("currencyTextBox.dll", "NpUtilities.dll");
                txt = txt.Replace("Calendar.dll", "NpUtilities.dll");
                txt = txt.Replace("calendar.dll", "NpUtilities.dll");

                txt = txt.Replace("Calendar.CLSCalendar.Calendar", "NpUtilities.Calendar");
                txt = txt.Replace("currencyTextBox.CLSCalendar", "NpUtilities.Calendar");
                txt = txt.Replace("Calendar.MiladiToShamsi", "NpUtilities.Calendar.MiladiToShamsi");
                

                txt = txt.Replace("Calendar.CLSAdad", "NpUtilities.ClsAdad");
                // Collapses the doubled prefix created by the earlier steps, so the traced example
                // ends as "NpUtilities.Calendar.MiladiToShamsi".
                txt = txt.Replace("NpUtilities.NpUtilities", "NpUtilities");
                

                System.IO.File.WriteAllText(targetPath, txt, encoding);
            }
            catch(Exception exc)
            {
                // Read and write errors are only logged, so the returned path does not show
                // whether the file was written.
                Serilog.Log.Error(exc, "");
            }
            return targetPath;
        }
    }
}
