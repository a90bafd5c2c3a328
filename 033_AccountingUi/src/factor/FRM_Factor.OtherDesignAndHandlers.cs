/*
 * Runs a sales or purchase invoice form. The constructor checks its arguments, wires the grid, the
 * visitor box, the account selector and the barcode reader, and then starts background tasks that
 * do not block the UI. One of those tasks is DesignFrmFactorAsync, followed by LoadDataAsync.
 * DesignFrmFactorAsync waits for the window handle and reads order flags off the UI thread, then
 * applies them to the controls through Invoke. Only after that does it subscribe to the
 * context-wide order events held in ClsCache for ContextGuid. The handlers copy selections into
 * _order and mark the form as changed, and Form_KeyDown maps the shortcut keys onto the buttons
 * and the grid.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Services;
using AccountingDal.Services.ReportingServices;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.ListsValue.Factor;
using AccountingUi.Assistance;
using AccountingUi.Assistance.MyClass.SalesInvoice;
using AccountingUi.Assistance.Printer;
using AccountingUi.BarCode;
using AccountingUi.Kiosk.DarkMode.Classes;
using AccountingUi.My.Language.Interface;
using AccountingUi.Prints;
using AccountingUi.Setting.ApllicationSettings;
using AccountingUi.Tolid;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Helper;
using EntityCache.Mapping.BusinessBaseToTableRelationShip;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.EventArgs.Sanad;
using PacketParser.ExcelVariables;
using PacketParser.Extensions;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Serilog;
using Stimulsoft.Report;

#endregion

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    private readonly List<TableRelationShipBusiness> _SanadList = [];
    private TaskCompletionSource<bool> loadInvokeFinished = new();

    /// <summary>
    /// The argument checks sit outside the try, so a null order or cashier throws to the caller;
    /// any failure after them is only logged, and the form is still built.
    /// </summary>
    public FRM_Factor(CashierBusiness currentCashier, string contextGuid, OrderBusiness order,
        IMenuAccess _menu, bool changePishFactorToOrder = false) :
        base(contextGuid, true)
    {
        // Casting to object forces a reference comparison with null, which skips any == operator
        // the business type may overload.
        if ((object)order == null) throw new Exception("order is null!!");
        if ((object)currentCashier == null)
            throw new NullReferenceException(nameof(currentCashier));

        try
        {
            OK_Click += BTNSave_Click;

            // The mapper is started before _order is assigned below, so it is given the order
            // argument directly.
            Task.Run(() =>
                EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid,
                    order,
                    _originalObject));

            _order = order;

            // For PishFactorForosh and FarmayeshyDarmanyForosh orders, KardexAffective is cleared
            // before the grid and the design step read the order.
            if (_order.FactorType == Document.PishFactorForosh ||
                _order.FactorType == Document.FarmayeshyDarmanyForosh)
                if (_order.KardexAffective)
                    _order.KardexAffective = false;

            // InitializeComponent must run before any control below is touched, or those
            // references are still null.
            InitializeComponent();

            Access = _menu;

            AddControlChanged(Controls, ucTafsilSelecteor.Name);

            // These tasks are not awaited, so the constructor returns before they finish, and any
            // exception inside them is not seen here.
            Task.Run(() => SaveTempAsync());
            Task.Run(() => LoadSanadStatusReportAsync());

            TXTDescription.ContextGuid = ContextGuid;
            TXTSearch.ContextGuid = ContextGuid;
            DGrid.ContextGuid = ContextGuid;
            UcSanad1.ContextGuid = ContextGuid;
            TXTVisitor.ContextGuid = ContextGuid;
            // This call is not awaited; DGrid_OnVisitorChanged binds the visitor box to the order
            // again later.
            TXTVisitor.SetOrderAsync(_order, Access);
            UC_SellSandogh2.ContextGuid = ContextGuid;
            UC_SellSandogh2.Access = Access;

            DGrid.ConfigGrid(_order, Access);
            DGrid.OnCurrentChanged += DGrid_OnCurrentChanged;
            DGrid.OnVisitorChanged += DGrid_OnVisitorChanged;
            DGrid.OnChanged += DGrid_OnChanged;
            DGrid.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
            DGrid.Focus();

            ucTafsilSelecteor.SetContextGuid(contextGuid, Access);
            ucTafsilSelecteor.MoeinSelected += UcTafsilSelecteor_MoeinSelected;
            ucTafsilSelecteor.TafsilSelected += UcTafsilSelecteor_TafsilSelected;

            // LoadDataAsync starts only after DesignFrmFactorAsync has completed, because that
            // method catches its own exceptions. changePishFactorToOrder is used only by
            // LoadDataAsync.
            Task.Run(() => DesignFrmFactorAsync().ContinueWith(t => LoadDataAsync(changePishFactorToOrder)));

            _BarCode = new();
            // The detector is fed one key at a time from Form_KeyDown, and it raises
            // BarCodeDetectEvent when it recognises a code.
            _BarCode.BarCodeDetectEvent += _BarCode_BarCodeDetectEvent;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            // Resetting the flag here keeps the setup work above from counting as an unsaved user
            // edit.
            IsFormContentsChanged = false;
        }
    }

    private async Task DesignFrmFactorAsync()
    {
        // line records the last step reached, and the UI step sets it to -1 when it bails out.
        int line = 0;
        try
        {
            // A single 60-second budget covers the wait for the handle, the order queries and the
            // UI step.
            var token = new CancellationTokenSource(60000).Token;
            var designFinished = new TaskCompletionSource<bool>();
            // Invoke needs a window handle, so the method polls every 100 ms until one exists, and
            // gives up if the form is disposed or the budget runs out.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            line = 1;

            // The handlers are removed before anything else, so they are attached only once when
            // the lines at the end run again.
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= _order_OnSumChanged;
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnOrdinalChanged_static -=
                _order_OnOrdinalChanged;

            line = 2;

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // These queries run off the UI thread, so the Invoke callback only reads values that
            // are already computed.
            var enableDiscount = await _order.EnableDiscount();
            line = 3;
            var enableKeraye = await _order.EnableKeraye();
            line = 4;
            var canUpdateAsync = await _order.CanUpdateAsync();
            line = 5;
            var orderId = await _order.GetId2Async(EnSystem.Accounting);
            line = 6;

            if (IsDisposed || token.IsCancellationRequested)
                return;

            var user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync(token);
            line = 7;

            // The delegate contains no await, so it runs straight through on the UI thread.
            // designFinished is set on both of its exit paths, which lets the await below finish.
            Invoke(async () =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    designFinished.SetResult(true);
                    line = -1;
                    return;
                }

                WindowState = FormWindowState.Maximized;
                Text = OrderType.GetStringValue(_order.FactorType);
                // LBLModified shows only for an order that already has a non-zero accounting id.
                LBLModified.Visible = orderId != 0;
                TXTDescription.Text = _order.Description;

                UC_SellSandogh2.board = enableKeraye;

                // An Unknown delivery method is changed to Pickup before the order is handed to
                // UC_SellSandogh2.
                if (_order.NahveyeArsal == NahveyeErsal.Unknown)
                    _order.NahveyeArsal = NahveyeErsal.Pickup;

                UC_SellSandogh2.order = _order;
                UC_SellSandogh2.Access = Access;

                // Removing the handler before adding it keeps a single subscription if design runs
                // more than once.
                UC_SellSandogh2.OnFareChanged -= UC_SellSandogh2_OnFareChanged;
                UC_SellSandogh2.OnFareChanged += UC_SellSandogh2_OnFareChanged;

                TXTVisitor.Model = _order;
                TXTVisitor.SelectVisitor1 -= TXTVisitor_SelectVisitor1;
                TXTVisitor.SelectVisitor2 -= TXTVisitor_SelectVisitor2;
                TXTVisitor.SelectVisitor3 -= TXTVisitor_SelectVisitor3;
                TXTVisitor.SelectVisitor4 -= TXTVisitor_SelectVisitor4;

                TXTVisitor.SelectVisitor1 += TXTVisitor_SelectVisitor1;
                TXTVisitor.SelectVisitor2 += TXTVisitor_SelectVisitor2;
                TXTVisitor.SelectVisitor3 += TXTVisitor_SelectVisitor3;
                TXTVisitor.SelectVisitor4 += TXTVisitor_SelectVisitor4;

                FactorId = Guid.Empty;
                TXTDiscount.ContextGuid = ContextGuid;
                TXTAzaad.ContextGuid = ContextGuid;
                TXTHamlAndHazine.ContextGuid = ContextGuid;
                TXTMaliatArzeshAfzoode.ContextGuid = ContextGuid;
                TotalRow.ContextGuid = ContextGuid;
                Discount.ContextGuid = ContextGuid;
                TotalAfterDiscount.ContextGuid = ContextGuid;
                TXTBima.ContextGuid = ContextGuid;
                TXTTax.ContextGuid = ContextGuid;
                TXTTotalSum.ContextGuid = ContextGuid;
                TXTTasviye.ContextGuid = ContextGuid;
                TXTSanadNO.ContextGuid = ContextGuid;
                TXTAccFactorNumber.ContextGuid = ContextGuid;
                Txt_SellerFactorNO.ContextGuid = ContextGuid;
                CMBdate.ContextGuid = ContextGuid;
                RemainAfterSaveValue.ContextGuid = ContextGuid;
                LBLFactorCounter.ContextGuid = ContextGuid;
                ShuQTY.ContextGuid = ContextGuid;
                StarLBLTxtVisitor.ContextGuid = ContextGuid;

                var configPrice = AccountingDal.Settings.ApllicationSettings.APPSettings.SettingConfig.Config_PriceType;
                if (AccessListValues.Default.StartByPishToForoush())
                {
                    configPrice = EnPriceType.Forooshi;
                    Log.Error("expired time");
                }

                {
                    TXTTotalSum.Value = _order.Sum;
                    // The IsCompleted check is needed because TaskCompletionSource.SetResult
                    // throws if the result has already been set.
                    if (!designFinished.Task.IsCompleted)
                        designFinished.SetResult(true);
                }
            });

            // The order events are attached only after the UI step, so sum, tolid and ordinal
            // changes cannot reach controls before they are configured.
            await designFinished.Task;
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += _order_OnSumChanged;
            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnTolidChanged_static +=
                _order_OnTolidChanged;

            ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnOrdinalChanged_static +=
                _order_OnOrdinalChanged;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            IsFormContentsChanged = false;
        }
    }

    /// <summary>
    /// Decides whether saving may go on, where true means continue. Only a FactorForosh with the
    /// Tasviye setting turned on is checked. It passes if TXTTasviye parses above zero or the order
    /// is not new, and only then does it ask the user, because || stops at the first true value. An
    /// exception returns false.
    /// </summary>
    private bool TasviyeOK()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (_order.FactorType == Document.FactorForosh)
            {
                if (!(LocalSettingBusiness.GetSetting(ContextGuid).Factors.Tasviye)) return true;
                return TXTTasviye.Text.ParseToDecimal() > 0 || _order.ChangeStatus != EntityChangeSt.New ||
                       MessageBox.Show(this,
                           "تاریخ تسویه فاکتور مشخص نشده است ، آیا ادامه می دهید؟".GetTranslate(),
                           "پیغام سیستم".GetTranslate(), MessageBoxButtons.YesNo,
                           MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                           MessageBoxOptions.RightAlign) == DialogResult.Yes;
            }

            return true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return false;
    }

    /// <summary>
    /// For a FactorForosh with KasrRialAuto on, a positive KasreRial step and an empty discount
    /// box, the discount becomes the total's remainder modulo the step. Example with step 1,000: a
    /// total of 12,340 gives qt 12 and amount 340, so the discount is 340. A total of 12,700 gives
    /// qt 13 and amount -300, so the discount is 1,000 - 300 = 700. In both cases the result is the
    /// next lower multiple.
    /// </summary>
    private void KasreRialCalc()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (_order.FactorType != Document.FactorForosh) return;
            if (!LocalSettingBusiness.GetSetting(ContextGuid).Factors.KasrRialAuto) return;
            var kasrerial = LocalSettingBusiness.GetSetting(ContextGuid).Factors.KasreRial;
            if (kasrerial <= 0) return;
            if (TXTDiscount.Value != 0) return;
            var factorValue = TXTTotalSum.Value;
            var qt = Math.Round(factorValue / kasrerial);
            var amount = factorValue - (qt * kasrerial);
            if (amount > 0)
                TXTDiscount.Value = amount;
            else if (amount < 0) TXTDiscount.Value = kasrerial + amount;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }


    /// <summary>
    /// Runs only when AddHazineAuto is on, the order is a FactorForosh, the AddHazine step is
    /// positive and the freight and cost box is still zero, so an amount the user typed is never
    /// overwritten.
    /// </summary>
    private void AddRialCalc()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (!LocalSettingBusiness.GetSetting(ContextGuid).Factors.AddHazineAuto) return;
            if (_order.FactorType != Document.FactorForosh) return;
            var addhazineSetting = LocalSettingBusiness.GetSetting(ContextGuid).Factors.AddHazine;
            if (addhazineSetting <= 0) return;
            if (TXTHamlAndHazine.Value != 0) return;
            // Tops the total up to the next multiple of AddHazine through the freight and cost
            // box. Example: total 12,340 with step 1,000 leaves remainder 340, so 660 is added. An
            // exact multiple adds nothing.
            var qt = Math.Round((decimal)(TXTTotalSum.Value % addhazineSetting));
            var z = addhazineSetting - qt;
            if (z > 0 && qt != 0) TXTHamlAndHazine.Value = z;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void PrintSell(Guid idSell)
    {
        using var monitor = new JaegerMonitor();
    }

    /// <summary>
    ///  تسویه نشدن مالیات قبلی
    /// </summary>
    private void CheckOLDMaliat()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            // Nothing is distributed without valid rows and a positive invoice tax.
            if (_order?.ListValidKala == null) return;
            if (_order.ListValidKala.Count <= 0) return;
            if (_order.Tax <= 0) return;
            // T adds up the rounded row shares so the rounding loss can be measured afterwards.
            decimal T = 0;
            for (int i = 0; i <= _order.ListValidKala.Count - 1; i++)
            {
                // Spreads the invoice tax over the valid rows in proportion to RowSum / Sum. The
                // share is rounded after the ratio is multiplied by the tax.
                var TaxSharj = Math.Round(_order.ListValidKala.ElementAt(i).RowSum / _order.Sum *
                               _order.Tax);
                T = T + TaxSharj;
                _order.ListValidKala.ElementAt(i).SetTax(system, TaxSharj, default);
            }

            // The rounding remainder is added to the first row, so the row taxes add up exactly to
            // _order.Tax. Example: a tax of 100 over three equal rows gives 33 each, T = 99 and s
            // = 1, so the first row becomes 34. The tax account guids are then cleared.
            var s = _order.Tax - T;
            _order.ListValidKala.ElementAt(0)
                .SetTax(system, (_order.ListValidKala.ElementAt(0).Tax + s), default);
            _order.TaxTafsilGuid = Guid.Empty;
            _order.TaxMoeinGuid = Guid.Empty;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Adds the "show production" sub-button to BTNSave only when it has no sub-items yet, so
    /// repeated calls do not duplicate it. The form is then recoloured for the factor type in the
    /// background.
    /// </summary>
    private void SetUiForTolid(CancellationToken token)
    {
        try
        {
            if ((BTNSave.SubItems?.Count ?? 0) <= 0)
            {
                var btn = new ButtonItem("btnShowTolid", "مشاهده تولید".GetTranslate());
                btn.Click += SubButton_Click;
                BTNSave.SubItems.Add(btn);
                BTNSave.ShowSubItems = true;
            }

            Task.Run(() => SetColorFrmFactorAsync(_order.FactorType));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }


    /// <summary>
    /// Handles a scanned code in order. A kiosk total barcode is consumed first and stops here.
    /// Otherwise the product is looked up by the code, and Barcode2StrFactorAsync may decode a
    /// barcode that carries a product guid, quantity and price, which then replace the lookup and
    /// the default quantity. An error from the decoder aborts the scan.
    /// </summary>
    private async void _BarCode_BarCodeDetectEvent(string barcode)
    {
        try
        {
            var CTsource = new CancellationTokenSource(60000);
            var token = CTsource.Token;

            var application = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            var qt = application.Sells.OrderSellDefaultQT;


            var price = 0m;

            Kiosk.DarkMode.Classes.clsKiosk kiosk = new Kiosk.DarkMode.Classes.clsKiosk(ContextGuid, this, _order, reportsService);
            var total = await kiosk.TotalBarcodeAsync(barcode);
            // The property pattern matches only a result without error whose value is true, which
            // means the kiosk handled the barcode.
            if (total is { HasError: false, value: true })
                return;

            var productSearchedByCode = await ProductCompactBusiness.GetAsync(ContextGuid, barcode.FixString().Trim(),
                this.system, true);
            var DefaultCode = await CLSFactor.Barcode2StrFactorAsync(ContextGuid, this, _order, barcode, token, Access);

            if (!DefaultCode.HasError)
            {
                if (DefaultCode.value != null)
                {
                    productSearchedByCode =
                        await ProductCompactBusiness.GetAsync(ContextGuid, DefaultCode.value.ProductGuid,
                            EnSystem.Accounting, null, "", default, true);
                    qt = DefaultCode.value.Quantity;
                    price = DefaultCode.value.Price;
                }
            }
            else
            {
                return;
            }

            if (productSearchedByCode == null)
                return;
            // A quantity of zero or less, whether from the settings or from the decoder, falls
            // back to 1.
            if (qt <= 0)
                qt = 1;
            // With no price in the barcode, the product's sell price is used at price level 1 for
            // the order's PriceType.
            if (price <= 0)
                price = await productSearchedByCode.GetSellAsync(
                    await productSearchedByCode.GetPriceLevelAsync(1, _order.PriceType, false));
            decimal maliatPercent = await MaliatPercentAsync(productSearchedByCode);
            var discountPercent = productSearchedByCode.DiscountPercent;
            await DGrid.AddStoreInvoiceAsync(productSearchedByCode.Guid, price, qt, discountPercent,
                maliatPercent);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Waits for the window handle in 100 ms steps, then binds the visitor box to the order again,
    /// stopping early on cancellation or disposal.
    /// </summary>
    private async Task DGrid_OnVisitorChanged(CancellationToken token)
    {
        try
        {
            if (token.IsCancellationRequested || IsDisposed)
                return;

            while (IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
            }

            await TXTVisitor.SetOrderAsync(_order, Access);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// The four SelectVisitor handlers differ only in their target, writing B1, B2, B3 and
    /// B4TafsilGuid in turn. They finish synchronously and return a completed task.
    /// </summary>
    private Task TXTVisitor_SelectVisitor1(Guid visitorTafsilGuid)
    {
        try
        {
            _order.B1TafsilGuid = visitorTafsilGuid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return Task.CompletedTask;
    }


    private Task TXTVisitor_SelectVisitor2(Guid visitorTafsilGuid)
    {
        try
        {
            _order.B2TafsilGuid = visitorTafsilGuid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return Task.CompletedTask;
    }


    private Task TXTVisitor_SelectVisitor3(Guid visitorTafsilGuid)
    {
        try
        {
            _order.B3TafsilGuid = visitorTafsilGuid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return Task.CompletedTask;
    }


    private Task TXTVisitor_SelectVisitor4(Guid visitorTafsilGuid)
    {
        try
        {
            _order.B4TafsilGuid = visitorTafsilGuid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return Task.CompletedTask;
    }

    private Task DGrid_OnChanged(OrderDetailBusiness sender, CancellationToken token)
    {
        try
        {
            // The double cast drops trailing decimal zeros that decimal formatting keeps, so 2.500
            // shows as 2.5. A null order or row list shows 0.
            LBLFactorCounter.Text =
                $"جمع مقدار: {(double)(_order?.ListKala?.Sum(p => p.Quantity) ?? 0)}".GetTranslate();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


        return Task.CompletedTask;
    }

    private async Task DGrid_OnCurrentChanged(ProductCompactBusiness prd, CancellationToken token)
    {
        try
        {
            // The caller's token is joined with a 60-second timeout.
            token = CancellationTokenSource.CreateLinkedTokenSource(token, new CancellationTokenSource(60000).Token).Token;
            // The image is assigned only if the token is still live, so a late load does not
            // overwrite a newer selection.
            if (IsDisposed || token.IsCancellationRequested) return;
            if (prd != null)
            {
                var image = await FileInfoCreator.LoadProductDefaultPictureAsync(prd, token);
                if (!token.IsCancellationRequested) PIC.Image = image;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private Task _order_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
    {
        try
        {
            IsFormContentsChanged = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Sets the customer account on the order and then refreshes the customer labels. The form is
    /// marked changed in finally, even when either call fails.
    /// </summary>
    private async void UcTafsilSelecteor_TafsilSelected(Guid guid)
    {
        try
        {
            await _order.SetTafsilGuid(guid, system);
            await DisplayCustomerLablesAsync(default, true);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            IsFormContentsChanged = true;
        }
    }

    private void UcTafsilSelecteor_MoeinSelected(Guid guid)
    {
        try
        {
            _order.MoeinGuid = guid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            IsFormContentsChanged = true;
        }
    }

    private async Task _order_OnTolidChanged(object sender, EventArgs e)
    {
        try
        {
            // Each tolid change cancels the previous wait and starts a new 6-second one, so only
            // the latest change goes on to update the UI.
            _changeUiColorToken?.Cancel();
            _changeUiColorToken = new CancellationTokenSource(6_000);
            var token = _changeUiColorToken.Token;

            while (IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            SetUiForTolid(token);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void UC_SellSandogh2_OnFareChanged(Guid fareMoeinGuid, Guid fareTafsilGuid)
    {
        try
        {
            _order.FareTafsilGuid = fareTafsilGuid;
            _order.FareMoeinGuid = fareMoeinGuid;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void LBLDate_Click(object sender, EventArgs e)
    {
        await ChangeNumberOrDateAsync();
    }

    /// <summary>
    /// Opens the linked production sheet modally, or shows an error when the order has none.
    /// </summary>
    private void SubButton_Click(object sender, EventArgs e)
    {
        try
        {
            if (_order.Tolid == null)
            {
                this.ShowError("برگه تولید متصل یافت نشد".GetTranslate(), "خطا");
                return;
            }

            var frm = new FRMTolid(ContextGuid, _order.Tolid, Access);
            frm.ShowDialog(this);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void BTNAddNewRow_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            await DGrid.AddCurrentRowAsync(true);
            IsFormContentsChanged = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void BTNEditCurrentRow_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty grid gets a message instead of an edit attempt.
            if (DGrid.RowCount == 0)
            {
                MessageBox.Show(this,
                    "هیچ سطری برای ویرایش وجود ندارد.".GetTranslate(),
                    "خطا".GetTranslate(), MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return;
            }
            DGrid.Focus();
            await DGrid.EditCurrentRowAsync();
            IsFormContentsChanged = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void BTNDeleteRow_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            if (MessageBox.Show(this,
                    "مایل به حذف سطر جاری هستید ؟".GetTranslate(),
                    "پیغام سیستم".GetTranslate(), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error) == DialogResult.Yes)
                DGrid.DeleteCurrentRow();
            IsFormContentsChanged = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Every key goes to the barcode detector first, passed by ref, then to the account selector,
    /// and is then checked against the shortcuts. Escape closes the form only when nothing is
    /// marked changed.
    /// </summary>
    private async void Form_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            _BarCode.KeyDown(ref e);
            ucTafsilSelecteor.FormOnKeyDown(e);

            if (e.KeyCode == Keys.Insert && !e.Shift)
                BTNAddNewRow.PerformClick();
            if (e.KeyCode == Keys.Insert && e.Shift && BTNAddNewServiceRow.Visible &&
                BTNAddNewServiceRow.Enabled == true)
                BTNAddNewServiceRow.PerformClick();
            if (e.KeyCode == Keys.Escape && !IsFormContentsChanged)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }

            if (e.KeyCode == Keys.F2)
            {
                if (e.Alt)
                {
                    BTNListAsnad.PerformClick();
                }
                else
                {
                    if (!(TXTDescription.Focused))
                    {
                        TXTSearch.Focus();
                        TXTSearch.SelectAll();
                    }
                }
            }

            if (e.KeyCode == Keys.F3)
            {
                TXTSanadNO.Focus();
                TXTSanadNO.SelectAll();
            }

            // F4 saves the cash payment, except on a TolidSefareshKharid, where it moves to the
            // seller's invoice number instead.
            if (e.KeyCode == Keys.F4 && _order.FactorType != Document.TolidSefareshKharid)
                await SaveCashAsync();
            if (e.KeyCode == Keys.F4 && _order.FactorType == Document.TolidSefareshKharid)
            {
                Txt_SellerFactorNO.Focus();
                Txt_SellerFactorNO.SelectAll();
            }

            if (e.KeyCode == Keys.F6) TXTDescription.Focus();
            if (e.KeyCode == Keys.F5) BTNSave.PerformClick();
            if (e.KeyCode == Keys.F7) BTNEditCurrentRow.PerformClick();
            if (e.KeyCode == Keys.F8) BTN_AddKhazane.PerformClick();
            if (e.KeyCode == Keys.F9) BtnKala.PerformClick();
            if (e.KeyCode == Keys.F10) BtnCustomer.PerformClick();
            if (e.KeyCode == Keys.F11) BtnKalaCustomer.PerformClick();
            if (e.KeyCode == Keys.P && e.Control)
                await PrePrintAsync();
            if (e.KeyCode == Keys.F12)
                AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
            if (e.KeyCode == Keys.J && e.Shift)
                await ChangeNumberOrDateAsync();
            // Return goes to UcSanad1 when the second tab is selected. In the search box it runs
            // Search and stops, and in the description box it is ignored. Otherwise the grid gets
            // an empty row if it has none and handles the key itself, unless UcSanad1 is the
            // active control.
            if (e.KeyCode == Keys.Return)
            {
                if (TabControl1.SelectedIndex == 1)
                    UcSanad1.OnKeyDown(sender, e);
                var cu = ActiveControl.Name;
                if (cu == TXTSearch.Name)
                {
                    Search(e);
                    return;
                }

                if (cu == TXTDescription.Name)
                    return;

                if (DGrid.RowCount <= 0)
                    await DGrid.AddEmpRowAsync();
                if (cu != UcSanad1.Name) DGrid.Dgrid_KeyDown(sender, e);
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
}
