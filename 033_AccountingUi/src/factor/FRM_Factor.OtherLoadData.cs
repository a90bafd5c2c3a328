/*
 * Fills the factor form from the shared `_order` and, for a new sales document, leads the user
 * through choosing a marketer, a customer and a price level before editing starts. `LoadDataAsync`
 * reads `_order` together with form state such as `pardakhtSum`, `receptionSum`, `SanadST`,
 * `setting` and `cache`, and writes the results into text boxes, labels and button states. If a
 * required choice is left empty, it sets the dialog result to Cancel and closes the form. A `line`
 * counter records the last step reached so that a caught exception can be logged with it. Whatever
 * path the method takes, the finally block subscribes to order business events and completes
 * `loadInvokeFinished`.
 */
#region

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.Bazaryab.Forms;
using AccountingUi.Factor.Sell;
using AccountingUi.FrmProduct;
using AccountingUi.FrmProduct.FrmProductSample;
using AccountingUi.frms.logging;
using AccountingUi.message;
using AccountingUi.permission;
using AccountingUi.Product;
using AccountingUi.Sanad;
using FormCustom;
using PacketParser;
using static PacketParser.Calendar;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Messages;
using PacketParser.Entities.Order;
using PacketParser.Entities.PayamakEntities;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Sanad;
using PacketParser.Settings;
using static PacketParser.Utilities;
using PayamakUi;
using Serilog;
using ExceptionHandler = AccountingUi.Error.ExceptionHandler;
using EntityCache;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Core;
using PacketParser.BusinessLayer;
using AccountingUi.Assistance;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;

#endregion

namespace AccountingUi.factor

