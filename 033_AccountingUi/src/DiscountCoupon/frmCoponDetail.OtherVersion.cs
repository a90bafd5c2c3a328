/*
 * Edits one coupon discount detail object passed in by the caller. The constructor keeps a mapped
 * snapshot of that object and starts SetDataAsync on a background task with a 60-second
 * cancellation token. SetDataAsync loads customers, starts the four search controls'
 * initialization, waits for the window handle and fills the controls on the UI thread. Clicking a
 * row in the side panel shows one of five stacked panels and highlights that row's label. OK
 * copies the control values and the four selected Guid lists into the same object and closes only
 * when validation reports no error; any other close rolls the object back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.DiscountCoupon.Uc;
using EntityCache.Business;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.DiscountCoupon
{
    /// <summary>
    /// جزییات کوپن تخفیف
    /// </summary>
    public partial class frmCoponDetail : AccountingBaseForm
    {
        #region ForReset
        /// <summary>
        /// Set at the start of Dispose, so a second call returns at once. Both
        /// frmCoponMain_FormClosed and btnCancel_OnClick call Dispose(true).
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Becomes true as soon as Dispose has begun, not only after base disposal finishes, so the
        /// background checks in SetDataAsync stop early.
        /// </summary>
        public bool IsDisposed { get { return base.IsDisposed || _isDisposed;}}
        /// <summary>
        /// The caller's own object, edited in place by btnOk_OnClick and by the rollback in
        /// Dispose.
        /// </summary>
        private CouponDiscountDetailBusiness _cls;
        /// <summary>
        /// Holds the result of mapping _cls when the dialog opened; if that mapping threw, it stays
        /// null.
        /// </summary>
        private CouponDiscountDetailBusiness _clsOrginal;
        /// <summary>
        /// Recorded before OK can assign a Guid. A new entry whose validation failed therefore
        /// already has a Guid, yet is still disposed if the dialog is then cancelled.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Created in the constructor with a 60000 ms timeout; SetDataAsync and the search
        /// controls' InitAsync calls receive its token.
        /// </summary>
        private CancellationTokenSource _token;
        /// <summary>
        /// The discount-type item currently selected in cbTypeDiscount, refreshed by
        /// bindTypeUse_CurrentChanged.
        /// </summary>
        public DitelDiscountTypeForDisplay Current { get; private set; }
        #endregion
        #region Constructor
        /// <summary>
        /// The whole body is wrapped in try, so a failure during rollback or disposal is logged and
        /// never thrown to the closing code.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // btnOk_OnClick sets DialogResult to OK before Close, so only a confirmed dialog
                // keeps its edits on _cls.
                if (base.DialogResult != DialogResult.OK)
                    try
                    {
                        // An entry whose Guid was empty when the dialog opened was never confirmed,
                        // so it is disposed rather than restored. Any other entry has _clsOrginal
                        // mapped onto it, with the arguments in the reverse order of the
                        // constructor's call.
                        if (_isNew)
                            _cls.Dispose();
                        else
                            CouponDiscountDetailMapper.Instans.MapAsync(ContextGuid, _clsOrginal, _cls);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }

                // Cancelling lets SetDataAsync and the InitAsync calls still running stop at their
                // next check instead of touching disposed controls.
                _token?.Cancel();
                _token?.Dispose();
                _token = null;

                // components owns bindTypeUse, which InitializeComponent creates with
                // this.components.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Started through Task.Run, so everything before BeginInvoke runs off the UI thread. Each
        /// disposal or cancellation check simply returns without an error.
        /// </summary>
        public async Task SetDataAsync(CancellationToken token = new())
        {
            try
            {
                // Customers are loaded once here and handed to SearchCustomer.InitAsync, instead
                // of that control loading them itself.
                var cust = await CusCompactBusiness.GetAllAsync(ContextGuid, system,token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var listType = new List<DitelDiscountTypeForDisplay>();
                // Every EnDiscountType value except Gift becomes a combo item, so Gift cannot be
                // chosen in this dialog.
                foreach (var item in Enum.GetValues(typeof(EnDiscountType)))
                    if ((EnDiscountType) (EnDiscountType)item !=EnDiscountType.Gift )
                    listType.Add(new DitelDiscountTypeForDisplay((EnDiscountType) (EnDiscountType)item));
                //اگر فرم بسته شده یا شروع به بسته شدن کرده از ادامه کار صرف نظر شود
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The four InitAsync calls are started without being awaited. Each receives the
                // EntityGuid of every entry already in the matching list of _cls, or null when
                // _cls or that list is null.
                Task.Run(()=>SearchProduct.InitAsync(ContextGuid, _cls?.ProductList?.Select(q=>q.EntityGuid).ToList(),token));
                Task.Run(()=>ucSearchProductGroup1.InitAsync(ContextGuid,  _cls?.ProductGroupList?.Select(q => q.EntityGuid).ToList(),token));
                Task.Run(() =>  SearchCustomer.InitAsync(ContextGuid,  _cls?.CustomerList?.Select(q => q.EntityGuid).ToList(), cust,token));
                Task.Run(() =>  ucSearchCustomerGroup1.InitAsync(ContextGuid,  _cls?.CustomerGroupList?.Select(q => q.EntityGuid).ToList(),token));
                // BeginInvoke needs a window handle, so this loop polls every 100 ms until the
                // handle exists. It gives up when the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Queues the control updates onto the UI thread; exceptions inside are caught and
                // logged there, because nothing awaits this delegate.
                BeginInvoke(new Func<Task>(async () =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {

                        // Setting the data source and then SelectedValue can raise
                        // bindTypeUse_CurrentChanged, which zeroes txtAmount.Price. The stored
                        // amounts are therefore assigned only after both.
                        bindTypeUse.DataSource = listType.ToSortableBindingList(token);
                        cbTypeDiscount.SelectedValue = _cls.EnDiscountType;
                        // Percent types show AmountPercent and Wage types show AmountPrice.
                        // Example: PercentWithGift with AmountPercent 10 shows 10. Any other type
                        // leaves the 0 set by CurrentChanged.
                        if (_cls.EnDiscountType == EnDiscountType.PercentWithoutGift ||_cls.EnDiscountType == EnDiscountType.PercentWithGift )
                           txtAmount.Price = (decimal)_cls.AmountPercent;
                        if (_cls.EnDiscountType == EnDiscountType.WageWithoutGift || _cls.EnDiscountType == EnDiscountType.WageWithGift )
                          txtAmount.Price = _cls.AmountPrice;
                        txtMinBuy.Price = _cls.MinBuy;
                        txtMinBuy.Title=Utilities.GetTranslate("حداقل خرید");
                        txtMaxBuy.Price = _cls.MaxBuy;
                        txtMaxBuy.Title =Utilities.GetTranslate("حداکثر خرید");
                        txtMaxDiscount.Price = _cls.MaxDiscountPrice;
                        txtMaxDiscount.Title =Utilities.GetTranslate("حداکثر تخفیف");
                        // Maximum discount stays editable only for percent types, the same rule
                        // bindTypeUse_CurrentChanged applies.
                        switch (_cls.EnDiscountType)
                        {
                            case EnDiscountType.PercentWithGift:
                            case EnDiscountType.PercentWithoutGift:
                                txtAmount.Title =Utilities.GetTranslate("درصد کوپن");
                                txtMaxDiscount.Enabled = true;
                                break;
                            case EnDiscountType.WageWithGift:
                            case EnDiscountType.WageWithoutGift:
                                txtAmount.Title =Utilities.GetTranslate("مبلغ کوپن");
                                txtMaxDiscount.Enabled = false;
                                break;
                        }

                        // CustomerContains true with at least one customer or customer group
                        // selects "only selected"; true with both lists empty or null selects
                        // "all"; false selects "selected excluded". btnOk_OnClick stores true for
                        // both of the first two choices, so they differ only by whether the lists
                        // are empty.
                        if (_cls.CustomerContains)
                        {
                            if (_cls.CustomerList?.Any()==true ||  _cls.CustomerGroupList?.Any()==true)
                                rbtnSelectedCustomersContains.Checked = true;
                            else
                                rbtnAllCustomersContains.Checked = true;
                        }
                        else
                        {
                            rbtnSelectedCustomersNotContains.Checked = true;
                        }

                        // Products follow the same three-way mapping as customers, using
                        // ProductList and ProductGroupList.
                        if (_cls.ProductContains)
                        {
                            if ( _cls.ProductList?.Any() == true || _cls.ProductGroupList?.Any()==true)
                                rbtnSelectedProductContains.Checked = true;
                            else
                                rbtnAllProductContains.Checked = true;
                        }
                        else
                        {
                            rbtnSelectedProductNotContains.Checked = true;
                        }
                        
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region Ctor - دایلوگ پر کردن جزییات تخفیف از نوع درصدی
        /// <summary>
        /// دایلوگ پر کردن جزییات تخفیف از نوع درصدی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="couponDiscountDetail">اطلاعات مربوط به جزییات کوپن تخفیف نوع درصدی</param>
        public frmCoponDetail(string contextGuid,CouponDiscountDetailBusiness couponDiscountDetail):base(contextGuid)
        {
            // Checked before InitializeComponent, so a null argument creates no controls.
            if(couponDiscountDetail == null) throw new NullReferenceException(nameof(couponDiscountDetail));
            try
            {
                InitializeComponent();
                // The five panels are stacked in flowLayoutPanel1 at y 0, 516, 1032, 1548 and
                // 2064. A FlowLayoutPanel skips hidden controls, so the single visible panel sits
                // at the top without scrolling.
                flowLayoutPanel1.AutoScroll = false;
                pnlInformation.Visible = true;
                _cls = couponDiscountDetail;
                _isNew = _cls.Guid == Guid.Empty;
                try
                {
                    // Blocks on the mapping task so the snapshot exists before any edit. A failure
                    // is only logged.
                    _clsOrginal = CouponDiscountDetailMapper.Instans.MapAsync(ContextGuid, _cls, _clsOrginal).GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }

                _token?.Cancel();
                // After 60000 ms, that is 60 seconds, SetDataAsync stops at its next check even
                // while the form is still open.
                _token = new CancellationTokenSource(60000);
                var token = _token.Token;
              
                // Not awaited, so the constructor returns before data is loaded.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #endregion
        #region Event Handler
        /// <summary>
        /// Any close passes through here, so a close without OK still reaches the rollback in
        /// Dispose.
        /// </summary>
        private void frmCoponMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Escape and F5 act like the Cancel and OK buttons, matching their captions.
        /// </summary>
        private void frmCoponMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                    btnCancel.PerformClick();
                if (e.KeyCode == Keys.F5)
                    btnOk.PerformClick();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Each of the five navigation handlers shows one panel and hides the other four. It
        /// colours its own label (65, 81, 220) and resets the others to (98, 116, 125), the label
        /// colour set in InitializeComponent. A row's label, icon and small picture all share one
        /// handler.
        /// </summary>
        private void picSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlInformation.Visible = true;
                this.pnlProductGroup.Visible = this.pnlCustomerGroup.Visible = false;
                this.pnlProduct.Visible = pnlCustomer.Visible = false;
                this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Product list row.
        /// </summary>
        private void picProduct_Click(object sender, EventArgs e)
        {
            try
            {
                this.pnlProduct.Visible = true;
                pnlCustomer.Visible = pnlInformation.Visible = false;
                this.pnlCustomerGroup.Visible = this.pnlProductGroup.Visible = false;
                this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Customer list row.
        /// </summary>
        private void picUesr_Click(object sender, EventArgs e)
        {
            try
            {
                pnlCustomer.Visible = true;
                this.pnlProduct.Visible = this.pnlInformation.Visible = false;
                this.pnlProductGroup.Visible = this.pnlCustomerGroup.Visible = false;
                this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Product group row, wired to lblProductGroup, picProductGroup and picIconProductGroup.
        /// </summary>
        private void picBlockProduct_Click(object sender, EventArgs e)
        {
            try
            {
                this.pnlProductGroup.Visible = true;
                this.pnlCustomer.Visible = this.pnlProduct.Visible = false;
                this.pnlCustomerGroup.Visible = pnlInformation.Visible = false;
                this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Customer group row, wired to lblCustomerGroup, picCustomerGroup and
        /// picIconCustomerGroup.
        /// </summary>
        private void picBlockUser_Click(object sender, EventArgs e)
        {
            try
            {
                this.pnlCustomerGroup.Visible = true;
                this.pnlCustomer.Visible = this.pnlProduct.Visible = false;
                this.pnlInformation.Visible = this.pnlProductGroup.Visible = false;
                this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Casts sender to Label, so it throws for any other control type.
        /// </summary>
        private void lbSetting_MouseEnter(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
        }
        private void lbSetting_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        }

        /// <summary>
        /// Writes straight into _cls, so a failed validation leaves _cls already changed; the
        /// rollback in Dispose covers a later cancel.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // The Guid, Modified and Status fields are set only for an entry that has no Guid
                // yet, so editing an existing entry keeps them.
                if (_cls.Guid == Guid.Empty)
                {
                    _cls.Guid = Guid.NewGuid();
                    _cls.Modified = DateTime.Now;
                    _cls.Status = true;
                }
                // The cast works because cbTypeDiscount uses DiscountType as its ValueMember.
                _cls.EnDiscountType = (EnDiscountType) cbTypeDiscount.SelectedValue;
                // AmountCoupon takes the entered value for percent and wage types alike;
                // txtAmount.Type decides how the value was entered.
                _cls.AmountCoupon = txtAmount.Price;
                _cls.MinBuy = txtMinBuy.Price;
                _cls.MaxBuy = txtMaxBuy.Price;
                _cls.MaxDiscountPrice = txtMaxDiscount.Price;
                if (rbtnAllCustomersContains.Checked || rbtnSelectedCustomersContains.Checked)
                    _cls.CustomerContains = true;
                else
                    _cls.CustomerContains = false;
                if (rbtnAllProductContains.Checked || rbtnSelectedProductContains.Checked)
                    _cls.ProductContains = true;
                else
                    _cls.ProductContains = false;
                // Lists are added in the order product, product group, customer, customer group.
                // Only the first call leaves isReplace at its default; the other three pass false.
                await _cls.AddEntityGuidListAsync(SearchProduct.SelectedGuidList , EntityPart.Product);
                await _cls.AddEntityGuidListAsync(ucSearchProductGroup1.SelectedGuidList , EntityPart.ProductGroup ,isReplace: false);
                await _cls.AddEntityGuidListAsync(SearchCustomer.SelectedGuidList , EntityPart.Customer ,isReplace: false);
                await _cls.AddEntityGuidListAsync(ucSearchCustomerGroup1.SelectedGuidList , EntityPart.CustomerGroup ,isReplace: false);
                // Validation messages are merged into res, so HasError in finally reflects both
                // validation and any exception.
                res.AddReturnedValue(await  _cls.CheckValidationAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // On error the message is shown and the dialog stays open for correction. On
                // success DialogResult is set before Close, so Dispose keeps the edits.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosed, which already calls Dispose(true); the explicit call
                // after it returns at once through _isDisposed.
                DialogResult = DialogResult.Cancel;
                Close();
                Dispose(true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// lblProductGroup also has Click wired to picBlockProduct_Click; this handler sets the
        /// same highlight colour again.
        /// </summary>
        private void lblProductGroup_MouseClick(object sender, MouseEventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
        }
        /// <summary>
        /// Runs whenever the selected discount type changes, including when SetDataAsync sets the
        /// data source. Price is reset to 0 so a value entered in one mode is not reused in
        /// another. Example: switching from a percent type holding 10 to a wage type leaves 0 as an
        /// amount, with maximum discount disabled.
        /// </summary>
        private void bindTypeUse_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                txtAmount.Price = 0;
                // Both controls are enabled first, and the branches then set txtMaxDiscount again.
                // lblMaxDiscountTitle stays enabled, and a type matching neither branch keeps only
                // this reset.
                this.txtMaxDiscount.Enabled = this.lblMaxDiscountTitle.Enabled = true;
                Current = ((DitelDiscountTypeForDisplay)bindTypeUse.Current);
                if (Current.DiscountType == EnDiscountType.PercentWithGift || Current.DiscountType == EnDiscountType.PercentWithoutGift)
                {
                    txtAmount.Type = EnWageCalculationMethod.Percent;
                    txtAmount.Title = Utilities.GetTranslate("درصد کوپن");
                    lblCouponAmount.Visible = true;
                    txtAmount.Visible = true;
                    lblCouponAmount.Text = Utilities.GetTranslate("درصد کوپن:");
                    ucSelectGift.Visible = false;
                    txtMaxDiscount.Enabled = true;
                }
                if (Current.DiscountType == EnDiscountType.WageWithGift || Current.DiscountType == EnDiscountType.WageWithoutGift)
                {
                    txtAmount.Type = EnWageCalculationMethod.Amount;
                    txtAmount.Title = Utilities.GetTranslate("مبلغ کوپن");
                    lblCouponAmount.Visible = true;
                    txtAmount.Visible = true;
                    lblCouponAmount.Text = Utilities.GetTranslate("مبلغ کوپن:");
                    ucSelectGift.Visible = false;
                    txtMaxDiscount.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Wired to ucSelectGift.Load in InitializeComponent; the body is empty.
        /// </summary>
        private void ucSelectGift_Load(object sender, EventArgs e)
        {
        }
        #endregion
        }
}
