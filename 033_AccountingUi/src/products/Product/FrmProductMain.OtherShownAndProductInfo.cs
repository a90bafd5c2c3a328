/*
 * Sets up the form's context menus once it is shown, gathers the details of the selected product
 * in the background, and builds a sales order for a list of products. The menu setup enables or
 * disables items by licence level first. The current user's rights can then only switch items off.
 * The product details are collected into a ProductInfoState object, and its ShowInfo runs on the
 * UI thread through BeginInvoke once the window handle exists. Order building returns a result
 * wrapper whose value is null when anything fails.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : global::FormCustom.AccountingBaseForm
    {

        private async void FrmProductMain_Shown(object sender, EventArgs e)
        {
            try
            {
                var result = await EntityCache.Business.LkService.AccountingLkActivatorBusiness.CheckActivationAsync(this.ContextGuid, PacketParser.Entities.ENSource.Client, new FormCustom.LockService.Class.LkClientManager(this.ContextGuid, this), this);
                // On the free level, six menu items are disabled and the method returns early, so
                // the user-rights checks below never run.
                if (result.value.Level == PacketParser.LkService.AccountingPackageEnM.BasicAcc_Free)
                {
                    this.CMPrice_Increase.Enabled = false;
                    this.CMPrice_Auto.Enabled = false;
                    this.CMCode_Recod_NoCode.Enabled = false;
                    this.CMCode_RenewAll.Enabled = false;
                    this.CMExcel_Add.Enabled = false;
                    this.CMRowDiscount.Enabled = false;
                    return;
                }
                // Level 1000 enables the price and code items but leaves Excel import and row
                // discount off. Level 12216 enables all six. Any other level leaves the designer's
                // Enabled states as they are.
                if (result.value.Level == PacketParser.LkService.AccountingPackageEnM.ProductAcc_1000)
                {
                    this.CMPrice_Increase.Enabled = true;
                    this.CMPrice_Auto.Enabled = true;
                    this.CMCode_Recod_NoCode.Enabled = true;
                    this.CMCode_RenewAll.Enabled = true;
                    this.CMExcel_Add.Enabled = false;
                    this.CMRowDiscount.Enabled = false;
                }
                else if (result.value.Level == PacketParser.LkService.AccountingPackageEnM.ProductAcc_12216)
                {
                    this.CMPrice_Increase.Enabled = true;
                    this.CMPrice_Auto.Enabled = true;
                    this.CMCode_Recod_NoCode.Enabled = true;
                    this.CMCode_RenewAll.Enabled = true;
                    this.CMExcel_Add.Enabled = true;
                    this.CMRowDiscount.Enabled = true;
                }

                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                // The check compares against true, so a missing user, missing access data or a
                // null flag all count as no right and disable the items.
                if (user?.UserAccess?.Product?.Product_SabtPrice != true)
                {
                    this.CMPrice_Increase.Enabled = false;
                    this.CMPrice_Auto.Enabled = false;
                }
                if (user?.UserAccess?.Product?.Product_BazsaziCode != true)
                {
                    this.CMCode_Recod_NoCode.Enabled = false;
                    this.CMCode_RenewAll.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception,"");
            }
        }
        
        private async System.Threading.Tasks.Task ShowProductInfoAsync(CancellationToken token)
        {
            // The state object carries the form and the token, and the loaded values are stored on
            // it for ShowInfo to apply later.
            ProductInfoState info = new()
            {
                owner = this,
                token = token
            };
            try
            {
                // The disposed and cancelled check is repeated after each group of awaits, so work
                // stops as soon as the form closes or the token is cancelled.
                if (this.IsDisposed || info.token.IsCancellationRequested)
                    return;
                // These fields are reset first so that values from an earlier product cannot be
                // shown if the loads below are skipped.
                info.prdImage = null;
                CusCompactBusiness? kCus = null;
                info.lastPrice = default;
                info.gName = "";
                info.kardexPrice = "";
                info.prdtemp = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, SelectedGuid, system, _orderBusiness, "", info.token, true);
                info.lastBuy = default;
                
                // Last purchase data, the picture and the group name load only for a selected
                // product that was found. Otherwise they stay null, empty or zero.
                if (this.SelectedGuid != Guid.Empty && info.prdtemp != null)
                {
                    info.kardexPrice = await EntityCache.Business.Accounting.KardexBusiness.GetLastBuyAsync(ContextGuid, this.SelectedGuid, PacketParser.Entities.EnPriceType.PriceMasrafKhadamatSatrBejayeGheyrFaktor, token: info.token);
                    // If there is no purchase price record, the last buy price becomes 0.
                    info.lastBuy = (await ProductPriceRelationBusiness.GetLastBuyAsync(ContextGuid, this.SelectedGuid, info.token))?.Price ?? 0;

                    info.prdImage = await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(info.prdtemp, info.token);

                    info.gName = info.prdtemp.GroupName;
                }

                if (this.IsDisposed || info.token.IsCancellationRequested)
                    return;
                // The last price this customer paid is looked up only when an order exists.
                // Without a customer, Guid.Empty is passed as the customer guid.
                if (_orderBusiness != null)
                {
                    kCus = await _orderBusiness.GetCusInfoAsync(this.system, info.token);
                    var kardex = await EntityCache.Business.Accounting.KardexBusiness.GetLastAsync(this.ContextGuid,
                        kCus?.Guid ?? Guid.Empty, this.SelectedGuid, token: info.token, orderBusiness: this._orderBusiness);
                    info.lastPrice = kardex?.UnitPrice ?? 0;

                }
                if (this.IsDisposed || info.token.IsCancellationRequested)
                    return;
                info.v2 = await GetVahed2Async(this.SelectedGuid, info.token);
                if (this.IsDisposed || info.token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so the loop polls every 300 ms until the
                // handle exists. It gives up if the form is disposed or the token is cancelled
                // while it waits.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(300);
                    if (this.IsDisposed || info.token.IsCancellationRequested)
                        return;
                }
                if (this.IsDisposed || info.token.IsCancellationRequested)
                    return;
                // ShowInfo is queued to the UI thread and not awaited, so this method returns
                // before the info is shown.
                this.BeginInvoke(new Action(info.ShowInfo));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }
        
        /// <summary>
        /// Builds or reuses a sales invoice order with a new prefactor customer, adds one detail
        /// for each product guid, and sets the order's moein and tafsil. Errors are logged and give
        /// a null value.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> GetOrderBusinessAsync(List<Guid> productGuids)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UserAccBusiness? user = (await cashier.GetUserAsync()) as UserAccBusiness;
                Guid? cusGuid = await CusBusiness.CreateNewPrefactorCustomerAsync(ContextGuid, productGuids);
                // The store comes from the user's store info, or Guid.Empty when it is missing.
                OrderBusiness? order = await OrderBusiness.GetOrCreateAsync(ContextGuid, PacketParser.Entities.Document.Faktor_Foroosh, "", Guid.Empty, cusGuid, user?.StoreInfo?.StoreGuid ?? Guid.Empty);
                // A customer whose tafsil is disabled is removed from the order.
                if (order?.CusInfo?.Tafsil?.IsDisable == true)
                {
                    await order.ChangeCusGuidAsync(Guid.Empty);
                }
                List<OrderDetailBusiness> lstOrderDetail = new();
                PacketParser.Settings.Accounting.AccGlobalSettings? settings = await FormCustom.AccountingSettingHelper.GetAccountingSettingsAsync(ContextGuid);
                // Details are created only for an existing order and a non-empty product list. A
                // null or empty list yields an order with no details.
                if (order != null && productGuids is { Count: > 0 })
                {
                    foreach (var guid in productGuids)
                    {
                        ProductCompactBusiness? prd = await ProductCompactBusiness.GetAsync(ContextGuid, guid);
                        OrderDetailBusiness? orderDetailBusiness = await order.CreateDetailAsync();
                        orderDetailBusiness.PrdInfo?.ChangePrdGuid(guid);
                        // A product with the premium price flag gets its last purchase price, or 0
                        // if there is none, with the buy price type. Any other product gets the
                        // sale rate type from the settings and keeps its unit price.
                        if (prd?.HasGheymatForooshPremium == true)
                        {
                            ProductPriceRelationBusiness? price = await ProductPriceRelationBusiness.GetLastBuyAsync(ContextGuid, prd.Guid);
                            orderDetailBusiness.PrdPriceInfo.UnitPrice = price?.Price ?? 0;
                            orderDetailBusiness.PrdPriceInfo.PriceType = EnPriceType.PriceBuy;
                        }
                        else
                        {
                            orderDetailBusiness.PrdPriceInfo.PriceType = settings.AccGlobalSettings_NerkhForoosh.Value;
                        }
                        lstOrderDetail.Add(orderDetailBusiness);
                    }
                }
                
                // The cash tafsil is looked up for the current cashier and then assigned to the
                // order after the moein taken from the settings.
                TafsilBusiness? tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetCashMostaddianceGuidAsync(ContextGuid, cashier.CashierGuid);
                order?.ChangeMoein(settings.AccGlobalSettings_MoeinKharidKala);
                if (order != null)
                    await order.ChangeTafsilAsync(tafsil);

                return new()
                {
                    value = order
                };
            }
            catch (Exception e)
            {
                // After logging, control falls through to the result below, whose value is null.
                Serilog.Log.Error(e,"");
            }

            return new()
            {
                value = null
            };
        }
    }
}
