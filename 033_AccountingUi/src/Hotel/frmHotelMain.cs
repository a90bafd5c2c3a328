/*
 * Code-behind of the hotel main window: it wires the designer's cascading menu buttons to handlers
 * that either expand and collapse a section panel or open a child form. Section panels are
 * collapsed to 62 pixels in the Load handler, and each section's header button toggles its panel
 * between 62 and a fixed expanded height. Child forms open either through Master.DisplayFrm or as
 * dialogs owned by this window. Invoice-style entries first build a new order of a given Document
 * kind, then hand it with the current cashier to FRM_Factor. Load also starts a refresh bounded to
 * 60 seconds that writes the user name into the status bar, and Dispose cancels that refresh
 * through the shared token source.
 */
#region Using

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.SMS;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Cashier;
using AccountingUi.Hotel.Facilities;
using AccountingUi.Hotel.RoomType;
using AccountingUi.Products.Enteghal;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Report.Sorthaye_Mali.TarazName;
using AccountingUi.Sandogh;
using AccountingUi.Sell_.Forms;
using AccountingUi.User;
using AccountingUi.factor;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Hotel;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using PacketParser.Settings.Accounting;
using PacketParser;
using AccountingUi.FrmMainPartials;
using AccountingUi.Hotel.Recipt;

#endregion

namespace AccountingUi.Hotel
{
    public partial class frmHotelMain : CacheBaseForm, IMasterBaseForm
    {
        #region Fields

        /// <summary>
        /// Set at the start of Dispose and read through IsDisposed, so background work sees the
        /// form as gone even before the base disposal finishes.
        /// </summary>
        bool _isDisposed;
        string _version;
        /// <summary>
        /// Financial-year object received by the constructor; passed on unchanged to the user and
        /// cashier forms.
        /// </summary>
        SqlMaliYears _current;
        /// <summary>
        /// Shared by Load and RefreshUserAsync: Load cancels it and replaces it with a source that
        /// cancels itself after 60 seconds, and Dispose cancels it and drops the reference.
        /// </summary>
        CancellationTokenSource TokenRefreshuser = new CancellationTokenSource();
        /// <summary>
        /// Cancelled and cleared in Dispose together with TokenRefreshuser.
        /// </summary>
        CancellationTokenSource SearchTokenSource = new CancellationTokenSource();

        #endregion

        #region Properties

