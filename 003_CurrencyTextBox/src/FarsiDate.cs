/*
 * A TextBox for Shamsi dates. Text holds the date string, and MiladiDate converts it to a DateTime
 * and back through PacketParser.Calendar, keeping a separate time of day in _time. Key input is
 * taken over in KeyDown and handed to DateKeyNavigator, which also receives copies of AllowNull,
 * year, Month and Day and chooses the selected span on clicks. Each change of Text runs
 * TextChanged, which refreshes Year, Month and Day and may show a tooltip chosen by
 * FarsyDateStyle. Each member catches its own exceptions, logs them through WebErrorLog and
 * returns a default instead of throwing.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;

namespace FormCustom.CurrencyTextBox
{
    public partial class DateBoxFa : TextBox
    {
        /// <summary>
        /// ShowTolltip acts on only two values: none shows an empty tip and DisplayToolTip shows
        /// the date from MiladitoShamsiFarsi; every other value makes it return before showing
        /// anything.
        /// </summary>
        public enum ENFarsyDateStyle : short
        {
            none = 0,
            DisplayToolTip = 1,
            Short = 2,
            Normal = 3,
            ShortDate = 4,
            withoutTimeWithoutDayName = 5,
            YearSlashMonthSlashDay = 6,
            FourThree = 7,
            Byamad = 8,
            // The product form's date style; it shows no tooltip (ShowTolltip's default).
            Model1 = 9,
            // The settings window's fiscal-year dates; like Model1 it shows no tooltip.
            YearMonthDay = 10,
            // The phone book's dates (032 UCPhoneBook); like Model1 it shows no tooltip.
            NonSeparatorLeadingZero = 11,
            // The time-attendance windows' date boxes (049: club contracts, contract copy, holidays); like Model1
            // they show no tooltip.
            DateAndDayOfWeek = 12,
            SixDigit = 13,
            Date = 14,
            // The shift windows' start and end dates (049 FrmCrtShiftShenavar); like Model1 it shows no tooltip.
            Month = 15,
            // The sport club package's start and end dates (049 FrmPackage); like Model1 it shows no tooltip.
            DDMMYYYY1 = 16,
            // The pay slip's issue date (049 FrmFishHoghogh); like Model1 it shows no tooltip.
            s1398121 = 17,
            // The contract window's dates (049 FrmGharardad); like Model1 it shows no tooltip.
            StandardStyle_FarsiCalendar = 18,
            // The quick person entry's birth date (033 frmCustomerQuick); like Model1 it shows no tooltip.
            ShenaseNameSal_Name_Rooz = 19,
            // The fiscal-year transfer's date boxes (033 Frm15CreateDatabase); like Model1 they show no tooltip.
            N1401_12_12 = 20
        }

        /// <summary>
        /// Time of day joined to the date from Text when MiladiDate is read; it starts as the
        /// construction time and is replaced only by the MiladiDate setter.
        /// </summary>
        private TimeSpan _time;

        [AccessedThroughProperty("TT")]
        private ToolTip _TT;

        /// <summary>
        /// Set to DisplayToolTip in the constructor, so a new box shows the date tooltip on each
        /// text change.
        /// </summary>
        private ENFarsyDateStyle _FarsyDateStyle;

        private Color _BackcolorTooltip;

        /// <summary>
        /// Passed as the duration argument of ToolTip.Show in milliseconds, so it sets how long the
        /// tip stays up; the constructor sets 500.
        /// </summary>
        private int _TootTipDelay;

        private short _Year;

        private short _Month;

        private short _Day;

        private bool _AllowNull;

        private ToolTip TT
        {
            get
            {
                return _TT;
            }
            // Synchronized locks on the instance for the setter only; the getter takes no lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TT = value;
            }
        }

        /// <summary>
        /// Handlers are attached before Text is set, so the first assignment already runs
        /// TextChanged and fills Year, Month and Day from today's date.
        /// </summary>
        public DateBoxFa()
        {
            Click += me_Click;
            DoubleClick += me_DoubleClick;
            KeyDown += FarsiDate_KeyDown;
            TextChanged += FarsiDate_TextChanged;
            _time = DateAndTime.Now.TimeOfDay;
            _FarsyDateStyle = ENFarsyDateStyle.DisplayToolTip;
            _BackcolorTooltip = Color.Red;
            _TootTipDelay = 500;
            _AllowNull = false;
            try
            {
                // TT is still null while this line raises TextChanged, so that first run skips the
                // tooltip. Creating TT first would show one while the control is being built. If
                // the date conversion throws, TT is not created here.
                Text = PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now.Date);
                TT = new ToolTip();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", ".ctor", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 43);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Decides what an empty date becomes in the ShamsiDate setter and in KeyDown: an empty box
        /// when true, today's date when false. The value is also mirrored into DateKeyNavigator.
        /// </summary>
        public bool AllowNull
        {
            get
            {
                return _AllowNull;
            }
            set
            {
                try
                {
                    _AllowNull = value;
                    DateKeyNavigator._AllowNull = value;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "AllowNull", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 56);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Set from Text on every text change. Assigning it directly does not change Text, and the
        /// value is overwritten on the next change. The same holds for Month and Day.
        /// </summary>
        /// <summary>The contract window's name for <see cref="year"/>.</summary>
        public short Year { get => year; set => year = value; }

        /// <summary>
        /// Stores the value and mirrors it into DateKeyNavigator. TextChanged calls this setter,
        /// not Year, after each change of Text.
        /// </summary>
        public short year
        {
            get
            {
                return _Year;
            }
            set
            {
                try
                {
                    _Year = value;
                    DateKeyNavigator._Year = value;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "year", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 71);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Same pattern as year: stored here and copied into DateKeyNavigator. The value is not
        /// checked against a month range.
        /// </summary>
        public short Month
        {
            get
            {
                return _Month;
            }
            set
            {
                try
                {
                    _Month = value;
                    DateKeyNavigator._Month = value;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "Month", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 85);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Filled first by TextChanged, before year and Month, so a failure later in that handler
        /// can leave Day new and the others old.
        /// </summary>
        public short Day
        {
            get
            {
                return _Day;
            }
            set
            {
                try
                {
                    _Day = value;
                    DateKeyNavigator._Day = value;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "Day", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 99);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Reads Text unchanged; writing goes through validation instead of assigning Text
        /// directly.
        /// </summary>
        public string ShamsiDate
        {
            get
            {
                string result = null;
                try
                {
                    result = Text;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "ShamsiDate", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 109);
                    ProjectData.ClearProjectError();
                }
                return result;
            }
            set
            {
                try
                {
                    // Operators.CompareString treats null as "", so both null and "" clear the
                    // box when AllowNull is set, and otherwise give today's date.
                    if (Operators.CompareString(value, "", false) == 0)
                    {
                        Text = AllowNull ? "" : PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now.Date);
                    }
                    else if (CLSCalendar.CheckShamsiDate(value))
                    {
                        Text = value;
                    }
                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception Ex = ex2;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "ShamsiDate", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 124);
                    ProjectData.ClearProjectError();
                }
            }
        }

        public DateTime MiladiDate
        {
            get
            {
                DateTime result = default(DateTime);
                try
                {
                    // The date part comes from Text and the time part from _time, to whole
                    // seconds. For example, with _time at 14:30:05.250 the result is that day at
                    // 14:30:05. If the conversion of Text throws, the error is logged and
                    // default(DateTime) is returned.
                    DateTime date = PacketParser.Calendar.ShamsiToMiladi(Text).Date;
                    result = new DateTime(date.Year, date.Month, date.Day, _time.Hours, _time.Minutes, _time.Seconds);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "MiladiDate", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 135);
                    ProjectData.ClearProjectError();
                }
                return result;
            }
            set
            {
                try
                {
                    // _time is stored before Text changes because assigning Text raises
                    // TextChanged, which reads MiladiDate and would otherwise see the old time.
                    _time = value.TimeOfDay;
                    Text = PacketParser.Calendar.MiladiToShamsi(value);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "MiladiDate", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 143);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// The color is applied to TT only when ShowTolltip next runs, not when the property is
        /// set.
        /// </summary>
        public Color BackcolorTooltip
        {
            get
            {
                Color result = default(Color);
                try
                {
                    result = _BackcolorTooltip;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "BackcolorTooltip", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 153);
                    ProjectData.ClearProjectError();
                }
                return result;
            }
            set
            {
                try
                {
                    _BackcolorTooltip = value;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "BackcolorTooltip", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 160);
                    ProjectData.ClearProjectError();
                }
            }
        }

        public int TootTipDelay
        {
            get
            {
                int result = 0;
                try
                {
                    result = _TootTipDelay;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception Ex = ex;
                    WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "TootTipDelay", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 170);
                    ProjectData.ClearProjectError();
                }
                return result;
            }
            set
            {
                _TootTipDelay = value;
            }
        }

        /// <summary>
        /// A new style takes effect at the next text change, when ShowTolltip reads it.
        /// </summary>
        public ENFarsyDateStyle FarsyDateStyle
        {
            get
            {
                return _FarsyDateStyle;
            }
            set
            {
                _FarsyDateStyle = value;
            }
        }

        private void me_Click(object sender, EventArgs e)
        {
            try
            {
                // Select is called by name at run time with the start and length that
                // DateKeyNavigator derives from the caret position, so a click selects that span
                // rather than leaving a bare caret.
                NewLateBinding.LateCall(this, null, "Select", new object[2] { DateKeyNavigator.GetSelStart(SelectionStart), DateKeyNavigator.GetSelLen(SelectionStart) }, null, null, null, true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "me_Click", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 191);
                ProjectData.ClearProjectError();
            }
        }

        private void me_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Reapplies the same computed selection on a double click.
                NewLateBinding.LateCall(this, null, "Select", new object[2] { DateKeyNavigator.GetSelStart(SelectionStart), DateKeyNavigator.GetSelLen(SelectionStart) }, null, null, null, true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "me_DoubleClick", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 199);
                ProjectData.ClearProjectError();
            }
        }

        private void ShowTolltip()
        {
            try
            {
                if (!IsDisposed && !Information.IsNothing(TT))
                {
                    string text = "";
                    // BackColor and Active are set before the style is checked, so they change
                    // even for styles that then return without showing a tip.
                    TT.BackColor = _BackcolorTooltip;
                    TT.Active = true;
                    switch (_FarsyDateStyle)
                    {
                        case ENFarsyDateStyle.none:
                            text = "";
                            break;
                        case ENFarsyDateStyle.DisplayToolTip:
                            text = PacketParser.Calendar.MiladitoShamsiFarsi(MiladiDate);
                            break;
                        default:
                            return;
                    }
                    // Any earlier tip is cleared. The new one is placed at the box's left edge,
                    // Height pixels down (just below it), for _TootTipDelay milliseconds.
                    TT.RemoveAll();
                    TT.Show(text, this, 0, checked(Height), _TootTipDelay);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "ShowTolltip", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 220);
                ProjectData.ClearProjectError();
            }
        }

        private void FarsiDate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Handled and SuppressKeyPress are set for every key, so the TextBox never edits
                // the text itself. DateKeyNavigator.ProgressKey receives the text and selection by
                // reference and returns the new text.
                e.Handled = true;
                e.SuppressKeyPress = true;
                string realString = Text;
                int localSelectionStart = SelectionStart;
                int localSelectionLength = SelectionLength;
                string text = DateKeyNavigator.ProgressKey(ref e, realString, ref localSelectionStart, ref localSelectionLength);
                // Length is written before start; setting SelectionStart keeps the current length,
                // so this order leaves both values as ProgressKey returned them.
                SelectionLength = localSelectionLength;
                SelectionStart = localSelectionStart;
                string text2 = text;
                // The selection is saved here because assigning Text below resets it, and it is
                // put back once the new text is in place.
                int selectionStart = SelectionStart;
                int selectionLength = SelectionLength;
                // An empty result from ProgressKey means the date was cleared. With AllowNull the
                // box is emptied, otherwise it falls back to today's date. Any other result
                // replaces Text, which raises TextChanged.
                if (Operators.CompareString(text2, "", false) == 0 & AllowNull)
                {
                    Text = "";
                }
                else if (Operators.CompareString(text2, "", false) == 0 & !AllowNull)
                {
                    Text = PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now);
                }
                else if (Operators.CompareString(text2, "", false) != 0)
                {
                    Text = text2;
                }
                SelectionStart = selectionStart;
                SelectionLength = selectionLength;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "FarsiDate_KeyDown", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 244);
                ProjectData.ClearProjectError();
            }
        }

        private void FarsiDate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text is turned into a DateTime and back, so Year, Month and Day are read from
                // the normalised string rather than from what was typed.
                string text = PacketParser.Calendar.MiladiToShamsi(MiladiDate);
                // The checked casts to short throw on a value beyond its range. The catch logs it,
                // skips the tooltip and leaves any part already set.
                Day = checked((short)PacketParser.Calendar.GetDayOfDateSh(text));
                year = checked((short)PacketParser.Calendar.GetYearOfDateSh(text));
                Month = checked((short)PacketParser.Calendar.GetMonthOfDate(text));
                ShowTolltip();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "FarsiDate_TextChanged", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 257);
                ProjectData.ClearProjectError();
            }
        }

        public void GotoStartOfMonthInThisYear(enMonth ShamsiMonth)
        {
            try
            {
                // The year comes from today's Shamsi date, so only the month is chosen by the
                // caller.
                string shamsi = PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now.Date);
                GotoStartOfMonth(ShamsiMonth, PacketParser.Calendar.GetYearOfDateSh(shamsi));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "GotoStartOfMonthInThisYear", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 267);
                ProjectData.ClearProjectError();
            }
        }

        public void GotoStartOfMonth(enMonth ShamsiMonth, int Year)
        {
            try
            {
                // The month's numeric value is padded to two digits, so month 7 gives Year +
                // "/07/01". The string goes through the ShamsiDate setter and is ignored if
                // CheckShamsiDate rejects it.
                ShamsiDate = Year.ToString() + "/" + Conversion.Val((object)ShamsiMonth).ToString().PadLeft(2, '0') + "/01";
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "GotoStartOfMonth", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 275);
                ProjectData.ClearProjectError();
            }
        }

        public void GotoEndOfMonthInThisYear(enMonth ShamsiMonth)
        {
            try
            {
                string shamsi = PacketParser.Calendar.MiladiToShamsi(DateAndTime.Now.Date);
                GotoEndOfMonth(ShamsiMonth, PacketParser.Calendar.GetYearOfDateSh(shamsi));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "GotoEndOfMonthInThisYear", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 285);
                ProjectData.ClearProjectError();
            }
        }

        public void GotoEndOfMonth(enMonth ShamsiMonth, int Year)
        {
            try
            {
                // The month's last day comes from EndDayOfMonth. Here the month is not padded, so
                // month 7 with a last day of 30 gives Year + "/7/30". This path sets MiladiDate
                // directly, skipping CheckShamsiDate, and _time takes the time of day of the
                // converted value.
                int num = PacketParser.Calendar.EndDayOfMonth((short)ShamsiMonth, Year);
                MiladiDate = PacketParser.Calendar.ShamsiToMiladi(Year.ToString() + "/" + Conversion.Val((object)ShamsiMonth).ToString() + "/" + num.ToString());
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "GotoEndOfMonth", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 295);
                ProjectData.ClearProjectError();
            }
        }

        public void Today()
        {
            try
            {
                // Now.Date has a zero time of day, so _time becomes midnight and later reads of
                // MiladiDate carry 00:00:00, unlike the construction time kept by a new box.
                MiladiDate = DateAndTime.Now.Date;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception Ex = ex;
                WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "Today", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FarsiDate.vb", 303);
                ProjectData.ClearProjectError();
            }
        }
    }
}
