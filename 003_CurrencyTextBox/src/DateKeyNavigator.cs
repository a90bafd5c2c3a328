/*
 * Turns key presses in a date text box into edits of a solar-calendar date laid out as year at
 * characters 0–3, month at 5–6 and day at 8–9. ProgressKey is the entry point. It runs ChangeDate
 * to apply Up/Down to the segment under the caret and to move between segments with Left/Right.
 * Configured shortcut keys can then replace the text, and the key is swallowed. GetSelStart and
 * GetSelLen map a caret position to its segment, and all settings are static fields shared by
 * every caller.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace FormCustom.CurrencyTextBox
{
    
    internal class DateKeyNavigator {
        
        /// <summary>
        /// Amount passed to AddToShamsiDate for the year when the year step key is pressed in
        /// ProgressKey. _Month and _Day do the same for their parts, and being static they apply to
        /// every text box using this class.
        /// </summary>
        internal static short _Year;
        
        internal static short _Month;
        
        internal static short _Day;
        
        internal static bool _AllowNull = false;

        /// <summary>
        /// These key codes are compared with (int)e.KeyCode in ProgressKey; this one makes the
        /// result an empty string.
        /// </summary>
        internal static int _ClearKey = (int)System.Windows.Forms.Keys.Space;

        /// <summary>
        /// Pressing this key code replaces the text with today's date converted to the solar
        /// calendar.
        /// </summary>
        internal static int _TodayKey = 27;

        internal static int _AddYearWithStepKey = (int)System.Windows.Forms.Keys.Y;

        internal static int _AddMonthWithStepKey = (int)System.Windows.Forms.Keys.M;

        internal static int _AddDayWithStepKey = (int)System.Windows.Forms.Keys.D;

        internal static short _YearStep = 1;
        
        internal static short _MonthStep = 1;

        internal static short _DayStep = 1;
        
        
        /// <summary>
        /// Maps a caret index to the first index of its segment: up to 4 gives 0, 5–7 gives 5, and
        /// 8 or more gives 8, so caret 6 returns 5. Negative indexes fall into the first case. The
        /// int comes back boxed as object, or null if an exception is caught.
        /// </summary>
        internal static object GetSelStart(int SelStart)
        {
            object functionReturnValue = default( object );
            try {
                switch (SelStart) {
                    case var case1 when case1 <= 4:
                        functionReturnValue = 0;
                        break;
                    case var case2 when (5 <= case2 && case2 <= 7):
                        functionReturnValue = 5;
                        break;
                    case var case3 when case3 >= 8:
                        functionReturnValue = 8;
                        break;
                }
            }
            catch ( Exception ex ) {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "GetSelStart", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FD.vb", 34 );
            }
            return functionReturnValue;
        }
        
        /// <summary>
        /// Gives the segment length for the same caret ranges as GetSelStart: 4 for the year, 2
        /// otherwise. For caret 9 this gives start 8 and length 2, which selects characters 8–9.
        /// </summary>
        internal static object GetSelLen(int SelStart)
        {
            object functionReturnValue = default( object );
            try {
                switch (SelStart) {
                    case var case1 when case1 <= 4:
                        functionReturnValue = 4;
                        break;
                    case var case2 when (5 <= case2 && case2 <= 7):
                        functionReturnValue = 2;
                        break;
                    case var case3 when case3 >= 8:
                        functionReturnValue = 2;
                        break;
                }
            }
            catch ( Exception ex ) {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "GetSelLen", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FD.vb", 51 );
            }
            return functionReturnValue;
        }

        /// <summary>
        /// تابع پردازش کلید ها
        /// </summary>
        internal static string ProgressKey(ref KeyEventArgs e, string txt, ref int SelStart, ref int Sellen)
        {
            string functionReturnValue = default( string );
            try {
                // ChangeDate runs for every key, applies Up/Down and updates SelStart and Sellen
                // through ref; its text stands unless a shortcut key below replaces it.
                string RetText = ChangeDate(ref e, txt, ref SelStart, ref Sellen);
                switch ((int)e.KeyCode) {
                    case var @case when @case == _AddDayWithStepKey: {
                            // Shortcut keys start from the original txt, not from ChangeDate's
                            // result.
                            RetText = PacketParser.Calendar.AddToShamsiDate(_Day, txt, PacketParser.Entities.EnPartDate.Day);
                            break;
                        }

                    case var case1 when case1 == _AddMonthWithStepKey: {
                            RetText = PacketParser.Calendar.AddToShamsiDate(_Month, txt, PacketParser.Entities.EnPartDate.Mounth);
                            break;
                        }

                    case var case2 when case2 == _AddYearWithStepKey: {
                            RetText = PacketParser.Calendar.AddToShamsiDate(_Year, txt, PacketParser.Entities.EnPartDate.Year);
                            break;
                        }

                    case var case3 when case3 == _ClearKey: {
                            RetText = "";
                            break;
                        }

                    case var case4 when case4 == _TodayKey: {
                            RetText = PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now.Date);
                            break;
                        }
                }

                //Nullifying the key pressed for key_down change
                e = new KeyEventArgs(Keys.None);
                // Because e is ref, the caller's argument becomes a handled Keys.None event, so
                // the text box does not also act on the key. If an exception is caught before this
                // point, e is left as it was and null is returned.
                e.Handled = true;
                functionReturnValue = RetText;
            }
            catch ( Exception ex ) {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "ProgressKey", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FD.vb", 75 );
            }
            return functionReturnValue;
        }

        /// <summary>
        /// شرط های اصلاح تاریخ
        /// </summary>
        private static string ChangeDate(ref KeyEventArgs e, string txt, ref int SelStart, ref int Sellen)
        {
            string functionReturnValue = default( string );
            try {
                // Any key other than Up or Down leaves Change at 0, so Left, Right and other keys
                // still pass through AddToShamsiDate with a zero amount.
                short Change = 0;
                if (e.KeyCode == Keys.Up)
                    Change = 1;
                if (e.KeyCode == Keys.Down)
                    Change = -1;
                string functionReturnValue1 = "";
                //We have three postions wherein we'll increase the number.
                switch (SelStart) {

                    // The segment is picked from the caret position before it moves, so Up/Down
                    // changes the part the caret was in. Left and Right cycle year, month and day
                    // with wrap-around. For example, caret 2 with Left selects the day (8, length
                    // 2), with Right the month (5, 2), and any other key reselects the year (0,
                    // 4).
                    case  var case1 when (0 <= case1 && case1 <= 3):
                        switch (e.KeyValue) {
                            case (int)System.Windows.Forms.Keys.Left:
                                SelStart = 8;
                                Sellen = 2;
                                break;
                            case (int)System.Windows.Forms.Keys.Right:
                                SelStart = 5;
                                Sellen = 2;
                                break;
                            default:
                                SelStart = 0;
                                Sellen = 4;
                                break;
                        }
                        functionReturnValue1 = PacketParser.Calendar.AddToShamsiDate(Change, txt, PacketParser.Entities.EnPartDate.Year);
                        break;
                    //When fifth character of textbox is selected
                    case  var case2 when (5 <= case2 && case2 <= 6):
                        switch (e.KeyValue) {
                            case (int)System.Windows.Forms.Keys.Left:
                                SelStart = 0;
                                Sellen = 4;
                                break;
                            case (int)System.Windows.Forms.Keys.Right:
                                SelStart = 8;
                                Sellen = 2;
                                break;
                            default:
                                SelStart = 5;
                                Sellen = 2;
                                break;
                        }
                        functionReturnValue1 = PacketParser.Calendar.AddToShamsiDate(Change, txt, PacketParser.Entities.EnPartDate.Mounth);
                        break;
                    case  var case3 when (8 <= case3 && case3 <= 9):
                        switch (e.KeyValue) {
                            case (int)System.Windows.Forms.Keys.Left:
                                SelStart = 5;
                                Sellen = 2;
                                break;
                            case (int)System.Windows.Forms.Keys.Right:
                                SelStart = 0;
                                Sellen = 4;
                                break;
                            default:
                                SelStart = 8;
                                Sellen = 2;
                                break;
                        }
                        functionReturnValue1 = PacketParser.Calendar.AddToShamsiDate(Change, txt, PacketParser.Entities.EnPartDate.Day);
                        break;
                    // A caret on a separator (4 or 7), before 0 or past 9 returns txt unchanged
                    // and leaves SelStart and Sellen as they were.
                    default:
                        functionReturnValue1 = txt;
                        break;
                }
                functionReturnValue = functionReturnValue1;
            }
            catch ( Exception ex ) {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog( ex, "", "ChangeDate", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FD.vb", 134 );
            }
            return functionReturnValue;
        }
    }
}
