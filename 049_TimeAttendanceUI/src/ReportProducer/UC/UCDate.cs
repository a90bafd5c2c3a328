/*
 * Holds a collapsible date filter with four modes: today, a single date, a range between two
 * dates, or all dates. Public getters read the radio buttons and date boxes and turn them into a
 * start and end moment for report queries. Nearly every method catches its own exceptions and
 * sends them to ErrorLogInstance instead of rethrowing. The constructor moves the designer-built
 * date panel into ucPanel1 and fills the range boxes with the current month. Radio changes and
 * panel resizes keep the enabled inputs and the header text in step with the selected mode.
 */
using System;
using System.Windows.Forms;
using static PacketParser.Entities.WebErrorLog;
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceUI.ReportProducer.UC
{
    public partial class UCDate : UserControl
    {
        #region Fields

        /// <summary>
        /// Reference date for InitDate, for the single-date box on load and for the year that
        /// GotoMonth uses.
        /// </summary>
        private DateTime _dateM;
        /// <summary>
        /// Evaluated once, when the control is built, so it keeps that moment's time of day. It is
        /// returned as the open start of the "all dates" range.
        /// </summary>
        private readonly DateTime _minDateM = DateTime.Now.AddYears(-10);
        private bool _enable = true;

        #endregion

        #region Public Properties
        public bool EnalbleControl
        {
            get
            {
                // Each read replaces _enable with ucPanel1.Expand, so the getter reports the
                // panel's expanded state rather than the last value set.
                _enable = ucPanel1.Expand;
                return _enable;
            }
            set
            {
                try
                {
                    _enable = value;
                    // RefreshForm reads the getter, so the header text follows ucPanel1.Expand.
                    RefreshForm();
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                }
            }
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// فرم را جلو به روز رسانی می کند
        /// </summary>
        private void RefreshForm()
        {
            try
            {
                // The header shows "تاریخ" while the panel is expanded and "تاریخ - غیر فعال"
                // while it is collapsed.
                ucPanel1.HeaderText2 = EnalbleControl ? "تاریخ" : "تاریخ - غیر فعال";
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region Constructor

        public UCDate()
        {
            try
            {
                InitializeComponent();


                _dateM = DateTime.Now;

                // Reparents the date panel into ucPanel1's body so it collapses and expands with
                // that panel.
                ucPanel1.panelMain.Controls.Add(PanelDateMain);
                PanelDateMain.Top = 0;
                // Enables only the inputs that belong to the radio button the designer checks,
                // which is the between-dates option.
                InitPanels();
                InitDate(DateTime.Now, DurationDate.BeginToCurrentDayOfMonth);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// مقدار دهی اولیه
        /// </summary>
        /// <param name="durationDate"> آیا تا آخر ماه در نظر گرفته شود؟  - آیا تا پایان ماه در نظر گرفته شود؟</param>
        public void InitDate(DateTime date1, DurationDate durationDate = DurationDate.BeginToCurrentDayOfMonth)
        {
            _dateM = date1;
            var date = Calendar.MiladiToCalture(_dateM);
            // The range starts on the first day of the calendar month that contains date1, and
            // ends on the last day of that month.
            TXTDate1.Text = Calendar.MiladiToCalture(LanguageAndCalendar.Instance.CaltureCalender.StartDayOfMonth(date, "00:00:00"));
            TXTDate2.Text = Calendar.MiladiToCalture(LanguageAndCalendar.Instance.CaltureCalender.EndDayOfMonth(date, "23:59:59"));
            // The label shows today's date in the culture calendar, whatever date1 was passed.
            LBLToday.Text = LanguageAndCalendar.Instance.CaltureCalender.Today();
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// تاریخ میلادی شروع
        /// </summary>
        public DateTime DateM1
        {
            get
            {
                // The checks run in a fixed order: range first, then single date, then the open
                // "all" range, and today last.
                if (RBTarikhBetween.Checked)
                {
                    return TXTDate1.MiladiDate.Date;
                }
                if (RBInDate.Checked)
                {
                    return TXTInDate.MiladiDate.Date;
                }
                // This is reached when all dates is selected, or when no radio button is checked.
                if (!RBToday.Checked)
                {
                    var date = _minDateM;
                    return date;
                }
                var date2 = DateTime.Now.Date;
                return date2;
            }
        }

        /// <summary>
        /// تاریخ میلادی پایان
        /// </summary>
        public DateTime DateM2
        {
            get
            {
                if (RBTarikhBetween.Checked)
                {
                    // Stretches the chosen day to its last second, e.g. 2024-07-30 00:00:00
                    // becomes 2024-07-30 23:59:59.
                    return TXTDate2.MiladiDate.Date.AddDays(1).AddSeconds(-1);
                }
                if (RBInDate.Checked)
                {
                    return TXTInDate.MiladiDate.Date.AddDays(1).AddSeconds(-1);
                }
                if (!RBToday.Checked)
                {
                    var date = DateTime.Now;
                    // The open end is ten years past the current moment, with its time of day
                    // kept.
                    return date.AddYears(10);
                }
                return DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }
        }

        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public string DateSh1 => TXTDate1.Text;

        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public string DateSh2 => TXTDate2.Text;

        /// <summary>
        /// روش گردش یا تاریخ
        /// </summary>
        public FilterType SelectionType
        {
            get
            {
                // SelectionType never returns None. Any state in which neither all dates, single
                // date nor today is checked gives Between.
                if (RBAllGardesh.Checked)
                {
                    return FilterType.All;
                }
                if (RBInDate.Checked)
                {
                    return FilterType.InDate;
                }
                if (!RBToday.Checked)
                {
                    return FilterType.Between;
                }
                return FilterType.Today;
            }
        }

        /// <summary>
        /// پیمایش در ماه
        /// </summary>
        /// <param name="e"></param>
        public void GotoMonth(KeyEventArgs e)
        {
            try
            {
                // Only F1 to F12 move the month; every other key is ignored.
                if (e.KeyCode < Keys.F1 || e.KeyCode > Keys.F12)
                {
                    return;
                }
                var date = Calendar.MiladiToCalture(_dateM);
                // Maps the key to a month number, e.g. F3 gives 3.
                var num = (int) e.KeyCode - (int) Keys.F1 + 1;
                var year = date.YearOfDateCalendar();
                Calendar.GetDayOfDateSh(date);
                var date2 = Calendar.MiladiToCalture(DateTime.Now);
                var date3 = date2.MonthOfDateCalendar();
                var date4 = date2.YearOfDateCalendar();
                // Takes the year from _dateM, swaps in the new month and keeps the two day
                // characters at index 8. For example, with year 1403, "1403/05/17" and F2 give
                // "1403/02/17".
                if (RBInDate.Checked && TXTInDate.Text.Length == 10)
                {
                    TXTInDate.Text =
                        $"{year}/{num:00}/{TXTInDate.Text.Substring(8, 2)}";
                    return;
                }

                if (RBTarikhBetween.Checked)
                {
                    TXTDate1.Text = $"{year}/{num:00}/01";
                    // For the current month of the current year, the range ends today instead of
                    // at the month's end.
                    if (year == date4 && num == date3)
                    {
                        TXTDate2.Text = date2;
                        return;
                    }

                    TXTDate2.Text = Calendar.MiladiToCalture(TXTDate1.Text.EndDayOfMonthtCalendar("23:59:59"));
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region Events

        private void UCDate_Load(object sender, EventArgs e)
        {
            try
            {
                Size = ucPanel1.Size;
                TXTInDate.MiladiDate = _dateM;
                // Setting this fires RadioButtons_CheckedChanged if the checked state changes,
                // which refreshes which inputs are enabled.
                RBTarikhBetween.Checked = true;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        public void VisibleRBAllGardesh(bool status)
        {
            try
            {
                RBAllGardesh.Visible = status;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        public void SetDateSh1(string dateSh)
        {
            try
            {
                // In single-date mode the value goes to the single-date box, otherwise to the
                // range start.
                if (SelectionType == FilterType.InDate)
                {
                    TXTInDate.Text = dateSh;
                }
                else
                {
                    TXTDate1.Text = dateSh;
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        public void SetDateSh2(string dateSh)
        {
            // Unlike SetDateSh1, this has no try/catch, so a bad value throws to the caller.
            TXTDate2.Text = dateSh;
        }

        private void RadioButtons_CheckedChanged(object sender, EventArgs e)
        {
            // Fires for both the button being checked and the one being unchecked. InitPanels
            // gives the same result each time, so running it twice is harmless.
            InitPanels();
        }

        #endregion

        private void InitPanels()
        {
            try
            {
                // Disables both input areas first, so at most one is enabled after the checks
                // below.
                TXTInDate.Enabled = PanelDateBetween.Enabled = false;
                if (RBInDate.Checked)
                {
                    TXTInDate.Enabled = true;
                }
                else
                {
                    if (RBTarikhBetween != null && RBTarikhBetween.Checked)
                    {
                        PanelDateBetween.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        private void ucPanel1_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps the control's height equal to the panel's when it collapses or expands.
                Size = ucPanel1.Size;
                // Assigning the getter to itself runs RefreshForm, which updates the header to
                // match the new Expand state.
                EnalbleControl = EnalbleControl;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// A value of this type is passed to InitDate.
        /// </summary>
        public enum DurationDate
        {
            BeginToEndOfMonth,
            BeginToCurrentDayOfMonth
        }

        public enum FilterType : short
        {
            None,
            All,
            Between,
            Today,
            InDate
        }
    }
}