{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Runs the whole load in one try block, so a failure at any step is logged and swallowed
        /// rather than thrown to the caller. The token is tested explicitly only once, at the
        /// start, and is otherwise only passed on to some of the awaited calls.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token = new())
        {
            // The values are checkpoint labels, not source positions, and they do not rise evenly
            // (30, 35, …, 125, 1400, 160, …). Only the last value assigned before an exception
            // reaches the log.
            int line = 0;
            try
            {
                DGrid.Focus();

                line = 30;
                // Returning here still runs the finally block, so the event subscriptions are
                // added and `loadInvokeFinished` completes even for a disposed or cancelled form.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                #region Default /Show Text

                chbKardexAffective.Checked = _order.KardexAffective;
                chbSanadAffective.Checked = _order.SanadAffective;

                LBLDate.Text = MiladiToCalture(_order.GetDate());

                TXTDescription.Text = _order.Description;
                TXTDiscount.Text = _order.Discount.ToString();
                line = 35;
                TXTDiscountPercent.Text = _order.DiscountPercentString;

                // The tax box shows `Tax` and `Avarez` added together. The "N0" format gives a
                // whole number with group separators.
                TXTTaxPrice.Text = (_order.Tax + _order.Avarez).ToString("N0");
                chbIsTemp.Checked = _order.IsTemp;
                TXTSum.Text = _order.SumKalaKhadamat.ToString("N0");
                TXTTotalSum.Text = _order.TotalSum.ToString("N0");

                line = 40;
                // The remaining balance starts as `TotalSum` minus `pardakhtSum` when
                // `pardakhtSum` is positive, and a positive `receptionSum` then overrides it.
                // Example: with `TotalSum` 1,000,000 and `pardakhtSum` 300,000 the value is
                // 700,000, but if `receptionSum` is 200,000 it becomes 800,000.
                TXTMandeSum.Value = pardakhtSum > 0 ? _order.TotalSum - pardakhtSum : _order.TotalSum;
                if (receptionSum > 0)
                    TXTMandeSum.Value = _order.TotalSum - receptionSum;

                LBLUserFactor.Text = cashierName;

                TXTHamlAndHazine.Text = _order.KerayeString;
                TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;

                line = 45;
                #endregion

                #region When is Sanad Is Daeemi

                // The warning is awaited, but the form stays open. The block below is what makes
                // it read only.
                if (SanadST == SanadSt._2_Daemi)
                {
                    await this.ShowWarningAsync(GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), "هشدار");
                }

                #endregion

                #region When change status is deny

                // Editing is locked when the sanad is `_2_Daemi`, or when the cache source is not
                // Express and the order is neither temporary nor at server status `_0_NotStart`.
                // In this state the treasury button is explicitly enabled, while the save, row and
                // cancel buttons are disabled.
                if (SanadST == SanadSt._2_Daemi || (cache.Source != ENSource._1_Express && (!_order.IsTemp && _order.ServerStatus != ServerStatusForClient._0_NotStart)))
                {
                    line = 50;

                    ucTafsilSelecteor.Enabled = false;
                    BTNSave.Enabled = false;
                    btnSaveCash.Enabled = false;
                    BTNAddNewRow.Enabled = false;
                    BTNDeleteRow.Enabled = false;
                    BTNEditCurrentRow.Enabled = false;
                    BTNAddNewServiceRow.Enabled = false;

                    BTN_AddKhazane.Enabled = true;
                    BtnAbtal.Enabled = false;
                }

                #endregion

                #region when open is from pos

                #region when create a new order from pos
                line = 60;
                // Only new `FactorForush`, `SellOrder` or `OrderToSell` documents, with
                // `Show_BazaryabForm` on, show the marketer list. The `using var` disposes that
                // dialog when this if block ends.
                if (_order.ChangeStatus == EntityChangeSt._1_New && setting.Factors.Show_BazaryabForm &&
                    (_order.FactorType == Document.FactorForush ||
                     _order.FactorType == Document.SellOrder ||
                     _order.FactorType == Document.OrderToSell))
                {
                    using var frm = new FrmBazaryabList(ContextGuid);
                    line = 65;
                    FormCustom.Utilities.CheckVisibility(this);

                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        line = 70;

                        // The selected GUID is looked up as a customer, and its code is shown in
                        // the visitor box before it is stored as the order's B1 tafsil.
                        var brz = await CusBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);
                        TXTVisitor.Text = (await brz.GetCodeAsync(system, "", token)).ToString();

                        await _order.SetB1TafsilGuidAsync(frm.SelectedGuid, system);

                        // The B1 moein comes from the tafsil's group. If the tafsil is null its
                        // group GUID is `Guid.Empty`, and when no group is found the moein is set
                        // to `Guid.Empty`.
                        if ((_order.B1TafsilGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            line = 75;
                            var tfs = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B1TafsilGuid ?? Guid.Empty);
                            LBLVisitor.Text = tfs?.Name ?? "-";

                            var tfss= await TafsilGroupBusiness.GetAsync(ContextGuid,  tfs?. TafsilGroupGuid ?? Guid.Empty, system);

                            if (tfss != null)
                                _order.B1MoeinGuid = await tfss.GetMoeinGuidAsync();
                            else
                                _order.B1MoeinGuid = Guid.Empty;
                        }

                        line = 80;
                        // When the chosen marketer has a supervisor, that supervisor becomes the
                        // B2 tafsil. Its moein is resolved through the tafsil group in the same
                        // way as B1, falling back to `Guid.Empty`.
                        var cstm = await CusBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);
                        if ((cstm?.SupervisorGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            await _order.SetB2TafsilGuidAsync(cstm?.SupervisorGuid,system);

                            var mmm = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B2TafsilGuid ?? Guid.Empty);
                            var tfss = await TafsilGroupBusiness.GetAsync(ContextGuid, mmm?.TafsilGroupGuid ?? Guid.Empty, system);

                            _order.B2MoeinGuid = tfss != null ? await tfss.GetMoeinGuidAsync() : Guid.Empty;
                        }
                    }
                }
                #endregion

                #region Set Customer
                line = 90;
                // With no customer yet and `FactorByCode` on, the first entry of the current
                // cashier's miscellaneous customer list is preselected via `FirstOrDefault`. This
                // happens only when `SelectDefMotefareghe` is set and the settings list is not
                // empty.
                if (_order.GetTafsilGuid() == Guid.Empty && setting.Sells.FactorByCode)
                {
                    line = 91;
                    if (setting.Sells.SelectDefMotefareghe && setting.Customers.CustomerMotefaregheList.Count > 0)
                    {
                        await _order.SetTafsilGuid(currentCashier.Settings.CusMotafaregheList.FirstOrDefault(), system);
                    }
                }
                #endregion

                #region Select Customer

                if (_order.GetTafsilGuid() == Guid.Empty)
                {
                    line = 100;
                    DGrid.Focus();
                    // Waste documents get the fixed waste tafsil and the `CLSMoein48` moein
                    // instead of a customer dialog. The sanad number refresh is started on the
                    // thread pool and not awaited, so loading continues at once.
                    if (_order.FactorType == Document.ZayeatAnbar)
                    {
                        _order.SetTafsilGuid(ParentDefaults.TafsilCoding.CLSTafsilZayeat, system);
                        _order.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein48;
                        Task.Run(RefreshSanadNumberAsync);
                    }
                    else
                    {
                        await SelectCustomerAsync(token);
                    }

                    // A customer is still empty here when `SelectCustomerAsync` ended without a
                    // choice. The form then closes with Cancel, and the return still runs the
                    // finally block.
                    if (_order.GetTafsilGuid() == Guid.Empty && _order.FactorType != Document.ZayeatAnbar)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }
                }
                else
                {
                    DGrid.Focus();
                }

                #endregion

                #region Change Price

                line = 120;
                // Price level selection applies only to new `FactorForush`, `OrderToSell` and
                // `SellOrder` documents.
                if (_order.ChangeStatus == EntityChangeSt._1_New && (
                        _order.FactorType == Document.FactorForush ||
                        _order.FactorType == Document.OrderToSell || 
                        _order.FactorType == Document.SellOrder
                    ))
                {
                    line = 125;

                    Guid tfsl_guid = _order.GetTafsilGuid();

                    var xxfg = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                    // Checks whether the order's customer is one of the current cashier's
                    // miscellaneous customers.
                    var isInCashierCstmList= xxfg.Settings.CusMotafaregheList.Contains(_order.TafsilGuid);

                   // Because `&&` binds tighter than `||`, the summary is shown when
                   // `ShowKholaseGardeshCustomer` is on. It is also shown when the customer is in
                   // the cashier list and the exception setting is on.
                   var showKholseFactor = setting.Sells.ShowKholaseGardeshCustomer || 
                        isInCashierCstmList&&setting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe
                        
                        ;

                    var frmx = new frmSellPriceNew(ContextGuid, tfsl_guid, showKholseFactor);

                    //default level price guid
                    if (changePishFactorToOrder == false)
                    {
                        // The price level dialog is shown only when `changePishFactorToOrder` is
                        // false. Otherwise `frmx` is created but never displayed, and its
                        // `SelectedPriceLevelGuid` is still read below.
                        FormCustom.Utilities.CheckVisibility(this);
                        if (frmx.ShowDialog(this) == DialogResult.OK)
                            await SetListPriceTypeAsync(frmx.SelectedPriceLevelGuid);
                    }

                    // انتخاب گروه قیمتی مشتری
                    Guid priceTypeGuid = frmx.SelectedPriceLevelGuid;
                    // When no level was picked, a `SellOrder` falls back to `LastSellToTafsil`.
                    // Other types take the `PriceTypeGuid` of the customer's role, or `Guid.Empty`
                    // when the customer or role is missing.
                    if (priceTypeGuid == Guid.Empty && _order.FactorType != Document.OrderToBuy)
                    {
                        if(_order.FactorType == Document.SellOrder)
                            priceTypeGuid = ParentDefaults.PriceLevel.LastSellToTafsil;
                        else 
                        { 
                        var cstm = await CusBusiness.GetAsync(ContextGuid, system, _order.GetTafsilGuid());
                        if (cstm != null)
                        {
                            var role = await cstm.GetRoleAsync();
                            priceTypeGuid = role?.PriceTypeGuid ?? Guid.Empty;
                        }
                        }
                    }

                    //verify if is order then set buy price
                    if (_order.FactorType == Document.OrderToBuy)
                        priceTypeGuid = ParentDefaults.PriceLevel.AverageBuy;

                    // Whatever level was resolved, including `Guid.Empty`, is stored on the order.
                    _order.PriceTypeGuid = priceTypeGuid;
                }

                #endregion

                #region Set Visitor

                line = 1400;
                // The visitor control is given the order and the form's `Access`.
                await TXTVisitor.SetOrderAsync(_order, Access);

                #region Set SanadNO

                line = 1401;
                // The sanad number is fetched and shown only when `SanadNo` is positive. Otherwise
                // the box keeps its current text.
                if (_order.SanadNo > 0)
                {
                    line = 1402;
                    TXTSanadNO.Text = (await _order.GetSanadNumberAsync()).ToString();
                }

                #endregion

                #region Set Id2

                line = 1403;
                LBLFactorNumber.Text = id2.ToString();
                // Pre-invoices show their number in white.
                if (_order.FactorType == Document.PishFactor_Forush)
                    LBLFactorNumber.ForeColor = System.Drawing.Color.White;

                #endregion

                #region Set Visi
                line = 1404;
                // The cash save button is hidden whenever `receptionSum` is nonzero, and shown for
                // `FactorForush`. For other types its visibility is left unchanged.
                if (receptionSum != 0)
                    btnSaveCash.Visible = false;
                else if (_order.FactorType == Document.FactorForush)
                    btnSaveCash.Visible = true;

                #endregion

                #region New Order
                // New orders cannot be deleted or cancelled yet. If `ShowOrderBuyPriceTypeAsync`
                // returns false, the form closes with Cancel.
                if (_order.ChangeStatus == EntityChangeSt._1_New)
                {
                    line = 160;
                    TSBDelete.Enabled = false;
                    BtnAbtal.Enabled = TSBDelete.Enabled;

                    TXTTaxPrice.Text  = (_order.Tax + _order.Avarez).ToString("N0");

                    if (!await ShowOrderBuyPriceTypeAsync(token))
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }

                }
                else
                {
                    // For existing orders the received sum is written here, and it may be replaced
                    // by the block that follows the picture.
                    TXTPard_RecSum.Text = receptionSum.ToString("N0");
                }

                #endregion

                #endregion

                #region Set Pic

                // A settlement day count of zero or less is shown as an empty box.
                TXTTasviye.Text = (_order.TasvieDay <= 0 ? "" : _order.TasvieDay.ToString());

                line = 180;
                // The product picture loads only when the picture box is visible and the grid has
                // a current row, and only if product info is found.
                if (PIC.Visible && DGrid.Current != null)
                {
                    var prdInfo = await DGrid.Current?.GetPrdInfoAsync();
                    {
                        if (prdInfo != null)
                        {
                            PIC.Image = await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(prdInfo, token);
                        }
                    }
                }

                #endregion
                #endregion

                line = 190;
                // `receptionSum` takes precedence over `pardakhtSum`. When both are zero or less,
                // the box keeps its earlier text.
                if (receptionSum > 0)
                {
                    TXTPard_RecSum.Text = receptionSum.ToString("N0");
                }
                else if (pardakhtSum > 0)
                { TXTPard_RecSum.Text = pardakhtSum.ToString("N0"); }

                // `SetSanadAsync` is not awaited, so the remaining steps run without waiting for
                // the sanad control.
                UcSanad1.SetSanadAsync(_order.ConnectedSanad, Access);

                #region SetDiscountPercentString
                line = 200;
                // The discount percent text is written again after the steps above.
                TXTDiscountPercent.Text = _order.DiscountPercentString;
                #endregion

                #region Set button khazane

                line = 205;
                // Sales orders (`OrderToSell`) hide the treasury group.
                if (_order.FactorType == Document.OrderToSell)
                    GroupBox_Khazane.Visible = false;

                #endregion

                #region Set Tolid
                line = 210;
                if (_order.Tolid != null)
                {
                    SetUiForTolid();
                }
                #endregion

                Txt_SellerFactorNO.Text = _order.SellerFactorNo;

                DescSection ds = DescSection._Undefined;
                // Selects the description section from the document type. Any type not listed
                // leaves `_Undefined`.
                switch (_order.FactorType)
                {
                    case Document.FactorForush:
                        ds = DescSection._3_رسمی;
                        break;
                    case Document.PishFactor_Forush:
                        ds = DescSection._1_فروش;
                        break;
                    case Document.Tolid:
                        ds = DescSection._2_تولید;
                        break;
                    case Document.SellOrder:
                        ds = DescSection._4_سفارش_خرید;
                        break;
                    case Document.OrderToSell:
                    case Document.ZayeatAnbar:
                    case Document.InventoryFactor:
                    case Document.AbatalFactor:
                        ds = DescSection._9_معمولی;
                        break;
                }
                TXTDescription.Section = ds;

                #region if back to sell

                // New `SellOrder` documents with `BackSell2Sell` on are linked through
                // `clsOrder.LinkOrderAsync`. The grid is refreshed only when the result has no
                // error.
                if (_order.ChangeStatus == EntityChangeSt._1_New && setting.Factors.BackSell2Sell && _order.FactorType == Document.SellOrder)
                {
                    var rslt = await clsOrder.LinkOrderAsync(ContextGuid, _order, Access, this);
                    if (!rslt.HasError)
                        await DGrid.RefreshDataAsync();

                    DGrid.Focus();
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The log names the last checkpoint reached. For example, a failure while
                // resolving the price level after `line = 125` is logged as "#Line_125".
                Log.Error(ex, $"FrmFactor.{nameof(LoadDataAsync)}/ #Line_{line}");
            }
            finally
            {
                // These handlers are attached on the cache's `OrderBusiness` on every run,
                // including runs that failed or returned early. Each call adds one more
                // subscription per event, as `+=` does.
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += _order_OnSumChanged;
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnTolidChanged_static += _order_OnTolidChanged;
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnOrdinalChanged_static += _order_OnOrdinalChanged;

                // `TrySetResult` does not throw if the task was already completed, so code
                // awaiting `loadInvokeFinished` resumes in every case.
                loadInvokeFinished.TrySetResult(true);
                // Clearing the flag last means the values written during loading do not leave the
                // form marked as changed.
                IsFormContentsChanged = false;
            }
        }
    }
}
