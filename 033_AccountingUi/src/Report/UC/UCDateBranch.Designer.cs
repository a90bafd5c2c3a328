using FormCustom.CurrencyTextBox;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    public partial class UCDate
    {
        private Container components;
        internal Panel PanelDateMain;
        private Panel PanelInDate;
        private DateBoxFa TXTInDate;
        private Panel PanelDateBetween;
        private DateBoxFa TXTDate1;
        private Label Label1;
        private DateBoxFa TXTDate2;
        private Label Label2;
        private RadioButton RBToday;
        private RadioButton RBInDate;
        private Label LBLToday;
        private RadioButton RBAllGardesh;
        private RadioButton RBTarikhBetween;
        private RadioButton RB30GardeshAkhar;
        internal UCPanel UcPane1;
        private NumericUpDown M2One;
        private NumericUpDown M1One;
        private NumericUpDown H2One;
        internal Label labelX6;
        internal Label labelX4;
        private NumericUpDown H1One;

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelDateMain = new Panel();
            PanelInDate = new Panel();
            TXTInDate = new DateBoxFa();
            PanelDateBetween = new Panel();
            M2One = new NumericUpDown();
            M1One = new NumericUpDown();
            H2One = new NumericUpDown();
            labelX6 = new Label();
            TXTDate1 = new DateBoxFa();
            labelX4 = new Label();
            Label1 = new Label();
            H1One = new NumericUpDown();
            TXTDate2 = new DateBoxFa();
            Label2 = new Label();
            RBToday = new RadioButton();
            RBInDate = new RadioButton();
            LBLToday = new Label();
            RBAllGardesh = new RadioButton();
            RBTarikhBetween = new RadioButton();
            RB30GardeshAkhar = new RadioButton();
            UcPane1 = new UCPanel();
            PanelDateMain.SuspendLayout();
            PanelInDate.SuspendLayout();
            PanelDateBetween.SuspendLayout();
            ((ISupportInitialize)M2One).BeginInit();
            ((ISupportInitialize)M1One).BeginInit();
            ((ISupportInitialize)H2One).BeginInit();
            ((ISupportInitialize)H1One).BeginInit();
            SuspendLayout();
            // 
            // PanelDateMain
            // 
            PanelDateMain.BackColor = SystemColors.Control;
            PanelDateMain.Controls.Add(PanelInDate);
            PanelDateMain.Controls.Add(PanelDateBetween);
            PanelDateMain.Controls.Add(RBToday);
            PanelDateMain.Controls.Add(RBInDate);
            PanelDateMain.Controls.Add(LBLToday);
            PanelDateMain.Controls.Add(RBAllGardesh);
            PanelDateMain.Controls.Add(RBTarikhBetween);
            PanelDateMain.Controls.Add(RB30GardeshAkhar);
            PanelDateMain.Location = new Point(0, 33);
            PanelDateMain.Name = "PanelDateMain";
            PanelDateMain.Size = new Size(513, 148);
            PanelDateMain.TabIndex = 1;
            // 
            // PanelInDate
            // 
            PanelInDate.BackColor = Color.Transparent;
            PanelInDate.Controls.Add(TXTInDate);
            PanelInDate.Enabled = false;
            PanelInDate.Location = new Point(3, 59);
            PanelInDate.Name = "PanelInDate";
            PanelInDate.Size = new Size(410, 22);
            PanelInDate.TabIndex = 5;
            // 
            // TXTInDate
            // 
            TXTInDate.AllowNull = false;
            TXTInDate.BackcolorTooltip = Color.Red;
            TXTInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTInDate.EnterToTab = true;
            TXTInDate.EscToClose = true;
            TXTInDate.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            TXTInDate.FocusBackColor = Color.Yellow;
            TXTInDate.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TXTInDate.FocusForeColor = Color.Blue;
            TXTInDate.FocusTextSelect = true;
            TXTInDate.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            TXTInDate.Location = new Point(282, 0);
            TXTInDate.MessageEmptyShowDialog = false;
            TXTInDate.MessegeEmpty = "";
            TXTInDate.MessegeEmptyInFormRight = true;
            TXTInDate.MessegeEmptyShowInForm = false;
            TXTInDate.MiladiDate = new DateTime(2023, 10, 23, 13, 28, 44, 764);
            TXTInDate.Name = "TXTInDate";
            TXTInDate.RightToLeft = RightToLeft.No;
            TXTInDate.ShowNameOfDayOnToolTip = false;
            TXTInDate.ShowToolTipText = false;
            TXTInDate.Size = new Size(97, 22);
            TXTInDate.TabIndex = 0;
            TXTInDate.Text = "10/23/2023";
            TXTInDate.TextAlign = HorizontalAlignment.Center;
            TXTInDate.TootTipDelay = 5000;
            TXTInDate.TextChanged += new EventHandler(TXTInDate_TextChanged);
            // 
            // PanelDateBetween
            // 
            PanelDateBetween.BackColor = Color.Transparent;
            PanelDateBetween.Controls.Add(M2One);
            PanelDateBetween.Controls.Add(M1One);
            PanelDateBetween.Controls.Add(H2One);
            PanelDateBetween.Controls.Add(labelX6);
            PanelDateBetween.Controls.Add(TXTDate1);
            PanelDateBetween.Controls.Add(labelX4);
            PanelDateBetween.Controls.Add(Label1);
            PanelDateBetween.Controls.Add(H1One);
            PanelDateBetween.Controls.Add(TXTDate2);
            PanelDateBetween.Controls.Add(Label2);
            PanelDateBetween.Enabled = false;
            PanelDateBetween.Location = new Point(3, 87);
            PanelDateBetween.Name = "PanelDateBetween";
            PanelDateBetween.Size = new Size(410, 22);
            PanelDateBetween.TabIndex = 6;
            // 
            // M2One
            // 
            M2One.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            M2One.Location = new Point(38, 1);
            M2One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            M2One.Name = "M2One";
            M2One.Size = new Size(33, 20);
            M2One.TabIndex = 39;
            M2One.TextAlign = HorizontalAlignment.Center;
            // 
            // M1One
            // 
            M1One.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            M1One.Location = new Point(246, 1);
            M1One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            M1One.Name = "M1One";
            M1One.Size = new Size(33, 20);
            M1One.TabIndex = 35;
            M1One.TextAlign = HorizontalAlignment.Center;
            // 
            // H2One
            // 
            H2One.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            H2One.Location = new Point(-2, 1);
            H2One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            H2One.Name = "H2One";
            H2One.Size = new Size(33, 20);
            H2One.TabIndex = 41;
            H2One.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX6.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX6.Location = new Point(29, 0);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(10, 21);
            labelX6.TabIndex = 40;
            labelX6.Text = ":";
            labelX6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // TXTDate1
            // 
            TXTDate1.AllowNull = false;
            TXTDate1.BackcolorTooltip = Color.Red;
            TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate1.EnterToTab = true;
            TXTDate1.EscToClose = true;
            TXTDate1.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            TXTDate1.FocusBackColor = Color.Yellow;
            TXTDate1.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TXTDate1.FocusForeColor = Color.Blue;
            TXTDate1.FocusTextSelect = true;
            TXTDate1.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            TXTDate1.Location = new Point(281, 0);
            TXTDate1.MessageEmptyShowDialog = false;
            TXTDate1.MessegeEmpty = "";
            TXTDate1.MessegeEmptyInFormRight = true;
            TXTDate1.MessegeEmptyShowInForm = false;
            TXTDate1.MiladiDate = new DateTime(2023, 10, 23, 13, 28, 44, 783);
            TXTDate1.Name = "TXTDate1";
            TXTDate1.RightToLeft = RightToLeft.No;
            TXTDate1.ShowNameOfDayOnToolTip = false;
            TXTDate1.ShowToolTipText = false;
            TXTDate1.Size = new Size(98, 22);
            TXTDate1.TabIndex = 1;
            TXTDate1.Text = "10/23/2023";
            TXTDate1.TextAlign = HorizontalAlignment.Center;
            TXTDate1.TootTipDelay = 5000;
            TXTDate1.TextChanged += new EventHandler(TXTDate1_TextChanged);
            // 
            // labelX4
            // 
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX4.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX4.Location = new Point(236, 1);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(10, 20);
            labelX4.TabIndex = 36;
            labelX4.Text = ":";
            labelX4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Label1
            // 
            Label1.Location = new Point(383, -3);
            Label1.Name = "Label1";
            Label1.Size = new Size(32, 28);
            Label1.TabIndex = 0;
            Label1.Text = "از : ";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // H1One
            // 
            H1One.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            H1One.Location = new Point(203, 1);
            H1One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            H1One.Name = "H1One";
            H1One.Size = new Size(33, 20);
            H1One.TabIndex = 37;
            H1One.TextAlign = HorizontalAlignment.Center;
            // 
            // TXTDate2
            // 
            TXTDate2.AllowNull = false;
            TXTDate2.BackcolorTooltip = Color.Red;
            TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate2.EnterToTab = true;
            TXTDate2.EscToClose = true;
            TXTDate2.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            TXTDate2.FocusBackColor = Color.Yellow;
            TXTDate2.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TXTDate2.FocusForeColor = Color.Blue;
            TXTDate2.FocusTextSelect = true;
            TXTDate2.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            TXTDate2.Location = new Point(73, 0);
            TXTDate2.MessageEmptyShowDialog = false;
            TXTDate2.MessegeEmpty = "";
            TXTDate2.MessegeEmptyInFormRight = true;
            TXTDate2.MessegeEmptyShowInForm = false;
            TXTDate2.MiladiDate = new DateTime(2023, 10, 23, 13, 28, 44, 788);
            TXTDate2.Name = "TXTDate2";
            TXTDate2.RightToLeft = RightToLeft.No;
            TXTDate2.ShowNameOfDayOnToolTip = false;
            TXTDate2.ShowToolTipText = false;
            TXTDate2.Size = new Size(98, 22);
            TXTDate2.TabIndex = 3;
            TXTDate2.Text = "10/23/2023";
            TXTDate2.TextAlign = HorizontalAlignment.Center;
            TXTDate2.TootTipDelay = 5000;
            TXTDate2.TextChanged += new EventHandler(TXTDate2_TextChanged);
            // 
            // Label2
            // 
            Label2.Location = new Point(177, -3);
            Label2.Name = "Label2";
            Label2.Size = new Size(30, 28);
            Label2.TabIndex = 2;
            Label2.Text = "تا :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RBToday
            // 
            RBToday.BackColor = Color.Transparent;
            RBToday.Checked = true;
            RBToday.ForeColor = Color.Black;
            RBToday.Location = new Point(399, 3);
            RBToday.Name = "RBToday";
            RBToday.Size = new Size(106, 22);
            RBToday.TabIndex = 0;
            RBToday.TabStop = true;
            RBToday.Text = "کارکرد امروز";
            RBToday.UseVisualStyleBackColor = false;
            RBToday.CheckedChanged += new EventHandler(RBToday_CheckedChanged);
            // 
            // RBInDate
            // 
            RBInDate.BackColor = Color.Transparent;
            RBInDate.ForeColor = Color.Black;
            RBInDate.Location = new Point(358, 59);
            RBInDate.Name = "RBInDate";
            RBInDate.Size = new Size(147, 22);
            RBInDate.TabIndex = 2;
            RBInDate.Text = "در تاریخ";
            RBInDate.UseVisualStyleBackColor = false;
            RBInDate.CheckedChanged += new EventHandler(RBToday_CheckedChanged);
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
            LBLToday.Text = "Today";
            LBLToday.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // RBAllGardesh
            // 
            RBAllGardesh.BackColor = Color.Transparent;
            RBAllGardesh.ForeColor = Color.Black;
            RBAllGardesh.Location = new Point(358, 115);
            RBAllGardesh.Name = "RBAllGardesh";
            RBAllGardesh.Size = new Size(147, 22);
            RBAllGardesh.TabIndex = 4;
            RBAllGardesh.Text = "کلیه تاریخ ها";
            RBAllGardesh.UseVisualStyleBackColor = false;
            RBAllGardesh.CheckedChanged += new EventHandler(RBToday_CheckedChanged);
            // 
            // RBTarikhBetween
            // 
            RBTarikhBetween.BackColor = Color.Transparent;
            RBTarikhBetween.ForeColor = Color.Black;
            RBTarikhBetween.Location = new Point(399, 87);
            RBTarikhBetween.Name = "RBTarikhBetween";
            RBTarikhBetween.Size = new Size(106, 22);
            RBTarikhBetween.TabIndex = 3;
            RBTarikhBetween.Text = "مابین دو تاریخ";
            RBTarikhBetween.UseVisualStyleBackColor = false;
            RBTarikhBetween.CheckedChanged += new EventHandler(RBToday_CheckedChanged);
            // 
            // RB30GardeshAkhar
            // 
            RB30GardeshAkhar.BackColor = Color.Transparent;
            RB30GardeshAkhar.ForeColor = Color.Black;
            RB30GardeshAkhar.Location = new Point(358, 31);
            RB30GardeshAkhar.Name = "RB30GardeshAkhar";
            RB30GardeshAkhar.Size = new Size(147, 22);
            RB30GardeshAkhar.TabIndex = 1;
            RB30GardeshAkhar.Text = "30 گردشهای آخر";
            RB30GardeshAkhar.UseVisualStyleBackColor = false;
            RB30GardeshAkhar.CheckedChanged += new EventHandler(RBToday_CheckedChanged);
            // 
            // UcPane1
            // 
            UcPane1.ContextGuid = null;
            UcPane1.Expand = true;
            UcPane1.HeaderText = "تاریخ";
            UcPane1.HeaderText2 = " ";
            UcPane1.IsShowPic = true;
            UcPane1.Location = new Point(0, 0);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = RightToLeft.Yes;
            UcPane1.Size = new Size(513, 181);
            UcPane1.TabIndex = 0;
            UcPane1.TitleFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            UcPane1.Resize += new EventHandler(UcPane1_Resize);
            // 
            // UCDate
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDateMain);
            Controls.Add(UcPane1);
            Name = "UCDate";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 182);
            PanelDateMain.ResumeLayout(false);
            PanelInDate.ResumeLayout(false);
            PanelDateBetween.ResumeLayout(false);
            ((ISupportInitialize)M2One).EndInit();
            ((ISupportInitialize)M1One).EndInit();
            ((ISupportInitialize)H2One).EndInit();
            ((ISupportInitialize)H1One).EndInit();
            ResumeLayout(false);
        }
    }
}
