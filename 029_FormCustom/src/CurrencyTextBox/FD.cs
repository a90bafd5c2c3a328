/*
 * Handles key presses for a date text box whose text has a four-character year segment at position
 * 0 and two-character month and day segments at positions 5 and 8. GetSelStart and GetSelLen turn
 * a caret position into the segment to select. ProgressKey is the entry point: it first lets
 * ChangeDate step the segment under the caret with Up/Down and move between segments with
 * Left/Right, then overrides the text for the shortcut keys. The caller passes its selection by
 * ref and reads the moved selection back, while the static step fields are shared by every caller.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Windows.Forms;

namespace FormCustom.CurrencyTextBox
{
	public class FD
    {
        #region keys
        public const Keys AddYearWithStepKey = Keys.Y;
        public const Keys AddMonthWithStepKey = Keys.M;
        public const Keys AddDayWithStepKey = Keys.D;
        public const Keys ClearKey = Keys.Space;
        public const Keys TodayKey = Keys.Escape;
        #endregion
        #region keys step
        /// <summary>
        /// Steps added by the Y, M and D shortcut keys; they start at 0 and, being static, a value
        /// set anywhere applies to every text box using this class.
        /// </summary>
        public static short Year = 0;
        public static short Month = 0;
        public static short Day = 0;
        public static bool AllowNull = false;
        #endregion
        #region  Methods
        /// <summary>
        /// Positions 0 to 4 belong to the year, so the separator at 4 selects the year; for example
        /// caret 7 gives 5 and caret 12 gives 8. The three cases cover every int, negatives
        /// included.
        /// </summary>
        public static int GetSelStart(int selStart)
        {
            try
            {
                switch (selStart)
                {
                    case var _ when selStart <= 4:
                        return 0;
                    case var _ when selStart >= 5 && selStart <= 7:
                        return 5;
                    case var _ when selStart >= 8:
                        return 8;
                    default:
                        break;
                }


            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }

            return 0;
        }
        /// <summary>
        /// Pairs with GetSelStart: 4 characters for the year segment and 2 for month or day, so
        /// caret 6 selects 5 and length 2.
        /// </summary>
        public static int GetSelLen(int selStart)
        {
            try
            {
                switch (selStart)
                {
                    case var _ when selStart <= 4:
                        return 4;
                    case var _ when selStart >= 5 && selStart <= 7:
                        return 2;
                    case var _ when selStart >= 8:
                        return 2;
                    default:
                        break;
                }


            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }

            return 0;
        }
        /// <summary>
        /// Returns the new text; if an exception is logged, the result is whatever res held at that
        /// moment, possibly empty.
        /// </summary>
        public static string ProgressKey(ref KeyEventArgs e, string txt, ref int selStart, ref int sellen)
        {
            string res = string.Empty;
            try
            {
                // ChangeDate runs for every key, so the selection snaps to the current segment
                // even for shortcut keys, whose cases below replace the text but keep that
                // selection.
                res = ChangeDate(ref e, txt, ref selStart, ref sellen);
                switch (e.KeyCode)
                {
                    // The Y, M and D steps are added to the original txt, not to ChangeDate's
                    // result.
                    case AddDayWithStepKey:
                        res = Calendar.AddToShamsiDate(Day, txt, EnPartDate.Day);
                        break;
                    case AddMonthWithStepKey:
                        res = Calendar.AddToShamsiDate(Month, txt, EnPartDate.Mounth);
                        break;
                    case AddYearWithStepKey:
                        res = Calendar.AddToShamsiDate(Year, txt, EnPartDate.Year);
                        break;
                    case ClearKey:
                        res = string.Empty;
                        break;
                    case TodayKey:
                        res = Calendar.MiladiToShamsi(DateTime.Now);
                        break;
                    default:
                        break;
                }
                // Marks the caller's event handled with its key press suppressed, then replaces
                // it with a handled Keys.None, so the text box never inserts the typed character.
                // This happens for every key, not only the ones mapped here.
                e.SuppressKeyPress = true;
                e = new KeyEventArgs(Keys.None) { Handled = true };
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }
            return res;
        }




        /// <summary>
        /// Returns an empty string if an exception is logged.
        /// </summary>
        private static string ChangeDate(ref KeyEventArgs e, string txt, ref int selStart, ref int sellen)
        {
            string res = string.Empty;
            try
            {
                // Only Up and Down change the date; every other key, Left and Right included, adds
                // 0 to the segment.
                short step = 0;
                if (e.KeyCode == Keys.Up)
                    step = 1;
                if (e.KeyCode == Keys.Down)
                    step = -1;

                // Positions 4, 7, 10 and beyond, and negatives, reach the default case, which
                // keeps the text and leaves the selection as passed.
                switch (selStart)
                {

                    case 0:
                    case 1:
                    case 2:
                    case 3:

                        switch (e.KeyCode)
                        {
                            // Left and Right cycle year, month, day with wrap-around: caret 2 with
                            // Left moves the selection to the day at 8, length 2.
                            case Keys.Left:
                                selStart = 8; sellen = 2;
                                break;
                            case Keys.Right:
                                selStart = 5; sellen = 2;
                                break;
                            default:
                                selStart = 0; sellen = 4;
                                break;
                        }
                        // The step goes to the segment the caret was in before moving, which
                        // Up/Down never change.
                        res = Calendar.AddToShamsiDate(step, txt, EnPartDate.Year);
                        break;
                    case 5:
                    case 6:

                        switch (e.KeyCode)
                        {
                            case Keys.Left:
                                selStart = 0; sellen = 4;
                                break;
                            case Keys.Right:
                                selStart = 8; sellen = 2;
                                break;
                            default:
                                selStart = 5; sellen = 2;
                                break;
                        }

                        res = Calendar.AddToShamsiDate(step, txt, EnPartDate.Mounth);
                        break;

                    case 8:
                    case 9:

                        switch (e.KeyCode)
                        {
                            case Keys.Left:
                                selStart = 5; sellen = 2;
                                break;
                            case Keys.Right:
                                selStart = 0; sellen = 4;
                                break;
                            default:
                                selStart = 8; sellen = 2;
                                break;


                        }
                        res = Calendar.AddToShamsiDate(step, txt, EnPartDate.Day);
                        break;

                    default:
                        // No segment matched, so the text is returned as is.
                        res = txt;
                        break;
                }



            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }

            return res;
        }






        #endregion
    }
}
