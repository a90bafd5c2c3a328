/*
 * Defines a cheque book as a serial range for a chosen bank and saves it through
 * ChequeBookBusiness.SaveRangeAsync. The user edits the start serial and the sheet count, and
 * RefreshData derives the read-only end serial from them whenever either changes. On load, the
 * bank list is fetched on a worker task, marshalled back to the UI thread, and the bank passed to
 * the constructor is preselected. OK validates the range and the bank, then saves and closes with
 * DialogResult.OK, or shows the collected errors and stays open.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Setting.ApllicationSettings;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using Timer = System.Threading.Timer;

namespace AccountingUi.Check.DasteCheck
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class FRMDasteCheck : AccountingBaseForm
    {
        internal NumericUpDown NUDSerial1;
        internal GroupBox GroupBox1;
        internal Label Label1;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal Label Label3;
        internal Label Label2;
        internal NumericUpDown NUDCount;
        internal NumericUpDown NUDSerial2;
        internal ComboBox CMBBank;
        internal BindingSource BankhesabBindingSource;
        internal Label Label4;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        private IContainer components;

        /// <summary>
        /// The setter ignores values above the current end serial or below zero, so such a call
        /// leaves the start unchanged.
        /// </summary>
        public long Serial1
        {
            get => (long)NUDSerial1.Value;
            set
            {
                if (value <= Serial2 && value >= 0)
                    NUDSerial1.Value = value;
            }
        }
        /// <summary>
        /// The setter ignores values below the start serial or below zero. RefreshData's start +
        /// count - 1 always passes this check, because the count box never goes below 1.
        /// </summary>
        public long Serial2
        {
            get => (long)NUDSerial2.Value;
            set
            {
                if (value >= Serial1 && value >= 0)
                    NUDSerial2.Value = value;
            }
        }
        /// <summary>
        /// Sheet count of the inclusive range, e.g. 1000 to 1024 gives 25. Setting it moves only
        /// the end serial. A value of 0 or less gives an end below the start, which the Serial2
        /// setter ignores.
        /// </summary>
        public short Count
        {
            get => (short)(this.Serial2 - this.Serial1 + 1);
            set => this.Serial2 = this.Serial1 + value - 1;
        }
        /// <summary>
        /// True once either the base form or this class's own Dispose has run.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        private bool _isDisposed;
        private Guid _bankGuid;
        /// <summary>
        /// Runs on a worker task started by the Load handler, so binding and selection go through
        /// Invoke. The selection is applied again here because the combo has no items to match
        /// until the list is bound. Failures are only logged.
        /// </summary>
        private async Task LoadBankAsync()
        {
            try
            {
                var bank = await BankBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting);
                Invoke((MethodInvoker)delegate
                {
                    BankhesabBindingSource.DataSource = bank.ToSortableBindingList();
                    CMBBank.SelectedValue = _bankGuid;
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets end = start + count - 1, but only while the count box, the start box or the OK
        /// button has focus. For example, start 1000 with count 25 gives 1024. A sum above the end
        /// box's Maximum makes NumericUpDown throw, which is logged and leaves the end serial
        /// unchanged.
        /// </summary>
        private void RefreshData()
        {
            try
            {
                if (NUDCount.Focused)
                    Serial2 = (long)(Serial1 + NUDCount.Value - 1);
                else if (BTNOK.Focused)
                    Serial2 = (long)(Serial1 + NUDCount.Value - 1);
                else if(NUDSerial1.Focused)
                    Serial2 = (long)(Serial1 + NUDCount.Value - 1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guards against repeat calls, since FormClosed already calls Dispose(true).
                if (_isDisposed) return;
                _isDisposed = true;

                if (disposing)
                {
                    // Releases the designer container, which owns the bank binding source.
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMDasteCheck(string contextGuid, Guid bankGuid) : base(contextGuid)
        {
            InitializeComponent();
            // Kept for preselecting the bank in the Load handler and again in LoadBankAsync.
            _bankGuid = bankGuid;
        }

        #region Event

        public void FRMDasteCheck_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so these keys reach the form even while a child control has
                // focus.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.BTNCancel.PerformClick();
                        break;
                    case Keys.F5:
                        this.BTNOK.PerformClick();
                        break;
                    case Keys.Enter:
                        // Enter moves focus to the next control, as Tab would.
                        SendKeys.Send("{Tab}");
                        break;
                    case Keys.F12:
                        Calc.show(ContextGuid, this);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void FRMDasteCheck_Load(object sender, EventArgs e)
        {
            try
            {
                // Not awaited, so the form finishes loading while banks are fetched. LoadBankAsync
                // catches its own errors.
                Task.Run((Func<Task>)LoadBankAsync);
                CMBBank.SelectedValue = _bankGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void NUDCount_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // Selects the text so that a typed digit replaces the current value.
                NUDCount.Select(0, 5);
                NUDCount.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void NUDCount_LostFocus(object sender, EventArgs e)
        {
                NUDCount.BackColor = APPSettings.TXTColorLosetFocuse;

        }
        /// <summary>
        /// Wired to the count box's ValueChanged event.
        /// </summary>
        public void NumericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        public void NUDSerial1_GotFocus(object sender, EventArgs e)
        {
            try
            {
                NUDSerial1.Select(0, 20);
                NUDSerial1.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void NUDSerial1_LostFocus(object sender, EventArgs e)
        {
                NUDSerial1.BackColor = APPSettings.TXTColorLosetFocuse;

        }
        /// <summary>
        /// Wired to the start serial box's ValueChanged event.
        /// </summary>
        public void NumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        public void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNOK_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Checks the range as currently shown, before RefreshData runs. For example, 1000
                // to 1100 gives 101 and is rejected.
                if (Count > 100)
                {
                    res.AddError(EnSystem.Accounting, PacketParser.Utilities.GetTranslate("دسته چک با بیش از 100 برگ قابل تعریف نمیباشد."));
                }

                if (CMBBank.SelectedValue == null || (Guid)CMBBank.SelectedValue == Guid.Empty)
                {
                    res.AddError(EnSystem.Accounting, PacketParser.Utilities.GetTranslate("بانک مشخص نشده است."));
                }

                // Returning here still runs the finally block, which shows the collected errors
                // and keeps the dialog open.
                if (res.HasError)
                    return;

                // Brings the end serial in line with the latest start and count before the range
                // is saved.
                RefreshData();

                res.AddReturnedValue(await ChequeBookBusiness.SaveRangeAsync(ContextGuid, Serial1, Serial2, (Guid)CMBBank.SelectedValue, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Any validation error, save error or caught exception keeps the form open; only
                // an error-free result closes it with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void FRMDasteCheck_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed flag makes later Dispose calls
            // return at once.
            Dispose(true);
        }

        private void Label3_Click(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Builds the layout. The end serial box is disabled and read-only, so only RefreshData
        /// changes it. The count box starts at its minimum of 1. The bank combo takes its value
        /// from the Guid member, which the OK handler casts to Guid.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FRMDasteCheck));
            this.NUDSerial1 = new NumericUpDown();
            this.GroupBox1 = new GroupBox();
            this.CMBBank = new ComboBox();
            this.BankhesabBindingSource = new BindingSource(this.components);
            this.Label3 = new Label();
            this.Label2 = new Label();
            this.Label4 = new Label();
            this.Label1 = new Label();
            this.NUDCount = new NumericUpDown();
            this.NUDSerial2 = new NumericUpDown();
            this.BTNOK = new DevComponents.DotNetBar.ButtonX();
            this.BTNCancel = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            ((ISupportInitialize)this.NUDSerial1).BeginInit();
            this.GroupBox1.SuspendLayout();
            ((ISupportInitialize)this.BankhesabBindingSource).BeginInit();
            ((ISupportInitialize)this.NUDCount).BeginInit();
            ((ISupportInitialize)this.NUDSerial2).BeginInit();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NUDSerial1
            // 
            this.NUDSerial1.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NUDSerial1.ForeColor = System.Drawing.Color.Red;
            this.NUDSerial1.Location = new System.Drawing.Point(206, 54);
            this.NUDSerial1.Maximum = new decimal(new int[] { -1981284353, -1966660860, 0, 0 });
            this.NUDSerial1.Name = "NUDSerial1";
            this.NUDSerial1.Size = new System.Drawing.Size(140, 40);
            this.NUDSerial1.TabIndex = 3;
            this.NUDSerial1.TextAlign = HorizontalAlignment.Center;
            this.NUDSerial1.ValueChanged += new EventHandler(this.NumericUpDown1_ValueChanged);
            this.NUDSerial1.GotFocus += new EventHandler(this.NUDSerial1_GotFocus);
            this.NUDSerial1.LostFocus += new EventHandler(this.NUDSerial1_LostFocus);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GroupBox1.Controls.Add(this.CMBBank);
            this.GroupBox1.Controls.Add(this.Label3);
            this.GroupBox1.Controls.Add(this.Label2);
            this.GroupBox1.Controls.Add(this.Label4);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Controls.Add(this.NUDCount);
            this.GroupBox1.Controls.Add(this.NUDSerial2);
            this.GroupBox1.Controls.Add(this.NUDSerial1);
            this.GroupBox1.Location = new System.Drawing.Point(12, 12);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(430, 128);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            // 
            // CMBBank
            // 
            this.CMBBank.DataSource = this.BankhesabBindingSource;
            this.CMBBank.DisplayMember = "FullName";
            this.CMBBank.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CMBBank.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMBBank.FormattingEnabled = true;
            this.CMBBank.Location = new System.Drawing.Point(6, 17);
            this.CMBBank.Name = "CMBBank";
            this.CMBBank.Size = new System.Drawing.Size(340, 41);
            this.CMBBank.TabIndex = 1;
            this.CMBBank.ValueMember = "Guid";
            // 
            // BankhesabBindingSource
            // 
            this.BankhesabBindingSource.DataSource = typeof(BankBusiness);
            // 
            // Label3
            // 
            this.Label3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label3.Location = new System.Drawing.Point(86, 54);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(86, 29);
            this.Label3.TabIndex = 4;
            this.Label3.Text = "[تعداد برگه :]";
            this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Label3.Click += new EventHandler(this.Label3_Click);
            // 
            // Label2
            // 
            this.Label2.BackColor = System.Drawing.Color.Transparent;
            this.Label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label2.Location = new System.Drawing.Point(355, 89);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(76, 29);
            this.Label2.TabIndex = 6;
            this.Label2.Text = "[تا سریال :]";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label4
            // 
            this.Label4.BackColor = System.Drawing.Color.Transparent;
            this.Label4.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label4.Location = new System.Drawing.Point(355, 17);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(76, 31);
            this.Label4.TabIndex = 0;
            this.Label4.Text = "[بانک :]";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label1
            // 
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new System.Drawing.Point(355, 54);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(76, 29);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "[از سریال :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NUDCount
            // 
            this.NUDCount.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NUDCount.Location = new System.Drawing.Point(6, 54);
            this.NUDCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NUDCount.Name = "NUDCount";
            this.NUDCount.Size = new System.Drawing.Size(72, 40);
            this.NUDCount.TabIndex = 5;
            this.NUDCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.NUDCount.ValueChanged += new EventHandler(this.NumericUpDown2_ValueChanged);
            this.NUDCount.GotFocus += new EventHandler(this.NUDCount_GotFocus);
            this.NUDCount.LostFocus += new EventHandler(this.NUDCount_LostFocus);
            // 
            // NUDSerial2
            // 
            this.NUDSerial2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.NUDSerial2.Enabled = false;
            this.NUDSerial2.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NUDSerial2.ForeColor = System.Drawing.Color.Red;
            this.NUDSerial2.Location = new System.Drawing.Point(206, 89);
            this.NUDSerial2.Maximum = new decimal(new int[] { -1981284353, -1966660860, 0, 0 });
            this.NUDSerial2.Name = "NUDSerial2";
            this.NUDSerial2.ReadOnly = true;
            this.NUDSerial2.Size = new System.Drawing.Size(140, 40);
            this.NUDSerial2.TabIndex = 7;
            this.NUDSerial2.TextAlign = HorizontalAlignment.Center;
            // 
            // BTNOK
            // 
            this.BTNOK.AccessibleRole = AccessibleRole.PushButton;
            this.BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNOK.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNOK.Image = (System.Drawing.Image)resources.GetObject("BTNOK.Image");
            this.BTNOK.Location = new System.Drawing.Point(114, 147);
            this.BTNOK.Margin = new Padding(3, 4, 3, 4);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new System.Drawing.Size(96, 40);
            this.BTNOK.TabIndex = 1;
            this.BTNOK.Text = "[تایید]";
            this.BTNOK.Click += new EventHandler(this.BTNOK_Click);
            // 
            // BTNCancel
            // 
            this.BTNCancel.AccessibleRole = AccessibleRole.PushButton;
            this.BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BTNCancel.DialogResult = DialogResult.Cancel;
            this.BTNCancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNCancel.Image = (System.Drawing.Image)resources.GetObject("BTNCancel.Image");
            this.BTNCancel.Location = new System.Drawing.Point(12, 147);
            this.BTNCancel.Margin = new Padding(3, 4, 3, 4);
            this.BTNCancel.Name = "BTNCancel";
            this.BTNCancel.Size = new System.Drawing.Size(96, 40);
            this.BTNCancel.TabIndex = 2;
            this.BTNCancel.Text = "[انصراف]";
            this.BTNCancel.Click += new EventHandler(this.BTNCancel_Click);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNOK);
            this.PanelEx1.Controls.Add(this.GroupBox1);
            this.PanelEx1.Controls.Add(this.BTNCancel);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(454, 200);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 3;
            // 
            // FRMDasteCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 200);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMDasteCheck";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[تعریف دسته چک]";
            this.FormClosed += new FormClosedEventHandler(this.FRMDasteCheck_FormClosed);
            this.Load += new EventHandler(this.FRMDasteCheck_Load);
            this.KeyDown += new KeyEventHandler(this.FRMDasteCheck_KeyDown);
            ((ISupportInitialize)this.NUDSerial1).EndInit();
            this.GroupBox1.ResumeLayout(false);
            ((ISupportInitialize)this.BankhesabBindingSource).EndInit();
            ((ISupportInitialize)this.NUDCount).EndInit();
            ((ISupportInitialize)this.NUDSerial2).EndInit();
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    } //End of FRMDasteCheck
}
