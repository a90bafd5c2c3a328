/*
 * Static helpers convert between "HH:MM" time text and whole-minute counts. Diff gives the minutes
 * between two times, Hour and Min split a minute count, Int2Time formats minutes as text and
 * Time2Int parses text back to minutes. The class keeps no state, so calls can come in any order.
 * Each method catches any exception, logs it through WebErrorLog.ErrorLogInstance.StartLog and
 * returns 0 or "00:00" in its place.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;

namespace FormCustom.CurrencyTextBox
{
    public class CLSTime
    {
        /// <summary>
        /// Returns d2 minus d1 in minutes, negative when d2 is earlier; for example, "08:30" to
        /// "10:15" gives 105.
        /// </summary>
        public static int Diff(string d1, string d2)
        {
            int varTemp;
            try
            {
                if (string.IsNullOrEmpty(d1))
                {
                    d1 = "00:00";
                }

                if (string.IsNullOrEmpty(d2))
                {
                    d2 = "00:00";
                }

                // Conversions.ToDate throws on unparsable text, which ends in the catch and
                // returns 0; TryParse then assigns both values again.
                DateTime startDateTime = Conversions.ToDate(d1);
                DateTime endDateTime = Conversions.ToDate(d2);
                if( DateTime.TryParse(d1, out  startDateTime) && DateTime.TryParse(d2, out  endDateTime)) 
                {
                    // The checked cast sends a minute count outside the int range to the catch,
                    // which returns 0.
                    varTemp = checked((int)DateAndTime.DateDiff(DateInterval.Minute, startDateTime, endDateTime, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1));
                }
                else { varTemp = 0; }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Diff", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\CLSTime.vb", 19);
                varTemp = 0;
            }
            return varTemp;
        }

        public static int Hour(int Mintues)
        {
            int varTemp;
            try
            {
                // Integer division truncates toward zero, so -90 gives -1.
                varTemp = Mintues / 60;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Hour", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\CLSTime.vb", 28);
                varTemp = 0;
            }
            return varTemp;
        }
        public static int Min(int Mintues)
        {
            int varTemp;
            try
            {
                // The remainder keeps the sign of the input, so -90 gives -30.
                varTemp = Mintues % 60;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Min", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\CLSTime.vb", 37);
                varTemp = 0;
            }
            return varTemp;
        }
        public static string Int2Time(int min)
        {
            string varTemp;
            try
            {
                int N;
                string H;
                string M;
                // The sign is dropped, so -125 and 125 both format as "02:05";
                // Math.Abs(int.MinValue) throws and yields "00:00".
                min = Math.Abs(min);
                // N holds the hours and H the leftover minutes; M builds the result, padding both
                // parts to two digits, though 100 or more hours give three digits.
                N = min / 60;
                H = Convert.ToString(min % 60);

                M = Convert.ToString(N);
                if (N < 10)
                {
                    M = "0" + Convert.ToString(N);
                }

                M = M + ":";
                if (Conversion.Val(H) > 9)
                {
                    M = M + H;
                }
                else { M = M + "0" + H; }
                varTemp = M;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Int2Time", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\CLSTime.vb", 57);
                varTemp = "00:00";
            }
            return varTemp;
        }

        public static int Time2Int(string min)
        {
            int period = default;
            int varTemp;
            try
            {

                // Only the empty string returns here: whitespace-only input fails in int.Parse and
                // null throws on Trim, both ending in the catch with 0.
                if (min.Trim() == null || min== "")
                {
                    varTemp = 0;
                    return varTemp;
                }

                int hour;
                int colonIndex = min.IndexOf(":", StringComparison.Ordinal);
                if (colonIndex > -1)
                {
                    hour = int.Parse(min.Substring(0, colonIndex));
                    // The minutes part is not range-checked, so "1:75" gives 135; without a colon,
                    // period stays 0 and "2" gives 120.
                    period = int.Parse(min.Substring(colonIndex + 1));
                }
                else
                {
                    hour = int.Parse(min);
                }
                varTemp = checked(hour * 60 + period);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Time2Int", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\CLSTime.vb", 81);
                varTemp = 0;
            }
            return varTemp;
        }
    }
}