        public CacheBaseForm Form => this;
        /// <summary>
        /// Hides the base property so that a form whose Dispose has started already reads as
        /// disposed, which is what RefreshUserAsync checks between its awaits.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public Label LblLastStatus => null;
        public Label LblDate => lblNewDate;
        public Label LblDatabaseName => lblDbName;
        public Label LblVersion => lblVersion;
        public Label LblLkSerial => lblLkSerial;
        public ToolStripMenuItem ScaleMenu { get; }
        public ToolStripSeparator ScaleMenuSeprator { get; }
        /// <summary>
        /// The background items of contextMenuStrip1 are handed out through these properties; this
        /// class attaches no click handlers to them itself.
        /// </summary>
        public ToolStripMenuItem ChangeBackgroundByUserMenu => mnuDynamicBackground;
        public ToolStripMenuItem DefaultBackground1Menu => mnuBackground1;
        public ToolStripMenuItem DefaultBackground2Menu => mnuBackground2;
        public ToolStripMenuItem DefaultBackground3Menu => mnuBackground3;
        public ToolStripMenuItem DefaultBackground4Menu => mnuBackground4;
        public string Version => _version;
        /// <summary>
        /// Created in the constructor once the controls exist; Load uses it for settings and the
        /// background image, and the non-modal child forms open through its DisplayFrm.
        /// </summary>
        public MasterFormBase Master { get; private set; }
        public IMenuAccess Access { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs its cleanup once: the first call sets the flag, cancels both token sources so a
        /// pending RefreshUserAsync stops at its next check, disposes the designer container and
        /// then the base form. A later call, such as one after frmHotelMain_FormClosed has already
        /// called Dispose(true), returns at the flag check. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                // Set before any cleanup so IsDisposed is already true while the rest of this
                // method runs.
                _isDisposed = true;

                // Cancelling before clearing lets code that still holds the old token observe the
                // cancellation.
                TokenRefreshuser?.Cancel();
                TokenRefreshuser = null;

                SearchTokenSource?.Cancel();
                SearchTokenSource = null;
                components?.Dispose();

                SearchTokenSource = null;


                // Reached only on the first call, so the base cleanup also runs once.
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        /// <summary>
        /// InitializeComponent runs first so the controls exist before MasterFormBase is given this
        /// form. Any exception is only logged, so the form can come back with Master or _version
        /// unset.
        /// </summary>
        public frmHotelMain(string contextGuid, string version, SqlMaliYears maliYear) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _current = maliYear;
                Master = new MasterFormBase(contextGuid, this);
                _version = version;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region Events

        private void btnbasicinformation_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Toggles the section between collapsed (62, the height Load sets) and expanded
                // (496): from 62 a click gives 496, and the next click gives 62. Any other height,
                // such as the designer size before Load runs, counts as collapsed and expands to
                // 496.
                if (pnlbasicinformation.Height == 496)
                    pnlbasicinformation.Height = 62;
                else
                    pnlbasicinformation.Height = 496;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnreception_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle, with 561 as the expanded height of the reception section.
                if (pnlreception.Height == 561)
                    pnlreception.Height = 62;
                else
                    pnlreception.Height = 561;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnaccounting_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle; the accounting section expands to 615.
                if (pnlaccounting.Height == 615)
                    pnlaccounting.Height = 62;
                else
                    pnlaccounting.Height = 615;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnstore_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle; the store section expands to 993, the tallest of the sections.
                if (pnlstore.Height == 993)
                    pnlstore.Height = 62;
                else
                    pnlstore.Height = 993;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnsalary_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle on pnlrights with 370; its header button is btnsalary.
                if (pnlrights.Height == 370)
                    pnlrights.Height = 62;
                else
                    pnlrights.Height = 370;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnservices_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle; the services section expands to 185.
                if (pnlservices.Height == 185)
                    pnlservices.Height = 62;
                else
                    pnlservices.Height = 185;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnpossibilities_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle; the possibilities section expands to 186.
                if (pnlpossibilities.Height == 186)
                    pnlpossibilities.Height = 62;
                else
                    pnlpossibilities.Height = 186;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Declared async void, so each await hands control back to the message loop while the
        /// cashier and settings load. The panels are collapsed only after Master.LoadAsync
        /// completes, so the designer heights show until then.
        /// </summary>
        private async void frmHotelMain_Load(object sender, EventArgs e)
        {
            try
            {

                // The current cashier supplies the stored background image applied after the
                // master has loaded the settings.
                var currentCashier =
            await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                await Master.LoadAsync(setting);


                Master.LoadBackImage(currentCashier.Settings.OtherSettings.BackGroungImage);
                // Collapses every section to 62, the value each toggle handler compares against,
                // so the first header click expands it.
                pnlbasicinformation.Height = 62;
                pnlreception.Height = 62;
                pnlaccounting.Height = 62;
                pnltreasury.Height = 62;
                pnlstore.Height = 62;
                pnlrights.Height = 62;
                pnlservices.Height = 62;
                pnlpossibilities.Height = 62;
                // Cancels any earlier refresh before starting one bounded to 60000 ms; after that
                // time the token cancels itself and RefreshUserAsync stops at its next check.
                TokenRefreshuser.Cancel();
                TokenRefreshuser = new CancellationTokenSource(60000);
                var token = TokenRefreshuser.Token;
                // RefreshUserAsync catches and logs its own errors, so this await does not throw
                // for them.
                await RefreshUserAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btntreasury_OnClick_1(object arg1, EventArgs arg2)
        {
            try
            {
                // Same toggle; the treasury section expands to 370.
                if (pnltreasury.Height == 370)
                    pnltreasury.Height = 62;
                else
                    pnltreasury.Height = 370;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async void btnusergroups_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                var cashier = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                // All four user rights (update, access, see, insert) are required. If any is
                // false, the thrown AccessViolationException lands in the catch below, which only
                // logs it, so the form is not opened.
                if (!cashier.UserAccess.User.User_Update || !cashier.UserAccess.User.User_Access ||
                    !cashier.UserAccess.User.User_See || !cashier.UserAccess.User.User_Insert)
                {
                    throw new AccessViolationException(Utilities.GetTranslate("عدم دسترسی کاربر به این بخش"));
                }

                // Passes on the version and financial year that the constructor received.
                Master.DisplayFrm(new FRMUserMain(ContextGuid, false, _version, _current, Access), true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ucCascadingMenu2_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // The facilities form opens modally, owned by this window, so this handler does
                // not return until it closes.
                var frm = new frmFacilities(ContextGuid);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnHallManagement_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                var frm = new frmHallList(ContextGuid);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnroommanagement_OnClick_1(object arg1, EventArgs arg2)
        {
            try
            {
                var frm = new frmManagementRoom(ContextGuid);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnmanagementfunds_OnClick(object arg1, EventArgs arg2)
        {
            // This handler has no try/catch, so a failure in the form constructor propagates to
            // the menu control that raised the click.
            Master.DisplayFrm(new FRMSandoghMain(ContextGuid, false, Access), true);
        }

        private void btnmanagementbanks_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, false), true);
        }

        private async void btnbalancesheet_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Display of the balance sheet is delegated to CLSTaraz, which receives this
                // window.
                await CLSTaraz.DisplayAsync(ContextGuid, this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnproductmanagement_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Returns early when the button is disabled, so a click raised while it is
                // disabled does nothing.
                if (!btnproductmanagement.Enabled)
                    return;

                // Guid.Empty as selectedGuid and a null order open the full product list, not
                // one tied to an order.
                Master.DisplayFrm(new Products.Product.FrmProductMain(ContextGuid, EnProductType.Product, Access,
                selectedGuid: Guid.Empty,
                order: null), true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnunitgoods_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Products.Product.ProductsVahed.FRMProductsVahedMain(ContextGuid), true);
        }

        private async void btnsalesinvoice_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                var set = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // The DefSell_Resturan setting picks the form. When it is set, the sale form from
                // FRMSell's factory opens. Otherwise a new Sale order built with defaults is shown
                // in FRM_Factor with the current cashier.
                if (set.Factors.DefSell_Resturan)
                {
                    var sell_form = await FRMSell.GetFactoryAsync(ContextGuid, Access);
                    Master.DisplayFrm(sell_form, true);
                }
                else
                {
                    // Each click builds a fresh order from the context's cache source; no order is
                    // reused between clicks.
                    var order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                    ContextGuid,
                    EnSystem.Inventory,
                    Document.Sale, EntityCache.ClsCache.GetCache(ContextGuid).Source);

                    Master.DisplayFrm(
                        new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid,
                            order, Access), true);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnsalesreturninvoice_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same flow as the non-restaurant sale path, with a ReturnedSale order.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                    ContextGuid,
                    EnSystem.Inventory,
                    Document.ReturnedSale, EntityCache.ClsCache.GetCache(ContextGuid).Source);

                Master.DisplayFrm(
                    new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order,
                        Access), true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnpurchaseinvoice_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Checks Enabled first, as the product handler does, and then opens a new Buy
                // order.
                if (!btnpurchaseinvoice.Enabled)
                    return;

                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                    ContextGuid,
                    EnSystem.Inventory,
                    Document.Buy, EntityCache.ClsCache.GetCache(ContextGuid).Source);

                Master.DisplayFrm(
                    new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order,
                        Access), true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnpurchasereturninvoice_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Same flow, with a ReturnedBuy order.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                    ContextGuid,
                    EnSystem.Inventory,
                    Document.ReturnedBuy, EntityCache.ClsCache.GetCache(ContextGuid).Source);

                Master.DisplayFrm(
                    new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order,
                        Access), true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnwastefactor_OnClick(object arg1, EventArgs arg2)
        {
            // Both awaits run before the form is built, the cashier first. With no try/catch, an
            // exception in this async void handler is not caught here and is raised on the UI
            // thread's synchronization context.
            Master.DisplayFrm(
                new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid,
                    await OrderBusiness.GenerateNewWithDefaultsAsync(
                        ContextGuid,
                        EnSystem.Inventory,
                        Document.ProductLoss, EntityCache.ClsCache.GetCache(ContextGuid).Source),
                    Access), true);
        }

