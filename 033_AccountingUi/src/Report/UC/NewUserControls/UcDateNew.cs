/*
 * Provides a collapsible date filter for reports. Four radio buttons choose all dates, today, a
 * single day, or a from–to range with hours and minutes. Date1 and Date2 read the current choice
 * as a nullable start and end, SetDate and GotoMonth push values in, and SelectionType reports or
 * forces the mode. Changes to the radios, date boxes and time spinners all lead to RefreshTitle,
 * which writes a summary into Title2 of the hosted UcFilterPanelNew. Expanding or collapsing that
 * panel resizes this control and raises OnExpandChanged.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PacketParser;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcDateNew : UserControl
    {
        private IContainer components;
        internal Panel pnlDate;
        private Panel pnlInDate;
        private FormCustom.CurrencyTextBox.DateBoxFa txtInDate;
        private Panel pnlBetweenDate;
        private NumericUpDown txtMinTo;
        private NumericUpDown txtMinFrom;
        private NumericUpDown txtHourTo;
        internal Label labelX6;
        private FormCustom.CurrencyTextBox.DateBoxFa txtDateFrom;
        internal Label labelX4;
        private Label Label1;
        private NumericUpDown txtHourFrom;
        private FormCustom.CurrencyTextBox.DateBoxFa txtDateTo;
        private Label Label2;
        private RadioButton rbtnToday;
        private RadioButton rbtnInDate;
        private Label LBLToday;
        private RadioButton rbtnAllDate;
        private RadioButton rbtnBetweenDate;
        private UcFilterPanelNew UcPane1;

        /// <summary>
        /// Tracks whether the filter is active; it starts true but is recomputed from the panel's
        /// expand state each time Enable is assigned.
        /// </summary>
        private bool _enable = true;

        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                // The assigned value is not used: the flag copies UcPane1.Expand, so the usual
                // call is Enable = Enable to refresh the title after an expand or collapse.
                _enable = UcPane1.Expand ? true : false;
                if (_enable)
                {
                    RefreshTitle();
                }
                else
                {
                    UcPane1.Title2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        /// <summary>
        /// Start of the selected range, or null for all dates or when no radio is checked. Today
        /// and a single day start at midnight, and a range starts at the from-date plus the hour
        /// and minute spinners.
        /// </summary>
        public DateTime? Date1
        {
            get
            {
                if (rbtnAllDate.Checked)
                {
                    return null;
                }
                else if (rbtnToday.Checked)
                {
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                }
                else if (rbtnInDate.Checked)
                {
                    return new DateTime(txtInDate.MiladiDate.Year, txtInDate.MiladiDate.Month, txtInDate.MiladiDate.Day, 0, 0, 0);
                }
                else if (rbtnBetweenDate.Checked)
                {
                    // The spinners allow at most 23 and 59, and their minimum is zero by default,
                    // so the parsed hour and minute always form a valid DateTime.
                    return new DateTime(txtDateFrom.MiladiDate.Year, txtDateFrom.MiladiDate.Month, txtDateFrom.MiladiDate.Day, int.Parse(txtHourFrom.Value.ToString()), int.Parse(txtMinFrom.Value.ToString()), 0);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// End of the selected range. Today and a single day end at 23:59:59, while a range ends at
        /// the to-date with the spinner hour and minute and zero seconds, so the defaults give
        /// 23:59:00.
        /// </summary>
        public DateTime? Date2
        {
            get
            {
                if (rbtnAllDate.Checked)
                {
                    return null;
                }
                else if (rbtnToday.Checked)
                {
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                }
                else if (rbtnInDate.Checked)
                {
                    return new DateTime(txtInDate.MiladiDate.Year, txtInDate.MiladiDate.Month, txtInDate.MiladiDate.Day, 23, 59, 59);
                }
                else if (rbtnBetweenDate.Checked)
                {
                    return new DateTime(txtDateTo.MiladiDate.Year, txtDateTo.MiladiDate.Month, txtDateTo.MiladiDate.Day, int.Parse(txtHourTo.Value.ToString()), int.Parse(txtMinTo.Value.ToString()), 0);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Fixed bounds built fresh on each read and not used elsewhere in this control.
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return new DateTime(1900, 1, 1);
            }
        }

        public DateTime MaxDate
        {
            get
            {
                return new DateTime(2999, 1, 1);
            }
        }

        public event Action OnExpandChanged;

        /// <summary>
        /// Cached mode, returned unchanged by the getter only when no radio button is checked.
        /// </summary>
        private GardeshHesab _selectionType = GardeshHesab.AllDate;

        public GardeshHesab SelectionType
        {
            get
            {
                if (rbtnAllDate.Checked)
                {
                    _selectionType = GardeshHesab.AllDate;
                }
                else if (rbtnInDate.Checked)
                {
                    _selectionType = GardeshHesab.InDate;
                }
                else if (rbtnToday.Checked)
                {
                    // Today is reported as InDate, so callers cannot tell it apart from a picked
                    // single day except through Date1 and Date2.
                    _selectionType = GardeshHesab.InDate;
                }
                else if (rbtnBetweenDate.Checked)
                {
                    _selectionType = GardeshHesab.BetweenDate;
                }

                return _selectionType;
            }
            // Disables both input panels first, then re-enables the panel that matches the mode.
            // AllDate and any other value only disable the panels; they check no radio button.
            set
            {
                _selectionType = value;
                pnlInDate.Enabled = false;
                pnlBetweenDate.Enabled = false;

                if (_selectionType == GardeshHesab.BetweenDate)
                {
                    pnlBetweenDate.Enabled = true;
                    rbtnBetweenDate.Checked = true;
                }
                else if (_selectionType == GardeshHesab.InDate)
                {
                    // When InDate is requested, an already-checked single-day radio keeps its date
                    // box; otherwise Today is checked unless it already is.
                    if (rbtnInDate.Checked)
                    {
                        pnlInDate.Enabled = true;
                    }
                    else if (!rbtnToday.Checked)
                    {
                        rbtnToday.Checked = true;
                    }
                }
            }
        }



        /// <summary>
        /// Resets every input before applying the arguments: all date boxes go to today, the
        /// from-date moves to the first of its month, and the times become 00:00 to 23:59. Both
        /// null selects all dates. Both set on the same calendar day selects a single day and
        /// ignores the times. Any other combination selects a range. Errors are logged and
        /// swallowed.
        /// </summary>
        public void SetDate(DateTime? date1, DateTime? date2)
        {
            try
            {
                txtInDate.Today();
                txtDateTo.Today();
                txtDateFrom.Today();
                txtDateFrom.GotoStartOfMonthInThisYear((FormCustom.CurrencyTextBox.enMonth)(int)txtDateFrom.Month);
                txtMinFrom.Value = txtHourFrom.Value = 0;
                txtHourTo.Value = 23;
                txtMinTo.Value = 59;
                LBLToday.Text = Calendar.MiladitoShamsiFarsi(DateManagment.DateM);

                if (date1 == null && date2 == null)
                {
                    rbtnAllDate.Checked = true;
                    return;
                }
                else if (date1 != null && date2 != null)
                {
                    if (date1.Value.Year == date2.Value.Year && date1.Value.Month == date2.Value.Month && date1.Value.Day == date2.Value.Day)
                    {
                        rbtnInDate.Checked = true;
                        txtInDate.MiladiDate = date1.Value;
                        return;
                    }

                    rbtnBetweenDate.Checked = true;
                    txtDateFrom.MiladiDate = date1.Value;
                    txtDateTo.MiladiDate = date2.Value;

                }
                else
                {
                    // Only one bound was given, so the other keeps the reset default, for example
                    // the start of the month or today.
                    rbtnBetweenDate.Checked = true;
                    if (date1 != null)
                    {
                        txtDateFrom.MiladiDate = date1.Value;
                    }
                    if (date2 != null)
                    {
                        txtDateTo.MiladiDate = date2.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps F1–F12 to months 1–12 of the current Shamsi year; for example F3 gives month 3. It
        /// selects a range from day 1 to that month's last day and ignores every other key. The
        /// time spinners are left as they are.
        /// </summary>
        public void GotoMonth(KeyEventArgs e)
        {
            try
            {
                if (!((int)e.KeyCode >= (int)Keys.F1 && (int)e.KeyCode <= (int)Keys.F12))
                {
                    return;
                }

                string currentShamsiDate = Calendar.MiladiToShamsi(DateManagment.DateM);
                int selectedMonth = (int)e.KeyCode - (int)Keys.F1 + 1;
                int year = Calendar.GetYearOfDateSh(currentShamsiDate);
                rbtnBetweenDate.Checked = true;
                txtDateFrom.MiladiDate = Calendar.ShamsiToMiladi(year + "/" + selectedMonth + "/01");
                txtDateTo.MiladiDate = Calendar.ShamsiToMiladi(year + "/" + selectedMonth + "/" + Calendar.EndDayOfMonth((short)selectedMonth, year));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The same handler serves both expand and collapse. Assigning Enable to itself sets the
        /// initial title from the panel's expand state.
        /// </summary>
        public UcDateNew()
        {
            try
            {
                this.InitializeComponent();
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 153;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by all four radio buttons. It runs for the button being unchecked as well as the
        /// one being checked, so it reads the current state rather than the sender.
        /// </summary>
        private void rbtnToday_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbtnToday.Checked || rbtnAllDate.Checked)
                {
                    pnlBetweenDate.Enabled = pnlInDate.Enabled = false;
                }
                else if (rbtnInDate.Checked)
                {
                    pnlBetweenDate.Enabled = false;
                    pnlInDate.Enabled = true;
                }
                else if (rbtnBetweenDate.Checked)
                {
                    pnlBetweenDate.Enabled = true;
                    pnlInDate.Enabled = false;
                }

                RefreshTitle();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the panel subtitle from SelectionType, Date1 and Date2. Today shows the current
        /// moment rather than Date1, which is midnight, though both fall on the same calendar day.
        /// </summary>
        private void RefreshTitle()
        {
            try
            {
                if (SelectionType == GardeshHesab.AllDate)
                {
                    UcPane1.Title2 = PacketParser.Utilities.GetTranslate("کلیه تاریخ ها");
                }
                else if (SelectionType == GardeshHesab.BetweenDate)
                {
                    UcPane1.Title2 = PacketParser.Utilities.GetTranslate("کلیه گردش های مابین " + Calendar.MiladiToShamsi(Date1) + " و " + Calendar.MiladiToShamsi(Date2));
                }
                else if (SelectionType == GardeshHesab.InDate)
                {
                    if (rbtnInDate.Checked)
                    {
                        UcPane1.Title2 = PacketParser.Utilities.GetTranslate("در تاریخ " + Calendar.MiladiToShamsi(Date1));
                    }
                    else if (rbtnToday.Checked)
                    {
                        UcPane1.Title2 = PacketParser.Utilities.GetTranslate("در تاریخ " + Calendar.MiladiToShamsi(DateTime.Now));
                    }
                }
                else if (SelectionType == GardeshHesab.LastMovement)
                {
                    UcPane1.Title2 = PacketParser.Utilities.GetTranslate("سی گردش آخر");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Handles both expand and collapse. It reapplies the enabled title, sets the height to 153
        /// when expanded or 30 when collapsed, and then notifies the host so it can relayout.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;

                if (UcPane1.Expand == true)
                {
                    this.Height = 153;
                }
                else
                {
                    this.Height = 30;
                }

                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared TextChanged handler for the single-day, from and to date boxes.
        /// </summary>
        private void txtInDate_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Shared ValueChanged handler for all four hour and minute spinners.
        /// </summary>
        private void txtMinFrom_ValueChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. All four radio buttons share pnlDate, so WinForms lets only one
        /// be checked at a time. Today starts checked and both input panels start disabled, which
        /// matches what the radio handler would set.
        /// </summary>
        private void InitializeComponent()
        {
            pnlDate = new Panel();
            pnlInDate = new Panel();
            txtInDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            pnlBetweenDate = new Panel();
            txtMinTo = new NumericUpDown();
            txtMinFrom = new NumericUpDown();
            txtHourTo = new NumericUpDown();
            labelX6 = new Label();
            txtDateFrom = new FormCustom.CurrencyTextBox.DateBoxFa();
            labelX4 = new Label();
            Label1 = new Label();
            txtHourFrom = new NumericUpDown();
            txtDateTo = new FormCustom.CurrencyTextBox.DateBoxFa();
            Label2 = new Label();
            rbtnToday = new RadioButton();
            rbtnInDate = new RadioButton();
            LBLToday = new Label();
            rbtnAllDate = new RadioButton();
            rbtnBetweenDate = new RadioButton();
            UcPane1 = new UcFilterPanelNew();
            pnlDate.SuspendLayout();
            pnlInDate.SuspendLayout();
            pnlBetweenDate.SuspendLayout();
            ((ISupportInitialize)txtMinTo).BeginInit();
            ((ISupportInitialize)txtMinFrom).BeginInit();
            ((ISupportInitialize)txtHourTo).BeginInit();
            ((ISupportInitialize)txtHourFrom).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDate
            // 
            pnlDate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlDate.BackColor = Color.FromArgb(249, 250, 255);
            pnlDate.Controls.Add(pnlInDate);
            pnlDate.Controls.Add(pnlBetweenDate);
            pnlDate.Controls.Add(rbtnToday);
            pnlDate.Controls.Add(rbtnInDate);
            pnlDate.Controls.Add(LBLToday);
            pnlDate.Controls.Add(rbtnAllDate);
            pnlDate.Controls.Add(rbtnBetweenDate);
            pnlDate.Location = new Point(10, 35);
            pnlDate.Name = "pnlDate";
            pnlDate.Size = new Size(513, 112);
            pnlDate.TabIndex = 29;
            // 
            // pnlInDate
            // 
            pnlInDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlInDate.BackColor = Color.Transparent;
            pnlInDate.Controls.Add(txtInDate);
            pnlInDate.Enabled = false;
            pnlInDate.Location = new Point(3, 25);
            pnlInDate.Name = "pnlInDate";
            pnlInDate.Size = new Size(410, 30);
            pnlInDate.TabIndex = 5;
            // 
            // txtInDate
            // 
            txtInDate.AllowNull = false;
            txtInDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInDate.BackColor = Color.White;
            txtInDate.BackcolorTooltip = Color.Red;
            txtInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtInDate.DisabledBackColor = Color.White;
            txtInDate.EnterToTab = true;
            txtInDate.EscToClose = true;
            txtInDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            txtInDate.FocusBackColor = Color.Yellow;
            txtInDate.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            txtInDate.FocusForeColor = Color.Blue;
            txtInDate.FocusTextSelect = true;
            txtInDate.Font = new Font("B Yekan", 9.75F);
            txtInDate.ForeColor = Color.Black;
            txtInDate.Location = new Point(283, 4);
            txtInDate.MessageEmptyShowDialog = false;
            txtInDate.MessegeEmpty = "";
            txtInDate.MessegeEmptyInFormRight = true;
            txtInDate.MessegeEmptyShowInForm = false;
            txtInDate.MiladiDate = new DateTime(2024, 7, 27, 22, 27, 40, 742);
            txtInDate.Name = "txtInDate";
            txtInDate.RightToLeft = RightToLeft.No;
            txtInDate.ShowNameOfDayOnToolTip = false;
            txtInDate.ShowToolTipText = false;
            txtInDate.Size = new Size(97, 22);
            txtInDate.TabIndex = 0;
            txtInDate.Text = "7/27/2024 ";
            txtInDate.TextAlign = HorizontalAlignment.Center;
            txtInDate.TootTipDelay = 5000;
            txtInDate.TextChanged += txtInDate_TextChanged;
            // 
            // pnlBetweenDate
            // 
            pnlBetweenDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlBetweenDate.BackColor = Color.Transparent;
            pnlBetweenDate.Controls.Add(txtMinTo);
            pnlBetweenDate.Controls.Add(txtMinFrom);
            pnlBetweenDate.Controls.Add(txtHourTo);
            pnlBetweenDate.Controls.Add(labelX6);
            pnlBetweenDate.Controls.Add(txtDateFrom);
            pnlBetweenDate.Controls.Add(labelX4);
            pnlBetweenDate.Controls.Add(Label1);
            pnlBetweenDate.Controls.Add(txtHourFrom);
            pnlBetweenDate.Controls.Add(txtDateTo);
            pnlBetweenDate.Controls.Add(Label2);
            pnlBetweenDate.Enabled = false;
            pnlBetweenDate.Location = new Point(3, 54);
            pnlBetweenDate.Name = "pnlBetweenDate";
            pnlBetweenDate.Size = new Size(410, 33);
            pnlBetweenDate.TabIndex = 6;
            // 
            // txtMinTo
            // 
            txtMinTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtMinTo.Font = new Font("B Yekan", 9.75F);
            txtMinTo.Location = new Point(41, 1);
            txtMinTo.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            txtMinTo.Name = "txtMinTo";
            txtMinTo.Size = new Size(33, 27);
            txtMinTo.TabIndex = 39;
            txtMinTo.TextAlign = HorizontalAlignment.Center;
            txtMinTo.ValueChanged += txtMinFrom_ValueChanged;
            // 
            // txtMinFrom
            // 
            txtMinFrom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtMinFrom.Font = new Font("B Yekan", 9.75F);
            txtMinFrom.Location = new Point(246, 1);
            txtMinFrom.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            txtMinFrom.Name = "txtMinFrom";
            txtMinFrom.Size = new Size(33, 27);
            txtMinFrom.TabIndex = 35;
            txtMinFrom.TextAlign = HorizontalAlignment.Center;
            txtMinFrom.ValueChanged += txtMinFrom_ValueChanged;
            // 
            // txtHourTo
            // 
            txtHourTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtHourTo.Font = new Font("B Yekan", 9.75F);
            txtHourTo.Location = new Point(1, 1);
            txtHourTo.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            txtHourTo.Name = "txtHourTo";
            txtHourTo.Size = new Size(33, 27);
            txtHourTo.TabIndex = 41;
            txtHourTo.TextAlign = HorizontalAlignment.Center;
            txtHourTo.ValueChanged += txtMinFrom_ValueChanged;
            // 
            // labelX6
            // 
            labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX6.Font = new Font("B Yekan", 9.75F);
            labelX6.Location = new Point(32, 0);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(10, 21);
            labelX6.TabIndex = 40;
            labelX6.Text = ":";
            labelX6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtDateFrom
            // 
            txtDateFrom.AllowNull = false;
            txtDateFrom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDateFrom.BackColor = Color.White;
            txtDateFrom.BackcolorTooltip = Color.Red;
            txtDateFrom.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtDateFrom.DisabledBackColor = Color.White;
            txtDateFrom.EnterToTab = true;
            txtDateFrom.EscToClose = true;
            txtDateFrom.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            txtDateFrom.FocusBackColor = Color.Yellow;
            txtDateFrom.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            txtDateFrom.FocusForeColor = Color.Blue;
            txtDateFrom.FocusTextSelect = true;
            txtDateFrom.Font = new Font("B Yekan", 9.75F);
            txtDateFrom.ForeColor = Color.Black;
            txtDateFrom.Location = new Point(281, 3);
            txtDateFrom.MessageEmptyShowDialog = false;
            txtDateFrom.MessegeEmpty = "";
            txtDateFrom.MessegeEmptyInFormRight = true;
            txtDateFrom.MessegeEmptyShowInForm = false;
            txtDateFrom.MiladiDate = new DateTime(2024, 7, 27, 22, 27, 39, 749);
            txtDateFrom.Name = "txtDateFrom";
            txtDateFrom.RightToLeft = RightToLeft.No;
            txtDateFrom.ShowNameOfDayOnToolTip = false;
            txtDateFrom.ShowToolTipText = false;
            txtDateFrom.Size = new Size(98, 21);
            txtDateFrom.TabIndex = 1;
            txtDateFrom.Text = "7/27/2024 ";
            txtDateFrom.TextAlign = HorizontalAlignment.Center;
            txtDateFrom.TootTipDelay = 5000;
            txtDateFrom.TextChanged += txtInDate_TextChanged;
            // 
            // labelX4
            // 
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX4.Font = new Font("B Yekan", 9.75F);
            labelX4.Location = new Point(236, 1);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(10, 20);
            labelX4.TabIndex = 36;
            labelX4.Text = ":";
            labelX4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.Font = new Font("B Yekan", 9.75F);
            Label1.Location = new Point(370, 3);
            Label1.Name = "Label1";
            Label1.Size = new Size(39, 20);
            Label1.TabIndex = 0;
            Label1.Text = "[از : ]";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtHourFrom
            // 
            txtHourFrom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtHourFrom.Font = new Font("B Yekan", 9.75F);
            txtHourFrom.Location = new Point(203, 1);
            txtHourFrom.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            txtHourFrom.Name = "txtHourFrom";
            txtHourFrom.Size = new Size(33, 27);
            txtHourFrom.TabIndex = 37;
            txtHourFrom.TextAlign = HorizontalAlignment.Center;
            txtHourFrom.ValueChanged += txtMinFrom_ValueChanged;
            // 
            // txtDateTo
            // 
            txtDateTo.AllowNull = false;
            txtDateTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDateTo.BackColor = Color.White;
            txtDateTo.BackcolorTooltip = Color.Red;
            txtDateTo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtDateTo.DisabledBackColor = Color.White;
            txtDateTo.EnterToTab = true;
            txtDateTo.EscToClose = true;
            txtDateTo.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            txtDateTo.FocusBackColor = Color.Yellow;
            txtDateTo.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            txtDateTo.FocusForeColor = Color.Blue;
            txtDateTo.FocusTextSelect = true;
            txtDateTo.Font = new Font("B Yekan", 9.75F);
            txtDateTo.ForeColor = Color.Black;
            txtDateTo.Location = new Point(71, 3);
            txtDateTo.MessageEmptyShowDialog = false;
            txtDateTo.MessegeEmpty = "";
            txtDateTo.MessegeEmptyInFormRight = true;
            txtDateTo.MessegeEmptyShowInForm = false;
            txtDateTo.MiladiDate = new DateTime(2024, 7, 27, 22, 27, 39, 754);
            txtDateTo.Name = "txtDateTo";
            txtDateTo.RightToLeft = RightToLeft.No;
            txtDateTo.ShowNameOfDayOnToolTip = false;
            txtDateTo.ShowToolTipText = false;
            txtDateTo.Size = new Size(98, 21);
            txtDateTo.TabIndex = 3;
            txtDateTo.Text = "7/27/2024 ";
            txtDateTo.TextAlign = HorizontalAlignment.Center;
            txtDateTo.TootTipDelay = 5000;
            txtDateTo.TextChanged += txtInDate_TextChanged;
            // 
            // Label2
            // 
            Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label2.AutoSize = true;
            Label2.Font = new Font("B Yekan", 9.75F);
            Label2.Location = new Point(164, 3);
            Label2.Name = "Label2";
            Label2.Size = new Size(33, 20);
            Label2.TabIndex = 2;
            Label2.Text = "[تا :]";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // rbtnToday
            // 
            rbtnToday.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnToday.AutoSize = true;
            rbtnToday.BackColor = Color.Transparent;
            rbtnToday.Checked = true;
            rbtnToday.Cursor = Cursors.Hand;
            rbtnToday.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            rbtnToday.ForeColor = Color.Black;
            rbtnToday.Location = new Point(407, 3);
            rbtnToday.Name = "rbtnToday";
            rbtnToday.Size = new Size(98, 24);
            rbtnToday.TabIndex = 0;
            rbtnToday.TabStop = true;
            rbtnToday.Text = "[کارکرد امروز]";
            rbtnToday.UseVisualStyleBackColor = false;
            rbtnToday.CheckedChanged += rbtnToday_CheckedChanged;
            // 
            // rbtnInDate
            // 
            rbtnInDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnInDate.AutoSize = true;
            rbtnInDate.BackColor = Color.Transparent;
            rbtnInDate.Cursor = Cursors.Hand;
            rbtnInDate.Font = new Font("B Yekan", 9.75F);
            rbtnInDate.ForeColor = Color.Black;
            rbtnInDate.Location = new Point(428, 27);
            rbtnInDate.Name = "rbtnInDate";
            rbtnInDate.Size = new Size(76, 24);
            rbtnInDate.TabIndex = 2;
            rbtnInDate.Text = "[در تاریخ]";
            rbtnInDate.UseVisualStyleBackColor = false;
            rbtnInDate.CheckedChanged += rbtnToday_CheckedChanged;
            // 
            // LBLToday
            // 
            LBLToday.BackColor = Color.Transparent;
            LBLToday.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLToday.ForeColor = Color.FromArgb(192, 0, 0);
            LBLToday.Location = new Point(3, 3);
            LBLToday.Name = "LBLToday";
            LBLToday.Size = new Size(406, 22);
            LBLToday.TabIndex = 16;
            LBLToday.Text = "[Today]";
            LBLToday.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // rbtnAllDate
            // 
            rbtnAllDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnAllDate.AutoSize = true;
            rbtnAllDate.BackColor = Color.Transparent;
            rbtnAllDate.Cursor = Cursors.Hand;
            rbtnAllDate.Font = new Font("B Yekan", 9.75F);
            rbtnAllDate.ForeColor = Color.Black;
            rbtnAllDate.Location = new Point(407, 83);
            rbtnAllDate.Name = "rbtnAllDate";
            rbtnAllDate.Size = new Size(98, 24);
            rbtnAllDate.TabIndex = 4;
            rbtnAllDate.Text = "[کلیه تاریخ ها]";
            rbtnAllDate.UseVisualStyleBackColor = false;
            rbtnAllDate.CheckedChanged += rbtnToday_CheckedChanged;
            // 
            // rbtnBetweenDate
            // 
            rbtnBetweenDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnBetweenDate.AutoSize = true;
            rbtnBetweenDate.BackColor = Color.Transparent;
            rbtnBetweenDate.Cursor = Cursors.Hand;
            rbtnBetweenDate.Font = new Font("B Yekan", 9.75F);
            rbtnBetweenDate.ForeColor = Color.Black;
            rbtnBetweenDate.Location = new Point(400, 54);
            rbtnBetweenDate.Name = "rbtnBetweenDate";
            rbtnBetweenDate.Size = new Size(105, 24);
            rbtnBetweenDate.TabIndex = 3;
            rbtnBetweenDate.Text = "[مابین دو تاریخ]";
            rbtnBetweenDate.UseVisualStyleBackColor = false;
            rbtnBetweenDate.CheckedChanged += rbtnToday_CheckedChanged;
            // 
            // UcPane1
            // 
            UcPane1.BackColor = Color.Transparent;
            UcPane1.Dock = DockStyle.Fill;
            UcPane1.Expand = true;
            UcPane1.ExpandeHeight = 0;
            UcPane1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            UcPane1.Location = new Point(0, 0);
            UcPane1.Margin = new Padding(4, 5, 4, 5);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = RightToLeft.Yes;
            UcPane1.Size = new Size(538, 153);
            UcPane1.TabIndex = 30;
            UcPane1.Title1 = "[تاریخ]";
            UcPane1.Title2 = "عنوان 2";
            // 
            // UcDateNew
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(pnlDate);
            this.Controls.Add(UcPane1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcDateNew";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(538, 153);
            pnlDate.ResumeLayout(false);
            pnlDate.PerformLayout();
            pnlInDate.ResumeLayout(false);
            pnlBetweenDate.ResumeLayout(false);
            pnlBetweenDate.PerformLayout();
            ((ISupportInitialize)txtMinTo).EndInit();
            ((ISupportInitialize)txtMinFrom).EndInit();
            ((ISupportInitialize)txtHourTo).EndInit();
            ((ISupportInitialize)txtHourFrom).EndInit();
            this.ResumeLayout(false);
        }

    }
}
