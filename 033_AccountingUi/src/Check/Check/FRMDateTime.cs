/*
 * Dialog that asks for a date and a time of day, with a message and title supplied by the caller.
 * The constructor fills the date from DateManagment.DateM and the hour and minute spinners from
 * the current clock. DateM combines the picked Gregorian date with those spinners into one
 * DateTime. OK and Cancel set DialogResult and close, Escape, F5 and F12 act as keyboard
 * shortcuts, and closing disposes the form once through a guard flag.
 */
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using Serilog;
using System;
using System.Drawing;
using System.Windows.Forms;
using static FormCustom.AccountingBaseForm;

namespace AccountingUi.Check.Check
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FRMDateTime : AccountingBaseForm
    {
        /// <summary>
        /// Guards Dispose so that a second call, such as one from FormClosed followed by one from
        /// the caller, returns at once.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.Container components;

        internal Label Label1;
        internal DateBoxFa FarsiDate1;
        internal Label Label2;
        internal GroupBox GroupBox1;
        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        internal NumericUpDown N_H;
        internal Label Label4;
        internal NumericUpDown N_M;
        internal Label Label3;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        public DateTime DateM
        {
            get
            {
                // Seconds are always 0 and any time part of MiladiDate is dropped; for example,
                // day D with spinners at 9 and 30 gives D at 09:30:00.
                return new DateTime(FarsiDate1.MiladiDate.Year, FarsiDate1.MiladiDate.Month, FarsiDate1.MiladiDate.Day, Convert.ToInt32(N_H.Value), Convert.ToInt32(N_M.Value), 0);
            }
        }

        /// <summary>
        /// Reports true as soon as this class's own Dispose has run, as well as when the base form
        /// says so.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before the real work, so a re-entrant call made during
                // base.Dispose returns immediately.
                if (_isDisposed) return;
                _isDisposed = true;
                if (disposing)
                    components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public FRMDateTime(string contextGuid, string message, string title) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Label1.Text = message;
                Text = title;
                FarsiDate1.MiladiDate = DateManagment.DateM;
                // The clock gives 0–23 and 0–59, which match the spinner Maximum values set in
                // InitializeComponent, so these assignments stay in range.
                N_H.Value = DateTime.Now.Hour;
                N_M.Value = DateTime.Now.Minute;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMDateTime_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so these keys reach the form even while a child control has
                // focus.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            BTNCancel.PerformClick();
                            break;
                        }
                    case Keys.F5:
                        {
                            BTNOK.PerformClick();
                            break;
                        }

                    case Keys.F12:
                        {
                            // Opens the calculator with this form as its owner.
                            AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BTNCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FRMDateTime_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed guard makes any later Dispose
            // call a no-op.
            Dispose(true);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Label1 = new Label();
            FarsiDate1 = new DateBoxFa();
            Label2 = new Label();
            GroupBox1 = new GroupBox();
            N_H = new NumericUpDown();
            Label4 = new Label();
            N_M = new NumericUpDown();
            Label3 = new Label();
            BTNCancel = new DevComponents.DotNetBar.ButtonX();
            BTNOK = new DevComponents.DotNetBar.ButtonX();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)N_H).BeginInit();
            ((System.ComponentModel.ISupportInitialize)N_M).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Label1.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Label1.Location = new Point(9, 68);
            Label1.Margin = new Padding(4, 0, 4, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(771, 100);
            Label1.TabIndex = 0;
            Label1.Text = "LBLMessage";
            Label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FarsiDate1
            // 
            FarsiDate1.AllowNull = false;
            FarsiDate1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            FarsiDate1.BackcolorTooltip = Color.Red;
            FarsiDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            FarsiDate1.EnterToTab = true;
            FarsiDate1.EscToClose = true;
            FarsiDate1.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            FarsiDate1.FocusBackColor = Color.Yellow;
            FarsiDate1.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            FarsiDate1.FocusForeColor = Color.Blue;
            FarsiDate1.FocusTextSelect = true;
            FarsiDate1.Font = new Font("Times New Roman", 12F);
            FarsiDate1.Location = new Point(630, 23);
            FarsiDate1.Margin = new Padding(4, 5, 4, 5);
            FarsiDate1.MessageEmptyShowDialog = false;
            FarsiDate1.MessegeEmpty = "";
            FarsiDate1.MessegeEmptyInFormRight = true;
            FarsiDate1.MessegeEmptyShowInForm = false;
            FarsiDate1.MiladiDate = new DateTime(2023, 12, 6, 0, 5, 41, 509);
            FarsiDate1.Name = "FarsiDate1";
            FarsiDate1.RightToLeft = RightToLeft.No;
            FarsiDate1.ShowNameOfDayOnToolTip = false;
            FarsiDate1.ShowToolTipText = false;
            FarsiDate1.Size = new Size(150, 29);
            FarsiDate1.TabIndex = 1;
            FarsiDate1.Text = "12/5/2023 ";
            FarsiDate1.TextAlign = HorizontalAlignment.Center;
            FarsiDate1.TootTipDelay = 500;
            // 
            // Label2
            // 
            Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label2.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Label2.Location = new Point(789, 23);
            Label2.Margin = new Padding(4, 0, 4, 0);
            Label2.Name = "Label2";
            Label2.Size = new Size(84, 31);
            Label2.TabIndex = 2;
            Label2.Text = "[تاریخ موثر :]";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            GroupBox1.Controls.Add(N_H);
            GroupBox1.Controls.Add(Label4);
            GroupBox1.Controls.Add(N_M);
            GroupBox1.Controls.Add(Label3);
            GroupBox1.Controls.Add(Label2);
            GroupBox1.Controls.Add(FarsiDate1);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Location = new Point(18, 18);
            GroupBox1.Margin = new Padding(4, 5, 4, 5);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new Padding(4, 5, 4, 5);
            GroupBox1.Size = new Size(882, 172);
            GroupBox1.TabIndex = 3;
            GroupBox1.TabStop = false;
            // 
            // N_H
            // 
            N_H.Location = new Point(369, 23);
            N_H.Margin = new Padding(4, 5, 4, 5);
            N_H.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            N_H.Name = "N_H";
            N_H.Size = new Size(68, 26);
            N_H.TabIndex = 6;
            N_H.Value = new decimal(new int[] { 23, 0, 0, 0 });
            // 
            // Label4
            // 
            Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label4.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Label4.Location = new Point(444, 23);
            Label4.Margin = new Padding(4, 0, 4, 0);
            Label4.Name = "Label4";
            Label4.Size = new Size(15, 31);
            Label4.TabIndex = 5;
            Label4.Text = ":";
            Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // N_M
            // 
            N_M.Location = new Point(465, 23);
            N_M.Margin = new Padding(4, 5, 4, 5);
            N_M.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            N_M.Name = "N_M";
            N_M.Size = new Size(68, 26);
            N_M.TabIndex = 4;
            N_M.Value = new decimal(new int[] { 59, 0, 0, 0 });
            // 
            // Label3
            // 
            Label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label3.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Label3.Location = new Point(537, 23);
            Label3.Margin = new Padding(4, 0, 4, 0);
            Label3.Name = "Label3";
            Label3.Size = new Size(84, 31);
            Label3.TabIndex = 3;
            Label3.Text = "[زمان :]";
            Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BTNCancel
            // 
            BTNCancel.AccessibleRole = AccessibleRole.PushButton;
            BTNCancel.Location = new Point(18, 200);
            BTNCancel.Margin = new Padding(4, 5, 4, 5);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new Size(141, 45);
            BTNCancel.TabIndex = 4;
            BTNCancel.Text = "[انصراف]";
            BTNCancel.Click += new EventHandler(BTNCancel_Click);
            // 
            // BTNOK
            // 
            BTNOK.AccessibleRole = AccessibleRole.PushButton;
            BTNOK.Location = new Point(168, 200);
            BTNOK.Margin = new Padding(4, 5, 4, 5);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(141, 45);
            BTNOK.TabIndex = 5;
            BTNOK.Text = "[تایید]";
            BTNOK.Click += new EventHandler(BTNOK_Click);
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Margin = new Padding(4, 5, 4, 5);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(918, 263);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 6;
            // 
            // FRMDateTime
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(918, 263);
            Controls.Add(PanelEx1);
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMDateTime";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[لطفا تاریخ را وارد نمایید]";
            TopMost = true;
            FormClosed += new FormClosedEventHandler(FRMDateTime_FormClosed);
            KeyDown += new KeyEventHandler(FRMDateTime_KeyDown);
            GroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)N_H).EndInit();
            ((System.ComponentModel.ISupportInitialize)N_M).EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
