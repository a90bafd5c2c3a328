/*
 * A WinForms dialog that edits one coupon discount detail object in place. The constructor
 * snapshots the object into _clsOrginal through the mapper. It then starts SetDataAsync on a
 * background task with a 60-second token, which prepares lookup lists, starts the four search
 * controls, waits for the window handle and fills the controls on the UI thread. The side labels
 * and icons switch which of five panels is shown. OK copies control values back into _cls,
 * validates, and closes with DialogResult.OK only when there is no error. Any other close reaches
 * Dispose, which rolls the edit back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.DiscountCoupon.Uc;
using EntityCache.Business;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer.Models.CouponDiscount;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.DiscountCoupon
{
    /// <summary>
    /// The dialog works on the caller's object directly rather than on a copy, so the caller sees
    /// the OK result in the instance it passed in.
    /// </summary>
    public class frmCoponDetail : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return at once. Both FormClosed and
        /// btnCancel call Dispose(true).
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// The detail being edited. It is mutated by btnOk_OnClick and restored or disposed in
        /// Dispose.
        /// </summary>
        private CouponDiscountDetailBusiness _cls;
        /// <summary>
        /// Snapshot of _cls taken in the constructor, used to restore an existing detail on cancel.
        /// It stays null if the mapping throws.
        /// </summary>
        private CouponDiscountDetailBusiness _clsOrginal;
        /// <summary>
        /// Captured before btnOk_OnClick assigns a Guid. A new detail that fails validation and is
        /// then cancelled is therefore still disposed rather than restored.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// Created in the constructor with a 60-second timeout. Its token bounds SetDataAsync and
        /// the search controls' InitAsync calls.
        /// </summary>
        private CancellationTokenSource _token;

        private IContainer components;
        private BindingSource bindTypeUse;
        private Panel panel1;
        private Panel panel3;
        private PictureBox pictureBox1;
        private PictureBox picCustomerGroup;
        private PictureBox picIconCustomerGroup;
        private Label lblCustomerGroup;
        private PictureBox picProductGroup;
        private PictureBox picIconProductGroup;
        private Label lblProductGroup;
        private PictureBox picCustomer;
        private PictureBox picIconCustomer;
        private Label lblCustomer;
        private PictureBox picProduct;
        private PictureBox picIconProduct;
        private Label lblProduct;
        private PictureBox picSetting;
        private PictureBox picIconSetting;
        private Label lbSetting;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlInformation;
        private UcPercentAmount txtMaxBuy;
        private UcPercentAmount txtMinBuy;
        private Label lblMaxDiscountTitle;
        private Label label15;
        private Label label16;
        private Label lblCouponAmount;
        private ComboBox cbTypeDiscount;
        private Label label20;
        private UcGroupBox ucGroupBox3;
        private Panel pnlProduct;
        private UcSearchProduct SearchProduct;
        private Panel pnlCustomer;
        private UcSearchCustomer SearchCustomer;
        private Panel pnlProductGroup;
        private Panel pnlCustomerGroup;
        private UcPercentAmount txtMaxDiscount;
        private UcPercentAmount txtAmount;
        private UcSearchProductGroup ucSearchProductGroup1;
        private UcSearchCustomerGroup ucSearchCustomerGroup1;
        private UcGroupBox ucGroupBox1;
        private Panel panel2;
        private Panel panel4;
        private UcGroupBox ucGroupBox2;
        private RadioButton rbtnSelectedCustomersNotContains;
        private RadioButton rbtnSelectedCustomersContains;
        private RadioButton rbtnAllCustomersContains;
        private RadioButton rbtnSelectedProductNotContains;
        private RadioButton rbtnSelectedProductContains;
        private RadioButton rbtnAllProductContains;
        private Panel pnlGardesh;
        private UcPercentAmount txtEndGardeshPrice;
        private Label label2;
        private UcPercentAmount txtStartGardeshPrice;
        private Label label1;
        private Label label18;
        private ComboBox cmbAffectiveDays;
        private BindingSource GardeshPriodBindingSource;

        /// <summary>
        /// Hides the base property so the background checks in SetDataAsync also see this form's
        /// own flag. That flag is set before base.Dispose runs.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _isDisposed; }
        }
        /// <summary>
        /// Updated by bindTypeUse_CurrentChanged_1 to the discount type row currently selected in
        /// cbTypeDiscount.
        /// </summary>
        public  CouponDiscountDetailTypeForDisplay Current { get; private set; }
        /// <summary>
        /// The _isDisposed guard makes this idempotent. The restore step reads DialogResult, so
        /// btnOk_OnClick must set OK before closing for the edits to be kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Any close other than OK undoes the edit. A detail that was never saved (Guid
                // empty when the dialog opened) is disposed, and an existing one has _clsOrginal mapped back onto
                // _cls. Errors are only logged, so closing never throws.
                if (DialogResult != DialogResult.OK)
                    try
                    {
                        if (_isNew)
                        {
                            _cls.Dispose();
                        }
                        else
                        {
                            CouponDiscountDetailMapper.Instans.MapAsync(ContextGuid, _clsOrginal, _cls);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                // Cancelling makes SetDataAsync leave at its next IsDisposed or token check, and
                // stops the search controls' pending loads.
                _token?.Cancel();
                _token?.Dispose();
                _token = null;
                // Releases the designer's container, which owns both binding sources.
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread, started from the constructor. Only the BeginInvoke
        /// callback touches controls. Every exception is logged and swallowed, so a failed load
        /// leaves the form partly filled instead of closing it.
        /// </summary>
        public async Task SetDataAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                // Loaded once and handed only to SearchCustomer.InitAsync. The other search
                // controls get no preloaded list.
                var cust =
                    await CusCompactBusiness.GetAllAsync(ContextGuid, system, token);
                

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The discount-type list leaves out None, so the combo never offers it. The period
                // list below includes every EnCouponGardesh value.
                List<CouponDiscountDetailTypeForDisplay> listType = new List<CouponDiscountDetailTypeForDisplay>();
                foreach (EnDiscountType dis in Enum.GetValues(typeof(EnDiscountType)))
                    if (dis != EnDiscountType.None)
                        listType.Add(new CouponDiscountDetailTypeForDisplay(dis));
                List<CouponDiscountDetailAffectiveGardesh> list =
                    new List<CouponDiscountDetailAffectiveGardesh>();
                foreach (EnCouponGardesh gardesh in Enum.GetValues(typeof(EnCouponGardesh)))
                    list.Add(new CouponDiscountDetailAffectiveGardesh(gardesh));

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The four InitAsync tasks are started and not awaited, so they run alongside the
                // handle wait. Each receives the guids already stored in the matching list of
                // _cls, or null when that list is null.
                Task.Run(() => SearchProduct.InitAsync(ContextGuid,
                    _cls?.ProductList?.Select(q => q.EntityGuid).ToList(), token: token));
                Task.Run(() => ucSearchProductGroup1.InitAsync(ContextGuid,
                    _cls?.ProductGroupList?.Select(q => q.EntityGuid).ToList(), token: token));
                Task.Run(() => SearchCustomer.InitAsync(ContextGuid,
                    _cls?.CustomerList?.Select(q => q.EntityGuid).ToList(), cust, token));
                Task.Run(() => ucSearchCustomerGroup1.InitAsync(ContextGuid,
                    _cls?.CustomerGroupList?.Select(q => q.EntityGuid).ToList(), token: token));
                // BeginInvoke needs a window handle. The loop polls every 100 ms and gives up if
                // the form is disposed or the 60-second token fires first.
                while (!IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Posts the fill to the UI thread. The callback checks again because the form can
                // close between posting and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        txtMinBuy.Init(ContextGuid, EnWageCalculationMethod.Price);
                        txtMaxBuy.Init(ContextGuid, EnWageCalculationMethod.Price);
                        txtAmount.Init(ContextGuid, EnWageCalculationMethod.Price);
                        txtMaxDiscount.Init(ContextGuid, EnWageCalculationMethod.Price);
                        txtStartGardeshPrice.Init(ContextGuid, EnWageCalculationMethod.Price);
                        txtEndGardeshPrice.Init(ContextGuid, EnWageCalculationMethod.Price);
                        // Assigning the data source and SelectedValue fires
                        // bindTypeUse_CurrentChanged_1, which zeroes txtAmount. For that reason
                        // the stored amount is written only after the type is selected.
                        bindTypeUse.DataSource = listType?.ToSortableBindingList(token);
                        GardeshPriodBindingSource.DataSource = list?.ToSortableBindingList(token);
                        cbTypeDiscount.SelectedValue = _cls.EnDiscountType;
                        // The amount comes from AmountPercent for the two percent types and from
                        // AmountPrice for the two price types. For example, Percent with
                        // AmountPercent 15 shows 15. For any other type, txtAmount keeps the 0 set
                        // by the selection handler.
                        if (_cls.EnDiscountType == EnDiscountType.PercentWage ||
                            _cls.EnDiscountType == EnDiscountType.Percent)
                            txtAmount.SetInputPrice((decimal)_cls.AmountPercent);
                        if (_cls.EnDiscountType == EnDiscountType.PriceWage ||
                            _cls.EnDiscountType == EnDiscountType.Price)
                            txtAmount.SetInputPrice(_cls.AmountPrice);
                        txtMinBuy.SetInputPrice(_cls.MinBuy);
                        txtMinBuy.Title = "حداقل خرید".GetTranslate();
                        txtMaxBuy.SetInputPrice(_cls.MaxBuy);
                        txtMaxBuy.Title = "حداکثر خرید".GetTranslate();
                        txtMaxDiscount.SetInputPrice(_cls.MaxDiscountPrice);
                        txtMaxDiscount.Title = "حداکثر تخفیف".GetTranslate();
                        txtStartGardeshPrice.Title = "کمینه گردش".GetTranslate();
                        txtEndGardeshPrice.Title = "بیشینه گردش".GetTranslate();
                        // Percent types enable txtMaxDiscount and price types disable it. The
                        // title prefix is built from the master's type display name.
                        switch (_cls.EnDiscountType)
                        {
                            case EnDiscountType.PercentWage:
                            case EnDiscountType.Percent:
                                txtAmount.Title = $"درصد {_cls.Master.Type.GetDisplay()}".GetTranslate();
                                txtMaxDiscount.Enabled= true;
                                break;
                            case EnDiscountType.PriceWage:
                            case EnDiscountType.Price:
                                txtAmount.Title = $"مبلغ {_cls.Master.Type.GetDisplay()}".GetTranslate();
                                txtMaxDiscount.Enabled = false;
                                break;
                        }

                        // The turnover range and period fields are shown only for Gardesh masters.
                        // For other masters they stay hidden but are still filled below.
                        pnlGardesh.Visible = _cls.Master.Type == EnCouponType.Gardesh;
                        // This mapping is the inverse of the one in btnOk_OnClick; for example, 90
                        // selects ThreeMonth. A value of 0 or less leaves the combo as bound. Any
                        // other day count throws, and the catch below logs it and skips the
                        // remaining fill, including the radio buttons.
                        if (_cls.GardeshAffectiveDays > 0)
                            switch (_cls.GardeshAffectiveDays)
                            {
                                case 7:
                                    cmbAffectiveDays.SelectedValue=EnCouponGardesh.Week;
                                    break;
                                case 30:
                                    cmbAffectiveDays.SelectedValue = EnCouponGardesh.OneMonth;
                                    break;
                                case 90:
                                    cmbAffectiveDays.SelectedValue = EnCouponGardesh.ThreeMonth;
                                    break;
                                case 180:
                                    cmbAffectiveDays.SelectedValue = EnCouponGardesh.SixMonth;
                                    break;
                                case 270:
                                    cmbAffectiveDays.SelectedValue = EnCouponGardesh.NineMonth;
                                    break;
                                case 365:
                                    cmbAffectiveDays.SelectedValue = EnCouponGardesh.OneYear;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException(nameof(_cls.GardeshAffectiveDays));
                            }

                        txtStartGardeshPrice.SetInputPrice(_cls.GardeshStartPrice);
                        txtEndGardeshPrice.SetInputPrice(_cls.GardeshEndPrice);
                        // Three radio buttons are derived from one flag plus the lists. With
                        // CustomerContains true and both the customer and customer-group lists
                        // empty or null, the "all" option is checked. With either list non-empty,
                        // the "selected contain" option is checked. With the flag false, the "not
                        // contain" option is checked.
                        if (_cls.CustomerContains)
                        {
                            if (_cls.CustomerList?.Any() != true && _cls.CustomerGroupList?.Any() != true)
                            {
                                rbtnAllCustomersContains.Checked = true;
                            }
                            else
                            {
                                rbtnSelectedCustomersContains.Checked = true;
                            }
                        }
                        else
                        {
                            rbtnSelectedCustomersNotContains.Checked = true;
                        }

                        // The same three-way choice as for customers, applied to ProductContains
                        // and the product and product-group lists.
                        if (_cls.ProductContains)
                        {
                            if (_cls.ProductList?.Any() != true && _cls.ProductGroupList?.Any() != true)
                            {
                                rbtnAllProductContains.Checked = true;
                            }
                            else
                            {
                                rbtnSelectedProductContains.Checked = true;
                            }
                        }
                        else
                        {
                            rbtnSelectedProductNotContains.Checked = true;
                        }

                        
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// A null detail throws before any setup. Errors after that are logged, and the form is
        /// still constructed.
        /// </summary>
        public frmCoponDetail(string contextGuid,CouponDiscountDetailBusiness couponDiscountDetail) : base(contextGuid)
        {
            if (couponDiscountDetail == null)
                throw new NullReferenceException("couponDiscountDetail");
            try
            {
                InitializeComponent();
                // Overrides the designer's AutoScroll = true. Only one full-height panel is
                // visible at a time.
                flowLayoutPanel1.AutoScroll = false;
                pnlInformation.Visible = true;
                _cls = couponDiscountDetail;
                // An empty Guid marks a detail that has never been saved. Dispose uses this flag
                // to choose between disposing and restoring.
                _isNew = _cls.Guid == Guid.Empty;
                Text = $"جزئیات {_cls.Master.Type.GetDisplay()}".GetTranslate();
                try
                {
                    // Blocks on the mapper to copy _cls into a fresh snapshot before any control
                    // can change it. _clsOrginal is null here, so the mapper receives null as its
                    // target.
                    _clsOrginal = CouponDiscountDetailMapper.Instans.MapAsync(ContextGuid, _cls, _clsOrginal).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                // 60000 ms is 60 seconds. After that, SetDataAsync stops at its next check even if
                // the form is still open.
                _token = new CancellationTokenSource((int)60000);
                var token = _token.Token;
                // Fire-and-forget. The local token is captured so the lambda never reads _token
                // after Dispose sets it to null.
                Task.Run(() => SetDataAsync(token));

            }catch (Exception e)
            {
                Log.Error(e, "");
            }
         
        }

        /// <summary>
        /// Every way of closing the form runs Dispose, so the rollback in Dispose also happens when
        /// the window's close box is used.
        /// </summary>
        private void frmCoponMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Escape and F5 go through the buttons' PerformClick, so they follow exactly the same
        /// paths as clicking Cancel or OK.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each of the five navigation handlers shows one panel, hides the other four, paints its
        /// label with the active colour (65, 81, 220) and resets the rest to grey (98, 116, 125).
        /// Because flowLayoutPanel1 leaves hidden panels out of its layout, the visible panel sits
        /// at the top.
        /// </summary>
        private void picSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlInformation.Visible = true;
                pnlProductGroup.Visible = pnlCustomerGroup.Visible = false;
                pnlProduct.Visible = pnlCustomer.Visible = false;
                lbSetting.ForeColor = Color.FromArgb(65, 81, 220);
                lblProduct.ForeColor = Color.FromArgb(98, 116, 125);
                lblProductGroup.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomer.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomerGroup.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the product search panel. It is wired to lblProduct, picProduct and
        /// picIconProduct.
        /// </summary>
        private void picProduct_Click(object sender, EventArgs e)
        {
            try
            {
                pnlProduct.Visible = true;
                pnlCustomer.Visible = pnlInformation.Visible = false;
                pnlCustomerGroup.Visible = pnlProductGroup.Visible = false;
                lblProduct.ForeColor = Color.FromArgb(65, 81, 220);
                lbSetting.ForeColor = Color.FromArgb(98, 116, 125);
                lblProductGroup.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomer.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomerGroup.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the customer search panel. It is wired to lblCustomer, picCustomer and
        /// picIconCustomer.
        /// </summary>
        private void picUesr_Click(object sender, EventArgs e)
        {
            try
            {
                pnlCustomer.Visible = true;
                pnlProduct.Visible = pnlInformation.Visible = false;
                pnlProductGroup.Visible = pnlCustomerGroup.Visible = false;
                lblCustomer.ForeColor = Color.FromArgb(65, 81, 220);
                lbSetting.ForeColor = Color.FromArgb(98, 116, 125);
                lblProduct.ForeColor = Color.FromArgb(98, 116, 125);
                lblProductGroup.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomerGroup.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the product group panel. It is wired to lblProductGroup, picProductGroup and
        /// picIconProductGroup.
        /// </summary>
        private void picBlockProduct_Click(object sender, EventArgs e)
        {
            try
            {
                pnlProductGroup.Visible = true;
                pnlCustomer.Visible = pnlProduct.Visible = false;
                pnlCustomerGroup.Visible = pnlInformation.Visible = false;
                lblProductGroup.ForeColor = Color.FromArgb(65, 81, 220);
                lbSetting.ForeColor = Color.FromArgb(98, 116, 125);
                lblProduct.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomer.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomerGroup.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the customer group panel. It is wired to lblCustomerGroup, picCustomerGroup and
        /// picIconCustomerGroup.
        /// </summary>
        private void picBlockUser_Click(object sender, EventArgs e)
        {
            try
            {
                pnlCustomerGroup.Visible = true;
                pnlCustomer.Visible = pnlProduct.Visible = false;
                pnlInformation.Visible = pnlProductGroup.Visible = false;
                lblCustomerGroup.ForeColor = Color.FromArgb(65, 81, 220);
                lbSetting.ForeColor = Color.FromArgb(98, 116, 125);
                lblProduct.ForeColor = Color.FromArgb(98, 116, 125);
                lblProductGroup.ForeColor = Color.FromArgb(98, 116, 125);
                lblCustomer.ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Any exception in the inner block is logged and added to res. The finally block then
        /// either shows the errors and leaves the dialog open for correction, or sets OK and
        /// closes.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res =
                new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    // Identity, timestamp and status are set only while the Guid is empty. A
                    // second OK after a failed validation therefore keeps the first Guid and
                    // Modified value.
                    if (_cls.Guid == Guid.Empty)
                    {
                        _cls.Guid = Guid.NewGuid();
                        _cls.Modified = DateTime.Now;
                        _cls.Status = true;
                    }

                    _cls.EnDiscountType =
                        (EnDiscountType)cbTypeDiscount.SelectedValue;
                    // The single amount field is stored in AmountCoupon whatever the selected type
                    // is, whether percent or price.
                    _cls.AmountCoupon = txtAmount.InputPrice;
                    _cls.MinBuy = txtMinBuy.InputPrice;
                    _cls.MaxBuy =
                        txtMaxBuy.InputPrice;
                    _cls.MaxDiscountPrice =
                        txtMaxDiscount.InputPrice;
                    _cls.GardeshStartPrice =
                        txtStartGardeshPrice.InputPrice;
                    _cls.GardeshEndPrice =
                        txtEndGardeshPrice.InputPrice;
                    // Coupon masters always store 0 days. Other masters map the selected period,
                    // for example SixMonth to 180. A null selection leaves the previous day count
                    // in place.
                    if(_cls.Master.Type== EnCouponType.Coupon)
                        _cls.GardeshAffectiveDays = 0;
                    else if (cmbAffectiveDays.SelectedValue != null)
                        switch ((EnCouponGardesh)cmbAffectiveDays.SelectedValue)
                        {
                            case EnCouponGardesh.Week:
                                _cls.GardeshAffectiveDays = 7;
                                break;

                            case EnCouponGardesh.OneMonth:
                                _cls.GardeshAffectiveDays = 30;
                                break;

                            case EnCouponGardesh.ThreeMonth:
                                _cls.GardeshAffectiveDays = 90;
                                break;

                            case EnCouponGardesh.SixMonth:
                                _cls.GardeshAffectiveDays = 180;
                                break;

                            case EnCouponGardesh.NineMonth:
                                _cls.GardeshAffectiveDays = 270;
                                break;

                            case EnCouponGardesh.OneYear:
                                _cls.GardeshAffectiveDays = 365;
                                break;

                            default:
                                throw new ArgumentOutOfRangeException(nameof(cmbAffectiveDays));
                        }

                    // The three radio buttons reduce to one flag. "All" and "selected contain"
                    // both store true and differ only in whether the lists added below are empty.
                    if (rbtnAllCustomersContains.Checked || rbtnSelectedCustomersContains.Checked)
                        _cls.CustomerContains = true;
                    else
                        _cls.CustomerContains = false;
                    if (rbtnAllProductContains.Checked || rbtnSelectedProductContains.Checked)
                        _cls.ProductContains = true;
                    else _cls.ProductContains = false;
                    // All four selections are written into _cls before CheckValidationAsync, so
                    // validation sees the final lists.
                    await _cls.AddEntityGuidListAsync(SearchProduct.SelectedGuidList, EntityPart.Product, true);
                    await _cls.AddEntityGuidListAsync(ucSearchProductGroup1.SelectedGuidList, EntityPart.ProductGroup);
                    await _cls.AddEntityGuidListAsync(SearchCustomer.SelectedGuidList, EntityPart.Customer);
                    await _cls.AddEntityGuidListAsync(ucSearchCustomerGroup1.SelectedGuidList, EntityPart.CustomerGroup);
                    // Validation messages are merged into res, and res.HasError decides below
                    // whether the dialog closes.
                    res.AddReturnedValue(await _cls.CheckValidationAsync());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    // DialogResult must be OK before Close, because Close leads to Dispose, which
                    // rolls back any other result.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Close raises FormClosed, which already calls Dispose. The explicit Dispose(true) that
        /// follows returns at once because of the _isDisposed guard.
        /// </summary>
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
                Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wired only to lblProductGroup, alongside its Click handler, and paints the clicked label
        /// in the active colour.
        /// </summary>
        private void lblProductGroup_MouseClick(object sender, MouseEventArgs e)
        {
            ((Label)sender).ForeColor = Color.FromArgb(65, 81, 220);
        }

        /// <summary>
        /// Fires whenever the selected discount type changes, including during SetDataAsync. It
        /// always zeroes the amount first. Percent types switch txtAmount to percent input and
        /// enable the maximum discount; price types switch to price input and disable it.
        /// </summary>
        private void bindTypeUse_CurrentChanged_1(object sender, EventArgs e)
        {
            try
            {
                txtAmount.SetInputPrice(0);
                txtMaxDiscount.Enabled =lblMaxDiscountTitle.Enabled = true;
                Current =(CouponDiscountDetailTypeForDisplay ) bindTypeUse.Current;
                if (Current.DiscountType == EnDiscountType.Percent || Current.DiscountType == EnDiscountType.PercentWage)
                {
                    txtAmount.SetType(EnWageCalculationMethod.Percent);
                    txtAmount.Title =  ("درصد " + _cls.Master.Type.GetDisplay()).GetTranslate();
                    lblCouponAmount.Visible = txtAmount.Visible = true;
                    lblCouponAmount.Text = ("درصد " + _cls.Master.Type.GetDisplay()+":").GetTranslate();
                    txtMaxDiscount.Enabled = true;
                }
                else if (Current.DiscountType == EnDiscountType.Price|| Current.DiscountType == EnDiscountType.PriceWage)
                {
                    txtAmount.SetType(EnWageCalculationMethod.Price);
                    txtAmount.Title =  ("مبلغ " + _cls.Master.Type.GetDisplay()).GetTranslate();
                    lblCouponAmount.Visible = txtAmount.Visible = true;
                    lblCouponAmount.Text = ("مبلغ " + _cls.Master.Type.GetDisplay()+":").GetTranslate();
                    txtMaxDiscount.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Designer layout and event wiring. The combos' ValueMember names, DiscountType and Priod,
        /// are what SelectedValue reads and writes in SetDataAsync and btnOk_OnClick.
        /// pnlInformation starts hidden here, and the constructor makes it visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCoponDetail));
            this.bindTypeUse = new System.Windows.Forms.BindingSource(this.components);
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.picCustomerGroup = new System.Windows.Forms.PictureBox();
            this.picIconCustomerGroup = new System.Windows.Forms.PictureBox();
            this.lblProduct = new System.Windows.Forms.Label();
            this.picIconProduct = new System.Windows.Forms.PictureBox();
            this.lblCustomerGroup = new System.Windows.Forms.Label();
            this.picProduct = new System.Windows.Forms.PictureBox();
            this.picProductGroup = new System.Windows.Forms.PictureBox();
            this.lblCustomer = new System.Windows.Forms.Label();
            this.picIconProductGroup = new System.Windows.Forms.PictureBox();
            this.picCustomer = new System.Windows.Forms.PictureBox();
            this.lblProductGroup = new System.Windows.Forms.Label();
            this.picIconCustomer = new System.Windows.Forms.PictureBox();
            this.picSetting = new System.Windows.Forms.PictureBox();
            this.picIconSetting = new System.Windows.Forms.PictureBox();
            this.lbSetting = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlInformation = new System.Windows.Forms.Panel();
            this.pnlGardesh = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.txtEndGardeshPrice = new FormCustom.UC.UcPercentAmount();
            this.label2 = new System.Windows.Forms.Label();
            this.txtStartGardeshPrice = new FormCustom.UC.UcPercentAmount();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAffectiveDays = new System.Windows.Forms.ComboBox();
            this.GardeshPriodBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtnSelectedProductNotContains = new System.Windows.Forms.RadioButton();
            this.rbtnSelectedProductContains = new System.Windows.Forms.RadioButton();
            this.rbtnAllProductContains = new System.Windows.Forms.RadioButton();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbtnSelectedCustomersNotContains = new System.Windows.Forms.RadioButton();
            this.rbtnSelectedCustomersContains = new System.Windows.Forms.RadioButton();
            this.rbtnAllCustomersContains = new System.Windows.Forms.RadioButton();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.txtMaxDiscount = new FormCustom.UC.UcPercentAmount();
            this.txtMaxBuy = new FormCustom.UC.UcPercentAmount();
            this.txtMinBuy = new FormCustom.UC.UcPercentAmount();
            this.lblMaxDiscountTitle = new System.Windows.Forms.Label();
            this.txtAmount = new FormCustom.UC.UcPercentAmount();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblCouponAmount = new System.Windows.Forms.Label();
            this.cbTypeDiscount = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.pnlProduct = new System.Windows.Forms.Panel();
            this.SearchProduct = new AccountingUi.DiscountCoupon.Uc.UcSearchProduct();
            this.pnlCustomer = new System.Windows.Forms.Panel();
            this.SearchCustomer = new AccountingUi.DiscountCoupon.Uc.UcSearchCustomer();
            this.pnlProductGroup = new System.Windows.Forms.Panel();
            this.ucSearchProductGroup1 = new AccountingUi.DiscountCoupon.Uc.UcSearchProductGroup();
            this.pnlCustomerGroup = new System.Windows.Forms.Panel();
            this.ucSearchCustomerGroup1 = new AccountingUi.DiscountCoupon.Uc.UcSearchCustomerGroup();
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeUse)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomerGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomerGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProductGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconSetting)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlInformation.SuspendLayout();
            this.pnlGardesh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GardeshPriodBindingSource)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlProduct.SuspendLayout();
            this.pnlCustomer.SuspendLayout();
            this.pnlProductGroup.SuspendLayout();
            this.pnlCustomerGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // bindTypeUse
            // 
            this.bindTypeUse.DataSource = typeof(PacketParser.BusinessLayer.Models.CouponDiscount.CouponDiscountDetailTypeForDisplay);
            this.bindTypeUse.CurrentChanged += new System.EventHandler(this.bindTypeUse_CurrentChanged_1);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(21, 528);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(135, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnCancel.Type = default(FormCustom.UC.EnButtonType);
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(162, 528);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(313, 30);
            this.btnOk.TabIndex = 0;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::AccountingUi.Properties.Resources._41;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(593, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(258, 561);
            this.panel1.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Logo55;
            this.pictureBox1.Location = new System.Drawing.Point(15, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(228, 88);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.picCustomerGroup);
            this.panel3.Controls.Add(this.picIconCustomerGroup);
            this.panel3.Controls.Add(this.lblProduct);
            this.panel3.Controls.Add(this.picIconProduct);
            this.panel3.Controls.Add(this.lblCustomerGroup);
            this.panel3.Controls.Add(this.picProduct);
            this.panel3.Controls.Add(this.picProductGroup);
            this.panel3.Controls.Add(this.lblCustomer);
            this.panel3.Controls.Add(this.picIconProductGroup);
            this.panel3.Controls.Add(this.picCustomer);
            this.panel3.Controls.Add(this.lblProductGroup);
            this.panel3.Controls.Add(this.picIconCustomer);
            this.panel3.Controls.Add(this.picSetting);
            this.panel3.Controls.Add(this.picIconSetting);
            this.panel3.Controls.Add(this.lbSetting);
            this.panel3.Location = new System.Drawing.Point(4, 193);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(250, 211);
            this.panel3.TabIndex = 1;
            // 
            // picCustomerGroup
            // 
            this.picCustomerGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCustomerGroup.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picCustomerGroup.Location = new System.Drawing.Point(7, 98);
            this.picCustomerGroup.Margin = new System.Windows.Forms.Padding(15);
            this.picCustomerGroup.Name = "picCustomerGroup";
            this.picCustomerGroup.Size = new System.Drawing.Size(17, 17);
            this.picCustomerGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCustomerGroup.TabIndex = 18;
            this.picCustomerGroup.TabStop = false;
            this.picCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // picIconCustomerGroup
            // 
            this.picIconCustomerGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconCustomerGroup.Image = global::AccountingUi.Properties.Resources.CustomerBlack;
            this.picIconCustomerGroup.Location = new System.Drawing.Point(212, 86);
            this.picIconCustomerGroup.Name = "picIconCustomerGroup";
            this.picIconCustomerGroup.Size = new System.Drawing.Size(36, 40);
            this.picIconCustomerGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconCustomerGroup.TabIndex = 17;
            this.picIconCustomerGroup.TabStop = false;
            this.picIconCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblProduct.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblProduct.Location = new System.Drawing.Point(26, 130);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(184, 38);
            this.lblProduct.TabIndex = 1;
            this.lblProduct.Text = "[کــــــالــــــــاها]";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // picIconProduct
            // 
            this.picIconProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconProduct.Image = global::AccountingUi.Properties.Resources.ProductCoupon;
            this.picIconProduct.Location = new System.Drawing.Point(212, 126);
            this.picIconProduct.Name = "picIconProduct";
            this.picIconProduct.Size = new System.Drawing.Size(36, 40);
            this.picIconProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconProduct.TabIndex = 8;
            this.picIconProduct.TabStop = false;
            this.picIconProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // lblCustomerGroup
            // 
            this.lblCustomerGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCustomerGroup.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblCustomerGroup.Location = new System.Drawing.Point(26, 90);
            this.lblCustomerGroup.Name = "lblCustomerGroup";
            this.lblCustomerGroup.Size = new System.Drawing.Size(184, 38);
            this.lblCustomerGroup.TabIndex = 4;
            this.lblCustomerGroup.Text = "[گروه اشخاص]";
            this.lblCustomerGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // picProduct
            // 
            this.picProduct.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picProduct.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picProduct.Location = new System.Drawing.Point(7, 138);
            this.picProduct.Margin = new System.Windows.Forms.Padding(15);
            this.picProduct.Name = "picProduct";
            this.picProduct.Size = new System.Drawing.Size(17, 17);
            this.picProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picProduct.TabIndex = 9;
            this.picProduct.TabStop = false;
            this.picProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // picProductGroup
            // 
            this.picProductGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picProductGroup.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picProductGroup.Location = new System.Drawing.Point(7, 58);
            this.picProductGroup.Margin = new System.Windows.Forms.Padding(15);
            this.picProductGroup.Name = "picProductGroup";
            this.picProductGroup.Size = new System.Drawing.Size(17, 17);
            this.picProductGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picProductGroup.TabIndex = 15;
            this.picProductGroup.TabStop = false;
            this.picProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            // 
            // lblCustomer
            // 
            this.lblCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCustomer.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblCustomer.Location = new System.Drawing.Point(30, 170);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(180, 38);
            this.lblCustomer.TabIndex = 2;
            this.lblCustomer.Text = "[اشخـــــــــــــاص]";
            this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // picIconProductGroup
            // 
            this.picIconProductGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconProductGroup.Image = global::AccountingUi.Properties.Resources.ProductBlack;
            this.picIconProductGroup.Location = new System.Drawing.Point(212, 46);
            this.picIconProductGroup.Name = "picIconProductGroup";
            this.picIconProductGroup.Size = new System.Drawing.Size(36, 40);
            this.picIconProductGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconProductGroup.TabIndex = 14;
            this.picIconProductGroup.TabStop = false;
            this.picIconProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            // 
            // picCustomer
            // 
            this.picCustomer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCustomer.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picCustomer.Location = new System.Drawing.Point(7, 178);
            this.picCustomer.Margin = new System.Windows.Forms.Padding(15);
            this.picCustomer.Name = "picCustomer";
            this.picCustomer.Size = new System.Drawing.Size(17, 17);
            this.picCustomer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCustomer.TabIndex = 12;
            this.picCustomer.TabStop = false;
            this.picCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // lblProductGroup
            // 
            this.lblProductGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblProductGroup.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblProductGroup.Location = new System.Drawing.Point(26, 50);
            this.lblProductGroup.Name = "lblProductGroup";
            this.lblProductGroup.Size = new System.Drawing.Size(184, 38);
            this.lblProductGroup.TabIndex = 3;
            this.lblProductGroup.Text = "[گروه کالا]";
            this.lblProductGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            this.lblProductGroup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblProductGroup_MouseClick);
            // 
            // picIconCustomer
            // 
            this.picIconCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconCustomer.Image = global::AccountingUi.Properties.Resources.Customer;
            this.picIconCustomer.Location = new System.Drawing.Point(212, 166);
            this.picIconCustomer.Name = "picIconCustomer";
            this.picIconCustomer.Size = new System.Drawing.Size(36, 40);
            this.picIconCustomer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconCustomer.TabIndex = 11;
            this.picIconCustomer.TabStop = false;
            this.picIconCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // picSetting
            // 
            this.picSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSetting.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picSetting.Location = new System.Drawing.Point(7, 18);
            this.picSetting.Margin = new System.Windows.Forms.Padding(15);
            this.picSetting.Name = "picSetting";
            this.picSetting.Size = new System.Drawing.Size(17, 17);
            this.picSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSetting.TabIndex = 6;
            this.picSetting.TabStop = false;
            this.picSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // picIconSetting
            // 
            this.picIconSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconSetting.Image = global::AccountingUi.Properties.Resources.عممومی;
            this.picIconSetting.Location = new System.Drawing.Point(212, 6);
            this.picIconSetting.Name = "picIconSetting";
            this.picIconSetting.Size = new System.Drawing.Size(36, 40);
            this.picIconSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconSetting.TabIndex = 5;
            this.picIconSetting.TabStop = false;
            this.picIconSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // lbSetting
            // 
            this.lbSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lbSetting.Location = new System.Drawing.Point(26, 10);
            this.lbSetting.Name = "lbSetting";
            this.lbSetting.Size = new System.Drawing.Size(184, 38);
            this.lbSetting.TabIndex = 0;
            this.lbSetting.Text = "[تنظیمات عمومی]";
            this.lbSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.flowLayoutPanel1.Controls.Add(this.pnlInformation);
            this.flowLayoutPanel1.Controls.Add(this.pnlProduct);
            this.flowLayoutPanel1.Controls.Add(this.pnlCustomer);
            this.flowLayoutPanel1.Controls.Add(this.pnlProductGroup);
            this.flowLayoutPanel1.Controls.Add(this.pnlCustomerGroup);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(-2, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(595, 516);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // pnlInformation
            // 
            this.pnlInformation.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.pnlInformation.Controls.Add(this.pnlGardesh);
            this.pnlInformation.Controls.Add(this.panel4);
            this.pnlInformation.Controls.Add(this.ucGroupBox2);
            this.pnlInformation.Controls.Add(this.panel2);
            this.pnlInformation.Controls.Add(this.ucGroupBox1);
            this.pnlInformation.Controls.Add(this.txtMaxDiscount);
            this.pnlInformation.Controls.Add(this.txtMaxBuy);
            this.pnlInformation.Controls.Add(this.txtMinBuy);
            this.pnlInformation.Controls.Add(this.lblMaxDiscountTitle);
            this.pnlInformation.Controls.Add(this.txtAmount);
            this.pnlInformation.Controls.Add(this.label15);
            this.pnlInformation.Controls.Add(this.label16);
            this.pnlInformation.Controls.Add(this.lblCouponAmount);
            this.pnlInformation.Controls.Add(this.cbTypeDiscount);
            this.pnlInformation.Controls.Add(this.label20);
            this.pnlInformation.Controls.Add(this.ucGroupBox3);
            this.pnlInformation.Location = new System.Drawing.Point(10, 0);
            this.pnlInformation.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInformation.Name = "pnlInformation";
            this.pnlInformation.Size = new System.Drawing.Size(568, 516);
            this.pnlInformation.TabIndex = 0;
            this.pnlInformation.Visible = false;
            // 
            // pnlGardesh
            // 
            this.pnlGardesh.Controls.Add(this.label18);
            this.pnlGardesh.Controls.Add(this.txtEndGardeshPrice);
            this.pnlGardesh.Controls.Add(this.label2);
            this.pnlGardesh.Controls.Add(this.txtStartGardeshPrice);
            this.pnlGardesh.Controls.Add(this.label1);
            this.pnlGardesh.Controls.Add(this.cmbAffectiveDays);
            this.pnlGardesh.Location = new System.Drawing.Point(3, 156);
            this.pnlGardesh.Name = "pnlGardesh";
            this.pnlGardesh.Size = new System.Drawing.Size(559, 79);
            this.pnlGardesh.TabIndex = 188;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label18.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label18.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label18.Location = new System.Drawing.Point(478, 11);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(75, 20);
            this.label18.TabIndex = 179;
            this.label18.Text = "[بازه گردش:]";
            // 
            // txtEndGardeshPrice
            // 
            this.txtEndGardeshPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtEndGardeshPrice.Location = new System.Drawing.Point(9, 41);
            this.txtEndGardeshPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtEndGardeshPrice.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtEndGardeshPrice.Name = "txtEndGardeshPrice";
            this.txtEndGardeshPrice.Size = new System.Drawing.Size(170, 35);
            this.txtEndGardeshPrice.TabIndex = 5;
            this.txtEndGardeshPrice.Title = null;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label2.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label2.Location = new System.Drawing.Point(180, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "[بیشینه گردش:]";
            // 
            // txtStartGardeshPrice
            // 
            this.txtStartGardeshPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtStartGardeshPrice.Location = new System.Drawing.Point(296, 41);
            this.txtStartGardeshPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtStartGardeshPrice.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtStartGardeshPrice.Name = "txtStartGardeshPrice";
            this.txtStartGardeshPrice.Size = new System.Drawing.Size(170, 35);
            this.txtStartGardeshPrice.TabIndex = 5;
            this.txtStartGardeshPrice.Title = null;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label1.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label1.Location = new System.Drawing.Point(469, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "[کمینه گردش:]";
            // 
            // cmbAffectiveDays
            // 
            this.cmbAffectiveDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAffectiveDays.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbAffectiveDays.DataSource = this.GardeshPriodBindingSource;
            this.cmbAffectiveDays.DisplayMember = "PriodStr";
            this.cmbAffectiveDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAffectiveDays.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbAffectiveDays.FormattingEnabled = true;
            this.cmbAffectiveDays.Location = new System.Drawing.Point(315, 8);
            this.cmbAffectiveDays.Name = "cmbAffectiveDays";
            this.cmbAffectiveDays.Size = new System.Drawing.Size(143, 28);
            this.cmbAffectiveDays.TabIndex = 0;
            this.cmbAffectiveDays.ValueMember = "Priod";
            // 
            // GardeshPriodBindingSource
            // 
            this.GardeshPriodBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.CouponDiscount.CouponDiscountDetailAffectiveGardesh);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbtnSelectedProductNotContains);
            this.panel4.Controls.Add(this.rbtnSelectedProductContains);
            this.panel4.Controls.Add(this.rbtnAllProductContains);
            this.panel4.Location = new System.Drawing.Point(44, 403);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(502, 81);
            this.panel4.TabIndex = 187;
            // 
            // rbtnSelectedProductNotContains
            // 
            this.rbtnSelectedProductNotContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedProductNotContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnSelectedProductNotContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedProductNotContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnSelectedProductNotContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnSelectedProductNotContains.Location = new System.Drawing.Point(93, 50);
            this.rbtnSelectedProductNotContains.Name = "rbtnSelectedProductNotContains";
            this.rbtnSelectedProductNotContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedProductNotContains.Size = new System.Drawing.Size(394, 23);
            this.rbtnSelectedProductNotContains.TabIndex = 8;
            this.rbtnSelectedProductNotContains.Text = "[کالاها و یا گروه کالاهای انتخاب شده مشمول نمی باشند]";
            this.rbtnSelectedProductNotContains.UseVisualStyleBackColor = false;
            // 
            // rbtnSelectedProductContains
            // 
            this.rbtnSelectedProductContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedProductContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnSelectedProductContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedProductContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnSelectedProductContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnSelectedProductContains.Location = new System.Drawing.Point(73, 28);
            this.rbtnSelectedProductContains.Name = "rbtnSelectedProductContains";
            this.rbtnSelectedProductContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedProductContains.Size = new System.Drawing.Size(414, 23);
            this.rbtnSelectedProductContains.TabIndex = 9;
            this.rbtnSelectedProductContains.Text = "[فقط کالاها و یا گروه کالاهای انتخاب شده مشمول هستند]";
            this.rbtnSelectedProductContains.UseVisualStyleBackColor = false;
            // 
            // rbtnAllProductContains
            // 
            this.rbtnAllProductContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnAllProductContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnAllProductContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllProductContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnAllProductContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnAllProductContains.Location = new System.Drawing.Point(255, 6);
            this.rbtnAllProductContains.Name = "rbtnAllProductContains";
            this.rbtnAllProductContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnAllProductContains.Size = new System.Drawing.Size(232, 23);
            this.rbtnAllProductContains.TabIndex = 10;
            this.rbtnAllProductContains.Text = "[کلیه کالاها مشمول هستند]";
            this.rbtnAllProductContains.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox2.HeadHeight = 36;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new System.Drawing.Point(15, 394);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(538, 97);
            this.ucGroupBox2.TabIndex = 186;
            this.ucGroupBox2.Title = "اطلاعات پایه";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbtnSelectedCustomersNotContains);
            this.panel2.Controls.Add(this.rbtnSelectedCustomersContains);
            this.panel2.Controls.Add(this.rbtnAllCustomersContains);
            this.panel2.Location = new System.Drawing.Point(44, 297);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(502, 81);
            this.panel2.TabIndex = 185;
            // 
            // rbtnSelectedCustomersNotContains
            // 
            this.rbtnSelectedCustomersNotContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedCustomersNotContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnSelectedCustomersNotContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedCustomersNotContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnSelectedCustomersNotContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnSelectedCustomersNotContains.Location = new System.Drawing.Point(112, 49);
            this.rbtnSelectedCustomersNotContains.Name = "rbtnSelectedCustomersNotContains";
            this.rbtnSelectedCustomersNotContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedCustomersNotContains.Size = new System.Drawing.Size(375, 23);
            this.rbtnSelectedCustomersNotContains.TabIndex = 11;
            this.rbtnSelectedCustomersNotContains.Text = "[اشخاص و یا گروه اشخاص انتخاب شده مشمول نمی باشند]";
            this.rbtnSelectedCustomersNotContains.UseVisualStyleBackColor = false;
            // 
            // rbtnSelectedCustomersContains
            // 
            this.rbtnSelectedCustomersContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedCustomersContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnSelectedCustomersContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedCustomersContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnSelectedCustomersContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnSelectedCustomersContains.Location = new System.Drawing.Point(93, 27);
            this.rbtnSelectedCustomersContains.Name = "rbtnSelectedCustomersContains";
            this.rbtnSelectedCustomersContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedCustomersContains.Size = new System.Drawing.Size(394, 23);
            this.rbtnSelectedCustomersContains.TabIndex = 12;
            this.rbtnSelectedCustomersContains.Text = "[فقط اشخاص و یا گروه اشخاص انتخاب شده مشمول هستند]";
            this.rbtnSelectedCustomersContains.UseVisualStyleBackColor = false;
            // 
            // rbtnAllCustomersContains
            // 
            this.rbtnAllCustomersContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnAllCustomersContains.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.rbtnAllCustomersContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllCustomersContains.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnAllCustomersContains.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.rbtnAllCustomersContains.Location = new System.Drawing.Point(255, 5);
            this.rbtnAllCustomersContains.Name = "rbtnAllCustomersContains";
            this.rbtnAllCustomersContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnAllCustomersContains.Size = new System.Drawing.Size(232, 23);
            this.rbtnAllCustomersContains.TabIndex = 13;
            this.rbtnAllCustomersContains.Text = "[کلیه اشخاص مشمول هستند]";
            this.rbtnAllCustomersContains.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox1.HeadHeight = 36;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(15, 288);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(538, 97);
            this.ucGroupBox1.TabIndex = 184;
            this.ucGroupBox1.Title = "اطلاعات پایه";
            // 
            // txtMaxDiscount
            // 
            this.txtMaxDiscount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMaxDiscount.Location = new System.Drawing.Point(296, 123);
            this.txtMaxDiscount.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxDiscount.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMaxDiscount.Name = "txtMaxDiscount";
            this.txtMaxDiscount.Size = new System.Drawing.Size(170, 35);
            this.txtMaxDiscount.TabIndex = 5;
            this.txtMaxDiscount.Title = null;
            // 
            // txtMaxBuy
            // 
            this.txtMaxBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMaxBuy.Location = new System.Drawing.Point(12, 88);
            this.txtMaxBuy.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxBuy.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMaxBuy.Name = "txtMaxBuy";
            this.txtMaxBuy.Size = new System.Drawing.Size(170, 35);
            this.txtMaxBuy.TabIndex = 3;
            this.txtMaxBuy.Title = null;
            // 
            // txtMinBuy
            // 
            this.txtMinBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMinBuy.Location = new System.Drawing.Point(296, 88);
            this.txtMinBuy.Margin = new System.Windows.Forms.Padding(0);
            this.txtMinBuy.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMinBuy.Name = "txtMinBuy";
            this.txtMinBuy.Size = new System.Drawing.Size(170, 35);
            this.txtMinBuy.TabIndex = 2;
            this.txtMinBuy.Title = null;
            // 
            // lblMaxDiscountTitle
            // 
            this.lblMaxDiscountTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxDiscountTitle.AutoSize = true;
            this.lblMaxDiscountTitle.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblMaxDiscountTitle.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblMaxDiscountTitle.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblMaxDiscountTitle.Location = new System.Drawing.Point(469, 131);
            this.lblMaxDiscountTitle.Name = "lblMaxDiscountTitle";
            this.lblMaxDiscountTitle.Size = new System.Drawing.Size(94, 20);
            this.lblMaxDiscountTitle.TabIndex = 6;
            this.lblMaxDiscountTitle.Text = "[حداکثر تخفیف :]";
            // 
            // txtAmount
            // 
            this.txtAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtAmount.Location = new System.Drawing.Point(12, 53);
            this.txtAmount.Margin = new System.Windows.Forms.Padding(0);
            this.txtAmount.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(170, 35);
            this.txtAmount.TabIndex = 1;
            this.txtAmount.Title = null;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label15.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label15.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label15.Location = new System.Drawing.Point(206, 94);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(87, 20);
            this.label15.TabIndex = 3;
            this.label15.Text = "[حداکثر خرید :]";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label16.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label16.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label16.Location = new System.Drawing.Point(474, 99);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(89, 20);
            this.label16.TabIndex = 160;
            this.label16.Text = "[حد اقل خرید :]";
            // 
            // lblCouponAmount
            // 
            this.lblCouponAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCouponAmount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblCouponAmount.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblCouponAmount.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblCouponAmount.Location = new System.Drawing.Point(185, 59);
            this.lblCouponAmount.Name = "lblCouponAmount";
            this.lblCouponAmount.Size = new System.Drawing.Size(104, 20);
            this.lblCouponAmount.TabIndex = 152;
            this.lblCouponAmount.Text = "[مبلغ کوپن :]";
            // 
            // cbTypeDiscount
            // 
            this.cbTypeDiscount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTypeDiscount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbTypeDiscount.DataSource = this.bindTypeUse;
            this.cbTypeDiscount.DisplayMember = "DiscountTypeForDisplay";
            this.cbTypeDiscount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeDiscount.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cbTypeDiscount.FormattingEnabled = true;
            this.cbTypeDiscount.Location = new System.Drawing.Point(318, 55);
            this.cbTypeDiscount.Name = "cbTypeDiscount";
            this.cbTypeDiscount.Size = new System.Drawing.Size(143, 28);
            this.cbTypeDiscount.TabIndex = 0;
            this.cbTypeDiscount.ValueMember = "DiscountType";
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label20.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label20.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.label20.Location = new System.Drawing.Point(481, 59);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(82, 20);
            this.label20.TabIndex = 0;
            this.label20.Text = "[نحوه تخفیف :]";
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox3.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox3.HeadHeight = 36;
            this.ucGroupBox3.IsShowHeader = true;
            this.ucGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(568, 516);
            this.ucGroupBox3.TabIndex = 2;
            this.ucGroupBox3.Title = "[اطلاعات پایه]";
            // 
            // pnlProduct
            // 
            this.pnlProduct.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.pnlProduct.Controls.Add(this.SearchProduct);
            this.pnlProduct.Location = new System.Drawing.Point(10, 516);
            this.pnlProduct.Margin = new System.Windows.Forms.Padding(0);
            this.pnlProduct.Name = "pnlProduct";
            this.pnlProduct.Size = new System.Drawing.Size(568, 516);
            this.pnlProduct.TabIndex = 187;
            this.pnlProduct.Visible = false;
            // 
            // SearchProduct
            // 
            this.SearchProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchProduct.Location = new System.Drawing.Point(0, 0);
            this.SearchProduct.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SearchProduct.Name = "SearchProduct";
            this.SearchProduct.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SearchProduct.Size = new System.Drawing.Size(568, 516);
            this.SearchProduct.TabIndex = 0;
            // 
            // pnlCustomer
            // 
            this.pnlCustomer.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.pnlCustomer.Controls.Add(this.SearchCustomer);
            this.pnlCustomer.Location = new System.Drawing.Point(10, 1032);
            this.pnlCustomer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCustomer.Name = "pnlCustomer";
            this.pnlCustomer.Size = new System.Drawing.Size(568, 516);
            this.pnlCustomer.TabIndex = 188;
            this.pnlCustomer.Visible = false;
            // 
            // SearchCustomer
            // 
            this.SearchCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchCustomer.Location = new System.Drawing.Point(0, 0);
            this.SearchCustomer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SearchCustomer.Name = "SearchCustomer";
            this.SearchCustomer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SearchCustomer.Size = new System.Drawing.Size(568, 516);
            this.SearchCustomer.TabIndex = 0;
            // 
            // pnlProductGroup
            // 
            this.pnlProductGroup.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.pnlProductGroup.Controls.Add(this.ucSearchProductGroup1);
            this.pnlProductGroup.Location = new System.Drawing.Point(10, 1548);
            this.pnlProductGroup.Margin = new System.Windows.Forms.Padding(0);
            this.pnlProductGroup.Name = "pnlProductGroup";
            this.pnlProductGroup.Size = new System.Drawing.Size(568, 516);
            this.pnlProductGroup.TabIndex = 190;
            this.pnlProductGroup.Visible = false;
            // 
            // ucSearchProductGroup1
            // 
            this.ucSearchProductGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSearchProductGroup1.Location = new System.Drawing.Point(0, 0);
            this.ucSearchProductGroup1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchProductGroup1.Name = "ucSearchProductGroup1";
            this.ucSearchProductGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchProductGroup1.Size = new System.Drawing.Size(568, 516);
            this.ucSearchProductGroup1.TabIndex = 0;
            // 
            // pnlCustomerGroup
            // 
            this.pnlCustomerGroup.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.pnlCustomerGroup.Controls.Add(this.ucSearchCustomerGroup1);
            this.pnlCustomerGroup.Location = new System.Drawing.Point(10, 2064);
            this.pnlCustomerGroup.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCustomerGroup.Name = "pnlCustomerGroup";
            this.pnlCustomerGroup.Size = new System.Drawing.Size(568, 516);
            this.pnlCustomerGroup.TabIndex = 189;
            this.pnlCustomerGroup.Visible = false;
            // 
            // ucSearchCustomerGroup1
            // 
            this.ucSearchCustomerGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSearchCustomerGroup1.Location = new System.Drawing.Point(0, 0);
            this.ucSearchCustomerGroup1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchCustomerGroup1.Name = "ucSearchCustomerGroup1";
            this.ucSearchCustomerGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchCustomerGroup1.Size = new System.Drawing.Size(568, 516);
            this.ucSearchCustomerGroup1.TabIndex = 0;
            // 
            // frmCoponDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            this.ClientSize = new System.Drawing.Size(851, 561);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("PeydaWeb", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(867, 600);
            this.MinimumSize = new System.Drawing.Size(867, 600);
            this.Name = "frmCoponDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[جزییات کوپن]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCoponMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCoponMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeUse)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCustomerGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomerGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProductGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconSetting)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlInformation.ResumeLayout(false);
            this.pnlInformation.PerformLayout();
            this.pnlGardesh.ResumeLayout(false);
            this.pnlGardesh.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GardeshPriodBindingSource)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlProduct.ResumeLayout(false);
            this.pnlCustomer.ResumeLayout(false);
            this.pnlProductGroup.ResumeLayout(false);
            this.pnlCustomerGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
