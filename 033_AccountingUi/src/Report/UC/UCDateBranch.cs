/*
 * Builds a collapsible date-range selector for reports. The radio buttons pick a GardeshHesab
 * mode, and Date1/Date2 turn the current controls into start and end DateTime values.
 * SelectionType is read back from whichever radio is checked. Its setter checks that radio,
 * enables the matching input panel and ends with Enable = Enable, which rewrites the pane's second
 * header line. The shared radio handler and the three date-box handlers feed back into
 * SelectionType and Enable. While the control is disabled, hidden or collapsed, the plain getters
 * fall back to MinDate and MaxDate; the Nullable getters ignore that state and give null for modes
 * without a bound.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using FormCustom.CurrencyTextBox;
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCDate : UserControl, IHasContext
    {
        /// <summary>
        /// Start value returned when the control is off, hidden or collapsed, or when the mode has
        /// no lower bound; a new value is built on every read.
        /// </summary>
        public static DateTime MinDate
            => new(1900, 1, 1);

        /// <summary>
        /// End value for the guarded cases and for modes that fall to the default branch;
        /// BeforMonth, by contrast, yields DateTime.MaxValue from Date2.
        /// </summary>
        public static DateTime MaxDate
            => new(2999, 1, 1);

        /// <summary>
        /// Enables or disables only the RB30GardeshAkhar radio; the other radios follow EnableDate.
        /// </summary>
        public bool EnableLast30
        {
            get => RB30GardeshAkhar.Enabled;

            set => RB30GardeshAkhar.Enabled = value;
        }

        /// <summary>
        /// Reads the radio directly, so it stays true even while Enable is false and Date1/Date2
        /// return their fallback values.
        /// </summary>
        public bool IsLast30
        {
            get => RB30GardeshAkhar.Checked;
        }

        /// <summary>
        /// Returned by SelectionType only while no radio is checked; the getter overwrites it
        /// whenever one is.
        /// </summary>
        private GardeshHesab _selectionType = GardeshHesab.Full;
        private bool _allowCollapse = true;

        public bool EnableDate
        {
            get => _enableDate;

            set
            {
                // The flag is stored, but RBToday is left untouched, so the today option stays
                // selectable when this is false.
                _enableDate = value;
                RB30GardeshAkhar.Enabled = value;
                RBAllGardesh.Enabled = value;
                RBInDate.Enabled = value;
                RBTarikhBetween.Enabled = value;
            }
        }

        public void UcPane1_OnCollapse()
        {
            // Routing through Enable collapses the pane and swaps the header to the inactive text.
            Enable = false;
        }

        public void UcPane1_OnExpand()
        {
            Enable = true;
        }

        public void UcPane1_Resize(object sender, EventArgs e)
        {
            // Keeps the user control the same size as the pane, so collapsing the pane shrinks the
            // control as well.
            Size = UcPane1.Size;
        }

        private DateTime _date1;

        public DateTime Date1
        {
            get
            {
                // Any of these three states makes every mode report the widest start, so callers
                // need not check the control's state themselves.
                if (!Enable || !Visible || !UcPane1.Expand)
                {
                    return MinDate;
                }

                // Every SanadType value, listed or not, reaches the same MinDate result.
                if (SelectionType == GardeshHesab.BeforMonth) // 30 GardeshAkhar
                {
                    switch (SanadType)
                    {
                        case 1:
                            {
                                return MinDate;
                            }

                        case 2:
                            {
                                return MinDate;
                            }

                        case 21:
                            {
                                return MinDate;
                            }

                        case 3:
                            {
                                return MinDate;
                            }

                        case 4:
                            {
                                return MinDate;
                            }

                        case 7:
                            {
                                return MinDate;
                            }

                        case 8:
                            {
                                return MinDate;
                            }

                        case 10:
                            {
                                return MinDate;
                            }
                        default:
                            {
                                return MinDate;
                            }
                    }
                }
                else if (SelectionType == GardeshHesab.Full)
                {
                    _date1 = MinDate;
                }
                else if (SelectionType == GardeshHesab.Bazeye)
                {
                    // Takes the calendar day from TXTDate1 and the time from the spinners, with
                    // seconds fixed at 0. For example, 2023-10-01 with H1One 0 and M1One 0 gives
                    // 2023-10-01 00:00:00.
                    _date1 = new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value, 0);
                }
                else if (SelectionType == GardeshHesab.Askhar)
                {
                    // The time part is dropped, so the range starts at midnight of the chosen day
                    // or of the current day.
                    _date1 = RBToday.Checked ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0) : new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0);
                }
                else
                {
                    _date1 = MinDate;
                }

                if (Visible && Enable)
                {
                    return _date1;
                }

                return MinDate;
            }
            // The getter rebuilds the value from the controls, so a set value survives only
            // through the date box it is written to. In Full or BeforMonth mode the value is kept
            // in the field but never read back.
            set
            {
                _date1 = value;
                switch (SelectionType)
                {
                    case GardeshHesab.Bazeye:
                        {
                            TXTDate1.MiladiDate = _date1;
                            break;
                        }

                    case GardeshHesab.Askhar:
                        {
                            // Date2's setter writes the same box in Askhar mode, so the later of
                            // the two calls decides the day.
                            TXTInDate.MiladiDate = _date1;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Mirrors Date1 but skips the Enable, Visible and Expand guard, and uses null where Date1
        /// would give MinDate.
        /// </summary>
        public DateTime? Date1Nullable
        {
            get
            {
                if (SelectionType == GardeshHesab.BeforMonth) // 30 GardeshAkhar
                {
                    return null;
                }
                else if (SelectionType == GardeshHesab.Full)
                {
                    return null;
                }
                else if (SelectionType == GardeshHesab.Bazeye)
                {
                    return new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value, 0);
                }
                else if (SelectionType == GardeshHesab.Askhar)
                {
                    return RBToday.Checked
                        ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)
                        : new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0);
                }
                else
                {
                    return null;
                }
            }
        }

        public bool AllowCollapse
        {
            get
            {
                return _allowCollapse;
            }

            // Assigning either true or false re-expands a collapsed pane; the flag itself is only
            // stored here.
            set
            {
                _allowCollapse = value;
                if (!UcPane1.Expand)
                {
                    UcPane1.Expand = true;
                }
            }

        }


        private DateTime _date2;

        public DateTime Date2
        {
            get
            {
                // Mirror of Date1's guard, falling back to the widest end instead of the widest
                // start.
                if (!Enable || !Visible || !UcPane1.Expand)
                {
                    return MaxDate;
                }

                switch (SelectionType)
                {
                    case GardeshHesab.BeforMonth:
                        {
                            // Uses DateTime.MaxValue here rather than MaxDate, so BeforMonth and
                            // Full report different end values.
                            _date2 = DateTime.MaxValue;
                            break;
                        }

                    case GardeshHesab.Bazeye:
                        {
                            // End of range from TXTDate2 plus the spinners, with seconds at 0. The
                            // constructor's defaults of 23 and 59 give, for example, 2023-10-23
                            // 23:59:00.
                            _date2 = new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value, 0);
                            break;
                        }

                    case GardeshHesab.Askhar:
                        {
                            if (RBToday.Checked)
                            {
                                // The end is pushed to the last second of the day, so paired with
                                // Date1 a single day covers 00:00:00 to 23:59:59.
                                _date2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                            }
                            else
                            {
                                _date2 = new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59);
                            }

                            break;
                        }

                    // Full and Null both land here.
                    default:
                        {
                            _date2 = MaxDate;
                            break;
                        }
                }

                if (!Enable)
                {
                    _date2 = DateTime.MaxValue;
                }

                return !Visible ? MaxDate : _date2;
            }
            set
            {
                _date2 = value;
                switch (SelectionType)
                {
                    case GardeshHesab.Bazeye:
                        {
                            TXTDate2.MiladiDate = _date2;
                            break;
                        }

                    case GardeshHesab.Askhar:
                        {
                            TXTInDate.MiladiDate = _date2;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Same construction as Date2 without the visibility guard. Full and Null fall to the
        /// default branch and give null.
        /// </summary>
        public DateTime? Date2Nullable
        {
            get
            {
                switch (SelectionType)
                {
                    case GardeshHesab.BeforMonth:
                        {
                            return null;
                        }

                    case GardeshHesab.Bazeye:
                        {
                            return new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value, 0);
                        }

                    case GardeshHesab.Askhar:
                        {
                            return RBToday.Checked
                                ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59)
                                : new DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59);
                        }

                    default:
                        {
                            return null;
                        }
                }
            }
        }

        /// <summary>
        /// The getter reads the radio buttons every time, so the setter checks the radio of Full,
        /// Bazeye, Askhar or BeforMonth; any other kind lasts only while no radio is checked.
        /// RBInDate and RBToday both map to Askhar.
        /// </summary>
        public GardeshHesab SelectionType
        {
            get
            {
                // Radios are tested in this order and the first checked one wins; both RBInDate
                // and RBToday give Askhar.
                if (RB30GardeshAkhar.Checked)
                    _selectionType = GardeshHesab.BeforMonth;
                else if (RBAllGardesh.Checked)
                    _selectionType = GardeshHesab.Full;
                else if (RBInDate.Checked)
                    _selectionType = GardeshHesab.Askhar;
                else if (RBToday.Checked)
                    _selectionType = GardeshHesab.Askhar;
                else if (RBTarikhBetween.Checked)
                    _selectionType = GardeshHesab.Bazeye;

                return _selectionType;
            }
            set
            {
                _selectionType = value;
                // Both panels are disabled first, so at most one input panel is enabled after any
                // assignment, and none for Full, BeforMonth or Null.
                PanelInDate.Enabled = false;
                PanelDateBetween.Enabled = false;
                if (_selectionType == GardeshHesab.Bazeye)
                {
                    PanelDateBetween.Enabled = true;
                    // Checking a radio raises CheckedChanged, which re-enters this setter through
                    // RBToday_CheckedChanged. The nested call sets the same radio again, and an
                    // unchanged Checked value raises no further event.
                    RBTarikhBetween.Checked = true;
                }
                else if (_selectionType == GardeshHesab.Full)
                {
                    RBAllGardesh.Checked = true;
                }
                else if (_selectionType == GardeshHesab.BeforMonth)
                {
                    RB30GardeshAkhar.Checked = true;
                }
                else if (_selectionType == GardeshHesab.Askhar)
                {
                    // PanelInDate is enabled only when the single-day radio is chosen. When
                    // neither Askhar radio is checked, RBToday is checked, and the date box stays
                    // disabled.
                    if (RBInDate.Checked)
                    {
                        PanelInDate.Enabled = true;
                    }
                    else if (!RBToday.Checked)
                    {
                        RBToday.Checked = true;
                    }
                }

                // Re-running the Enable setter refreshes the header text and, when enabled,
                // expands the pane, so the header always follows the new mode.
                Enable = Enable;
            }
        }

        private short _sanadType;

        /// <summary>
        /// Read only by Date1's BeforMonth branch, where every value gives the same result.
        /// </summary>
        public short SanadType
        {
            get => _sanadType;

            set => _sanadType = value;
        }

        private bool _enable = true;
        public bool Enable
        {
            get => _enable;

            set
            {
                // The flag is set before Date1 and Date2 are read below, because their guard
                // checks Enable and would otherwise give the fallback dates.
                _enable = value;
                if (_enable)
                {
                    // Expanding first likewise lets the Date1/Date2 guard pass. If Visible is
                    // false, for example before the form is shown, the header still shows the
                    // MinDate and MaxDate values.
                    UcPane1.Expand = true;
                    if (SelectionType == GardeshHesab.Full)
                    {
                        UcPane1.HeaderText2 = "کلیه تاریخ ها";
                    }
                    else if (SelectionType == GardeshHesab.Bazeye)
                    {
                        UcPane1.HeaderText2 = $"کلیه گردش های مابین {Calendar.MiladiToShamsi(Date1)} و {Calendar.MiladiToShamsi(Date2)}";
                    }
                    else if (SelectionType == GardeshHesab.Askhar)
                    {
                        // With Askhar restored from the stored field and neither radio checked, no
                        // branch matches, and the previous header text stays.
                        if (RBInDate.Checked)
                        {
                            UcPane1.HeaderText2 = $"در تاریخ {Calendar.MiladiToShamsi(Date1)}";
                        }
                        else if (RBToday.Checked)
                        {
                            UcPane1.HeaderText2 = $"در تاریخ {Calendar.MiladiToShamsi(DateTime.Now)}";
                        }
                    }
                    else if (SelectionType == GardeshHesab.BeforMonth)
                    {
                        UcPane1.HeaderText2 = @"سی گردش آخر";
                    }
                }
                else
                {
                    // Collapsing is tied to disabling, so Date1 and Date2 return their fallback
                    // values from here on.
                    UcPane1.Expand = false;
                    UcPane1.HeaderText2 = @"غیر فعال";
                }
            }
        }

        private bool _enableDate = true;

        /// <summary>
        /// Shared CheckedChanged handler for all five radios. It may run once for the radio being
        /// unchecked and once for the one being checked, and each run maps whichever radio is
        /// checked at that moment. With none checked it stores Null.
        /// </summary>
        public void RBToday_CheckedChanged(object sender, EventArgs e)
        {
            if (RBToday.Checked)
            {
                SelectionType = GardeshHesab.Askhar;
            }
            else if (RBInDate.Checked)
            {
                SelectionType = GardeshHesab.Askhar;
            }
            else if (RBTarikhBetween.Checked)
            {
                SelectionType = GardeshHesab.Bazeye;
            }
            else if (RBAllGardesh.Checked)
            {
                SelectionType = GardeshHesab.Full;
            }
            else if (RB30GardeshAkhar.Checked)
            {
                SelectionType = GardeshHesab.BeforMonth;
            }
            else
            {
                SelectionType = GardeshHesab.Null;
            }
        }

        public void TXTInDate_TextChanged(object sender, EventArgs e)
        {
            // Reassigning the same value only reruns the setter, so the header picks up the edited
            // date.
            Enable = Enable;
        }

        public void TXTDate1_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTDate2_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCDate_Load(object sender, EventArgs e)
        {
            // Same sizing rule as UcPane1_Resize, applied when the control loads.
            Size = UcPane1.Size;
        }

        public UCDate()
        {

            // This call is required by the designer.
            // Add any initialization after the InitializeComponent() call.
            try
            {
                // Must come first: every field used below is created here.
                InitializeComponent();
                // RBToday is checked by the designer, so SelectionType is Askhar at this point,
                // and both setters write TXTInDate before the Today calls below reset the boxes.
                Date1 = DateManagment.DateM;
                Date2 = DateManagment.DateM;
                TXTInDate.Today();
                TXTDate2.Today();
                TXTDate1.Today();
                // Moves the range start to the first day of the current month, while TXTDate2
                // stays on today.
                TXTDate1.GotoStartOfMonthInThisYear((enMonth)TXTDate1.Month);
                // The spinner defaults make a Bazeye range span whole days, 00:00 on the first
                // date to 23:59 on the second.
                H1One.Value = 0;
                H2One.Value = 23;
                M1One.Value = 0;
                M2One.Value = 59;
                LBLToday.Text = Calendar.MiladitoShamsiFarsi(DateManagment.DateM);
                // Reparents the designer-placed panel into the pane's content area, so it
                // collapses and expands with the pane.
                UcPane1.MainPanel.Controls.Add(PanelDateMain);
                PanelDateMain.Top = 3;
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the control may be left partly set up.
                Serilog.Log.Error(ex, "");
            }
        }

        public void GotoMonth(KeyEventArgs e)
        {
            try
            {
                // Keys.F1 is 112, so F1 to F12 map to months 1 to 12; for example, F3 gives 114 -
                // 112 + 1 = 3.
                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    string ss = Calendar.MiladiToShamsi(DateManagment.DateM);
                    int mahFocus = (int)e.KeyCode - 112 + 1;
                    // The year comes from the Shamsi form of DateManagment.DateM, so the key picks
                    // a month within that year.
                    int yy = Calendar.GetYearOfDateSh(ss);
                    // Checking this radio goes through the handler and switches SelectionType to
                    // Bazeye, so the Date1 and Date2 setters below write TXTDate1 and TXTDate2.
                    RBTarikhBetween.Checked = true;
                    Date1 = Calendar.ShamsiToMiladi(yy + "/" + mahFocus + "/01");
                    TXTDate1.MiladiDate = Calendar.ShamsiToMiladi(yy + "/" + mahFocus + "/01");
                    // The last day of the month comes from Calendar.EndDayOfMonth, and the hour
                    // and minute spinners keep their current values.
                    Date2 = Calendar.ShamsiToMiladi(yy + "/" + mahFocus + "/" + Calendar.EndDayOfMonth((short)mahFocus, yy));
                    TXTDate2.MiladiDate = Calendar.ShamsiToMiladi(yy + "/" + mahFocus + "/" + Calendar.EndDayOfMonth((short)mahFocus, yy));
                    if (!Visible)
                    {
                        Visible = true;
                    }

                    // Both steps run only when the control is disabled; the Enable setter also
                    // expands the pane and rebuilds the header for the new range.
                    if (!Enable)
                    {
                        UcPane1.Expand = true;
                    }

                    if (!Enable)
                    {
                        Enable = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
            }
        }

        public string ContextGuid { get; set; }
    }
}
