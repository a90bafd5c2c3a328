/*
 * Handles the disposal of an order detail, builds a web order for a back sale, returns a detail
 * page URL and collects fiscal item ids. When a detail is disposed, its handler prunes the _tolid
 * formulas and the cached detail list under a semaphore, then raises an item-removed event.
 * MakeOrderBackSaleAsync copies the back-sale order, sets each product's quantity to what remains
 * of the referenced sale, and picks a tax settlement method from the sale's metadata and
 * receptions. The other two methods read user, setting and group data to build a link or a list of
 * ids.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Global;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.MetaData;
using EntityCache.Utilities;

using EntityCache.Business.Accounting;
using Log = Serilog.Log;
namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        /// <summary>
        /// Runs when an order detail is disposed; sender must be an OrderDetailBusiness, or the
        /// casts below throw.
        /// </summary>
        private async Task Det_OnDisposed(object sender)
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                // The semaphore serialises changes to the detail lists; the finally block releases
                // it on every exit, including errors.
                if (_modifiedDetListSemaphore != null) await _modifiedDetListSemaphore.WaitAsync();

                using (var jaeger2 = new JaegerMonitor())
                {
                    // A token built from IsDisposed is already cancelled if this order has been
                    // disposed, so the awaited calls below can stop early.
                    var ct = new CancellationToken(IsDisposed);

                    if (_tolid != null)
                    {
                        // Only the first formula exported for the removed product is cleared from
                        // _tolid.
                        var formulas = await TolidFormulaBusiness.GetAllByExportPrdGuidAsync(ContextGuid, ((OrderDetailBusiness)sender).ProductGuid, ct);
                        if (formulas?.Count > 0)
                        {
                            var firstForm = formulas.FirstOrDefault();
                            await _tolid.ClearListDetByFormulaAsync(firstForm,
                                default(EnSystem), ct);
                        }

                        // Once the _tolid export list has no items left, _tolid is dropped so
                        // later calls skip this branch.
                        var s = (await _tolid.GetExportListAsync(default(EnSystem), token: ct))?.ListKala;
                        if ((s?.Any()).GetValueOrDefault() == false)
                            _tolid = null;

                    }

                    // The list is copied before filtering so that the removal below does not
                    // change the collection being enumerated.
                    var list = _listOrderDetails?.ToList()?.Where(q => !IsInOrderDetailList(q))?.ToList();

                    if (list != null && list.Any())
                    {
                        // Children of each stale entry are disposed before the entry leaves the
                        // list, since the RemoveAll call below only drops the references.
                        var list2 = list?.Where(q => q != null).SelectMany(q => q.DetailList).ToList();

                        if (list2 != null && list2.Any())
                            foreach (var item in list2)
                                item?.Dispose();
                    }

                    _listOrderDetails?.RemoveAll(q => !IsInOrderDetailList(q));


                    // Subscribers are told about the removal only after the lists are consistent,
                    // and they receive the removed detail.
                    if (eventManager?.OnItemRemoved != null)
                        PacketParser.Utilities.RaiseEvent(eventManager.OnItemRemoved, this, (OrderDetailBusiness)sender, ct);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                _modifiedDetListSemaphore?.Release();
            }
        }

        /// <summary>
        /// Builds a WebOrder for a back sale: each product's quantity becomes the sold quantity
        /// minus the returned quantity, so 10 sold and 3 returned gives 7.
        /// </summary>
        public async static Task<WebOrder> MakeOrderBackSaleAsync(
            string contextGuid, OrderBusiness orderBackSell, Guid orderSellGuid)
        {
            try
            {
                if (orderBackSell == null)
                    throw new ArgumentException("فاکتور مرجوعی یافت نشد");
                else if (orderSellGuid == Guid.Empty)
                    throw new ArgumentException("شناسه فاکتور فروش معتبر نمی باشد");

                // The sale is loaded as Document.Sell, and a missing sale stops the method with an
                // ArgumentException.
                var sell = await OrderBusiness.GetAsync(contextGuid, orderSellGuid, Document.Sell, true);

                if (sell == null)
                    throw new ArgumentException("فاکتور فروش یافت نشد");

                // Mapping into a new OrderBusiness keeps orderBackSell unchanged while quantities
                // are rewritten on the copy.
                var orderBackSell2 = await OrderMapper.Instance.MapAsync(contextGuid, orderBackSell, new OrderBusiness(contextGuid));

                foreach (var item in orderBackSell2.ListKala)
                {
                    // SingleOrDefault throws if a product appears more than once in either order,
                    // and a product missing from either order throws an ArgumentException.
                    var backSellDetail = orderBackSell.ListKala?.SingleOrDefault(q => q.ProductGuid == item.ProductGuid);
                    var sellDetail = sell.ListKala?.SingleOrDefault(q => q.ProductGuid == item.ProductGuid);

                    if (backSellDetail == null)
                        throw new ArgumentException("کالا در فاکتور مرجوعی یافت نشد");

                    if (sellDetail == null)
                        throw new ArgumentException("کالا در فاکتور فروش یافت نشد");

                    var offerings = sellDetail.Quantity - backSellDetail.Quantity;

                    await item.SetQuantityAsync(EnSystem.Store1, offerings);
                }

                var webOrder = await OrderMapper.Instance.MapAsync(contextGuid, orderBackSell2, new WebOrder());

                // An explicit settlement method on the sale wins; otherwise INTERNETKHEDMAT bills
                // are judged by how much has been received, and all other bills get KHEDMAT.
                if (sell.MetaData?.Tax?.TaxTasvieMethod != null)
                    webOrder.TaxTasvieMethod = sell.MetaData.Tax.TaxTasvieMethod;

                else if (sell.MetaData?.Tax?.TaxBillType == EnTaxBillType.INTERNETKHEDMAT)
                {
                    // Receptions plus the prices of the linked sanad's children give the total
                    // received.
                    var sumReception = await sell.ReceptionSumAsync(EnSystem.Store1);
                    var sel = await sell.GetLinkedSanadAsync(EnSystem.Store1);

                    if (sel?.ChildList?.Any() == true)
                    {
                        sumReception += sel.ChildList.Sum(q => q.Price);
                    }

                    // With TotalSum 1000: received 0 gives DIRECT, 400 gives DASTIPR, and 1000 or
                    // more gives KHEDMAT.
                    if (sumReception <= 0)
                        webOrder.TaxTasvieMethod = EnTaxTasvieMethod.DIRECT;

                    else if (sumReception < sell.TotalSum)
                        webOrder.TaxTasvieMethod = EnTaxTasvieMethod.DASTIPR;

                    else
                        webOrder.TaxTasvieMethod = EnTaxTasvieMethod.KHEDMAT;
                }
                else
                    webOrder.TaxTasvieMethod = EnTaxTasvieMethod.KHEDMAT;

                return webOrder;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns an empty string when the user has no positive DepId or the IXRIVAN user name or
        /// password is empty.
        /// </summary>
        public async Task<string> GetDetailedUrlAsync(EnSystem system, string tranName = null)
        {
            try
            {
                var ui = await UserInformationBusiness.GetAsync(ContextGuid, tranName);

                if ((ui?.DepId).GetValueOrDefault() <= 0)
                    return "";

                var set = await LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid);

                if (string.IsNullOrEmpty(set?.IXRIVANUserName) || string.IsNullOrEmpty(set?.IXRIVANPassword))
                    return "";


                // ObratroAsync is started without awaiting, so the URL returns at once and any
                // exception from it is not seen here.
                _ = Task.Run(ObratroAsync);

                return $"{ui.PortalDomain}/Order/{ui.DepId}/{Guid}";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns ids of the first group's children in order, stopping at the first child whose
        /// status is not cancel, queue error, source or edit mode.
        /// </summary>
        public async Task<List<Guid>> GetFiscalItemsAsync(EnSystem system, CancellationToken token)
        {
            var retGuid = new List<Guid>();

            try
            {
                var grp = await GetFirstGroupAsync(system, token);

                if (grp?.ChildList?.Any() != true)
                    return retGuid;

                foreach (var item in grp!.ChildList!)
                {
                    if (token.IsCancellationRequested)
                        break;

                    if (item?.SanadStatusGuid != SanadStatusDictionary.StrCancel &&
                        item?.SanadStatusGuid != SanadStatusDictionary.StrQueueError &&
                        item?.SanadStatusGuid != SanadStatusDictionary.StrSource &&
                        item?.SanadStatusGuid != SanadStatusDictionary.StrEditMode)
                    {
                        // Only the leading run of matching children is returned; later children
                        // are not examined, so statuses Cancel, Source, a non-matching one, then
                        // Cancel yields two ids.
                        return retGuid;
                    }

                    retGuid.Add(item!.Guid);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return retGuid;
        }
    }
}
