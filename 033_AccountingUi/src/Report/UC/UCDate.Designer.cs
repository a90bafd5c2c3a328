namespace AccountingUi.Report.UC {
    using System;
    using Microsoft.VisualBasic.CompilerServices;
    
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class UCDate : System.Windows.Forms.UserControl, PacketParser.Entities.Interfaces.IHasContext {
        
        private DateTime _Date1;
        private DateTime _Date2;
        private short _SanadType;
        private PacketParser.Entities.GardeshHesab _SelectionType;
        private bool _AllowCollapse;
        private bool _Enable;
        private bool _EnableDate;
        private System.ComponentModel.Container components;
        internal System.Windows.Forms.Panel PanelDateMain;
        private System.Windows.Forms.Panel PanelInDate;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTInDate;
        private System.Windows.Forms.Panel PanelDateBetween;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate1;
        private System.Windows.Forms.Label Label1;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate2;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.RadioButton RBToday;
        private System.Windows.Forms.RadioButton RBInDate;
        private System.Windows.Forms.Label LBLToday;
        private System.Windows.Forms.RadioButton RBAllGardesh;
        private System.Windows.Forms.RadioButton RBTarikhBetween;
        private System.Windows.Forms.RadioButton RB30GardeshAkhar;
        internal UCPanel UcPane1;
        private System.Windows.Forms.NumericUpDown M2One;
        private System.Windows.Forms.NumericUpDown M1One;
        private System.Windows.Forms.NumericUpDown H2One;
        internal System.Windows.Forms.Label labelX6;
        internal System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.NumericUpDown H1One;
        
        public UCDate() : 
                base() {
            this._SelectionType = PacketParser.Entities.GardeshHesab.YekTarikh;
            this._AllowCollapse = true;
            this._Enable = true;
            this._EnableDate = true;
            try {
                // This call is required by the Windows.Forms Designer.
                this.InitializeComponent();
                this.Date1 = PacketParser.DateManagment.DateM;
                this.Date2 = PacketParser.DateManagment.DateM;
                this.TXTInDate.Today();
                this.TXTDate2.Today();
                this.TXTDate1.Today();
                this.TXTDate1.GotoStartOfMonthInThisYear(((FormCustom.CurrencyTextBox.enMonth)(this.TXTDate1.Month)));
                this.H1One.Value = 0;
                this.H2One.Value = 23;
                this.M1One.Value = 0;
                this.M2One.Value = 59;
                this.LBLToday.Text = PacketParser.Calendar.MiladitoShamsiFarsi(PacketParser.DateManagment.DateM);
                UcPane1.MainPanel.Controls.Add(PanelDateMain);
                PanelDateMain.Top = 3;
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public static DateTime MinDate {
            get {
                return new DateTime(1900, 1, 1);
            }
        }

        public static DateTime MaxDate {
            get {
                return new DateTime(2999, 1, 1);
            }
        }

        public bool EnableLast30 {
            get {
                return RB30GardeshAkhar.Enabled;
            }
            set {
                RB30GardeshAkhar.Enabled = value;
            }
        }

        public bool IsLast30 {
            get {
                return RB30GardeshAkhar.Checked;
            }
        }

        public bool EnableDate {
            get {
                return _EnableDate;
            }
            set {
                _EnableDate = value;
                RB30GardeshAkhar.Enabled = value;
                RBAllGardesh.Enabled = value;
                RBInDate.Enabled = value;
                RBTarikhBetween.Enabled = value;
            }
        }

        public void UcPane1_OnCollapse() {
            Enable = false;
        }

        public void UcPane1_OnExpand() {
            Enable = true;
        }

        public void UcPane1_Resize(object sender, System.EventArgs e) {
            this.Size = UcPane1.Size;
        }

        public DateTime Date1 {
            get {
                if (!(Enable && this.Visible && UcPane1.Expand)) {
                    return MinDate;
                }
                if (SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                    switch (SanadType) {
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
                else if (SelectionType == PacketParser.Entities.GardeshHesab.YekTarikh) {
                    _Date1 = MinDate;
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    _Date1 = new System.DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, ((int)(H1One.Value)), ((int)(M1One.Value)), 0);
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    if ((RBToday.Checked == true)) {
                        _Date1 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
                    }
                    else {
                        _Date1 = new System.DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0);
                    }
                }
                else {
                    _Date1 = MinDate;
                }
                if (this.Visible && Enable) {
                    return _Date1;
                }
                else {
                    return MinDate;
                }
            }
            set {
                _Date1 = value;
                if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    TXTDate1.MiladiDate = _Date1;
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    TXTInDate.MiladiDate = _Date1;
                }
            }
        }

        public void ForeSetDate1(DateTime date) {
            try {
                _Date1 = date;
                TXTDate1.MiladiDate = _Date1;
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public void ForeSetDate2(DateTime date) {
            try {
                _Date2 = date;
                TXTDate2.MiladiDate = _Date2;
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public System.Nullable<DateTime> Date1Nullable {
            get {
                if (SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                    return default(Nullable<DateTime>);
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.YekTarikh) {
                    return default(Nullable<DateTime>);
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    return new Nullable<DateTime>(new System.DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, ((int)(H1One.Value)), ((int)(M1One.Value)), 0));
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    if ((RBToday.Checked == true)) {
                        return new Nullable<DateTime>(new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0));
                    }
                    else {
                        return new Nullable<DateTime>(new System.DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 0, 0, 0));
                    }
                }
                else {
                    return default(Nullable<DateTime>);
                }
            }
        }

        public bool AllowCollapse {
            get {
                return _AllowCollapse;
            }
            set {
                _AllowCollapse = value;
                if ((UcPane1.Expand == false)) {
                    UcPane1.Expand = true;
                }
            }
        }

        public DateTime Date2 {
            get {
                if (!(Enable && this.Visible && UcPane1.Expand)) {
                    return MaxDate;
                }
                if (SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                    _Date2 = System.DateTime.MaxValue;
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    _Date2 = new System.DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, ((int)(H2One.Value)), ((int)(M2One.Value)), 0);
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    if ((RBToday.Checked == true)) {
                        _Date2 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 23, 59, 59);
                    }
                    else {
                        _Date2 = new System.DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59);
                    }
                }
                else {
                    _Date2 = MaxDate;
                }
                if (Enable == false) {
                    _Date2 = DateTime.MaxValue;
                }
                if (this.Visible == false) {
                    return MaxDate;
                }
                return _Date2;
            }
            set {
                _Date2 = value;
                if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    TXTDate2.MiladiDate = _Date2;
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    TXTInDate.MiladiDate = _Date2;
                }
            }
        }

        public System.Nullable<DateTime> Date2Nullable {
            get {
                if (SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                    return default(Nullable<DateTime>);
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    return new Nullable<DateTime>(new System.DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, ((int)(H2One.Value)), ((int)(M2One.Value)), 0));
                }
                else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    if ((RBToday.Checked == true)) {
                        return new Nullable<DateTime>(new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 23, 59, 59));
                    }
                    else {
                        return new Nullable<DateTime>(new System.DateTime(TXTInDate.MiladiDate.Year, TXTInDate.MiladiDate.Month, TXTInDate.MiladiDate.Day, 23, 59, 59));
                    }
                }
                else {
                    return default(Nullable<DateTime>);
                }
            }
        }

        public PacketParser.Entities.GardeshHesab SelectionType {
            get {
                if ((RB30GardeshAkhar.Checked == true)) {
                    _SelectionType = PacketParser.Entities.GardeshHesab.HamyeGardesh;
                }
                else if ((RBAllGardesh.Checked == true)) {
                    _SelectionType = PacketParser.Entities.GardeshHesab.YekTarikh;
                }
                else if ((RBInDate.Checked == true)) {
                    _SelectionType = PacketParser.Entities.GardeshHesab.InDate;
                }
                else if ((RBToday.Checked == true)) {
                    _SelectionType = PacketParser.Entities.GardeshHesab.InDate;
                }
                else if ((RBTarikhBetween.Checked == true)) {
                    _SelectionType = PacketParser.Entities.GardeshHesab.TarikhBetween;
                }
                return this._SelectionType;
            }
            set {
                _SelectionType = value;
                PanelInDate.Enabled = false;
                PanelDateBetween.Enabled = false;
                if (_SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                    PanelDateBetween.Enabled = true;
                    RBTarikhBetween.Checked = true;
                }
                else if (_SelectionType == PacketParser.Entities.GardeshHesab.YekTarikh) {
                    RBAllGardesh.Checked = true;
                }
                else if (_SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                    RB30GardeshAkhar.Checked = true;
                }
                else if (_SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                    if ((RBInDate.Checked == true)) {
                        PanelInDate.Enabled = true;
                    }
                    else if ((RBToday.Checked == false)) {
                        RBToday.Checked = true;
                    }
                }
                Enable = Enable;
            }
        }

        public short SanadType {
            get {
                return _SanadType;
            }
            set {
                _SanadType = value;
            }
        }
        
        public bool Enable {
            get {
                return _Enable;
            }
            set {
                _Enable = value;
                if (_Enable == true) {
                    UcPane1.Expand = true;
                    if (SelectionType == PacketParser.Entities.GardeshHesab.YekTarikh) {
                        UcPane1.HeaderText2 = PacketParser.Utilities.GetTranslate("کلیه تاریخ ها");
                    }
                    else if (SelectionType == PacketParser.Entities.GardeshHesab.TarikhBetween) {
                        UcPane1.HeaderText2 = (PacketParser.Utilities.GetTranslate(("کلیه گردش های مابین " 
                                        + (PacketParser.Calendar.MiladiToShamsi(Date1) 
                                        + (" و " + PacketParser.Calendar.MiladiToShamsi(Date2))))));
                    }
                    else if (SelectionType == PacketParser.Entities.GardeshHesab.InDate) {
                        if ((RBInDate.Checked == true)) {
                            UcPane1.HeaderText2 = (PacketParser.Utilities.GetTranslate(("در تاریخ " + PacketParser.Calendar.MiladiToShamsi(Date1))));
                        }
                        else if ((RBToday.Checked == true)) {
                            UcPane1.HeaderText2 = (PacketParser.Utilities.GetTranslate(("در تاریخ " + PacketParser.Calendar.MiladiToShamsi(DateTime.Now))));
                        }
                    }
                    else if (SelectionType == PacketParser.Entities.GardeshHesab.HamyeGardesh) {
                        UcPane1.HeaderText2 = PacketParser.Utilities.GetTranslate("سی گردش آخر");
                    }
                }
                else {
                    UcPane1.Expand = false;
                    UcPane1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        public void RBToday_CheckedChanged(object sender, System.EventArgs e) {
            if ((RBToday.Checked == true)) {
                SelectionType = PacketParser.Entities.GardeshHesab.InDate;
            }
            else if ((RBInDate.Checked == true)) {
                SelectionType = PacketParser.Entities.GardeshHesab.InDate;
            }
            else if ((RBTarikhBetween.Checked == true)) {
                SelectionType = PacketParser.Entities.GardeshHesab.TarikhBetween;
            }
            else if ((RBAllGardesh.Checked == true)) {
                SelectionType = PacketParser.Entities.GardeshHesab.YekTarikh;
            }
            else if ((RB30GardeshAkhar.Checked == true)) {
                SelectionType = PacketParser.Entities.GardeshHesab.HamyeGardesh;
            }
            else {
                SelectionType = PacketParser.Entities.GardeshHesab.Hichkodum;
            }
        }

        public void TXTInDate_TextChanged(object sender, System.EventArgs e) {
            Enable = Enable;
        }
        
        public void TXTDate1_TextChanged(object sender, System.EventArgs e) {
            Enable = Enable;
        }
        
        public void TXTDate2_TextChanged(object sender, System.EventArgs e) {
            Enable = Enable;
        }

        public void UCDate_Load(object sender, System.EventArgs e) {
            this.Size = UcPane1.Size;
        }

        public void GotoMonth(System.Windows.Forms.KeyEventArgs e) {
            try {
                if (!((((int)(e.KeyCode)) >= 112) 
                            && (((int)(e.KeyCode)) <= 123))) {
                    return;
                }
                string date = PacketParser.Calendar.MiladiToShamsi(PacketParser.DateManagment.DateM);
                int month = ((((int)(e.KeyCode)) - 112) + 1);
                int year = PacketParser.Calendar.GetYearOfDateSh(date);
                RBTarikhBetween.Checked = true;
                Date1 = PacketParser.Calendar.ShamsiToMiladi(((year.ToString() 
                                + ("/" 
                                + (month.ToString() + "/01")))));
                TXTDate1.MiladiDate = PacketParser.Calendar.ShamsiToMiladi(((year.ToString() 
                                + ("/" 
                                + (month.ToString() + "/01")))));
                Date2 = PacketParser.Calendar.ShamsiToMiladi(((year.ToString() 
                                + ("/" 
                                + (month.ToString() + ("/" + PacketParser.Calendar.EndDayOfMonth(((short)(month)), year).ToString()))))));
                TXTDate2.MiladiDate = PacketParser.Calendar.ShamsiToMiladi(((year.ToString() 
                                + ("/" 
                                + (month.ToString() + ("/" + PacketParser.Calendar.EndDayOfMonth(((short)(month)), year).ToString()))))));
                if ((this.Visible == false)) {
                    this.Visible = true;
                }
                if ((Enable == false)) {
                    UcPane1.Expand = true;
                }
                if ((Enable == false)) {
                    Enable = true;
                }
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }
        #region IHasContext Members
        public string ContextGuid { get; set; }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            try {
                if ((this.components != null)) {
                    this.components.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.PanelDateMain = new System.Windows.Forms.Panel();
            this.PanelInDate = new System.Windows.Forms.Panel();
            this.TXTInDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.PanelDateBetween = new System.Windows.Forms.Panel();
            this.M2One = new System.Windows.Forms.NumericUpDown();
            this.M1One = new System.Windows.Forms.NumericUpDown();
            this.H2One = new System.Windows.Forms.NumericUpDown();
            this.labelX6 = new System.Windows.Forms.Label();
            this.TXTDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX4 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.H1One = new System.Windows.Forms.NumericUpDown();
            this.TXTDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Label2 = new System.Windows.Forms.Label();
            this.RBToday = new System.Windows.Forms.RadioButton();
            this.RBInDate = new System.Windows.Forms.RadioButton();
            this.LBLToday = new System.Windows.Forms.Label();
            this.RBAllGardesh = new System.Windows.Forms.RadioButton();
            this.RBTarikhBetween = new System.Windows.Forms.RadioButton();
            this.RB30GardeshAkhar = new System.Windows.Forms.RadioButton();
            this.UcPane1 = new UCPanel();
            this.PanelDateMain.SuspendLayout();
            this.PanelInDate.SuspendLayout();
            this.PanelDateBetween.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelDateMain
            // 
            this.PanelDateMain.BackColor = System.Drawing.SystemColors.Control;
            this.PanelDateMain.Controls.Add(this.PanelInDate);
            this.PanelDateMain.Controls.Add(this.PanelDateBetween);
            this.PanelDateMain.Controls.Add(this.RBToday);
            this.PanelDateMain.Controls.Add(this.RBInDate);
            this.PanelDateMain.Controls.Add(this.LBLToday);
            this.PanelDateMain.Controls.Add(this.RBAllGardesh);
            this.PanelDateMain.Controls.Add(this.RBTarikhBetween);
            this.PanelDateMain.Controls.Add(this.RB30GardeshAkhar);
            this.PanelDateMain.Location = new System.Drawing.Point(0, 33);
            this.PanelDateMain.Name = "PanelDateMain";
            this.PanelDateMain.Size = new System.Drawing.Size(513, 148);
            this.PanelDateMain.TabIndex = 1;
            // 
            // PanelInDate
            // 
            this.PanelInDate.BackColor = System.Drawing.Color.Transparent;
            this.PanelInDate.Controls.Add(this.TXTInDate);
            this.PanelInDate.Enabled = false;
            this.PanelInDate.Location = new System.Drawing.Point(3, 59);
            this.PanelInDate.Name = "PanelInDate";
            this.PanelInDate.Size = new System.Drawing.Size(410, 22);
            this.PanelInDate.TabIndex = 5;
            // 
            // TXTInDate
            // 
            this.TXTInDate.AllowNull = false;
            this.TXTInDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTInDate.EnterToTab = true;
            this.TXTInDate.EscToClose = true;
            this.TXTInDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Long;
            this.TXTInDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTInDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTInDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTInDate.FocusTextSelect = true;
            this.TXTInDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTInDate.Location = new System.Drawing.Point(282, 0);
            this.TXTInDate.MessageEmptyShowDialog = false;
            this.TXTInDate.MessegeEmpty = "";
            this.TXTInDate.MessegeEmptyInFormRight = true;
            this.TXTInDate.MessegeEmptyShowInForm = false;
            this.TXTInDate.MiladiDate = new System.DateTime(2025, 1, 30, 7, 53, 59, 233);
            this.TXTInDate.Name = "TXTInDate";
            this.TXTInDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTInDate.ShowNameOfDayOnToolTip = false;
            this.TXTInDate.ShowToolTipText = false;
            this.TXTInDate.Size = new System.Drawing.Size(97, 22);
            this.TXTInDate.TabIndex = 0;
            this.TXTInDate.Text = "1/29/2025 ";
            this.TXTInDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTInDate.TootTipDelay = 5000;
            this.TXTInDate.TextChanged += new System.EventHandler(this.TXTInDate_TextChanged);
            // 
            // PanelDateBetween
            // 
            this.PanelDateBetween.BackColor = System.Drawing.Color.Transparent;
            this.PanelDateBetween.Controls.Add(this.M2One);
            this.PanelDateBetween.Controls.Add(this.M1One);
            this.PanelDateBetween.Controls.Add(this.H2One);
            this.PanelDateBetween.Controls.Add(this.labelX6);
            this.PanelDateBetween.Controls.Add(this.TXTDate1);
            this.PanelDateBetween.Controls.Add(this.labelX4);
            this.PanelDateBetween.Controls.Add(this.Label1);
            this.PanelDateBetween.Controls.Add(this.H1One);
            this.PanelDateBetween.Controls.Add(this.TXTDate2);
            this.PanelDateBetween.Controls.Add(this.Label2);
            this.PanelDateBetween.Enabled = false;
            this.PanelDateBetween.Location = new System.Drawing.Point(3, 87);
            this.PanelDateBetween.Name = "PanelDateBetween";
            this.PanelDateBetween.Size = new System.Drawing.Size(410, 22);
            this.PanelDateBetween.TabIndex = 6;
            // 
            // M2One
            // 
            this.M2One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.M2One.Location = new System.Drawing.Point(38, 1);
            this.M2One.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.M2One.Name = "M2One";
            this.M2One.Size = new System.Drawing.Size(33, 20);
            this.M2One.TabIndex = 39;
            this.M2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // M1One
            // 
            this.M1One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.M1One.Location = new System.Drawing.Point(246, 1);
            this.M1One.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.M1One.Name = "M1One";
            this.M1One.Size = new System.Drawing.Size(33, 20);
            this.M1One.TabIndex = 35;
            this.M1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // H2One
            // 
            this.H2One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.H2One.Location = new System.Drawing.Point(-2, 1);
            this.H2One.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.H2One.Name = "H2One";
            this.H2One.Size = new System.Drawing.Size(33, 20);
            this.H2One.TabIndex = 41;
            this.H2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX6.Location = new System.Drawing.Point(29, 0);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(10, 21);
            this.labelX6.TabIndex = 40;
            this.labelX6.Text = ":";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TXTDate1
            // 
            this.TXTDate1.AllowNull = false;
            this.TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate1.EnterToTab = true;
            this.TXTDate1.EscToClose = true;
            this.TXTDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Long;
            this.TXTDate1.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate1.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate1.FocusTextSelect = true;
            this.TXTDate1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate1.Location = new System.Drawing.Point(281, 0);
            this.TXTDate1.MessageEmptyShowDialog = false;
            this.TXTDate1.MessegeEmpty = "";
            this.TXTDate1.MessegeEmptyInFormRight = true;
            this.TXTDate1.MessegeEmptyShowInForm = false;
            this.TXTDate1.MiladiDate = new System.DateTime(2025, 1, 30, 7, 53, 59, 249);
            this.TXTDate1.Name = "TXTDate1";
            this.TXTDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate1.ShowNameOfDayOnToolTip = false;
            this.TXTDate1.ShowToolTipText = false;
            this.TXTDate1.Size = new System.Drawing.Size(98, 22);
            this.TXTDate1.TabIndex = 1;
            this.TXTDate1.Text = "1/29/2025 ";
            this.TXTDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate1.TootTipDelay = 5000;
            this.TXTDate1.TextChanged += new System.EventHandler(this.TXTDate1_TextChanged);
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(236, 1);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(10, 20);
            this.labelX4.TabIndex = 36;
            this.labelX4.Text = ":";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(379, -3);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(30, 28);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[از : ]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // H1One
            // 
            this.H1One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.H1One.Location = new System.Drawing.Point(203, 1);
            this.H1One.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.H1One.Name = "H1One";
            this.H1One.Size = new System.Drawing.Size(33, 20);
            this.H1One.TabIndex = 37;
            this.H1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TXTDate2
            // 
            this.TXTDate2.AllowNull = false;
            this.TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate2.EnterToTab = true;
            this.TXTDate2.EscToClose = true;
            this.TXTDate2.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Long;
            this.TXTDate2.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate2.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate2.FocusTextSelect = true;
            this.TXTDate2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate2.Location = new System.Drawing.Point(73, 0);
            this.TXTDate2.MessageEmptyShowDialog = false;
            this.TXTDate2.MessegeEmpty = "";
            this.TXTDate2.MessegeEmptyInFormRight = true;
            this.TXTDate2.MessegeEmptyShowInForm = false;
            this.TXTDate2.MiladiDate = new System.DateTime(2025, 1, 30, 7, 53, 59, 265);
            this.TXTDate2.Name = "TXTDate2";
            this.TXTDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate2.ShowNameOfDayOnToolTip = false;
            this.TXTDate2.ShowToolTipText = false;
            this.TXTDate2.Size = new System.Drawing.Size(98, 22);
            this.TXTDate2.TabIndex = 3;
            this.TXTDate2.Text = "1/29/2025 ";
            this.TXTDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate2.TootTipDelay = 5000;
            this.TXTDate2.TextChanged += new System.EventHandler(this.TXTDate2_TextChanged);
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(177, -3);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(30, 28);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "[تا :]";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBToday
            // 
            this.RBToday.BackColor = System.Drawing.Color.Transparent;
            this.RBToday.Checked = true;
            this.RBToday.ForeColor = System.Drawing.Color.Black;
            this.RBToday.Location = new System.Drawing.Point(399, 3);
            this.RBToday.Name = "RBToday";
            this.RBToday.Size = new System.Drawing.Size(106, 22);
            this.RBToday.TabIndex = 0;
            this.RBToday.TabStop = true;
            this.RBToday.Text = "[کارکرد امروز]";
            this.RBToday.UseVisualStyleBackColor = false;
            this.RBToday.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RBInDate
            // 
            this.RBInDate.BackColor = System.Drawing.Color.Transparent;
            this.RBInDate.ForeColor = System.Drawing.Color.Black;
            this.RBInDate.Location = new System.Drawing.Point(358, 59);
            this.RBInDate.Name = "RBInDate";
            this.RBInDate.Size = new System.Drawing.Size(147, 22);
            this.RBInDate.TabIndex = 2;
            this.RBInDate.Text = "[در تاریخ]";
            this.RBInDate.UseVisualStyleBackColor = false;
            this.RBInDate.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // LBLToday
            // 
            this.LBLToday.BackColor = System.Drawing.Color.Transparent;
            this.LBLToday.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLToday.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.LBLToday.Location = new System.Drawing.Point(3, 3);
            this.LBLToday.Name = "LBLToday";
            this.LBLToday.Size = new System.Drawing.Size(406, 22);
            this.LBLToday.TabIndex = 16;
            this.LBLToday.Text = "[Today]";
            this.LBLToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RBAllGardesh
            // 
            this.RBAllGardesh.BackColor = System.Drawing.Color.Transparent;
            this.RBAllGardesh.ForeColor = System.Drawing.Color.Black;
            this.RBAllGardesh.Location = new System.Drawing.Point(358, 115);
            this.RBAllGardesh.Name = "RBAllGardesh";
            this.RBAllGardesh.Size = new System.Drawing.Size(147, 22);
            this.RBAllGardesh.TabIndex = 4;
            this.RBAllGardesh.Text = "[کلیه تاریخ ها]";
            this.RBAllGardesh.UseVisualStyleBackColor = false;
            this.RBAllGardesh.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RBTarikhBetween
            // 
            this.RBTarikhBetween.BackColor = System.Drawing.Color.Transparent;
            this.RBTarikhBetween.ForeColor = System.Drawing.Color.Black;
            this.RBTarikhBetween.Location = new System.Drawing.Point(399, 87);
            this.RBTarikhBetween.Name = "RBTarikhBetween";
            this.RBTarikhBetween.Size = new System.Drawing.Size(106, 22);
            this.RBTarikhBetween.TabIndex = 3;
            this.RBTarikhBetween.Text = "[مابین دو تاریخ]";
            this.RBTarikhBetween.UseVisualStyleBackColor = false;
            this.RBTarikhBetween.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RB30GardeshAkhar
            // 
            this.RB30GardeshAkhar.BackColor = System.Drawing.Color.Transparent;
            this.RB30GardeshAkhar.ForeColor = System.Drawing.Color.Black;
            this.RB30GardeshAkhar.Location = new System.Drawing.Point(358, 31);
            this.RB30GardeshAkhar.Name = "RB30GardeshAkhar";
            this.RB30GardeshAkhar.Size = new System.Drawing.Size(147, 22);
            this.RB30GardeshAkhar.TabIndex = 1;
            this.RB30GardeshAkhar.Text = "[30 گردشهای آخر]";
            this.RB30GardeshAkhar.UseVisualStyleBackColor = false;
            this.RB30GardeshAkhar.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "[تاریخ]";
            this.UcPane1.HeaderText2 = " ";
            this.UcPane1.IsShowPic = true;
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 181);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Resize += new System.EventHandler(this.UcPane1_Resize);
            // 
            // UCDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDateMain);
            this.Controls.Add(this.UcPane1);
            this.Name = "UCDate";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 182);
            this.PanelDateMain.ResumeLayout(false);
            this.PanelInDate.ResumeLayout(false);
            this.PanelDateBetween.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
