/*
 * Lets the user pick a wage (fee) record, a debit moein/tafsil account and a fee amount for the
 * IHasWage object passed in, and writes the choice back onto it when the user confirms. The
 * constructor starts a background load that takes the object's existing WageGuid or, if it has
 * none, the active wage with the lowest PriceOrPercent that matches its price and type. The
 * selector's events write the chosen moein and tafsil onto Havale straight away. WageGuid and
 * WagePrice are written only after btnSabt_OnClick validates. Closing the form runs the guarded
 * Dispose, which cancels the background load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using EntityCache.Business;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.Filters.Khazane;
using PacketParser.Settings.Accounting;
using Serilog;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Wage;

public class frmSelectWage : AccountingBaseForm
{
    public frmSelectWage(string contextGuid, IHasWage _havale, EnWageType _type, IMenuAccess _menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            Access = _menu;
            Havale = _havale;
            WageType = _type;

            UcDebitSelector.SetContextGuid(contextGuid, Access);
            UcDebitSelector.TafsilSelected += UcDebitSelector_TafsilSelected;
            UcDebitSelector.MoeinSelected += UcDebitSelector_MoeinSelected;


            // The source cancels itself after 60000 ms, so the handle-wait loop in SetDataAsync
            // cannot poll forever if the form is never shown.
            _setDataToken = new CancellationTokenSource(60000);
            var token = _setDataToken.Token;
            // The load runs on a thread-pool thread so the database lookups do not block the
            // constructor or the UI thread.
            Task.Run(() => SetDataAsync(token));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private CancellationTokenSource? _setDataToken;

    private async Task SetDataAsync(CancellationToken token)
    {
        try
        {
            EntityCache.Business.Global.WageBusiness? wage = null;
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, CancellationToken.None);


            // A transfer that already carries a wage keeps it, and the search below is skipped.
            if ((Havale?.WageGuid ?? Guid.Empty) != Guid.Empty)
            {
                wage = await EntityCache.Business.Global.WageBusiness.GetAsync(ContextGuid, Havale.WageGuid!.Value, CancellationToken.None);
            }
            else
            {
                var filter = new WageFilter
                {
                    Status = true,
                    Price = Havale.Price,
                    WageType = WageType
                };

                // For these three operation types the filter uses price 0 instead of the
                // transfer's price.
                if (WageType is EnWageType.OperationRequest or EnWageType.OperationToPayActivation or EnWageType.OperationToPayWait)
                    filter.Price = 0;

                var wages = await EntityCache.Business.Global.WageBusiness.GetAllAsync(ContextGuid, filter, CancellationToken.None);
                // Picks the smallest PriceOrPercent among the matches. A null or empty result
                // leaves wage null, so WageGuid becomes Guid.Empty and saving then reports the
                // missing operation type.
                wage = wages?.OrderBy(q => q.PriceOrPercent).FirstOrDefault();
            }

            WageGuid = wage?.Guid ?? Guid.Empty;

            // BeginInvoke needs a window handle, so the loop polls every 100 ms until one exists.
            // It stops early if the form is disposed or the token is cancelled.
            while (!this.IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    continue;
                }
                // The checks are repeated because the form may be disposed during the delay, and
                // the queued delegate may run after Dispose.
                if(this.IsDisposed || token.IsCancellationRequested)break;
                BeginInvoke(new Action(() =>
                {
                    if(this.IsDisposed || token.IsCancellationRequested)return;;

                }));
                break;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // FormClosing calls Dispose(true) and Close later disposes again, so this flag makes
            // the second call return without doing anything.
            if (_isDisposed)
                return;
            _isDisposed = true;
            // Cancel pending work
            _setDataToken?.Cancel();
            _setDataToken?.Dispose();
            _setDataToken = null;

            UcDebitSelector.TafsilSelected -= UcDebitSelector_TafsilSelected;
            UcDebitSelector.MoeinSelected -= UcDebitSelector_MoeinSelected;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Hides the base property so the background loop also sees _isDisposed, which is set before
    /// base.Dispose finishes.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    public IMenuAccess Access { get; private set; }

    public IHasWage Havale { get; private set; }

    public EnWageType WageType { get; private set; }

    public Guid WageGuid { get; private set; }

    private void UcDebitSelector_MoeinSelected(Guid obj)
    {
        // Writes straight to Havale, so the account choice sticks even if the dialog is later
        // cancelled.
        Havale.WageMoeinGuid = obj;
    }

    private void UcDebitSelector_TafsilSelected(Guid obj)

    {
        Havale.WageTafsilGuid = obj;
    }

    private bool _isDisposed;

    private void frmSelectWage_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                {
                    btn_cancel.PerformClick();
                    break;
                }
                case Keys.F5:
                {
                    btnSabt.PerformClick();
                    break;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void frmSelectWage_FormClosing(object sender, FormClosingEventArgs e)
    {
        Dispose(true);
    }

    private void btnStartNode_OnClick(object sender, EventArgs e)
    {
        try
        {
            var starfrm = new frmWageMain(ContextGuid, true);
            // A cancelled picker or an empty selection leaves the current WageGuid, label and
            // price unchanged.
            if (starfrm.ShowDialog(this) != DialogResult.OK || starfrm.Current == null)
            {
                return;
            }

            WageGuid = starfrm.Current.Guid;
            lblTypeName.Text = starfrm?.Current?.Name ?? "";

            if (starfrm.Current.CalculationMethod == EnWageCalculationMethod.Price)
            {
                txtPrice.Value = starfrm.Current?.PriceOrPercent ?? 0;
            }
            else if (starfrm.Current.CalculationMethod == EnWageCalculationMethod.Percent)
            {
                // A percentage wage is applied to the transfer price and rounded to 3 decimals,
                // for example a price of 1,250,000 at 2.5 gives 31,250.
                txtPrice.Value = Math.Round(Havale.Price * starfrm.Current.PriceOrPercent / 100, 3);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Errors are collected rather than returned one by one, so every missing field is reported in
    /// one message.
    /// </summary>
    private async void btnSabt_OnClick(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (WageGuid == Guid.Empty)
                res.AddError(Utilities.GetTranslate("لطفا نوع عملیات را انتخاب نمایید"));

            if (Havale.WageMoeinGuid == Guid.Empty)
                res.AddError(Utilities.GetTranslate("لطفا حساب معین بدهکار کارمزد را انتخاب نمایید"));

            // Zero or negative amounts are rejected, so a wage whose computed fee rounds to 0
            // cannot be saved.
            if (txtPrice.Value <= 0)
                res.AddError(Utilities.GetTranslate("لطفا مبلغ کارمزد را وارد نمایید"));


            // Returning here still runs the finally block, which shows the collected errors and
            // keeps the dialog open.
            if (res.HasError)
                return;

            // Havale is only written after validation passes. The tafsil account is not required.
            Havale.WageGuid = WageGuid;
            Havale.WagePrice = txtPrice.Value;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            // An exception is added to res so that the finally block shows it instead of closing
            // with OK.
            res.AddReturnedValue(exception);
        }
        finally
        {
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res);
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    private IContainer components;
    private UcGroupBox pnlPublicInfoMaster;
    private UCMoeinTafsilSelectorVertical UcDebitSelector;
    internal System.Windows.Forms.Label label6;
    private UcButtons btnStartNode;
    internal TextBoxFa txtPrice;
    internal System.Windows.Forms.Label label3;
    private UcButtons btnSabt;
    private UcButtons btn_cancel;
    internal System.Windows.Forms.Label lblTypeName;

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(frmSelectWage));
        this.pnlPublicInfoMaster = new UcGroupBox();
        this.txtPrice = new TextBoxFa();
        this.label3 = new System.Windows.Forms.Label();
        this.btnStartNode = new UcButtons();
        this.lblTypeName = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.UcDebitSelector = new UCMoeinTafsilSelectorVertical();
        this.btnSabt = new UcButtons();
        this.btn_cancel = new UcButtons();
        this.SuspendLayout();
        // 
        // pnlPublicInfoMaster
        // 
        this.pnlPublicInfoMaster.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.pnlPublicInfoMaster.BackColor = Color.Transparent;
        this.pnlPublicInfoMaster.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.pnlPublicInfoMaster.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.pnlPublicInfoMaster.HeadHeight = 40;
        this.pnlPublicInfoMaster.IsShowHeader = false;
        this.pnlPublicInfoMaster.Location = new Point(3, 3);
        this.pnlPublicInfoMaster.Margin = new Padding(4, 5, 4, 5);
        this.pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
        this.pnlPublicInfoMaster.RightToLeft = RightToLeft.Yes;
        this.pnlPublicInfoMaster.Size = new Size(401, 144);
        this.pnlPublicInfoMaster.TabIndex = 4;
        this.pnlPublicInfoMaster.Title = "        عنوان";
        // 
        // txtPrice
        // 
        this.txtPrice.AllowEmpty = true;
        this.txtPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.txtPrice.BackColor = Color.White;
        this.txtPrice.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
        this.txtPrice.BackColorTextBoxWhenLostFocus = Color.White;
        this.txtPrice.BackcolorTooltip = Color.Red;
        this.txtPrice.CurrencyFormat = "N0";
        this.txtPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.txtPrice.ForeColor = Color.Black;
        this.txtPrice.ForeColorTooltip = Color.Black;
        this.txtPrice.GetColoresFromSettingDLL = false;
        this.txtPrice.HandleKeydown = false;
        this.txtPrice.Location = new Point(10, 107);
        this.txtPrice.Margin = new Padding(3, 4, 3, 4);
        this.txtPrice.MaxLength = 19;
        this.txtPrice.Name = "txtPrice";
        this.txtPrice.RightToLeft = RightToLeft.Yes;
        this.txtPrice.SendShiftTabAfterDown = true;
        this.txtPrice.SendShiftTabAfterEnter = true;
        this.txtPrice.SendTabAfterEnter = true;
        this.txtPrice.SendTabAfterUP = true;
        this.txtPrice.ShowHorofi = TextBoxFa.ENShowHorofi.ToolTip;
        this.txtPrice.ShowToolTipText = true;
        this.txtPrice.Size = new Size(302, 27);
        this.txtPrice.TabIndex = 106;
        this.txtPrice.Text = "0";
        this.txtPrice.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        this.txtPrice.ToolTipPostFix = "";
        this.txtPrice.TootTipDelay = 10000;
        this.txtPrice.Value = 0M;
        // 
        // label3
        // 
        this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label3.AutoSize = true;
        this.label3.BackColor = Color.FromArgb(249, 250, 255);
        this.label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label3.ForeColor = Color.FromArgb(98, 116, 125);
        this.label3.Location = new Point(318, 110);
        this.label3.Name = "label3";
        this.label3.Size = new Size(77, 20);
        this.label3.TabIndex = 107;
        this.label3.Text = "[مبلغ کارمزد:]";
        this.label3.TextAlign = ContentAlignment.MiddleRight;
        // 
        // btnStartNode
        // 
        this.btnStartNode.BackColor = Color.Transparent;
        this.btnStartNode.CornerType = EnButtonCornerType.Circle;
        this.btnStartNode.Cursor = Cursors.Hand;
        this.btnStartNode.DisplayText = "...";
        this.btnStartNode.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnStartNode.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnStartNode.IsShowMoreDetails = true;
        this.btnStartNode.Location = new Point(10, 9);
        this.btnStartNode.Margin = new Padding(4, 5, 4, 5);
        this.btnStartNode.Name = "btnStartNode";
        this.btnStartNode.RightToLeft = RightToLeft.Yes;
        this.btnStartNode.Size = new Size(29, 26);
        this.btnStartNode.TabIndex = 105;
        this.btnStartNode.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnStartNode.Type = EnButtonType.Default;
        this.btnStartNode.OnClick += new UcButtons.OnClickEventHandler(this.btnStartNode_OnClick);
        // 
        // lblTypeName
        // 
        this.lblTypeName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.lblTypeName.BackColor = Color.FromArgb(249, 250, 255);
        this.lblTypeName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.lblTypeName.ForeColor = Color.FromArgb(98, 116, 125);
        this.lblTypeName.Location = new Point(46, 12);
        this.lblTypeName.Name = "lblTypeName";
        this.lblTypeName.Size = new Size(255, 19);
        this.lblTypeName.TabIndex = 74;
        this.lblTypeName.Text = "---";
        this.lblTypeName.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label6
        // 
        this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.label6.AutoSize = true;
        this.label6.BackColor = Color.FromArgb(249, 250, 255);
        this.label6.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.label6.ForeColor = Color.FromArgb(98, 116, 125);
        this.label6.Location = new Point(307, 12);
        this.label6.Name = "label6";
        this.label6.Size = new Size(88, 20);
        this.label6.TabIndex = 74;
        this.label6.Text = "[عنوان عملیات:]";
        this.label6.TextAlign = ContentAlignment.MiddleRight;
        // 
        // UcDebitSelector
        // 
        this.UcDebitSelector.BackColor = Color.FromArgb(249, 250, 255);
        this.UcDebitSelector.CustomerMotefareghe = false;
        this.UcDebitSelector.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.UcDebitSelector.Location = new Point(6, 39);
        this.UcDebitSelector.Margin = new Padding(4, 5, 4, 5);
        this.UcDebitSelector.MoeinTitle = "معین طرف حساب (Alt+م):";
        this.UcDebitSelector.Name = "UcDebitSelector";
        this.UcDebitSelector.RightToLeft = RightToLeft.Yes;
        this.UcDebitSelector.Size = new Size(385, 59);
        this.UcDebitSelector.TabIndex = 0;
        this.UcDebitSelector.TafsilTitle = "تفصیلی طرف حساب (Alt+ت):";
        this.UcDebitSelector.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.UcDebitSelector.TitleForeColor = Color.FromArgb(98, 116, 125);
        // 
        // btnSabt
        // 
        this.btnSabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.btnSabt.BackColor = Color.Transparent;
        this.btnSabt.CornerType = EnButtonCornerType.Rounded;
        this.btnSabt.Cursor = Cursors.Hand;
        this.btnSabt.DisplayText = "[تایید (F5)]";
        this.btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnSabt.IsShowMoreDetails = false;
        this.btnSabt.Location = new Point(236, 153);
        this.btnSabt.Margin = new Padding(4, 5, 4, 5);
        this.btnSabt.Name = "btnSabt";
        this.btnSabt.RightToLeft = RightToLeft.Yes;
        this.btnSabt.Size = new Size(168, 30);
        this.btnSabt.TabIndex = 8;
        this.btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnSabt.Type = EnButtonType.Save;
        this.btnSabt.OnClick += new UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
        // 
        // btn_cancel
        // 
        this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btn_cancel.BackColor = Color.Transparent;
        this.btn_cancel.CornerType = EnButtonCornerType.Rounded;
        this.btn_cancel.Cursor = Cursors.Hand;
        this.btn_cancel.DisplayText = "[انصراف (Esc)]";
        this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btn_cancel.IsShowMoreDetails = false;
        this.btn_cancel.Location = new Point(9, 153);
        this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
        this.btn_cancel.Name = "btn_cancel";
        this.btn_cancel.RightToLeft = RightToLeft.Yes;
        this.btn_cancel.Size = new Size(156, 30);
        this.btn_cancel.TabIndex = 9;
        this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btn_cancel.Type = EnButtonType.Default;
        this.btn_cancel.OnClick += new UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
        // 
        // frmSelectWage
        // 
        this.AutoScaleDimensions = new SizeF(8F, 20F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(407, 195);
        this.Controls.Add(this.btn_cancel);
        this.Controls.Add(this.btnSabt);
        this.Controls.Add(this.txtPrice);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.btnStartNode);
        this.Controls.Add(this.lblTypeName);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.UcDebitSelector);
        this.Controls.Add(this.pnlPublicInfoMaster);
        this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmSelectWage";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "[انتخاب نوع عملیات انتقال]";
        this.FormClosing += new FormClosingEventHandler(this.frmSelectWage_FormClosing);
        this.KeyDown += new KeyEventHandler(this.frmSelectWage_KeyDown);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
