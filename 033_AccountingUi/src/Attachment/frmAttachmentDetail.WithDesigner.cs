/*
 * Shows a dialog that summarizes one accounting document, given by AsType and AsGuid, and takes an
 * amount to attach to the document SanadGuid. The constructor stores its arguments and starts
 * InitAsync on the thread pool. InitAsync loads the matching report, totals the amounts already
 * attached, waits for the window handle and then fills pnlContant with rows through CreateControl
 * on the UI thread. Clicking the first row opens the full document in its own form. OK checks the
 * entered amount against TotalSum, Remain and freshly queried relations, and closes with
 * DialogResult.OK only when no check fails.
 */
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.UC;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using AccountingDal.Settings;
using AccountingUi.factor;
using AccountingUi.Khazane;
using System.Threading;

namespace AccountingUi.Attachment
{
    /// <summary>
    /// Callers read Price after an OK result; btnOk_OnClick is the only place that sets it.
    /// </summary>
    public class frmAttachmentDetail : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose; IsDisposed combines it with the base flag so the background loader and
        /// UI callbacks can stop once the form is gone.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel pnlContant;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcButtons btnExit;
        private System.Windows.Forms.Label label1;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;

        public new bool IsDisposed => this._isDisposed || base.IsDisposed;

        public Guid AsGuid { get; private set; }

        public Document AsType { get; private set; }

        public OrderReportBusiness OrderItem { get; private set; }

        public ReceptionReportBusiness ReceptionItem { get; private set; }

        public PardakhtReportBusiness PardakhtItem { get; private set; }

        public decimal Price { get; private set; }

        public decimal Remain { get; private set; }

        public decimal InRelatedSum { get; private set; }

        public Guid SanadGuid { get; private set; }

        /// <summary>
        /// Stays at zero or above: TotalSum 1000 with InRelatedSum 300 gives 700, InRelatedSum 1200
        /// gives 0, and a null Item or a TotalSum of 0 gives 0.
        /// </summary>
        public decimal SanadRemain
        {
            get
            {
                if ((Item?.TotalSum ?? 0M) <= 0M) return 0M;
                var val = Item.TotalSum - InRelatedSum;
                if (val <= 0M) return 0M;
                return val;
            }
        }

        /// <summary>
        /// Points at whichever report InitAsync loaded; it stays null if that load returned null or
        /// threw.
        /// </summary>
        public IEntityAttachment Item { get; private set; }

        /// <summary>
        /// Runs off the UI thread, so it only touches controls inside BeginInvoke. Every exception
        /// is logged and swallowed, which leaves the panel empty.
        /// </summary>
        private async Task InitAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                // Reception and Pardakht each use their own report business; the listed buy-side
                // types all load an order report.
                switch (this.AsType)
                {
                    case Document.Reception:
                        this.ReceptionItem = await ReceptionReportBusiness.GetAsync(ContextGuid, AsGuid, token);
                        // Returning before Item is set leaves the detail rows unfilled.
                        if (this.ReceptionItem == null) return;
                        this.Item = this.ReceptionItem;
                        break;
                    case Document.Pardakht:
                        this.PardakhtItem = await PardakhtReportBusiness.GetAsync(ContextGuid, AsGuid, token);
                        if (this.PardakhtItem == null) return;
                        this.Item = this.PardakhtItem;
                        break;
                    case Document.RequestForQuotationBuyer:
                    case Document.QuotationForInquiryBuyer:
                    case Document.BuyInvoice:
                    case Document.IndividualInvoice:
                    case Document.FreeReturns:
                    case Document.ReturnedFromBuy:
                    case Document.ReceiptItemBuy:
                    case Document.DeliveryNoteToSupplier:
                    case Document.IncompleteBuy:
                        this.OrderItem = await OrderBusiness.GetReportAsync(ContextGuid, AsGuid, token);
                        if (this.OrderItem == null) return;
                        this.Item = this.OrderItem;
                        break;
                    default:
                        // Other document types throw; the outer catch logs the exception and the
                        // form stays empty.
                        throw new NotImplementedException();
                }

                if (this.IsDisposed || token.IsCancellationRequested) return;


