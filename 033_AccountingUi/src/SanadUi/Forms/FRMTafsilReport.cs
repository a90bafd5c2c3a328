/*
 * Shows a small fixed-size window with a detail account's code, name and current balance. It can
 * also show the balance after a voucher amount is added, and it opens follow-up reports from two
 * buttons. Both constructors store the ids and amount, then start LoadLablesAsync in the
 * background. That method reads the account, its summed balance and, when a moein id is given, the
 * moein record. It waits for the window handle and posts the label updates to the UI thread. The
 * _isFilter flag, cleared only by the date-range constructor, decides whether the buttons open
 * filter forms or go straight to reports for the stored dates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using Microsoft.VisualBasic;
using PacketParser.Entities;
using static PacketParser.Utilities;
using Serilog;

namespace AccountingUi.SanadUi.Forms;

[Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public class FRMTafsilReport : AccountingBaseForm
{
    private readonly Guid _guidMoein;
    private readonly Guid _guidTafsil;
    private readonly decimal _price;
    private readonly int _sanadNo;
    /// <summary>
    /// Stays true for the first constructor, so the button handlers there never read
    /// _dateM1/_dateM2, which remain default(DateTime).
    /// </summary>
    private readonly bool _isFilter = true;
    private bool _isDisposed;

    private readonly DateTime _dateM1;
    private readonly DateTime _dateM2;

    public FRMTafsilReport(string contextGuid, Guid guidMoein, Guid guidTafsil, decimal price, int sanadNo, AccountingDal.Access.Interfaces.IMenuAccess menu) :
        base(contextGuid)
    {
        try
        {

            InitializeComponent();
            Access = menu;
            this._guidMoein = guidMoein;
            this._guidTafsil = guidTafsil;
            this._price = price;
            this._sanadNo = sanadNo;

            // The load is not awaited and the constructor carries on at once. LoadLablesAsync logs
            // its own failures and polls for the handle, because the form is not shown yet at this
            // point.
            Task.Run(() => LoadLablesAsync().ConfigureAwait(false));

            // A positive voucher number keeps the after-voucher labels visible. Zero or a negative
            // number hides them.
            if (sanadNo > 0)
            {
                return;
            }

            LBLP.Visible = false;
            LBLAfterSanad.Visible = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Combines the local flag with the base one. The flag is set at the start of Dispose, so the
    /// background loader sees the form as gone before base disposal finishes.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    public FRMTafsilReport(string contextGuid, Guid guidMoein, Guid guidTafsil, decimal price, int sanadNo, DateTime dateM1,
                           DateTime dateM2, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            Access = menu;
            this._guidMoein = guidMoein;
            this._guidTafsil = guidTafsil;
            this._price = price;
            this._sanadNo = sanadNo;
            this._dateM1 = dateM1;
            this._dateM2 = dateM2;

            _isFilter = false;

            Task.Run(() => LoadLablesAsync().ConfigureAwait(false));

            if (sanadNo > 0)
            {
                return;
            }

            LBLP.Visible = false;
            LBLAfterSanad.Visible = false;
            // Only the date-range constructor disables the combined button when no moein id was
            // given. BTNMoeinTafsil_Click also returns early on an empty id.
            if (guidMoein == Guid.Empty)
            {
                btnMoeinTafsil.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The three reads run off the UI thread. The loop exists only to wait for the handle: it posts
    /// one BeginInvoke and then breaks.
    /// </summary>
    private async Task LoadLablesAsync(CancellationToken token = default(CancellationToken))
    {
        try
        {
            EntityCache.Business.Accounting.MoeinBusiness? moein = null;
            var tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, _guidTafsil, "");
            var acc = await EntityCache.Business.Accounting.Coding.AccountBusiness.GetAccountSumAsync(ContextGuid, null, _guidTafsil, true, "");
            if (_guidMoein != Guid.Empty)
            {
                moein = await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(ContextGuid, _guidMoein, "");
            }

            // Each pass before the handle exists sleeps 100 ms. The default token is never
            // cancelled, so disposal is what ends an unfinished wait.
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    continue;
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form can close between posting the delegate
                        // and its running on the UI thread.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        LBLCode.Text = tafsil?.Code.ToString();
                        LBLName.Text = tafsil?.Name ?? "";
                        // Choose is 1-based, so Sign+2 maps -1 to the first term, 0 to the empty
                        // string and 1 to the third. For example, acc = -1500 gives "1,500" plus
                        // the first translated term, and acc = 0 gives "0" with no suffix.
                        LBLMande.Text = Strings.Format(Math.Abs(acc), "N0") + Interaction
                            .Choose(Math.Sign(acc) + 2, GetTranslate("بدهکار"), "", GetTranslate("بستانکار")).ToString();
                        // Uses the balance plus _price. For example, acc = -1500 and _price = 2000
                        // gives 500, shown as "500" with the third term.
                        LBLAfterSanad.Text = Strings.Format(Math.Abs(acc + _price), "N0") +
                                             Interaction.Choose(Math.Sign(acc + _price) + 2, GetTranslate("بدهکار"), "",
                                                 GetTranslate("بستانکار")).ToString();
                        // When there is no moein, the name is empty and the whole sentence still
                        // goes through GetTranslate.
                        btnMoeinTafsil.Text = GetTranslate("گزارش تفصیلی با معین " + moein?.Name + " (F4)");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
                break;
            }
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
            // FormClosed calls Dispose(true), and the framework may call it again. The flag makes
            // the repeat call do nothing.
            if (_isDisposed)
                return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region " Windows Form Designer generated code "

    private System.ComponentModel.Container components;
    internal System.Windows.Forms.Label LBLAfterSanad;
    internal System.Windows.Forms.Label LBLP;
    internal System.Windows.Forms.Label LBLMande;
    internal System.Windows.Forms.Label LBLM;
    internal System.Windows.Forms.Label LBLName;
    internal System.Windows.Forms.Label LBLCode;
    internal System.Windows.Forms.Label Label1;
    internal System.Windows.Forms.Label Label2;
    private FormCustom.UC.UcButtons btnMoeinTafsil;
    private FormCustom.UC.UcButtons btnTafsil;
    private FormCustom.UC.UcGroupBox ucGroupBox1;

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMTafsilReport));
        this.LBLAfterSanad = new System.Windows.Forms.Label();
        this.LBLP = new System.Windows.Forms.Label();
        this.LBLMande = new System.Windows.Forms.Label();
        this.LBLM = new System.Windows.Forms.Label();
        this.LBLName = new System.Windows.Forms.Label();
        this.LBLCode = new System.Windows.Forms.Label();
        this.Label1 = new System.Windows.Forms.Label();
        this.Label2 = new System.Windows.Forms.Label();
        this.btnMoeinTafsil = new FormCustom.UC.UcButtons();
        this.btnTafsil = new FormCustom.UC.UcButtons();
        this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
        this.SuspendLayout();
        // 
        // LBLAfterSanad
        // 
        this.LBLAfterSanad.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLAfterSanad.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLAfterSanad.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLAfterSanad.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLAfterSanad.Location = new System.Drawing.Point(13, 68);
        this.LBLAfterSanad.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLAfterSanad.Name = "LBLAfterSanad";
        this.LBLAfterSanad.Size = new System.Drawing.Size(378, 28);
        this.LBLAfterSanad.TabIndex = 14;
        this.LBLAfterSanad.Text = "......";
        this.LBLAfterSanad.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // LBLP
        // 
        this.LBLP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLP.AutoSize = true;
        this.LBLP.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLP.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLP.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLP.Location = new System.Drawing.Point(398, 72);
        this.LBLP.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLP.Name = "LBLP";
        this.LBLP.Size = new System.Drawing.Size(108, 20);
        this.LBLP.TabIndex = 13;
        this.LBLP.Text = "[مانده پس از سند :]";
        this.LBLP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLMande
        // 
        this.LBLMande.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLMande.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLMande.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLMande.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLMande.Location = new System.Drawing.Point(13, 40);
        this.LBLMande.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLMande.Name = "LBLMande";
        this.LBLMande.Size = new System.Drawing.Size(378, 28);
        this.LBLMande.TabIndex = 12;
        this.LBLMande.Text = "......";
        this.LBLMande.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // LBLM
        // 
        this.LBLM.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLM.AutoSize = true;
        this.LBLM.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLM.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLM.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLM.Location = new System.Drawing.Point(430, 44);
        this.LBLM.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLM.Name = "LBLM";
        this.LBLM.Size = new System.Drawing.Size(76, 20);
        this.LBLM.TabIndex = 11;
        this.LBLM.Text = "[مانده فعلی :]";
        this.LBLM.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLName
        // 
        this.LBLName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLName.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLName.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLName.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLName.Location = new System.Drawing.Point(13, 9);
        this.LBLName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLName.Name = "LBLName";
        this.LBLName.Size = new System.Drawing.Size(198, 28);
        this.LBLName.TabIndex = 10;
        this.LBLName.Text = "......";
        this.LBLName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // LBLCode
        // 
        this.LBLCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LBLCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.LBLCode.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.LBLCode.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.LBLCode.Location = new System.Drawing.Point(290, 9);
        this.LBLCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.LBLCode.Name = "LBLCode";
        this.LBLCode.Size = new System.Drawing.Size(101, 28);
        this.LBLCode.TabIndex = 9;
        this.LBLCode.Text = "......";
        this.LBLCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // Label1
        // 
        this.Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label1.AutoSize = true;
        this.Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.Label1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.Label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.Label1.Location = new System.Drawing.Point(215, 13);
        this.Label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.Label1.Name = "Label1";
        this.Label1.Size = new System.Drawing.Size(79, 20);
        this.Label1.TabIndex = 8;
        this.Label1.Text = "[نام تفصیلی :]";
        this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label2
        // 
        this.Label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.Label2.AutoSize = true;
        this.Label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.Label2.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.Label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        this.Label2.Location = new System.Drawing.Point(429, 13);
        this.Label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.Label2.Name = "Label2";
        this.Label2.Size = new System.Drawing.Size(77, 20);
        this.Label2.TabIndex = 7;
        this.Label2.Text = "[کد تفصیلی :]";
        this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // btnMoeinTafsil
        // 
        this.btnMoeinTafsil.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.btnMoeinTafsil.BackColor = System.Drawing.Color.Transparent;
        this.btnMoeinTafsil.CornerType = default(FormCustom.UC.EnButtonCornerType);
        this.btnMoeinTafsil.DisplayText = "[گزارش تفصیلی با معین (F4)]";
        this.btnMoeinTafsil.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.btnMoeinTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnMoeinTafsil.IsShowMoreDetails = false;
        this.btnMoeinTafsil.Location = new System.Drawing.Point(15, 119);
        this.btnMoeinTafsil.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
        this.btnMoeinTafsil.Name = "btnMoeinTafsil";
        this.btnMoeinTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btnMoeinTafsil.Size = new System.Drawing.Size(242, 57);
        this.btnMoeinTafsil.TabIndex = 1096;
        this.btnMoeinTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.btnMoeinTafsil.Type = default(FormCustom.UC.EnButtonType);
        this.btnMoeinTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNMoeinTafsil_Click);
        // 
        // btnTafsil
        // 
        this.btnTafsil.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.btnTafsil.BackColor = System.Drawing.Color.Transparent;
        this.btnTafsil.CornerType = default(FormCustom.UC.EnButtonCornerType);
        this.btnTafsil.DisplayText = "[گزارش تفصیلی (F3)]";
        this.btnTafsil.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.btnTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnTafsil.IsShowMoreDetails = false;
        this.btnTafsil.Location = new System.Drawing.Point(263, 119);
        this.btnTafsil.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
        this.btnTafsil.Name = "btnTafsil";
        this.btnTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btnTafsil.Size = new System.Drawing.Size(242, 57);
        this.btnTafsil.TabIndex = 1095;
        this.btnTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.btnTafsil.Type = default(FormCustom.UC.EnButtonType);
        this.btnTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNTafsil_Click);
        // 
        // ucGroupBox1
        // 
        this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
        this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25f);
        this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
        this.ucGroupBox1.HeadHeight = 30;
        this.ucGroupBox1.IsShowHeader = false;
        this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
        this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.ucGroupBox1.Name = "ucGroupBox1";
        this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ucGroupBox1.Size = new System.Drawing.Size(521, 185);
        this.ucGroupBox1.TabIndex = 1097;
        this.ucGroupBox1.Title = "مشخصات عمومی";
        // 
        // FRMTafsilReport
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(11f, 24f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(521, 185);
        this.Controls.Add(this.btnMoeinTafsil);
        this.Controls.Add(this.btnTafsil);
        this.Controls.Add(this.LBLAfterSanad);
        this.Controls.Add(this.LBLP);
        this.Controls.Add(this.LBLMande);
        this.Controls.Add(this.LBLM);
        this.Controls.Add(this.LBLName);
        this.Controls.Add(this.LBLCode);
        this.Controls.Add(this.Label1);
        this.Controls.Add(this.Label2);
        this.Controls.Add(this.ucGroupBox1);
        this.Font = new System.Drawing.Font("B Mitra", 12f, System.Drawing.FontStyle.Bold);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.Margin = new System.Windows.Forms.Padding(6);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMTafsilReport";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[گزارش حساب تفصیلی]";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMTafsilReport_FormClosed);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMTafsilReport_KeyDown);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
    private void FRMTafsilReport_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Disposes on close. The guard in Dispose keeps a later framework call harmless.
        Dispose(true);
    }

    private async void BTNTafsil_Click(object sender, EventArgs e)
    {
        try
        {
            if (_guidTafsil == Guid.Empty)
            {
                return;
            }

            // In filter mode the user picks the range in a filter form. Otherwise the report opens
            // directly for the constructor's dates.
            if (_isFilter)
            {
                var f = new AccountingUi.Report.Filter_Forms.FRMFilter_Hesab(ContextGuid, ENHesabLevel.Tafsil, _guidTafsil, Access);
                FormCustom.Utilities.CheckVisibility(this);
                await f.ShowAsync(this);
            }
            else
            {
                var tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, _guidTafsil);

                if (tafsil == null)
                    return;

                // The same code is passed as both range bounds, so the ledger covers only this one
                // account.
                var f = new AccountingUi.Report.Sorthaye_Mali.DaftarTafsil(ContextGuid, _dateM1, _dateM2, tafsil.Code, tafsil.Code, Access);
                FormCustom.Utilities.CheckVisibility(this);
                await f.ShowAsync(this);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BTNMoeinTafsil_Click(object sender, EventArgs e)
    {
        try
        {
            // The combined report needs both ids, so the method does nothing if either one is
            // empty.
            if (_guidMoein == Guid.Empty || _guidTafsil == Guid.Empty)
            {
                return;
            }

            if (_isFilter)
            {
                var f = new AccountingUi.Report.Filter_Forms.FRMFilterForms(ContextGuid, _guidMoein, _guidTafsil);
                FormCustom.Utilities.CheckVisibility(this);
                await f.ShowAsync(this);
            }
            else
            {
                var moein = await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(ContextGuid, _guidMoein);
                if (moein == null)
                    return;
                // The moein code is passed as both bounds together with the detail id, which
                // limits the report to this pair.
                var f = new AccountingUi.Report.Sorthaye_Mali.FRMRPT_TafsilMoeins(ContextGuid, _dateM1, _dateM2, _guidTafsil, moein.Code.ToString(), moein.Code.ToString(), Access);
                FormCustom.Utilities.CheckVisibility(this);
                await f.ShowAsync(this);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FRMTafsilReport_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Sets Cancel before closing, so a caller that shows the form modally sees it was
                // dismissed.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (e.KeyCode == Keys.F3)
            {
                // F3 and F4 go through PerformClick, so the keys and the buttons share one handler
                // each.
                btnTafsil.PerformClick();
            }
            else if (e.KeyCode == Keys.F4)
            {
                btnMoeinTafsil.PerformClick();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion
}
