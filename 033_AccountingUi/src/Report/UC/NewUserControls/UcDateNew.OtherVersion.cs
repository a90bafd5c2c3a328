/*
 * Lets a report user pick a date filter mode with radio buttons and turns that choice into a start
 * and end DateTime for a report. The radio buttons drive SelectionType through
 * RBToday_CheckedChanged, and SelectionType enables only the inputs the chosen mode needs. Date1
 * and Date2 read those inputs on each call and fall back to MinDate or MaxDate when the control is
 * hidden, disabled or its filter panel is collapsed. The Enable setter rebuilds the panel title
 * from the current mode and dates, which is why several handlers assign Enable to itself.
 * Expanding or collapsing ucGroupBox1 resizes the control and raises OnExpandChanged.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// فرم تاریخ
    /// </summary>
    public partial class UcDateNew : UserControl, IHasContext
    {
        /// <summary>
        /// Stored and read back only; every case in Date1's last-30 branch returns MinDate whatever
        /// this holds.
        /// </summary>
        private short _sanadType;
        /// <summary>
        /// Working values that each Date1 or Date2 read recomputes from the controls, so a value
        /// written through the Date2 setter is replaced on the next read.
        /// </summary>
        private DateTime _date1;
        private DateTime _date2;
       
        public string ContextGuid { get; set; }

        /// <summary>
        /// Open lower bound that Date1 returns when the filter is off, for All and for the last-30
        /// mode; a new value is built on each read.
        /// </summary>
        public static DateTime MinDate => new DateTime(1900, 1, 1);

        /// <summary>
        /// Open upper bound that Date2 returns when the filter is off and for All; the last-30 mode
        /// uses DateTime.MaxValue instead.
        /// </summary>
        public static DateTime MaxDate => new DateTime(2999, 1, 1);

        /// <summary>
        /// Changes only the last-30 button; EnableDate also sets the same Enabled flag.
        /// </summary>
        public bool EnableLast30
        {
            get { return RB30GardeshAkhar.Enabled; }
            set { RB30GardeshAkhar.Enabled = value; }
        }

        /// <summary>
        /// Reads the button directly, so it can be true even while the panel is collapsed or the
        /// filter is off.
        /// </summary>
        public bool IsLast30
        {
            get { return this.RB30GardeshAkhar.Checked; }
        }

        /// <summary>
        /// تنظیم کردن فیلتر هر ریپورت
        /// </summary>
        public bool EnableDate
        {
            get { return _enableDate; }
            // RBToday is not touched, so it stays selectable when this is set to false.
            set
            {
                try
                {
                    _enableDate = value;
                    RB30GardeshAkhar.Enabled = value;
                    RBAllGardesh.Enabled = value;
                    RBInDate.Enabled = value;
                    RBTarikhBetween.Enabled = value;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        public short SanadType
        {
            get { return _sanadType; }
            set { _sanadType = value; }
        }

        public bool Enable
        {
            get { return _enable; }
            set
            {
                try
                {
                    _enable = value;
                    // The passed value is replaced at once by the panel's expand state, so after
                    // any assignment Enable equals ucGroupBox1.Expand; other members assign Enable
                    // to itself to refresh the title.
                    _enable = ucGroupBox1.Expand;
                    if (_enable)
                    {
                        // For InDate the title depends on whether RBInDate or RBToday is checked;
                        // if neither is, the title is left as it was.
                        if (this.SelectionType == GardeshHesab.All)
                        {
                            ucGroupBox1.Title = "کلیه تاریخها";
                        }
                        else if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                        {
                            // DateSh1 and DateSh2 go through the Date1 and Date2 getters, so the
                            // title shows the same values a report would receive.
                            ucGroupBox1.Title = "کلیه گردشهای مابین " + this.DateSh1 + " و " + this.DateSh2;
                        }
                        else if (this.SelectionType == GardeshHesab.InDate)
                        {
                            if (RBInDate.Checked)
                            {
                                ucGroupBox1.Title = "در تاریخ " + this.DateSh1;
                            }
                            else if (RBToday.Checked)
                            {
                                ucGroupBox1.Title = "در تاریخ " + Calendar.MiladiToShamsi(DateTime.Now);
                            }
                        }
                        else if (this.SelectionType == GardeshHesab.TakhirSodo)
                        {
                            ucGroupBox1.Title = "سی گردش آخر";
                        }
                    }
                    else
                    {
                        ucGroupBox1.Title = "فیلتر تاریخ غیر فعال";
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// دریافت نوع گردش
        /// </summary>
        public GardeshHesab SelectionType
        {
            get
            {
                // Checked radio buttons take precedence over the stored field, and RBToday and
                // RBInDate both map to InDate. RBTarikhBetween is not tested, so for that button
                // the value comes from _selectionType as set by RBToday_CheckedChanged.
                if (RB30GardeshAkhar.Checked) _selectionType = GardeshHesab.TakhirSodo;
                else if (RBAllGardesh.Checked) _selectionType = GardeshHesab.All;
                else if (RBInDate.Checked) _selectionType = GardeshHesab.InDate;
                else if (RBToday.Checked) _selectionType = GardeshHesab.InDate;
                return _selectionType;
            }
            set
            {
                _selectionType = value;
                // Both inputs are disabled first so only the one for the new mode ends up enabled;
                // All and last-30 leave both disabled.
                TXTInDate.Enabled = false;
                PanelDateBetween.Enabled = false;
                // Re-reads the getter, so a checked radio button can override the value just
                // stored.
                if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                {
                    PanelDateBetween.Enabled = true;
                }
                else if (this.SelectionType == GardeshHesab.InDate)
                {
                    if (RBInDate.Checked) TXTInDate.Enabled = true;
                    else
                    {
                        // An InDate value with neither date button checked selects RBToday; that
                        // raises CheckedChanged, which re-enters this setter with RBToday already
                        // checked, so this branch is skipped there.
                        if (!RBToday.Checked)
                            RBToday.Checked = true;
                    }
                }
                // Refreshes the panel title for the new mode.
                Enable = Enable;
            }
        }
        /// <summary>
        /// دریافت تاریخ اول
        /// </summary>
        public DateTime Date1
        {
            get
            {
                // A hidden, disabled or collapsed control gives no lower bound.
                if (!Enable || !this.Visible || !ucGroupBox1.Expand) return MinDate;
                if (this.SelectionType == GardeshHesab.TakhirSodo)
                {
                    // Every listed SanadType and the default give MinDate, so the last-30 mode has
                    // no lower bound here.
                    switch (this.SanadType)
                    {
                        case 1:
                            return MinDate;
                        case 2:
                            return MinDate;
                        case 3:
                            return MinDate;
                        case 8:
                            return MinDate;
                        case 4:
                            return MinDate;
                        case 7:
                            return MinDate;
                        case 10:
                            return MinDate;
                        case 21:
                            return MinDate;

                        default:
                            return MinDate;
                    }
                }
                else if (this.SelectionType == GardeshHesab.All)
                {
                    _date1 = MinDate;
                }
                else if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                {
                    // Example: TXTDate1 on 2023-07-01 with H1One 8 and M1One 30 gives 2023-07-01
                    // 08:30:00; the box's own time of day is dropped.
                    _date1 = new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value, 0);
                }
                else if (this.SelectionType == GardeshHesab.InDate)
                {
                    // Midnight of today for RBToday, otherwise midnight of the day in TXTInDate.
                    _date1 = RBToday.Checked ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0) : new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0);
                }
                else _date1 = MinDate;
                if (this.Visible && Enable) return _date1;
                return MinDate;
            }
            set
            {
                // Only the between and in-date modes have a box to hold the value, and other modes
                // ignore it. The target box follows the mode at the time of the call, so the mode
                // must be set first, as GotoMonth does by checking RBTarikhBetween.
                switch (this.SelectionType)
                {
                    case GardeshHesab.MabeinDotarikh:
                        TXTDate1.MiladiDate = value;
                        break;
                    case GardeshHesab.InDate:
                        TXTInDate.MiladiDate = value;
                        break;
                }
            }
        }
        /// <summary>
        /// دریافت تاریخ موجود در تاریخ اول به صورت شمسی
        /// </summary>
        public string DateSh1
        {
            get
            {
                // Converts whatever Date1 returns, so it gives the Shamsi form of MinDate when the
                // filter is off.
                return Calendar.MiladiToShamsi(Date1);
            }
        }
        /// <summary>
        /// دریافت تاریخ اول
        /// </summary>
        public DateTime? Date1Nullable
        {
            get
            {
                // Unlike Date1 this ignores Enable, Visible and Expand, and gives null instead of
                // MinDate for the open-ended modes.
                if (this.SelectionType == GardeshHesab.TakhirSodo)
                {
                    return null;
                }
                else if (this.SelectionType == GardeshHesab.All)
                {
                    return null;
                }
                else if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                {
                    return new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value, 0);
                }
                else if (this.SelectionType == GardeshHesab.InDate)
                {
                    return RBToday.Checked ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0) : new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0);
                }
                else return null;
            }
        }

        /// <summary>
        /// دریافت تاریخ دوم
        /// </summary>
        public DateTime Date2
        {
            get
            {
                // Same guard as Date1, but the fallback is MaxDate.
                if (!Enable || !this.Visible || !ucGroupBox1.Expand) return MaxDate;
                if (this.SelectionType == GardeshHesab.TakhirSodo)
                {
                    // The last-30 mode uses DateTime.MaxValue, which is later than MaxDate.
                    _date2 = DateTime.MaxValue;
                }
                else if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                {
                    // Example: TXTDate2 on 2023-07-31 with H2One 23 and M2One 59 gives 2023-07-31
                    // 23:59:00, so with the constructor defaults the range ends at 23:59 with
                    // seconds 0.
                    _date2 = new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value, 0);
                }
                else if (this.SelectionType == GardeshHesab.InDate)
                {
                    if (RBToday.Checked)
                    {
                        // Pairs with Date1's midnight so InDate covers one whole day up to
                        // 23:59:59.
                        _date2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                    }
                    else
                    {
                        _date2 = new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59);
                    }
                }
                else if (this.SelectionType == GardeshHesab.All)
                {
                    _date2 = MaxDate;
                }
                else _date2 = MaxDate;
                if (!Enable)
                {
                    _date2 = DateTime.MaxValue;
                }
                if (!this.Visible) return MaxDate;
                return _date2;
            }
            set
            {
                switch (this.SelectionType)
                {
                    case GardeshHesab.MabeinDotarikh:
                        TXTDate2.MiladiDate = value;
                        break;
                    case GardeshHesab.InDate:
                        TXTInDate.MiladiDate = value;
                        break;
                }
                // Stored, but the getter rebuilds _date2 from the controls on its next call.
                _date2 = value;
            }
        }
        /// <summary>
        /// دریافت تاریخ موجود در تاریخ دوم به صورت شمسی
        /// </summary>
        public string DateSh2
        {
            get
            {
                return Calendar.MiladiToShamsi(Date2);
            }
        }
        /// <summary>
        /// دریافت تاریخ دوم
        /// </summary>
        public DateTime? Date2Nullable
        {
            get
            {
                // Ignores Enable, Visible and Expand; null marks an open end for last-30, All and
                // Nothing.
                if (this.SelectionType == GardeshHesab.TakhirSodo)
                {
                    return null;
                }
                else if (this.SelectionType == GardeshHesab.MabeinDotarikh)
                {
                    return new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value, 0);
                }
                else if (this.SelectionType == GardeshHesab.InDate)
                {
                    if (RBToday.Checked)
                    {
                        return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                    }
                    return new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59);
                }
                else if (this.SelectionType == GardeshHesab.All)
                {
                    return null;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// تنظیم تاریخ ماه شمسی از طریق کلیدهای
        /// </summary>
        public void GotoMonth(KeyEventArgs e)
        {
            try
            {
                // Only F1 to F12 act; any other key leaves the control unchanged.
                if ((int)e.KeyCode >= (int)Keys.F1 & (int)e.KeyCode <= (int)Keys.F12)
                {
                    string ds = Calendar.MiladiToShamsi(DateManagment.DateM);
                    // F1 gives month 1 and F12 month 12; for example F3 gives 3.
                    int month = (int)e.KeyCode - (int)Keys.F1 + 1;
                    // The year is the Shamsi year of DateManagment.DateM, not of the dates now in
                    // the boxes.
                    int year = Calendar.GetYearOfDateSh(ds);
                    // Checking this button runs RBToday_CheckedChanged, which sets the mode to
                    // MabeinDotarikh so the Date1 and Date2 setters below write into TXTDate1 and
                    // TXTDate2.
                    RBTarikhBetween.Checked = true;
                    Date1 = Calendar.ShamsiToMiladi(year + "/" + month + "/" + "01");
                    TXTDate1.MiladiDate = Calendar.ShamsiToMiladi(year + "/" + month + "/" + "01");
                    // The last day comes from Calendar.EndDayOfMonth for that month and year;
                    // hours and minutes of the range still come from H2One and M2One.
                    Date2 = Calendar.ShamsiToMiladi(year + "/" + month + "/" + Calendar.EndDayOfMonth((short)month, year).ToString());
                    TXTDate2.MiladiDate = Calendar.ShamsiToMiladi(year + "/" + month + "/" + Calendar.EndDayOfMonth((short)month, year).ToString());
                    if (!this.Visible) this.Visible = true;
                    // Expand is set before Enable because the Enable setter replaces its value
                    // with ucGroupBox1.Expand; in the other order the filter would stay off.
                    if (!Enable)
                    {
                        ucGroupBox1.Expand = true;
                        Enable = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// فرم تاریخ
        /// </summary>
        public UcDateNew()
        {
            
            try
            {
                InitializeComponent();
                // Expand and collapse share one handler, which reads Expand to choose the height.
                ucGroupBox1.OnExpandEvent += UcPane1_OnCollapse;
                ucGroupBox1.OnCollapseEvent += UcPane1_OnCollapse;
                ucGroupBox1.ExpandeHeight = 192;
                // RBToday is checked by the designer, so SelectionType is InDate here and both
                // writes land in TXTInDate; the Today calls that follow overwrite them.
                Date1 = DateManagment.DateM;
                Date2 = DateManagment.DateM;
                TXTInDate.Today();
                TXTDate2.Today();
                TXTDate1.Today();
                // Called with TXTDate1's own current month as the target month.
                TXTDate1.GotoStartOfMonthInThisYear((FormCustom.CurrencyTextBox.enMonth)(int)TXTDate1.Month);
                // The default between range runs from 00:00 on the start day to 23:59 on the end
                // day.
                H1One.Value = 0;
                H2One.Value = 23;
                M1One.Value = 0;
                M2One.Value = 59;


                LBLToday.Text = Calendar.MiladitoShamsiFarsi(DateManagment.DateM);
                // Expanded before the title refresh, since Enable takes its value from Expand.
                ucGroupBox1.Expand = true;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Field initializers run before the constructor body whatever their position;
        /// _selectionType starts as All, but the getter overrides it whenever one of the four
        /// buttons it tests is checked.
        /// </summary>
        private bool _enableDate = true;
        private bool _enable = true;
        private GardeshHesab _selectionType = GardeshHesab.All;

        private void TXTInDate_TextChanged(object sender, EventArgs e)
        {
            // Wired to the TextChanged of all three date boxes, so the title follows edits.
            Enable = Enable;
        }
        /// <summary>
        /// تغییر وضعیت نوع انتخاب تاریخ
        /// </summary>
        private void RBToday_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // All five radio buttons share this handler, and it runs for the button being
                // unchecked as well as the one being checked; the chain picks whichever is checked
                // now, and Nothing when none is.
                if (RBToday.Checked) SelectionType = GardeshHesab.InDate;
                else if (RBInDate.Checked) SelectionType = GardeshHesab.InDate;
                else if (RBTarikhBetween.Checked) SelectionType = GardeshHesab.MabeinDotarikh;
                else if (RBAllGardesh.Checked) SelectionType = GardeshHesab.All;
                else if (RB30GardeshAkhar.Checked) SelectionType = GardeshHesab.TakhirSodo;
                else SelectionType = GardeshHesab.Nothing;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// باز و بسته شدن گروپ باکس
        /// </summary>
        public  event Action OnExpandChanged;
        /// <summary>
        /// باز و بسته شدن گروپ باکس
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                // 192 matches the ExpandeHeight given to ucGroupBox1 in the constructor; a
                // collapsed panel leaves the control 42 high.
                if (ucGroupBox1.Expand) this.Height = 192;
                else this.Height = 42;
                 // Raised after the height change, so listeners see the new size.
                 OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
