/*
 * Shows a read-only summary of one source document so the user can choose how much of its total to
 * attach to the current entry. The constructor stores the incoming identifiers and limits, then
 * starts InitAsync on a background task. InitAsync loads the record, totals what is already
 * attached elsewhere, waits for the window handle and marshals the label rows onto the UI thread.
 * btnOk_OnClick checks the typed amount against those totals and exposes it through Price with an
 * OK result. The shared IsDisposed flag lets the background work stop once the form is closing.
 */
using AccountingDal;
using AccountingDal.Settings;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Attachment
{
    public partial class frmAttachmentDetail : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that pending background steps stop even before the base form reports
        /// itself disposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// remain is the caller's upper limit for this attachment and is checked again on confirm;
        /// price prefills the amount box, and the default of zero leaves it at zero.
        /// </summary>
        public frmAttachmentDetail(string contextGuid, Guid sanadGuid, Guid asGuid, Document asType, decimal remain, decimal price = default(decimal))
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                AsGuid = asGuid;
                AsType = asType;
                Remain = remain;
                txtPrice.Value = price;
                SanadGuid = sanadGuid;

                // Not awaited, so the constructor returns at once and the summary rows appear
                // later; InitAsync catches and logs its own exceptions.
                Task.Run(() => { return InitAsync(); });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Combines the local flag with the base state, so either disposal path makes the
        /// background loading stop.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public Guid AsGuid { get; private set; }

        public Document AsType { get; private set; }

        public OrderReportBusiness OrderItem { get; private set; }

        public ReceptionReportBusiness ReceptionItem { get; private set; }

        public PardakhtReportBusiness PardakhtItem { get; private set; }

        /// <summary>
        /// Set only in btnOk_OnClick from the amount box; callers should read it after an OK
        /// result.
        /// </summary>
        public decimal Price { get; private set; }

        public decimal Remain { get; private set; }

        /// <summary>
        /// Amount already attached to this document by other entries; it stays zero until InitAsync
        /// finishes loading.
        /// </summary>
        public decimal InRelatedSum { get; private set; }

        public Guid SanadGuid { get; private set; }

        /// <summary>
        /// Clamped at zero. Example: TotalSum 1,000,000 and InRelatedSum 300,000 give 700,000; if
        /// InRelatedSum were 1,200,000 the result is 0 rather than negative.
        /// </summary>
        public decimal SanadRemain
        {
            get
            {
                // A missing item or a non-positive total also yields zero, so the Space shortcut
                // never fills in a negative amount.
                if ((Item?.TotalSum ?? 0) <= 0)
                    return 0;

                decimal offset = Item.TotalSum - InRelatedSum;
                if (offset <= 0)
                    return 0;

                return offset;
            }
        }

        /// <summary>
        /// Common view of whichever typed report was loaded, so the summary rows and the checks can
        /// read DateSh, Id2, TafsilName and TotalSum without branching on the type.
        /// </summary>
        public IEntityAttachment Item { get; private set; }

        /// <summary>
        /// Returns early, leaving Item null, when the type is not handled or no record is found; in
        /// that case no summary rows are built.
        /// </summary>
        private async Task InitAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                switch (AsType)
                {
                    case Document.برگه_دریافت_فیزیکی:
                        ReceptionItem = await ReceptionReportBusiness.GetAsync(ContextGuid, AsGuid, token);
                        if (ReceptionItem == null)
                            return;
                        Item = ReceptionItem;
                        break;
                    case Document.برگه_پرداخت_فیزیکی:
                        PardakhtItem = await PardakhtReportBusiness.GetAsync(ContextGuid, AsGuid, token);
                        if (PardakhtItem == null)
                            return;
                        Item = PardakhtItem;
                        break;
                    case Document.فاکتور_خرید:
                    case Document.فاکتور_خرید_خدمت:
                    case Document.فاکتور_فروش:
                    case Document.فاکتور_فروش_خدمت:
                    case Document.فاکتور_مرجوعی_خرید:
                    case Document.فاکتور_مرجوعی_خرید_خدمت:
                    case Document.فاکتور_مرجوعی_فروش:
                    case Document.فاکتور_مرجوعی_فروش_خدمت:
                    case Document.فاکتور_رفع_عیب:
                        OrderItem = await OrderBusiness.GetReportAsync(ContextGuid, AsGuid, token);
                        if (OrderItem == null)
                            return;
                        Item = OrderItem;
                        break;
                    // Unhandled document types end the load here, so the summary panel stays
                    // empty.
                    default: return;
                }

                // Checked after each awaited call, because the form may have been closed while the
                // data was loading.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var relatedList = await TableRelationShipBusiness.GetAllRelatedSanadAsync(ContextGuid, AsGuid, AsType);
                var inRelatedList = await TableRelationShipBusiness.GetAllInRelationSanadAsync(ContextGuid, AsGuid, AsType);
                // The entry being edited is excluded, so its own earlier attachment is not counted
                // against the amount being set now.
                inRelatedList = inRelatedList?.Where(q => q.SanadGuid != SanadGuid);
                // Example: related prices 200 and 100, plus other in-relation prices 150, give
                // InRelatedSum 450; a null list counts as zero.
                InRelatedSum = (relatedList?.Sum(q => q.Price) ?? 0) + (inRelatedList?.Sum(q => q.Price) ?? 0);

                // BeginInvoke needs a window handle; the loop polls every 100 ms until the handle
                // exists and gives up if the form is disposed first.
                while (IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested || Item == null)
                    return;

                // The controls are built on the UI thread, which owns pnlContant; the closure
                // checks disposal again because the form may close before the queued delegate
                // runs.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Clearing first keeps the panel from showing duplicate rows if this block
                        // runs more than once.
                        pnlContant.Controls.Clear();
                        // Only the first row is made clickable; it opens the full source document
                        // through C1_OnClick.
                        CreateControl(Utilities.GetTranslate("نوع سند:"), Utilities.GetDisplay(AsType), true);
                        CreateControl(Utilities.GetTranslate("تاریخ صدور:"), Item.DateSh);
                        CreateControl(Utilities.GetTranslate("شماره برگه:"), Item.Id2.ToString());
                        CreateControl(Utilities.GetTranslate("طرف حساب:"), Item.TafsilName);
                        CreateControl(Utilities.GetTranslate("جمع کل:"), Item.TotalSum.ToString("N0"));
                        CreateControl(Utilities.GetTranslate("جمع پیوست شده:"), InRelatedSum.ToString("N0"));
                        CreateControl(Utilities.GetTranslate("مانده قابل پیوست:"), SanadRemain.ToString("N0"));

                        txtPrice.Focus();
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

        /// <summary>
        /// Adds one title and value row to the flow panel; the fixed width fits the panel's width.
        /// </summary>
        private void CreateControl(string title, string value, bool handleClick = false)
        {
            try
            {
                var ctrl = new FormCustom.UC.UcLabel()
                {
                    Title = title,
                    TitleForeColor = Color.Black,
                    Value = value,
                    ValueForeColor = Color.Black,
                    Width = 283,
                    Height = 29,
                    Font = ApllicationSettings.APPSettings.Font
                };
                // Only the clickable row gets the handler, so the other rows react to nothing.
                if (handleClick)
                    ctrl.OnClick += C1_OnClick;

                pnlContant.Controls.Add(ctrl);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Loads the full editable record for AsType and opens the matching form over this one; it
        /// does nothing if the record is missing or the type is not handled.
        /// </summary>
        private async void C1_OnClick(object sender, EventArgs e)
        {
            try
            {
                switch (AsType)
                {
                    case Document.برگه_دریافت_فیزیکی:
                        var reception = await ReceptionBusiness.GetAsync(ContextGuid, AsGuid, system);
                        if (reception == null)
                            return;
                        await new Khazane.frmKhazane(ContextGuid, reception).ShowAsync(this);
                        break;
                    case Document.برگه_پرداخت_فیزیکی:
                        var payment = await PardakhtBusiness.GetAsync(ContextGuid, AsGuid);
                        if (payment == null)
                            return;
                        await new Khazane.frmKhazane(ContextGuid, payment).ShowAsync(this);
                        break;
                    case Document.فاکتور_خرید:
                    case Document.فاکتور_خرید_خدمت:
                    case Document.فاکتور_فروش:
                    case Document.فاکتور_فروش_خدمت:
                    case Document.فاکتور_مرجوعی_خرید:
                    case Document.فاکتور_مرجوعی_خرید_خدمت:
                    case Document.فاکتور_مرجوعی_فروش:
                    case Document.فاکتور_مرجوعی_فروش_خدمت:
                    case Document.فاکتور_رفع_عیب:
                        var order = await OrderBusiness.GetAsync(ContextGuid, AsGuid, AsType);
                        if (order == null)
                            return;
                        await new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order).ShowAsync(this);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        
        /// <summary>
        /// Runs once: FormClosed also calls it, and the flag makes every later call return without
        /// touching the components again.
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
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, which sets IsDisposed so background loading ends.
        /// </summary>
        private void frmAttachmentDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Esc and F5 go through the buttons' click handlers, so keys and mouse share the same
        /// validation and close logic.
        /// </summary>
        private void frmAttachmentDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnExit.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                    // Space only acts while the amount box has focus, so other controls still
                    // receive the key normally.
                    case Keys.Space:
                        if (txtPrice.Focused == false)
                            break;
                        // Fills in the whole remaining attachable amount; see SanadRemain for how
                        // that value is derived.
                        txtPrice.Value = SanadRemain;
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The Cancel result lets the caller ignore Price.
        /// </summary>
        private void btnExit_OnClick(object sender, EventArgs e)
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

        /// <summary>
        /// Collects every failed rule into res, then either shows all of the messages at once or
        /// closes with OK; Price is set even when validation fails.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                Price = txtPrice.Value;
                // Example: TotalSum 500 and an entered amount of 600 adds an error, yet the
                // remaining checks still run so all messages appear together.
                if (Price > Item.TotalSum)
                    res.AddError(Utilities.GetTranslate("مبلغ پیوست شده از جمع سند نمی تواند بیشتر باشد"));
                if (Price > Remain)
                    res.AddError(Utilities.GetTranslate($"مبلغ پیوست شده از مبلغ باقیمانده ({Remain:N0}) نمی تواند بیشتر باشد"));

                // Reloaded here instead of reusing InRelatedSum, so the checks use current data;
                // only the in-relation list is summed for these checks, not the related list.
                var inRelatedList = await TableRelationShipBusiness.GetAllInRelationSanadAsync(ContextGuid, AsGuid, AsType);
                inRelatedList = inRelatedList?.Where(q => q.SanadGuid != SanadGuid);
                if (inRelatedList?.Any()==true)
                {
                    var sum = inRelatedList.Sum(q => q.Price);
                    // Example: other entries already total 500 on a document of 500, so nothing is
                    // left to attach and an error is added.
                    if (sum >= Item.TotalSum)
                        res.AddError(Utilities.GetTranslate("جمع اسناد پیوست شده به سند جاری از جمع سند نمی تواند بیشتر باشد"));
                    // Example: TotalSum 500, other entries 400, entered 150; 500 − 400 = 100 is
                    // less than 150, so an error is added.
                    if (Item.TotalSum - sum < Price)
                        res.AddError(Utilities.GetTranslate("مبلغ وارد شده از مبلغ با قی مانده جهت پیوست نمی تواند بیشتر باشد"));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Runs after a caught exception too; the exception was added to res, so the user
                // sees it and the dialog stays open.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
    }
}
