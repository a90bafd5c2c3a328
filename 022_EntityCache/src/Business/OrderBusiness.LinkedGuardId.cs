/*
 * Three order operations: reading the guard-order children of the linked document, building a
 * depot order from a host ledger entry's detail lines, and merging another order's items into this
 * one. GetLinkedGuardIdAsync loads the linked document through GetLinkedSanadAsync and keeps only
 * its GuardOrder children. GetDepotOrder walks TafsiliItems once, turning goods lines into order
 * details and summing discount and Keraye lines into order totals. JoinAsync adds one detail per
 * incoming item, maps it, prices it by the configured price level, then clears fields on the
 * incoming order that the config does not allow to change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Products;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        #region funcs
        /// <summary>
        /// Null means the linked document was missing or an error occurred, while an empty list
        /// means it exists with no guard-order children, so callers can tell these apart.
        /// </summary>
        public async Task<List<Guid>> GetLinkedGuardIdAsync(
            EnSystem system, CancellationToken token = default)
        {
            try
            {
                var tm = await GetLinkedSanadAsync(system, token);
                if (tm == null)
                    return null;
                // A null ChildList gives an empty list, not null.
                return tm?.ChildList?.Where(e => e.SanadType == Document.GuardOrder)?.Select(q => q.SanadGuid)?.ToList() ??
                       new List<Guid>();
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is logged with an empty message and
                // swallowed, so the method falls through to return null.
                Log.Error(ex,"");
            }

            return null;
        }

        /// <summary>
        /// Static factory that returns null on any exception, discarding whatever was already added
        /// to the new order.
        /// </summary>
        public static async Task<OrderBusiness> GetDepotOrder(GardeshHesabBusiness hostGardesh,
            CancellationToken token = default, string tranName = "", EnSystem system = default,
            bool isLoadOriginalPrice = false)
        {
            try
            {
                // The new order is built with the host entry's token and transaction name.
                var @new = new OrderBusiness(hostGardesh, token, tranName);
                foreach (var a in hostGardesh.TafsiliItems)
                {
                    // Only the twelve listed detail types are handled; any other AsType value is
                    // skipped without error.
                    switch ((DocumentDet)a.AsType)
                    {
                        case DocumentDet.DepoBazaryabKala:
                        case DocumentDet.DepoFoshandehKala:
                        case DocumentDet.DepoBazaryabReturnKala:
                        case DocumentDet.DepoFoshandehReturnKala:
                            // Goods lines and return-goods lines both become order details.
                            await @new.AddDetAsync(a, system, isLoadOriginalPrice: isLoadOriginalPrice,
                                token: token);
                            break;
                        case DocumentDet.DepoBazaryabDiscount:
                        case DocumentDet.DepoFoshandehDiscount:
                        case DocumentDet.DepoBazaryabReturnDiscount:
                        case DocumentDet.DepoFoshandehReturnDiscount:
                            // The absolute difference makes each discount line add a positive
                            // amount, whichever side it sits on: Credit 0 and Debit 500 adds 500,
                            // and Credit 500 and Debit 0 also adds 500. Return discounts add too.
                            @new.Discount += Math.Abs(a.Credit - a.Debit);
                            break;
                        case DocumentDet.DepoBazaryabKeraye:
                        case DocumentDet.DepoFoshandehKeraye:
                        case DocumentDet.DepoBazaryabReturnKeraye:
                        case DocumentDet.DepoFoshandehReturnKeraye:
                            // Keraye accumulates the same way across all matching lines, for sales
                            // and returns alike.
                            @new.Keraye += Math.Abs(a.Debit - a.Credit);
                            break;
                    }
                }

                return @new;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return null;
        }

        /// <summary>
        /// Errors anywhere in the merge are logged and rethrown. Items added before a failure stay
        /// on the order.
        /// </summary>
        public async Task JoinAsync(OrderJoinConfig config, CancellationToken token, EnSystem system)
        {
            // The monitor is disposed when the block exits, including when the exception is
            // rethrown.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // config is dereferenced here before any null check, so it must not be null.
                    // The loop walks a copy of ListKala, not ListKala itself, while each detail is
                    // disposed.
                    if (config.ClearCurrentOrderItems)
                        foreach (var det in ListKala?.ToList() ?? new List<OrderDetailBusiness>())
                            det?.Dispose();

                    // Read once and applied to every added detail's original-price loading.
                    var froushSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    if (config?.Order?.ListKala?.Any() == true)
                        foreach (var webDetail in config.Order.ListKala.ToList())
                        {
                            // Each incoming item gets a fresh detail with account recalculation
                            // and price change enabled, which the mapper then fills.
                            var det = await AddDetAsync(system: system, reCalcAcc: true,
                                loadOrgPrice: froushSetting.Sells.AddOriginalPriceToOrder, changePrice: true, token: token);
                            await OrderDetMapper.GetInstance().MapAsync(ContextGuid, webDetail, det, token: token);
                            // The product from the mapped detail drives every price lookup below.
                            var prd = await det.GetPrdInfoAsync(system, token);
                            // An empty price type keeps the price carried by the incoming item.
                            if (config.PriceTypeGuid == Guid.Empty)
                                await det.SetPriceAsync(system, webDetail.Price, token);
                            else if (config.PriceTypeGuid == ParentDefaults.PriceLevel.LastSellToAll)
                            {
                                // Last sale of this product to anyone; with no sale history the
                                // price becomes 0.
                                var lastSell =
                                    await KardexBusiness.GetLastAsync(ContextGuid, prdGuid: prd.Guid,
                                        docType: Document.Factor, token: token);
                                await det.SetPriceAsync(system, lastSell?.UnitPrice ?? 0, token);
                            }
                            else if (config.PriceTypeGuid == ParentDefaults.PriceLevel.LastSellToTafsil)
                            {
                                // Same lookup, limited to this order's tafsil.
                                var lastSell = await KardexBusiness.GetLastAsync(ContextGuid,
                                    GetTafsilGuid(), prd.Guid, Document.Factor, token);
                                await det.SetPriceAsync(system, lastSell?.UnitPrice ?? 0, token);
                            }
                            else if (config.PriceTypeGuid == ParentDefaults.PriceLevel.LastBuyFromTafsil)
                            {
                                var lastBuy = await KardexBusiness.GetLastAsync(ContextGuid,
                                    GetTafsilGuid(), prd.Guid, Document.Kharid, token);
                                await det.SetPriceAsync(system, lastBuy?.UnitPrice ?? 0, token);
                            }
                            else if (config.PriceTypeGuid == ParentDefaults.PriceLevel.LastBuyFromAll)
                            {
                                var lastBuy =
                                    await KardexBusiness.GetLastAsync(ContextGuid, prdGuid: prd.Guid,
                                        docType: Document.Kharid, token: token);
                                await det.SetPriceAsync(system, lastBuy?.UnitPrice ?? 0, token);
                            }
                            else
                            {
                                // SingleOrDefault throws when more than one relation matches,
                                // which reaches the catch and is rethrown; no match sets the price
                                // to 0.
                                var prdPriceRl = (await ProductPriceRelationBusiness.GetAllAsync(ContextGuid, system,
                                    new ProductPriceRelationFilter
                                    {
                                        PriceLevelGuid = config.PriceTypeGuid,
                                        ProductGuid = prd.Guid
                                    }, token))?.SingleOrDefault();
                                await det.SetPriceAsync(system, prdPriceRl?.Price ?? 0, token);
                            }

                            // A new Guid keeps the merged detail from sharing the identity of the
                            // item it came from.
                            det.Guid = Guid.NewGuid();
                            if (!config.ChangeDiscount)
                                await det.SetDiscountAsync(system, 0, token);
                        }

                    // These resets change config.Order, the caller's source order, not this one.
                    // config.Order must be non-null even when it has no items.
                    if (!config.ChangeDiscount)
                        config.Order.Discount = 0;
                    if (!config.ChangeVisitor)
                    {
                        // All four B slots lose their moein and tafsil links and their amounts.
                        config.Order.B1MoeinGuid = null;
                        config.Order.B1TafsilGuid = null;
                        config.Order.B2MoeinGuid = null;
                        config.Order.B2TafsilGuid = null;
                        config.Order.B3MoeinGuid = null;
                        config.Order.B3TafsilGuid = null;
                        config.Order.B4MoeinGuid = null;
                        config.Order.B4TafsilGuid = null;

                        config.Order.B1 = 0;
                        config.Order.B2 = 0;
                        config.Order.B3 = 0;
                        config.Order.B4 = 0;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
            }
        }
        #endregion
    }
}