        private async void btnsecurityinvoicereceived_OnClick(object arg1, EventArgs arg2)
        {
            // SecurityIn order; same unguarded flow as the waste handler.
            Master.DisplayFrm(
                new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid,
                    await OrderBusiness.GenerateNewWithDefaultsAsync(
                        ContextGuid,
                        EnSystem.Inventory,
                        Document.SecurityIn, EntityCache.ClsCache.GetCache(ContextGuid).Source), Access), true);
        }

        private async void btnsecurityinvoiceissued_OnClick(object arg1, EventArgs arg2)
        {
            // SecurityOut counterpart of the previous handler, equally unguarded.
            Master.DisplayFrm(
                new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid,
                    await OrderBusiness.GenerateNewWithDefaultsAsync(
                        ContextGuid,
                        EnSystem.Inventory,
                        Document.SecurityOut, EntityCache.ClsCache.GetCache(ContextGuid).Source), Access), true);
        }

        private void btnreportinvoices_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new FRMFilterFactor(ContextGuid, Access), true);
        }

        private void btntransfergoodsbetweenwarehouses_OnClick(object arg1, EventArgs arg2)
        {
            // The transfer form gets its own new DepEnteghalBusiness instance for this context.
            Master.DisplayFrm(
                new FRMEnteghalMaster(ContextGuid,
                    new EntityCache.Business.Accounting.DepEnteghalBusiness(ContextGuid), Access), true);
        }

        private void btntafsiligroupmanagement_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                Master.DisplayFrm(new AccountingUi.Hesab.Forms.TafsilGroup.FRMTafsilGroupMain(ContextGuid, false), true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btntotalmanagement_OnClick(object arg1, EventArgs arg2)
        {
            // SelectMode is set to false through the object initializer before the form is shown.
            Master.DisplayFrm(new AccountingUi.Hesab.Forms.KOL.FRMKolMain(ContextGuid) {SelectMode = false}, true);
        }

        private void btnmanagementcertainaccounts_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Hesab.Forms.FRMKolMoein(ContextGuid, false), true);
        }

        private void btnmanagementspecialaccounts_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access)
            {
                SelectMode = false
            }, true);
        }

        private async void btnissuanceaccountingdocument_OnClick(object arg1, EventArgs arg2)
        {
            // A new document with defaults is generated before the form opens; this handler is
            // unguarded like the other async invoice handlers.
            Master.DisplayFrm(new AccountingUi.SanadUi.frmSanadNew(ContextGuid,
                await EntityCache.Business.SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid), Access), true);
        }

        private void btnlistdocuments_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                if (!btnlistdocuments.Enabled)
                    return;
                Master.DisplayFrm(new AccountingUi.SanadUi.Report.FRMSanad_Filter(ContextGuid, Access), true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnoperationfunds_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new FRMSandoghMain(ContextGuid, false, Access), true);
        }

        private void btnbankingoperations_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Check.Check.FRMCheck(ContextGuid, Access), true);
        }

        private void btnmanagementwarehouses_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Each click builds a new PrdAnbarGardaniBusiness for this context and hands it to
                // the form.
                var frm = new Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew(ContextGuid,
                    new PrdAnbarGardaniBusiness(ContextGuid), Access);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btngroupgoods_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Products.Product.ProductsVahed.FRMProductsVahedMain(ContextGuid), true);
        }

        private async void btnsalesproforma_OnClick(object arg1, EventArgs arg2)
        {
            // SaleProforma order; same unguarded flow.
            Master.DisplayFrm(
                new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid,
                    await OrderBusiness.GenerateNewWithDefaultsAsync(
                        ContextGuid,
                        EnSystem.Inventory,
                        Document.SaleProforma, EntityCache.ClsCache.GetCache(ContextGuid).Source), Access), true);
        }

        private async void btissuancewarehousereceipt_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // The designer sets this button's Enabled to false, so this handler returns here
                // unless something enables the button at run time.
                if (!btissuancewarehousereceipt.Enabled)
                    return;

                Master.DisplayFrm(
                    new Resid.frmResidNew(ContextGuid,
                        await EntityCache.Business.Accounting.ResidBusiness.GetFactoryAsync(ContextGuid), Access), true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnthebills_OnClick(object arg1, EventArgs arg2)
        {
            // This Enabled check sits outside the try block, unlike the other guarded handlers.
            if (!btnthebills.Enabled)
                return;

            try
            {
                // Opens the filter form in its Sandogh filter mode.
                var frm = new FRMFilterForms(ContextGuid, ENFilterType.Sandogh);
                Master.DisplayFrm(frm, true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnoperationreceiptpaymentdocuments_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(new AccountingUi.Check.Check.FRMCheck(ContextGuid, Access), true);
        }

        private void btnprofitlossatatement_OnClick(object arg1, EventArgs arg2)
        {
            Master.DisplayFrm(
                new Products.Report.FRMProductsReport(ContextGuid, Products.Report.FRMProductsReport.KardexType.Sood, Access), true);
        }

        private async void btnusers_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                var cashier = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                // Same four-right check as btnusergroups_OnClick; on success it opens the cashier
                // list instead of the user list.
                if (!cashier.UserAccess.User.User_Update || !cashier.UserAccess.User.User_Access ||
                    !cashier.UserAccess.User.User_See || !cashier.UserAccess.User.User_Insert)
                {
                    throw new AccessViolationException(Utilities.GetTranslate("عدم دسترسی کاربر به این بخش"));
                }

                Master.DisplayFrm(new FRMCashierMain(ContextGuid, false, _version, _current, Access, false), true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnservicesmanagement_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // Builds a ProductBusiness limited to the Service type, awaits the product form's
                // factory, and then shows the form modally.
                var source = new EntityCache.Business.ProductBusiness(ContextGuid) { Type = EnProductType.Service };
                var frm = await Products.Product.FRMproduct.GetFactoryAsync(ContextGuid, source, Access);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void ucCascadingMenu4_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // The customer form opens modally, owned by this window.
                var frm = new Customers.Customers.FrmCustomerMainNew(ContextGuid);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void ucCascadingMenu1_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                // The receipt list opens modally, owned by this window.
                var frm = new frmListReceipt(ContextGuid);
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void btnRserve_OnClick_1(object arg1, EventArgs arg2)
        {
            try
            {
                // A new ReceiptBusiness is created on each click and handed to the receipt form,
                // which opens modally.
                var frm = new frmReceipt(ContextGuid, new EntityCache.Business.Accounting.Hotel.ReceiptBusiness(ContextGuid));
                frm.ShowDialog(this);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async void ucCascadingMenu3_OnClick(object arg1, EventArgs arg2)
        {
            try
            {
                var frm = new frmlistRoomGroup(ContextGuid);
                // Unlike the other entries, the room-group list is shown through its awaited
                // ShowAsync, so this handler resumes after that task completes.
                await frm.ShowAsync(this);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void frmHotelMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as the window closes; the flag in Dispose turns any later
            // dispose call into an early return.
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Loads the cashier and settings, waits until the window handle exists, then queues the
        /// user label update on the UI thread with BeginInvoke. IsDisposed and the token are
        /// checked before the loads, after them, on each wait and again inside the queued action. A
        /// closed form or an expired 60-second token therefore stops the method at its next step.
        /// </summary>
        private async Task RefreshUserAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a created handle, so this polls every 100 ms. The token from
                // Load cancels after 60 seconds, so the loop ends by then at the latest even if no
                // handle appears.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // The action runs later on the UI thread, so it rechecks disposal and cancellation
                // itself.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        if (setting.CompanyInfo.CompanyLogo != null)
                        {
                            using (var st = new MemoryStream(setting.CompanyInfo.CompanyLogo))
                            {
                            }
                        }

                        // A null cashier leaves only the prefix, because cashier?.Name yields null
                        // and string concatenation treats null as empty.
                        lblUser.Text = Utilities.GetTranslate("کاربر: " + cashier?.Name);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));



                // BeginInvoke does not wait for the action, so this call can run before the label
                // is updated.
                SMS_Managment.ResetUserVorodDate();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// These members do no work and return an already completed task, so callers that await
        /// them continue at once.
        /// </summary>
        public Task UpdateUserAccessAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        public Task InitDashboardAsync(ENSource source)
        {
            return Task.CompletedTask;
        }

        public Task BazsazyDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task InitVisitPriodAsync(ENSource source, CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