                // Rows already attached to this document are summed in full. Relation rows are
                // summed too, but rows whose SanadGuid equals this form's SanadGuid are left out
                // so the current attachment is not counted twice.
                var relatedList = await TableRelationShipBusiness.GetAllRelatedSanadAsync(ContextGuid, AsGuid, AsType);
                var relationList = await TableRelationShipBusiness.GetAllInRelationSanadAsync(ContextGuid, AsGuid, AsType);
                relationList = relationList?.Where(q => q.SanadGuid != SanadGuid);
                this.InRelatedSum =
                    (relatedList?.Sum(q => q.Price) ?? 0M) +
                    (relationList?.Sum(q => q.Price) ?? 0M);

                // BeginInvoke needs a window handle, and the constructor starts this method before
                // the form is shown, so it polls every 100 ms until the handle exists.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested) return;
                }
                if (this.IsDisposed || token.IsCancellationRequested || Item == null) return;
                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may have closed between queuing and running
                    // this delegate.
                    if (this.IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Rows are added in this order. Only the first row, the document type,
                        // gets the click handler.
                        this.pnlContant.Controls.Clear();
                        this.CreateControl("نوع سند:".GetTranslate(), this.AsType.GetDisplay(), true);
                        this.CreateControl("تاریخ صدور:".GetTranslate(), this.Item.DateSh);
                        this.CreateControl("شماره برگه:".GetTranslate(), this.Item.Id2.ToString());
                        this.CreateControl("طرف حساب:".GetTranslate(), this.Item.TafsilName);
                        this.CreateControl("جمع کل:".GetTranslate(), this.Item.TotalSum.ToString("N0"));
                        this.CreateControl("جمع پیوست شده:".GetTranslate(), this.InRelatedSum.ToString("N0"));
                        this.CreateControl("مانده قابل پیوست:".GetTranslate(), this.SanadRemain.ToString("N0"));
                        // Focus lands on the amount box so Space can fill it with SanadRemain
                        // right away.
                        this.txtPrice.Focus();
                    }
                    catch (Exception ex1)
                    {
                        Log.Error(ex1, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds one fixed-size title/value label in the application font and appends it to the
        /// flow panel. With handleClick, clicking the row opens the document through C1_OnClick.
        /// </summary>
        private void CreateControl(string title, string value, bool handleClick = false)
        {
            try
            {
                var item = new UcLabel
                {
                    Title = title,
                    TitleForeColor = System.Drawing.Color.Black,
                    Value = value,
                    ValueForeColor = System.Drawing.Color.Black,
                    Width = 283,
                    Height = 29,
                    Font = ApllicationSettings.APPSettings.Font
                };
                if (handleClick)
                {
                    item.OnClick += this.C1_OnClick;
                }

                this.pnlContant.Controls.Add(item);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reloads the full document for AsType and opens it as a child of this dialog. Reception
        /// and Pardakht open frmKhazane; every other type opens FRM_Factor with the current
        /// cashier. A null load does nothing.
        /// </summary>
        private async void C1_OnClick(object sender, EventArgs e)
        {
            try
            {
                switch (this.AsType)
                {
                    case Document.Reception:
                        var reception = await ReceptionBusiness.GetAsync(ContextGuid, AsGuid, this.system,
                            order: null);
                        if (reception == null) return;
                        await new Khazane.frmKhazane(ContextGuid, reception).ShowAsync(this);
                        return;
                    case Document.Pardakht:
                        var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, AsGuid, true);
                        if (pardakht == null) return;
                        await new Khazane.frmKhazane(ContextGuid, pardakht).ShowAsync(this);
                        return;
                    default:
                        var order = await OrderBusiness.GetAsync(ContextGuid, AsGuid, this.AsType, true);
                        if (order == null) return;
                        await new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), this.ContextGuid, order).ShowAsync(this);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The flag makes a second call return at once. FormClosed already calls Dispose(true), so
        /// the usual dispose after closing is skipped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed) return;

                this._isDisposed = true;

                this.components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// remain is the upper bound for the amount, and price pre-fills the amount box. Loading
        /// starts here without being awaited, so the constructor returns before any data arrives.
        /// </summary>
        public frmAttachmentDetail(string contextGuid, Guid sanadGuid, Guid asGuid, Document asType, decimal remain,
            decimal price = 0) : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();

                this.AsGuid = asGuid;
                this.AsType = asType;
                this.Remain = remain;
                this.txtPrice.Value = price;
                this.SanadGuid = sanadGuid;
                Task.Run(() => this.InitAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, which also sets the flag that stops a still-running
        /// InitAsync.
        /// </summary>
        private void frmAttachmentDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        private void frmAttachmentDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.btnExit.PerformClick();
                        break;
                    // Space fills the amount box with the largest amount still attachable, but
                    // only while the box has focus, so Space typed elsewhere is not caught.
                    case Keys.Space when this.txtPrice.Focused:
                        this.txtPrice.Value = this.SanadRemain;
                        break;
                    case Keys.F5:
                        this.btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                base.DialogResult = DialogResult.Cancel;
                base.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs every check and collects all errors into res, so the user sees them together. The
        /// finally block decides between showing the errors and closing with OK.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                this.Price = this.txtPrice.Value;
                // Each check only adds an error, and later checks still run after a failure.
                if (Price > Item.TotalSum)
                {
                    res.AddError("مبلغ پیوست شده از جمع سند نمی تواند بیشتر باشد".GetTranslate());
                }
                if (Price > Remain)
                {
                    res.AddError($"مبلغ پیوست شده از مبلغ باقیمانده ({Remain:N0}) نمی تواند بیشتر باشد".GetTranslate());
                }

                // Queried again instead of reusing InRelatedSum, so relations saved since the form
                // opened are counted. As in InitAsync, rows for the current SanadGuid are
                // excluded.
                var relationList = await TableRelationShipBusiness.GetAllInRelationSanadAsync(ContextGuid, AsGuid, AsType);
                relationList = relationList?.Where(q => q.SanadGuid != SanadGuid);
                if (relationList != null && relationList.Any())
                {
                    var inRelationsSum = relationList.Sum(q => q.Price);
                    // An error is raised when other attachments already cover the whole document.
                    if (inRelationsSum >= Item.TotalSum)
                        res.AddError("جمع اسناد پیوست شده به سند جاری از جمع سند نمی تواند بیشتر باشد".GetTranslate());
                    // With TotalSum 1000 and other attachments of 600, only 400 is left, so a
                    // Price of 500 adds this error.
                    if (Item.TotalSum - inRelationsSum < Price)
                        res.AddError("مبلغ وارد شده از مبلغ با قی مانده جهت پیوست نمی تواند بیشتر باشد"
                            .GetTranslate());
                }
            }
            catch (Exception ex1)
            {
                Log.Error(ex1, "");
                // The exception goes into res, so the finally shows it instead of closing with OK.
                res.AddReturnedValue(ex1);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Builds the fixed layout: the detail panel on top, then the amount label and box, then OK
        /// and Cancel at the bottom. The amount box is limited to 19 characters and formatted with
        /// N0.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAttachmentDetail));
            this.pnlContant = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.btnExit = new FormCustom.UC.UcButtons();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.SuspendLayout();
            // 
            // pnlContant
            // 
            this.pnlContant.Location = new System.Drawing.Point(12, 12);
            this.pnlContant.Name = "pnlContant";
            this.pnlContant.Size = new System.Drawing.Size(311, 378);
            this.pnlContant.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnOk.DisplayText = "[تایید (F5)]";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(12, 472);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(311, 37);
            this.btnOk.TabIndex = 0;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb Black", 12F, System.Drawing.FontStyle.Bold);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Ok;
            this.btnOk.OnClick += this.btnOk_OnClick;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnExit.DisplayText = "[انصراف (Esc)]";
            this.btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new System.Drawing.Point(12, 519);
            this.btnExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnExit.Size = new System.Drawing.Size(311, 37);
            this.btnExit.TabIndex = 3;
            this.btnExit.TitleFont = new System.Drawing.Font("PeydaWeb Black", 12F, System.Drawing.FontStyle.Bold);
            this.btnExit.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btnExit.OnClick += this.btnExit_OnClick;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.Location = new System.Drawing.Point(225, 404);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 26);
            this.label1.TabIndex = 4;
            this.label1.Text = "[مبلغ پیوست شده:]";
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtPrice.BackColor = System.Drawing.Color.White;
            this.txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPrice.CurrencyFormat = "N0";
            this.txtPrice.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold);
            this.txtPrice.ForeColor = System.Drawing.Color.Black;
            this.txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = true;
            this.txtPrice.HandleKeydown = false;
            this.txtPrice.Location = new System.Drawing.Point(12, 397);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new System.Drawing.Size(207, 34);
            this.txtPrice.TabIndex = 5;
            this.txtPrice.Text = "0";
            this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 10000;
            this.txtPrice.Value = 0M;
            // 
            // frmAttachmentDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 561);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pnlContant);
            this.Controls.Add(this.btnExit);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAttachmentDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مشخصات برگه پیوست شده";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAttachmentDetail_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAttachmentDetail_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
