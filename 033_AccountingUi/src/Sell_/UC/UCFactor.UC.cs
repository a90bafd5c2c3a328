/*
 * Loads a sale factor order by guid and fills the control with it, and reprices the order's lines
 * when a price level is chosen. InnerLoadTask first awaits all business lookups off the UI thread:
 * the order, settings, customer info, sanad number, id2, reception or pardakht, and sanad print.
 * It then waits for the window handle and posts one BeginInvoke callback that writes every control
 * and runs the populate, bind, print and settings steps in a fixed order. Button23_Clickasync
 * walks the loaded order's ListKala and replaces each line's price and discount percent from the
 * selected price level.
 */
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Enums;
using EntityCache.Business.Products;
using EntityCache.Cache;
using EntityCache.Core;
using EntityCache.Enums;
using PacketParser.BusinessLayer.Models;
using PacketParser.Enums;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Extensions;
using PacketParser.Filters;
using PacketParser.Helpers;
using PacketParser.ModelKala;
using PacketParser.NetworkModels.Accounting.Certificate;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Customers;
using PacketParser.Settings.Products;
using PacketParser.Settings.UI;
using PacketParser.Utilites;
using PayamakLibrary.WebLog;
using PayamakPublication.Forms;
using Serilog;
using Stimulsoft.Database;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        #region Override

        /// <summary>
        /// Exceptions are logged and never rethrown. All awaited data is gathered before any
        /// control is touched, so the UI callback only reads local values and _order.
        /// </summary>
        private async Task InnerLoadTask(Guid guid, CancellationToken baseToken)
        {
            try
            {
                // The linked token cancels when the caller's token cancels or after 60,000 ms. It
                // is checked only between steps and in the handle wait loop, and is not passed to
                // the business calls.
                var cts = CancellationTokenSource.CreateLinkedTokenSource(baseToken, new CancellationTokenSource(60_000).Token);
                var token = cts.Token;

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // A null order is only logged here. Loading continues, and the UI callback later
                // replaces it with a new OrderBusiness.
                _order = await OrderBusiness.GetAsync(ContextGuid, guid, Document.OrderFactor);

                if (this._order == null)
                {
                    Log.Error("Order is null!!");
                }

                await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // These defaults stay in place when no order was found: the numbers show 0, the
                // city label is cleared and the code boxes show "0".
                CusCompactBusiness? cusInfo = null;
                int id2 = 0;
                ReceptionBusiness? reception = null;
                PardakhtBusiness? pardakht = null;
                int sanadNo = 0;

                if (_order is not null)
                {
                    cusInfo = await _order.GetCusInfoAsync(EnSystem.Account);

                    sanadNo = await _order.GetSanadNumberAsync();
                    id2 = await _order.GetId2Async(EnSystem.Account);

                    // FactorType selects the source: OrderFactor loads a reception and Pardakht
                    // loads a pardakht. Any other type leaves both null.
                    if (_order.FactorType == Document.OrderFactor)
                    {
                        reception = await _order.GetReceptionAsync(EnSystem.Account);
                    }
                    else if (_order.FactorType == Document.Pardakht)
                    {
                        pardakht = await _order.GetPardakhtAsync(EnSystem.Account);
                    }
                }

                SanadPrintBusiness? sanadPrint = null;
                // The sanad print record is looked up only for a non-empty guid whose customer is
                // in CustomerMotefaregheList. Whether it is found later decides the chkPrint2
                // check state.
                if (cusInfo != null && guid != Guid.Empty && setting != null && setting.Customers.CustomerMotefaregheList.Contains(cusInfo?.Guid ?? Guid.Empty))
                {
                    sanadPrint = await SanadPrintBusiness.GetAsync(ContextGuid, guid, Document.OrderFactor);
                }

                // BeginInvoke needs a created handle, so this polls every 100 ms. It stops when
                // the control is disposed or the token cancels, which is at most about 60 seconds.
                while (!this.IsDisposed && !token.IsCancellationRequested)
                {
                    if (this.IsHandleCreated)
                        break;
                    await Task.Delay(100);
                }

                // چک کردن مجدد برای اطمینان از وجود handle
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke only queues the callback, so this method finishes without waiting
                // for it. Errors thrown inside the callback reach only the inner catch.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (setting == null)
                            Log.Information("Setting is null!!");
                        // A missing setting is replaced with a default instance, so the later
                        // setting.Customers reads have an object to work on.
                        setting ??= new AccGlobalSettings();


                        // فقط Context اصلی را نمایش بده
                        txtContext.Text = ContextGuid.ToString();

                        if (_order is null)
                        {
                            // A new order is created with the current context, the requested guid
                            // and the default customer detail guid from settings.
                            _order = new OrderBusiness(_contextGuid)
                            {
                                Guid = guid,
                                MoshtariInfoDetailId = setting.Customers.DefaultCusDetailGuid
                            };
                        }

                        txtShomarehFactor.Text = sanadNo.ToString();
                        txtId2.Text = id2.ToString();
                        if (cusInfo != null)
                            lblCityText.Text=("شهر : " + (cusInfo?.CityInfoName??""));
                        else 
                            lblCityText.Text=(string.Empty);

                        // The label is placed 6 pixels above chkPrint2 when the checkbox is
                        // visible and 3 pixels above it otherwise.
                        if (chkPrint2.Visible)
                        {
                            chkPrint2.CheckState = sanadPrint == null ? CheckState.Unchecked : CheckState.Checked;
                            lblAfterSavePrint.Top = chkPrint2.Top - 6;
                        }
                        else
                        {
                            lblAfterSavePrint.Top = chkPrint2.Top - 3;
                        }
                        PopulateData();
                        BindData();
                        PopulatePrintData();
                        ApplyUserSettings();



                        // ResetForm runs after the populate and bind steps. A new factor
                        // (Guid.Empty) therefore ends with the reset values rather than whatever
                        // binding filled in.
                        if (guid == Guid.Empty)
                        {
                            ResetForm();
                        }

                        // With CausesValidation false, moving focus to these controls does not
                        // raise Validating on the control losing focus.
                        txtMoshakhasat.CausesValidation = false;
                        cmbMoeen.CausesValidation = false;
                        txtTaskhfifCode2.CausesValidation = false;
                        txtTaskhfifCode1.CausesValidation = false;
                        lblEstelam.CausesValidation = false;
                        lblNumberKala.CausesValidation = false;
                        lblNumberExtra.CausesValidation = false;
                        lblLastToGoText.CausesValidation = false;
                        lblLastToGetText.CausesValidation = false;
                        lblMonjoodText.CausesValidation = false;
                        lblTedadPrintText.CausesValidation = false;
                        DataGridViewFactor.CausesValidation = false;
                        chkSearchEnable.CausesValidation = false;
                        lblMande.CausesValidation = false;
                        txtTedadTrans.CausesValidation = false;

                        BindPriceLevels();

                        if (_order is not null)
                        {
                            // Only when sanad dates are manual does the date box show the order's
                            // SanadDate, converted through PersianDate.
                            if (setting.Customers.DefaultCustomersSanadDateIsManual)
                            {
                                PersianDate prSanadDate = new PersianDate();
                                prSanadDate.InitByDateTime(_order.SanadDate);
                                txtTarikhFactor.Value = prSanadDate;
                            }
                        }


                        if (reception is not null)
                        {
                            txtTaskhfifCode1.Text = reception.Code1.ToString();
                            txtTaskhfifCode2.Text = reception.Code2.ToString();
                            txtTaskhfifErja.Text = reception.Erja.ToString();
                        }
                        else if (pardakht is not null)
                        {
                            txtTaskhfifCode1.Text = pardakht.Code1.ToString();
                            txtTaskhfifCode2.Text = pardakht.Code2.ToString();
                            txtTaskhfifErja.Text = pardakht.Erja.ToString();
                        }
                        else
                        {
                            txtTaskhfifCode1.Text = "0";
                            txtTaskhfifCode2.Text = "0";
                            txtTaskhfifErja.Text = "0";
                        }



                        txtNoeHesab.Text = "فروش";
                        // The account-type text starts as the sale label and switches to the
                        // return label only for Pardakht factors.
                        if (_order.FactorType == Document.Pardakht) txtNoeHesab.Text = "برگشت از فروش";

                        this.Update();
                        GC.Collect();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Async Operations

        /// <summary>
        /// This is an async void handler. Each line is awaited in turn, and any exception stops the
        /// loop at that line while earlier lines keep their new values.
        /// </summary>
        private async void Button23_Clickasync(object sender, EventArgs e)
        {
            try
            {
                var selectedPriceLevel = (ProductPriceLevelBusiness?)PriceTypeBindingSource.Current;
                // The selected level's guid is stored even when there are no lines to reprice. It
                // becomes Guid.Empty when nothing is selected.
                SelectedPriceLevelGuid = selectedPriceLevel?.Guid ?? Guid.Empty;

                if (_order?.ListKala?.Any() == true && CMBPriceType.SelectedValue != null && selectedPriceLevel != null)
                {
                    foreach (OrderDetailBusiness? item in _order.ListKala)
                    {
                        if (item == null) continue;
                        decimal discountPercent = 0;

                        var productPriceLevel=await ProductPriceRelationBusiness.GetAllAsync(ContextGuid , new ProductPriceRelationFilter() 
                        {
                            PriceLevelGuid=(Guid?)CMBPriceType.SelectedValue ,
                            ProductGuid=item.ProductGuid,
                            Type=EnPriceLevelType.ProductPrice,
                        });
                        // SingleOrDefault throws when more than one relation matches, which aborts
                        // the remaining lines. Lines with no relation keep their current price and
                        // discount.
                        var priceLevel = productPriceLevel?.SingleOrDefault();

                        if (priceLevel!=null)
                        {
                            var product = await item.GetPrdInfoAsync(EnSystem.Account);

                            // Example: a DiscountCoefficient of 0.5 and a product DiscountPercent
                            // of 12.345 give 6.1725, which rounds to 6.17.
                            discountPercent = Math.Round(selectedPriceLevel.DiscountCoefficient * product.DiscountPercent, 2);

                            var priceItemOfProduct = priceLevel.Price;
                            // A level price of zero or less falls back to the line's existing
                            // price.
                            if (priceItemOfProduct <= 0)
                                priceItemOfProduct = item.Price;
                            await item.SetPriceAsync(EnSystem.Account, priceItemOfProduct);

                            await item.SetDiscountPercentAsync(EnSystem.Account, discountPercent);
                            // When the computed percent is zero or negative, the line's absolute
                            // discount is also set to 0.
                            if (discountPercent <= 0)
                            {
                                await item.SetDiscountAsync(EnSystem.Account, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
