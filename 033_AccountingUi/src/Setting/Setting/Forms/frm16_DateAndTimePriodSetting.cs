/*
 * A settings page that shows and saves the opening-document date, the fiscal period start and end,
 * the allowed due-date window for cheques and installments, and a maximum day count for goods
 * receipts. LoadDataAsync waits for the window handle, then queues a UI-thread step that copies
 * values from CLSSanad and LocalSetting into the controls. FetchDataAsync goes the other way: it
 * first awaits saving the opening date, then writes the other control values back into
 * LocalSetting. Both log and rethrow failures, and a disposal flag lets pending loads stop once
 * the form is gone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.ApllicationSettings.Sanad;
using FormCustom.CurrencyTextBox;
using PacketParser.BusinessLayer;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frm16_DateAndTimePriodSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set by Dispose before anything is released, so pending loads can see the form is going
        /// away even before the base class reports it.
        /// </summary>
        bool _isDisposed;
        private IContainer components;
        internal NumericUpDown txtResidDateCount;
        internal Label label419;
        internal DateBoxFa TXTEndDore;
        internal DateBoxFa txtDateAndTimePriodEnd;
        internal DateBoxFa txtDateAndTimePriodStart;
        internal DateBoxFa TXTStartDore;
        internal DateBoxFa TXTEftetahie;
        internal Label Label214;
        internal Label label420;
        internal Label Label124;
        internal Label label418;
        internal Label label417;
        internal Label Label90;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a created handle, so this polls every 100 ms. Disposal and
                // cancellation are rechecked after each wait so a form that closes early does not
                // keep the loop alive.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);           // صبر کن
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke only queues the work and returns, so LoadDataAsync completes before
                // the controls are filled. An exception inside the delegate surfaces on the UI
                // thread, not to the awaiting caller.
                BeginInvoke(new Action(() =>
                {
                    // Rechecked because the form may be disposed or the token cancelled between
                    // queueing and running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        TXTEftetahie.MiladiDate = new CLSSanad(ContextGuid).GetEftetahieDate();

                        TXTStartDore.MiladiDate = LocalSetting.MaliYearSettings.MaliyearStart;
                        TXTEndDore.MiladiDate = LocalSetting.MaliYearSettings.MaliyearEnd;

                        txtDateAndTimePriodStart.MiladiDate = LocalSetting.DateAndTimePriod.ChequeAndInstallmentStartDate;
                        txtDateAndTimePriodEnd.MiladiDate = LocalSetting.DateAndTimePriod.ChequeAndInstallmentEndDate;

                        // NumericUpDown.Value throws if the stored value is outside 0..10000 (for
                        // example 15000), which lands in the catch below.
                        txtResidDateCount.Value = LocalSetting.DateAndTimePriod.ResidMaxDays;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

        }
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {

                // This is awaited before any local setting is assigned. If it throws, none of the
                // settings below change and the error is logged and rethrown.
                ReturnedSaveFuncInfo edit =
                    await new CLSSanad(ContextGuid).SetEftetahieDate(TXTEftetahie.MiladiDate);


                // These writes run in order with no rollback, so if one setter throws, the values
                // written before it stay changed.
                LocalSetting.MaliYearSettings.MaliyearStart = TXTStartDore.MiladiDate;
                LocalSetting.MaliYearSettings.MaliyearEnd = TXTEndDore.MiladiDate;

                LocalSetting.DateAndTimePriod.ChequeAndInstallmentStartDate = txtDateAndTimePriodStart.MiladiDate;
                LocalSetting.DateAndTimePriod.ChequeAndInstallmentEndDate = txtDateAndTimePriodEnd.MiladiDate;

                // The cast drops any fraction; the control has no decimal places, so the value is
                // already whole.
                LocalSetting.DateAndTimePriod.ResidMaxDays = (int)txtResidDateCount.Value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// The flag makes repeat calls return at once, since the form is disposed from FormClosed
        /// and may be disposed again later. Errors here are logged but not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        public frm16_DateAndTimePriodSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();

        }


        /// <summary>
        /// Disposes the form as soon as it closes.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the numeric box is wired to this handler; the date boxes use their own
        /// FocusBackColor.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox)
                    (sender as TextBox).BackColor = APPSettings.TXTBackColorFocusedV6;
                else if (sender is NumericUpDown)
                    (sender as NumericUpDown).BackColor = APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox)
                    (sender as TextBox).BackColor = APPSettings.TXTColorLosetFocuse;
                else if (sender is NumericUpDown)
                    (sender as NumericUpDown).BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        /// <summary>
        /// Pressing Enter moves focus to the next control in TabIndex order, because the date boxes
        /// have EnterToTab turned off.
        /// </summary>
        private void txtTitle1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void InitializeComponent()
        {
            this.txtResidDateCount = new NumericUpDown();
            this.label419 = new Label();
            this.TXTEndDore = new DateBoxFa();
            this.txtDateAndTimePriodEnd = new DateBoxFa();
            this.txtDateAndTimePriodStart = new DateBoxFa();
            this.TXTStartDore = new DateBoxFa();
            this.TXTEftetahie = new DateBoxFa();
            this.Label214 = new Label();
            this.label420 = new Label();
            this.Label124 = new Label();
            this.label418 = new Label();
            this.label417 = new Label();
            this.Label90 = new Label();
            ((ISupportInitialize)(this.txtResidDateCount)).BeginInit();
            this.SuspendLayout();
            // 
            // txtResidDateCount
            // 
            this.txtResidDateCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtResidDateCount.ForeColor = Color.FromArgb(64, 64, 64);
            this.txtResidDateCount.Location = new Point(214, 126);
            this.txtResidDateCount.Margin = new Padding(4, 3, 4, 3);
            this.txtResidDateCount.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.txtResidDateCount.Name = "txtResidDateCount";
            this.txtResidDateCount.Size = new Size(75, 27);
            this.txtResidDateCount.TabIndex = 5;
            this.txtResidDateCount.Enter += new EventHandler(this.txtTimeBetween_Enter);
            this.txtResidDateCount.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            this.txtResidDateCount.Leave += new EventHandler(this.txtTimeBetween_Leave);
            // 
            // label419
            // 
            this.label419.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label419.AutoSize = true;
            this.label419.ForeColor = Color.FromArgb(64, 64, 64);
            this.label419.Location = new Point(292, 130);
            this.label419.Margin = new Padding(4, 0, 4, 0);
            this.label419.Name = "label419";
            this.label419.Size = new Size(254, 20);
            this.label419.TabIndex = 1019;
            this.label419.Text = "[حداکثر بازه مجاز جهت سررسید رسید تحویل کالا:]";
            // 
            // TXTEndDore
            // 
            this.TXTEndDore.AllowNull = false;
            this.TXTEndDore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTEndDore.BackcolorTooltip = Color.Red;
            this.TXTEndDore.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEndDore.EnterToTab = false;
            this.TXTEndDore.EscToClose = true;
            this.TXTEndDore.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.TXTEndDore.FocusBackColor = Color.FromArgb(210, 221, 251);
            this.TXTEndDore.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTEndDore.FocusForeColor = Color.Blue;
            this.TXTEndDore.FocusTextSelect = true;
            this.TXTEndDore.Font = new Font("B Yekan", 9.75F);
            this.TXTEndDore.Location = new Point(285, 40);
            this.TXTEndDore.Margin = new Padding(4, 3, 4, 3);
            this.TXTEndDore.MessageEmptyShowDialog = false;
            this.TXTEndDore.MessegeEmpty = "";
            this.TXTEndDore.MessegeEmptyInFormRight = true;
            this.TXTEndDore.MessegeEmptyShowInForm = false;
            this.TXTEndDore.MiladiDate = new System.DateTime(2025, 1, 12, 10, 55, 55, 956);
            this.TXTEndDore.Name = "TXTEndDore";
            this.TXTEndDore.RightToLeft = RightToLeft.No;
            this.TXTEndDore.ShowNameOfDayOnToolTip = true;
            this.TXTEndDore.ShowToolTipText = true;
            this.TXTEndDore.Size = new Size(126, 20);
            this.TXTEndDore.TabIndex = 2;
            this.TXTEndDore.Text = "1/12/2025 ";
            this.TXTEndDore.TextAlign = HorizontalAlignment.Center;
            this.TXTEndDore.TootTipDelay = 500;
            this.TXTEndDore.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // txtDateAndTimePriodEnd
            // 
            this.txtDateAndTimePriodEnd.AllowNull = false;
            this.txtDateAndTimePriodEnd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDateAndTimePriodEnd.BackcolorTooltip = Color.Red;
            this.txtDateAndTimePriodEnd.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateAndTimePriodEnd.EnterToTab = false;
            this.txtDateAndTimePriodEnd.EscToClose = true;
            this.txtDateAndTimePriodEnd.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.txtDateAndTimePriodEnd.FocusBackColor = Color.FromArgb(210, 221, 251);
            this.txtDateAndTimePriodEnd.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.txtDateAndTimePriodEnd.FocusForeColor = Color.Blue;
            this.txtDateAndTimePriodEnd.FocusTextSelect = true;
            this.txtDateAndTimePriodEnd.Font = new Font("B Yekan", 9.75F);
            this.txtDateAndTimePriodEnd.Location = new Point(9, 94);
            this.txtDateAndTimePriodEnd.Margin = new Padding(4, 3, 4, 3);
            this.txtDateAndTimePriodEnd.MessageEmptyShowDialog = false;
            this.txtDateAndTimePriodEnd.MessegeEmpty = "";
            this.txtDateAndTimePriodEnd.MessegeEmptyInFormRight = true;
            this.txtDateAndTimePriodEnd.MessegeEmptyShowInForm = false;
            this.txtDateAndTimePriodEnd.MiladiDate = new System.DateTime(2025, 1, 12, 12, 0, 30, 960);
            this.txtDateAndTimePriodEnd.Name = "txtDateAndTimePriodEnd";
            this.txtDateAndTimePriodEnd.RightToLeft = RightToLeft.No;
            this.txtDateAndTimePriodEnd.ShowNameOfDayOnToolTip = true;
            this.txtDateAndTimePriodEnd.ShowToolTipText = true;
            this.txtDateAndTimePriodEnd.Size = new Size(126, 20);
            this.txtDateAndTimePriodEnd.TabIndex = 4;
            this.txtDateAndTimePriodEnd.Text = "1/12/2025 ";
            this.txtDateAndTimePriodEnd.TextAlign = HorizontalAlignment.Center;
            this.txtDateAndTimePriodEnd.TootTipDelay = 500;
            this.txtDateAndTimePriodEnd.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // txtDateAndTimePriodStart
            // 
            this.txtDateAndTimePriodStart.AllowNull = false;
            this.txtDateAndTimePriodStart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDateAndTimePriodStart.BackcolorTooltip = Color.Red;
            this.txtDateAndTimePriodStart.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateAndTimePriodStart.EnterToTab = false;
            this.txtDateAndTimePriodStart.EscToClose = true;
            this.txtDateAndTimePriodStart.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.txtDateAndTimePriodStart.FocusBackColor = Color.FromArgb(210, 221, 251);
            this.txtDateAndTimePriodStart.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.txtDateAndTimePriodStart.FocusForeColor = Color.Blue;
            this.txtDateAndTimePriodStart.FocusTextSelect = true;
            this.txtDateAndTimePriodStart.Font = new Font("B Yekan", 9.75F);
            this.txtDateAndTimePriodStart.Location = new Point(9, 66);
            this.txtDateAndTimePriodStart.Margin = new Padding(4, 3, 4, 3);
            this.txtDateAndTimePriodStart.MessageEmptyShowDialog = false;
            this.txtDateAndTimePriodStart.MessegeEmpty = "";
            this.txtDateAndTimePriodStart.MessegeEmptyInFormRight = true;
            this.txtDateAndTimePriodStart.MessegeEmptyShowInForm = false;
            this.txtDateAndTimePriodStart.MiladiDate = new System.DateTime(2025, 1, 12, 23, 28, 10, 962);
            this.txtDateAndTimePriodStart.Name = "txtDateAndTimePriodStart";
            this.txtDateAndTimePriodStart.RightToLeft = RightToLeft.No;
            this.txtDateAndTimePriodStart.ShowNameOfDayOnToolTip = true;
            this.txtDateAndTimePriodStart.ShowToolTipText = true;
            this.txtDateAndTimePriodStart.Size = new Size(126, 20);
            this.txtDateAndTimePriodStart.TabIndex = 3;
            this.txtDateAndTimePriodStart.Text = "1/12/2025 ";
            this.txtDateAndTimePriodStart.TextAlign = HorizontalAlignment.Center;
            this.txtDateAndTimePriodStart.TootTipDelay = 500;
            this.txtDateAndTimePriodStart.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // TXTStartDore
            // 
            this.TXTStartDore.AllowNull = false;
            this.TXTStartDore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTStartDore.BackcolorTooltip = Color.Red;
            this.TXTStartDore.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDore.EnterToTab = false;
            this.TXTStartDore.EscToClose = true;
            this.TXTStartDore.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.TXTStartDore.FocusBackColor = Color.FromArgb(210, 221, 251);
            this.TXTStartDore.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTStartDore.FocusForeColor = Color.Blue;
            this.TXTStartDore.FocusTextSelect = true;
            this.TXTStartDore.Font = new Font("B Yekan", 9.75F);
            this.TXTStartDore.Location = new Point(9, 9);
            this.TXTStartDore.Margin = new Padding(4, 3, 4, 3);
            this.TXTStartDore.MessageEmptyShowDialog = false;
            this.TXTStartDore.MessegeEmpty = "";
            this.TXTStartDore.MessegeEmptyInFormRight = true;
            this.TXTStartDore.MessegeEmptyShowInForm = false;
            this.TXTStartDore.MiladiDate = new System.DateTime(2025, 1, 12, 10, 55, 57, 964);
            this.TXTStartDore.Name = "TXTStartDore";
            this.TXTStartDore.RightToLeft = RightToLeft.No;
            this.TXTStartDore.ShowNameOfDayOnToolTip = true;
            this.TXTStartDore.ShowToolTipText = true;
            this.TXTStartDore.Size = new Size(126, 20);
            this.TXTStartDore.TabIndex = 1;
            this.TXTStartDore.Text = "1/12/2025 ";
            this.TXTStartDore.TextAlign = HorizontalAlignment.Center;
            this.TXTStartDore.TootTipDelay = 500;
            this.TXTStartDore.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // TXTEftetahie
            // 
            this.TXTEftetahie.AllowNull = false;
            this.TXTEftetahie.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTEftetahie.BackColor = SystemColors.Window;
            this.TXTEftetahie.BackcolorTooltip = Color.Red;
            this.TXTEftetahie.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEftetahie.EnterToTab = false;
            this.TXTEftetahie.EscToClose = true;
            this.TXTEftetahie.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.TXTEftetahie.FocusBackColor = Color.FromArgb(210, 221, 251);
            this.TXTEftetahie.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTEftetahie.FocusForeColor = Color.Blue;
            this.TXTEftetahie.FocusTextSelect = true;
            this.TXTEftetahie.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTEftetahie.ForeColor = Color.Blue;
            this.TXTEftetahie.Location = new Point(285, 12);
            this.TXTEftetahie.Margin = new Padding(4, 3, 4, 3);
            this.TXTEftetahie.MessageEmptyShowDialog = false;
            this.TXTEftetahie.MessegeEmpty = "";
            this.TXTEftetahie.MessegeEmptyInFormRight = true;
            this.TXTEftetahie.MessegeEmptyShowInForm = false;
            this.TXTEftetahie.MiladiDate = new System.DateTime(2025, 1, 12, 10, 55, 59, 966);
            this.TXTEftetahie.Name = "TXTEftetahie";
            this.TXTEftetahie.RightToLeft = RightToLeft.No;
            this.TXTEftetahie.ShowNameOfDayOnToolTip = true;
            this.TXTEftetahie.ShowToolTipText = true;
            this.TXTEftetahie.Size = new Size(126, 20);
            this.TXTEftetahie.TabIndex = 0;
            this.TXTEftetahie.Text = "1/12/2025 ";
            this.TXTEftetahie.TextAlign = HorizontalAlignment.Center;
            this.TXTEftetahie.TootTipDelay = 500;
            this.TXTEftetahie.KeyDown += new KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // Label214
            // 
            this.Label214.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label214.AutoSize = true;
            this.Label214.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label214.Location = new Point(423, 40);
            this.Label214.Margin = new Padding(4, 0, 4, 0);
            this.Label214.Name = "Label214";
            this.Label214.Size = new Size(123, 20);
            this.Label214.TabIndex = 1013;
            this.Label214.Text = "[تاریخ پایان دوره مالی :]";
            this.Label214.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label420
            // 
            this.label420.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label420.AutoSize = true;
            this.label420.ForeColor = Color.FromArgb(64, 64, 64);
            this.label420.Location = new Point(80, 130);
            this.label420.Margin = new Padding(4, 0, 4, 0);
            this.label420.Name = "label420";
            this.label420.Size = new Size(126, 20);
            this.label420.TabIndex = 1011;
            this.label420.Text = "[روز پس از تاریخ جاری]";
            this.label420.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label124
            // 
            this.Label124.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label124.AutoSize = true;
            this.Label124.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label124.Location = new Point(142, 9);
            this.Label124.Margin = new Padding(4, 0, 4, 0);
            this.Label124.Name = "Label124";
            this.Label124.Size = new Size(129, 20);
            this.Label124.TabIndex = 1012;
            this.Label124.Text = "[تاریخ شروع دوره مالی :]";
            this.Label124.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label418
            // 
            this.label418.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label418.AutoSize = true;
            this.label418.ForeColor = Color.FromArgb(64, 64, 64);
            this.label418.Location = new Point(179, 98);
            this.label418.Margin = new Padding(4, 0, 4, 0);
            this.label418.Name = "label418";
            this.label418.Size = new Size(368, 20);
            this.label418.TabIndex = 1008;
            this.label418.Text = "[بازه تاریخی مجاز جهت پایان سررسید اسناد و اقساط دریافتنی و پرداختنی:]";
            this.label418.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label417
            // 
            this.label417.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label417.AutoSize = true;
            this.label417.ForeColor = Color.FromArgb(64, 64, 64);
            this.label417.Location = new Point(181, 68);
            this.label417.Margin = new Padding(4, 0, 4, 0);
            this.label417.Name = "label417";
            this.label417.Size = new Size(365, 20);
            this.label417.TabIndex = 1009;
            this.label417.Text = "[بازه تاریخی مجاز جهت آغاز سررسید اسناد و اقساط دریافتنی و پرداختنی:]";
            this.label417.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label90
            // 
            this.Label90.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label90.AutoSize = true;
            this.Label90.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label90.Location = new Point(428, 9);
            this.Label90.Margin = new Padding(4, 0, 4, 0);
            this.Label90.Name = "Label90";
            this.Label90.Size = new Size(118, 20);
            this.Label90.TabIndex = 1010;
            this.Label90.Text = "[تاریخ سند افتتاحیه :]";
            this.Label90.TextAlign = ContentAlignment.MiddleRight;
            // 
            // frm16_DateAndTimePriodSetting
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(558, 159);
            this.Controls.Add(this.txtResidDateCount);
            this.Controls.Add(this.label419);
            this.Controls.Add(this.TXTEndDore);
            this.Controls.Add(this.txtDateAndTimePriodEnd);
            this.Controls.Add(this.txtDateAndTimePriodStart);
            this.Controls.Add(this.TXTStartDore);
            this.Controls.Add(this.TXTEftetahie);
            this.Controls.Add(this.Label214);
            this.Controls.Add(this.label420);
            this.Controls.Add(this.Label124);
            this.Controls.Add(this.label418);
            this.Controls.Add(this.label417);
            this.Controls.Add(this.Label90);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frm16_DateAndTimePriodSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frm16_DateAndTimePriodSetting";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            ((ISupportInitialize)(this.txtResidDateCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
