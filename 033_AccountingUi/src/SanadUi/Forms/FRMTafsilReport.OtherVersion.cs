/*
 * Shows a Tafsil account's code, name and current balance, plus the balance it would have after a
 * voucher amount is added. Two buttons, or F3 and F4, open reports for that account. Either
 * constructor stores the guids and amount, then starts LoadLablesAsync on a pool thread. That
 * method fetches the Tafsil, its balance and optionally the Moein, waits for a window handle, and
 * hands the label updates to the UI thread with BeginInvoke. The _isDisposed flag, set when the
 * form closes, lets that background load stop at each step. Only the constructor that takes dates
 * clears _isFilter, so its buttons open the reports directly instead of a filter form.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Sorthaye_Mali;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using FormCustom.Cache;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using PacketParser.Entities;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.SanadUi.Forms
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class FRMTafsilReport : CacheBaseForm
    {
        /// <summary>
        /// Added to the current sum to give the projected balance shown in LBLAfterSanad.
        /// </summary>
        private decimal _price;
        private int _sanadNo;
        private bool _isDisposed;
        /// <summary>
        /// Read only when _isFilter is false; the first constructor leaves both dates at
        /// default(DateTime) and keeps filter mode on.
        /// </summary>
        private DateTime _dateM1;
        private DateTime _dateM2;
        /// <summary>
        /// Guid.Empty stands for "not given"; both click handlers return early when a guid they
        /// need is empty.
        /// </summary>
        private Guid _guidMoein = Guid.Empty;
        private Guid _guidTafsil = Guid.Empty;
        /// <summary>
        /// Starts true, so the constructor without dates opens filter forms.
        /// </summary>
        private bool _isFilter = true;
        private System.ComponentModel.Container components;
        internal PanelEx PanelEx1;
        internal Label LBLAfterSanad;
        internal Label LBLP;
        internal Label LBLMande;
        internal Label LBLM;
        internal Label LBLName;
        internal Label LBLCode;
        internal Label Label1;
        internal Label Label2;
        internal ButtonX BTNMoeinTafsil;
        internal ButtonX BTNTafsil;

        public FRMTafsilReport(string contextGuid, Guid guidMoein, Guid guidTafsil, decimal price, int sanadNo,
            IMenuAccess menu) : base(contextGuid)
        {
            // A failure while building or starting the load is logged and not rethrown, so the
            // caller still receives the form object.
            try
            {
                InitializeComponent();
                // Passed on to every filter and report form that the buttons open.
                Access = menu;
                _guidMoein = guidMoein;
                _guidTafsil = guidTafsil;
                _price = price;
                _sanadNo = sanadNo;
                // Loading is started without awaiting, so the constructor returns at once and the
                // labels show their placeholder text until the lookups finish.
                Task.Run(() => LoadLablesAsync());
                // Without a voucher number there is no projected balance, so its caption and value
                // are hidden.
                if (sanadNo <= 0)
                {
                    LBLP.Visible = false;
                    LBLAfterSanad.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public FRMTafsilReport(string contextGuid, Guid guidMoein, Guid guidTafsil, decimal price, int sanadNo, DateTime dateM1, DateTime dateM2, IMenuAccess menu)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                _guidMoein = guidMoein;
                _guidTafsil = guidTafsil;
                _price = price;
                _sanadNo = sanadNo;
                _dateM1 = dateM1;
                _dateM2 = dateM2;
                // Passing a date range turns off the filter dialogs; the buttons then open the
                // reports directly for the dates given here.
                _isFilter = false;
                Task.Run(() => LoadLablesAsync());
                if (sanadNo <= 0)
                {
                    LBLP.Visible = false;
                    LBLAfterSanad.Visible = false;

                    // Only this constructor disables the subsidiary-report button when no
                    // subsidiary account is given; the click handler also returns early in that
                    // case.
                    if (guidMoein == Guid.Empty)
                        BTNMoeinTafsil.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Set only in the constructors and forwarded to the forms opened from the buttons.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Hides the base property so the flag set at the start of Dispose is seen even while base
        /// disposal is still under way.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The constructors call this with no argument, so the token is never cancelled and only
        /// IsDisposed can stop the load.
        /// </summary>
        private async Task LoadLablesAsync(System.Threading.CancellationToken token = default)
        {
            try
            {
                // Stays null when no Moein guid was given, which leaves the Moein name out of the
                // button text.
                MoeinBusiness? moein = null;
                // The three lookups run one after another and all finish before any disposal
                // check.
                TafsilBusiness? tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _guidTafsil, "");
                decimal acc =
                    await AccountBusiness.GetAccountSumAsync(ContextGuid, null, _guidTafsil, true, "");
                if (_guidMoein != Guid.Empty)
                    moein = await MoeinBusiness.GetAsync(ContextGuid, _guidMoein, "");

                // Lookups are awaited before any check, so a form closed during loading stops here
                // instead of posting to a disposed control.
                if (IsDisposed || token.IsCancellationRequested) return;
                // The loading task runs off the UI thread and can finish before the window handle
                // exists, and BeginInvoke needs a handle, so it polls every 100 ms until one is
                // created or the form is disposed.
                while (!IsHandleCreated)
                {
                    // The delay takes no token, so each wait lasts the full 100 ms before disposal
                    // is checked again.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                // BeginInvoke queues the delegate and returns at once; the looked-up values reach
                // the UI thread through the closure.
                BeginInvoke(new Action(delegate ()
                {
                    // The form can be closed between queuing the delegate and its run on the UI
                    // thread, so disposal is checked again before any label is touched.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // A missing Tafsil leaves the code label with null text, while the name
                        // label falls back to an empty string.
                        LBLCode.Text = tafsil?.Code.ToString();
                        LBLName.Text = tafsil?.Name ?? "";
                        // Choose is 1-based, so Sign(acc)+2 maps -1, 0 and 1 to the first, second
                        // and third label; a zero balance gets the empty middle label and shows
                        // only the number.
                        LBLMande.Text = Strings.Format(Math.Abs(acc), "N0") + Interaction.Choose(Math.Sign(acc) + 2,
                            new object[3] { "بدهکار", "", "بستانکار" }).ToString();
                        // The projected balance adds the voucher amount to the current sum; for
                        // example a current sum of -500 and a price of 800 gives 300, shown as
                        // "300" followed by the third label.
                        LBLAfterSanad.Text = Strings.Format(Math.Abs(acc + _price), "N0") + Interaction.Choose(
                            Math.Sign(acc + _price) + 2,
                            new object[3] { "بدهکار", "", "بستانکار" }).ToString();
                        // If no subsidiary account was loaded, the name part is empty and only the
                        // fixed text and key hint remain.
                        BTNMoeinTafsil.Text = "گزارش تفصیلی با معین " + moein?.Name + " (F4)";
                    }
                    catch (Exception ex)
                    {
                        // Errors here must be caught inside the delegate, because it runs later on
                        // the UI thread after the outer try has already finished.
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                // Lookup failures are only logged; the labels then keep their placeholder dots.
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose is reached both from FormClosed and from the framework, so the flag
                // makes the second call a no-op.
                if (_isDisposed) return;
                _isDisposed = true;
                // The null-conditional call covers a form whose components container was never
                // created.
                components?.Dispose();
                // The flag is set before base disposal, so the IsDisposed override already reports
                // true while this call is still running.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and swallowed, so closing the form never throws.
                Log.Error(ex, "");
            }
        }

        private void FRMTafsilReport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing as soon as the form closes makes IsDisposed true, which ends any load
            // still running in the background.
            Dispose(true);
        }

        /// <summary>
        /// An async void handler has no caller to receive exceptions, so the whole body logs its
        /// own errors.
        /// </summary>
        private async void BTNTafsil_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a Tafsil account there is nothing to report, so the click does nothing.
                if (_guidTafsil == Guid.Empty) return;
                // In filter mode the user picks the report range in a filter form; otherwise the
                // ledger opens for the stored dates with the account's code as both start and end
                // of the range.
                if (_isFilter)
                {
                    // The filter form is told the level is Tafsil and given this account's guid.
                    var frmFilter =
                        new Report.Filter_Forms.FRMFilter_Hesab(ContextGuid, ENHesabLevel.Tafsil, _guidTafsil, Access);
                    this.CheckVisibility();
                    // The form is shown with this form as its owner.
                    await frmFilter.ShowAsync(this);
                }
                else
                {
                    // Only the guid is stored, so the account is fetched again here to get its
                    // Code for the report range.
                    TafsilBusiness? tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _guidTafsil, "");
                    // An account that can no longer be found ends the click silently.
                    if (tafsil == null) return;
                    DaftarTafsil frm = new(ContextGuid, _dateM1, _dateM2, tafsil.Code, tafsil.Code, Access);
                    this.CheckVisibility();
                    await frm.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Needs both accounts; if either guid is empty the click does nothing, even when the
        /// button is enabled.
        /// </summary>
        private async void BTNMoeinTafsil_Click(object sender, EventArgs e)
        {
            try
            {
                if (_guidMoein == Guid.Empty || _guidTafsil == Guid.Empty) return;
                if (_isFilter)
                {
                    // This filter form receives both the Moein and the Tafsil guid.
                    Report.Filter_Forms.FRMFilterForms frmFilter =
                        new Report.Filter_Forms.FRMFilterForms(ContextGuid, _guidMoein, _guidTafsil);
                    this.CheckVisibility();
                    await frmFilter.ShowAsync(this);
                }
                else
                {
                    // Fetched again because the report range is given by the Moein code, not its
                    // guid.
                    MoeinBusiness? moein = await MoeinBusiness.GetAsync(ContextGuid, _guidMoein, "");
                    if (moein == null) return;
                    // The Moein code is passed as text for both bounds, so the report covers that
                    // single Moein together with this Tafsil guid.
                    FRMRPT_TafsilMoeins frm = new FRMRPT_TafsilMoeins(ContextGuid, _dateM1, _dateM2, _guidTafsil,
                        moein.Code.ToString(), moein.Code.ToString(), Access);
                    this.CheckVisibility();
                    await frm.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening a report is logged and the form stays open.
                Log.Error(ex, "");
            }
        }

        private void FRMTafsilReport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so these keys reach the form even when a button has focus.
                if (e.KeyCode == Keys.Escape)
                {
                    // Cancel is set before Close so the caller sees a cancelled result.
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else if (e.KeyCode == Keys.F3)
                    BTNTafsil.PerformClick();
                else if (e.KeyCode == Keys.F4)
                    BTNMoeinTafsil.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The debugger steps over this designer-built layout code.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            PanelEx1 = new PanelEx();
            LBLAfterSanad = new Label();
            LBLP = new Label();
            LBLMande = new Label();
            LBLM = new Label();
            LBLName = new Label();
            LBLCode = new Label();
            Label1 = new Label();
            Label2 = new Label();
            BTNMoeinTafsil = new ButtonX();
            BTNTafsil = new ButtonX();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(LBLAfterSanad);
            PanelEx1.Controls.Add(LBLP);
            PanelEx1.Controls.Add(LBLMande);
            PanelEx1.Controls.Add(LBLM);
            PanelEx1.Controls.Add(LBLName);
            PanelEx1.Controls.Add(LBLCode);
            PanelEx1.Controls.Add(Label1);
            PanelEx1.Controls.Add(Label2);
            PanelEx1.Controls.Add(BTNMoeinTafsil);
            PanelEx1.Controls.Add(BTNTafsil);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Margin = new Padding(6);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(521, 164);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.BorderWidth = 5;
            PanelEx1.Style.CornerDiameter = 10;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 4;
            // 
            // LBLAfterSanad
            // 
            LBLAfterSanad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLAfterSanad.BackColor = Color.Transparent;
            LBLAfterSanad.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLAfterSanad.ForeColor = Color.Red;
            LBLAfterSanad.Location = new Point(13, 68);
            LBLAfterSanad.Margin = new Padding(2, 0, 2, 0);
            LBLAfterSanad.Name = "LBLAfterSanad";
            LBLAfterSanad.Size = new Size(378, 28);
            LBLAfterSanad.TabIndex = 14;
            LBLAfterSanad.Text = "......";
            LBLAfterSanad.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LBLP
            // 
            LBLP.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLP.BackColor = Color.Transparent;
            LBLP.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLP.Location = new Point(398, 68);
            LBLP.Margin = new Padding(2, 0, 2, 0);
            LBLP.Name = "LBLP";
            LBLP.Size = new Size(112, 28);
            LBLP.TabIndex = 13;
            LBLP.Text = "مانده پس از سند :";
            LBLP.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLMande
            // 
            LBLMande.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLMande.BackColor = Color.Transparent;
            LBLMande.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLMande.ForeColor = Color.Red;
            LBLMande.Location = new Point(13, 40);
            LBLMande.Margin = new Padding(2, 0, 2, 0);
            LBLMande.Name = "LBLMande";
            LBLMande.Size = new Size(378, 28);
            LBLMande.TabIndex = 12;
            LBLMande.Text = "......";
            LBLMande.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LBLM
            // 
            LBLM.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLM.BackColor = Color.Transparent;
            LBLM.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLM.Location = new Point(398, 38);
            LBLM.Margin = new Padding(2, 0, 2, 0);
            LBLM.Name = "LBLM";
            LBLM.Size = new Size(112, 28);
            LBLM.TabIndex = 11;
            LBLM.Text = "مانده فعلی :";
            LBLM.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLName
            // 
            LBLName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLName.BackColor = Color.Transparent;
            LBLName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLName.ForeColor = Color.Red;
            LBLName.Location = new Point(13, 9);
            LBLName.Margin = new Padding(2, 0, 2, 0);
            LBLName.Name = "LBLName";
            LBLName.Size = new Size(198, 28);
            LBLName.TabIndex = 10;
            LBLName.Text = "......";
            LBLName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LBLCode
            // 
            LBLCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLCode.BackColor = Color.Transparent;
            LBLCode.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LBLCode.ForeColor = Color.Red;
            LBLCode.Location = new Point(290, 9);
            LBLCode.Margin = new Padding(2, 0, 2, 0);
            LBLCode.Name = "LBLCode";
            LBLCode.Size = new Size(101, 28);
            LBLCode.TabIndex = 9;
            LBLCode.Text = "......";
            LBLCode.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            Label1.Location = new Point(215, 9);
            Label1.Margin = new Padding(2, 0, 2, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(80, 28);
            Label1.TabIndex = 8;
            Label1.Text = "نام تفصیل :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label2.BackColor = Color.Transparent;
            Label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            Label2.Location = new Point(398, 9);
            Label2.Margin = new Padding(2, 0, 2, 0);
            Label2.Name = "Label2";
            Label2.Size = new Size(112, 28);
            Label2.TabIndex = 7;
            Label2.Text = "کد تفصیل :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BTNMoeinTafsil
            // 
            BTNMoeinTafsil.AccessibleRole = AccessibleRole.PushButton;
            BTNMoeinTafsil.BackColor = Color.Lavender;
            BTNMoeinTafsil.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            BTNMoeinTafsil.Location = new Point(15, 104);
            BTNMoeinTafsil.Margin = new Padding(6, 8, 6, 8);
            BTNMoeinTafsil.Name = "BTNMoeinTafsil";
            BTNMoeinTafsil.Size = new Size(236, 45);
            BTNMoeinTafsil.TabIndex = 3;
            BTNMoeinTafsil.Text = "گزارش تفصیل با معین (F4)";
            BTNMoeinTafsil.Click += new EventHandler(BTNMoeinTafsil_Click);
            // 
            // BTNTafsil
            // 
            BTNTafsil.AccessibleRole = AccessibleRole.PushButton;
            BTNTafsil.BackColor = Color.Lavender;
            BTNTafsil.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            BTNTafsil.Location = new Point(263, 104);
            BTNTafsil.Margin = new Padding(6, 8, 6, 8);
            BTNTafsil.Name = "BTNTafsil";
            BTNTafsil.Size = new Size(242, 45);
            BTNTafsil.TabIndex = 2;
            BTNTafsil.Text = "گزارش تفصیل (F3)";
            BTNTafsil.Click += new EventHandler(BTNTafsil_Click);
            // 
            // FRMTafsilReport
            // 
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(521, 164);
            Controls.Add(PanelEx1);
            Font = new Font("B Mitra", 12F, FontStyle.Bold);
            KeyPreview = true;
            Margin = new Padding(6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMTafsilReport";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "گزارش حساب تفصیلی";
            FormClosed += new FormClosedEventHandler(FRMTafsilReport_FormClosed);
            KeyDown += new KeyEventHandler(FRMTafsilReport_KeyDown);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
