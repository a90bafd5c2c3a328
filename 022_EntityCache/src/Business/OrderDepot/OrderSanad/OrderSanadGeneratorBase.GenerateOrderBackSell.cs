/*
 * Builds the accounting rows of a sanad for a returned sale (back-sell) order, and turns an
 * order's stored sanad rows into cover rows. GenerateOrderBackSellAsync reads amounts and account
 * keys from the order and the settings. For each positive amount it creates one Sanad_DetBusiness,
 * sets its moein and tafsil through async setters, and appends it to the sanad passed in.
 * GetSanadCoverListAsync first fills a list through a cover method chosen by FactorType, then adds
 * one cover row per entry in order.ListSanad_Det. GetPreBuyCoverAsync is one of those fillers, and
 * all three methods log any exception and rethrow it.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.DescriptionParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
    {
        /// <summary>
        /// Rows take their ordinals from sanad.NextOrdinal() in region order: products, services,
        /// tax, avarez, keraye, B1 to B4, the customer credit row, then discount. Debit rows are
        /// added only for positive amounts, while the customer credit row is always added. The
        /// method can also write fallback moein keys into order.TaxMoeinGuid and
        /// order.AvarezMoeinGuid, so the order it receives is changed as a side effect.
        /// </summary>
        protected virtual async Task GenerateOrderBackSellAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                #region DebitKala
                // A null or empty ListProduct skips product rows entirely.
                if (order.ListProduct is not null && order.ListProduct.Any())
                {
                    // Grouping by ProductTafsilGuid gives one debit row per product tafsil, not
                    // one per line. Lines whose tafsil is null share the null-key group, and that
                    // null key is then passed as the row's tafsil.
                    IEnumerable<IGrouping<Guid?, OrderDetailBusiness>> GroupbyTafsilGuid = order.ListProduct.GroupBy(q => q.ProductTafsilGuid);
                    if (GroupbyTafsilGuid != null && GroupbyTafsilGuid.Any())
                        foreach (var item in GroupbyTafsilGuid)
                        {
                            // Net cost of a group. Example: two lines with the same tafsil, each
                            // with RowSum 1000, TotalVisitorPrice 100 and TaxImpactonCost 50, give
                            // 950 + 950 = 1900 in one debit row.
                            var product = item.Sum(q => q.RowSum - q.TotalVisitorPrice + q.TaxImpactonCost);
                            // A group summing to zero or less adds no row, and it is not turned
                            // into a credit either.
                            if (product > 0)
                            {
                                //سند بدهی کالا در معکوس
                                var debitBackSell =
                                new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                                {
                                    Debit = product,
                                    Credit = 0,
                                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = 0,
                                    MasterGuid = sanad.Guid
                                };
                                // The cast needs order.ProductMoeinGuid to hold a value. Every
                                // product group posts to this one moein and only the tafsil
                                // varies, and each row gets the same general order description.
                                await debitBackSell.SetMoeinGuidAsync((Guid)order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);
                                await debitBackSell.SetTafsilGuidAsync(item.Key, tranName, token).ConfigureAwait(false);
                                await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                            }
                        }
                }
                #endregion


                #region DebitService
                // Same scheme as the product region, applied to service lines and posted to the
                // service moein.
                if (order.ListService is not null && order.ListService.Any())
                {
                    // Service lines are grouped by the same ProductTafsilGuid property that
                    // product lines use.
                    IEnumerable<IGrouping<Guid?, OrderDetailBusiness>> GroupbyTafsilGuid = order.ListService.GroupBy(q => q.ProductTafsilGuid);
                    if (GroupbyTafsilGuid != null && GroupbyTafsilGuid.Any())
                        foreach (var item in GroupbyTafsilGuid)
                        {
                            // Same net-cost formula as for products: row sums minus visitor price
                            // plus tax impact, summed over the group.
                            var service = item.Sum(q => q.RowSum - q.TotalVisitorPrice + q.TaxImpactonCost);
                            if (service > 0)
                            {
                                //سند بدهی خدمات در معکوس
                                var debitBackSell =
                                    new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                                    {
                                        Debit = service,
                                        Credit = 0,
                                        RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                        DecimalGuid = Guid.Empty,
                                        Guid = Guid.NewGuid(),
                                        Qt = 0,
                                        MasterGuid = sanad.Guid
                                    };
                                // ServiceMoeinGuid must hold a value for this cast to succeed.
                                await debitBackSell.SetMoeinGuidAsync((Guid)order.ServiceMoeinGuid, token, tranName).ConfigureAwait(false);
                                await debitBackSell.SetTafsilGuidAsync(item.Key, tranName, token).ConfigureAwait(false);
                                await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                            }
                        }
                }
                #endregion

                #region DebitTax
                // Tax is posted as one debit row taken from the order-level amount, not per line.
                if (order.Tax > 0)
                {
                    //سند بدهی مالیات تبدیلی در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.Tax,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // When the order has no tax moein (null or Guid.Empty), the back-sell coding
                    // default is stored into the order itself. Later reads of order.TaxMoeinGuid
                    // then see the settings value.
                    if (order.TaxMoeinGuid == Guid.Empty || order.TaxMoeinGuid == null)
                        order.TaxMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
                    await debitBackSell.SetMoeinGuidAsync((Guid)order.TaxMoeinGuid, token, tranName).ConfigureAwait(false);
                    // The tax tafsil is passed as it is, with no fallback.
                    await debitBackSell.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }
                #endregion


                #region DebitAvarez
                // Avarez follows the tax pattern: a single debit row with a settings fallback for
                // its moein.
                if (order.Avarez > 0)
                {
                    //سند بدهی عوارض در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.Avarez,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // The avarez fallback is written back into the order, in the same way as for
                    // tax.
                    if (order.AvarezMoeinGuid == Guid.Empty || order.AvarezMoeinGuid == null)
                        order.AvarezMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
                    await debitBackSell.SetMoeinGuidAsync((Guid)order.AvarezMoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion


                #region DebitKeraye
                if (order.Keraye > 0)
                {
                    //سند بدهی کرایه در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.Keraye,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // Unlike tax and avarez there is no settings fallback here. SetMoeinGuidAsync
                    // is called only when FareMoeinGuid is non-null and non-empty; otherwise the
                    // row is added without it.
                    if ((order.FareMoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitBackSell.SetMoeinGuidAsync((Guid)order.FareMoeinGuid, token, tranName).ConfigureAwait(false);
                    // The tafsil is set whether or not a moein was assigned above.
                    await debitBackSell.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }
                #endregion



                #region DebitB1
                // B1 to B4 each add their own debit row. The index passed to
                // GetOrderVisitorDescAsync (1 to 4) chooses which of them the description is built
                // for.
                if (order.B1 > 0)
                {
                    //سند بدهی پورسانت در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.B1,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 1, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // As with keraye, the moein is set only when B1MoeinGuid is non-null and
                    // non-empty.
                    if ((order.B1MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitBackSell.SetMoeinGuidAsync((Guid)order.B1MoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.B1TafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion

                #region DebitB2
                // Same pattern as B1, using B2 amounts and keys and description index 2.
                if (order.B2 > 0)
                {
                    //سند بدهی پورسانت در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.B2,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 2, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // The moein is skipped when B2MoeinGuid is null or empty.
                    if ((order.B2MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitBackSell.SetMoeinGuidAsync((Guid)order.B2MoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.B2TafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion

                #region DebitB3
                // Same pattern as B1, using B3 amounts and keys and description index 3.
                if (order.B3 > 0)
                {
                    //سند بدهی پورسانت در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.B3,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 3, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // The moein is skipped when B3MoeinGuid is null or empty.
                    if ((order.B3MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitBackSell.SetMoeinGuidAsync((Guid)order.B3MoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.B3TafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion

                #region DebitB4
                // Same pattern as B1, using B4 amounts and keys and description index 4.
                if (order.B4 > 0)
                {
                    //سند بدهی پورسانت در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.B4,
                        Credit = 0,
                        RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 4, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };

                    // The moein is skipped when B4MoeinGuid is null or empty.
                    if ((order.B4MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitBackSell.SetMoeinGuidAsync((Guid)order.B4MoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.B4TafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion


                #region CreditCustomerBalance
                // The customer balance row credits order.TotalSum to the order's own moein and
                // tafsil. It has no amount check, so it is added even when TotalSum is zero, and
                // its ordinal comes after every debit row.
                var backSellCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = 0,
                    Credit = order.TotalSum,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };
                // order.MoeinGuid must hold a value for this cast to succeed.
                await backSellCredit.SetMoeinGuidAsync((Guid)order.MoeinGuid, token, tranName).ConfigureAwait(false);
                await backSellCredit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                await sanad.AddToListSanadAsync(backSellCredit, system, token).ConfigureAwait(false);
                #endregion



                #region DebitDiscount
                // The discount amount is posted on the credit side, after the customer row, and
                // only when it is positive.
                if (order.Discount > 0)
                {
                    //سند بستانکاری تخفیف تبدیلی در معکوس
                    var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = 0,
                        Credit = order.Discount,
                        RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid
                    };
                    // DiscountMoeinGuid is passed without a cast or any settings fallback.
                    await debitBackSell.SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackSell.SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackSell, system, token).ConfigureAwait(false);
                }

                #endregion

            }
            catch (Exception x)
            {
                // A bare throw after logging keeps the original stack trace for the caller. Rows
                // already appended to the sanad before the failure are not removed by this method.
                WebErrorLog.Instance.StartLog(x, "");
                throw;
            }
        }


        /// <summary>
        /// Builds the cover list for any order type. The type-specific rows come first, followed by
        /// one row per stored sanad detail row.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
        {
            // Because of using var, the monitor is disposed when the method exits, including on
            // exceptions and on the null return.
            using var monitor = new JaegerMonitor("GetSanadCoverListAsync");
            try
            {
                // For Jwebapi the method returns null rather than an empty list, so callers must
                // handle null.
                if (system != EnSystem.Jwebapi)
                {
                    #region getCash
                    // One list is shared by the type-specific filler and the sanad loop below;
                    // both append to it.
                    var list = new List<ViewSanadDetailCoverBusiness>();
                    #region دریافت تفصیلی
                    // The filler runs before the sanad loop, so its rows come first. ChangeToBuy
                    // is served by GetZayeatCoverAsync, and a factor type with no case adds
                    // nothing at this stage.
                    switch (order.FactorType)
                    {
                        case Document.Sell:
                            await GetSellCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.Buy:
                            await GetBuyCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.BackBuy:
                            await GetBackBuyCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.BackSell:
                            await GetBackSellCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.ChangeToBuy:
                            await GetZayeatCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.PreInvoice:
                            await GetPishFactorCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.TempReceipt:
                            await GetAmaniVorodCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.TempDispatch:
                            await GetAmaniKhorojCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                        case Document.PreBuy:
                            await GetPreBuyCoverAsync(order, list, system, token, tranName).ConfigureAwait(false); break;
                    }
                    #endregion
                    #region سند
                    // Each stored sanad row becomes one cover row. A null or empty ListSanad_Det
                    // adds none.
                    if (order.ListSanad_Det != null && order.ListSanad_Det.Any())
                        foreach (var row in order.ListSanad_Det)
                        {
                            // The row's moein and tafsil go on the debit side when Debit > 0 and
                            // on the credit side when Credit > 0; a row with both zero gets
                            // neither. Example: Debit 500 and Credit 0 fill DebitMoeinGuid and
                            // DebitTafsilGuid and leave both credit fields null. Id2 here is the
                            // sanad number, and DecimalQt carries the row's Qt.
                            var item = new ViewSanadDetailCoverBusiness(order.ContextGuid)
                            {
                                DebitMoeinGuid = row.Debit > 0 ? row.MoeinGuid : null,
                                DebitTafsilGuid = row.Debit > 0 ? row.TafsilGuid : null,
                                Date = order.GetDate(),
                                AsGuid = order.Guid,
                                AsTypeDocument = order.FactorType,
                                Debit = row.Debit,
                                Credit = row.Credit,
                                CashierGuid = order.UserAccGuid,
                                SanadNo = order.SanadNo,
                                SanadSt = order.SanadSt,
                                Id2 = order.SanadNo,
                                CreditMoeinGuid = row.Credit > 0 ? row.MoeinGuid : null,
                                CreditTafsilGuid = row.Credit > 0 ? row.TafsilGuid : null,
                                SanadDesc = order.Description,
                                RDesc = row.RowDesc,
                                DateMoaser = order.GetDate(),
                                DetailGuid = row.Guid,
                                Guid = Guid.NewGuid(),
                                DecimalGuid = row.DecimalGuid,
                                DecimalPrice = 0,
                                DecimalQt = row.Qt,
                                DepotGuid = null,
                                Modified = DateTime.Now,
                                Price = 0,
                                ProductGuid = null,
                                Qt = 0,
                                Qt2 = 0,
                                RBazaryab = 0,
                                RDiscount = 0,
                                Serial = "",
                                Status = true,
                                VahedGuid = null,
                            };
                            // Maps the document type to its detail type. PreBuy, and any type
                            // without a case, leaves AsType at its default.
                            switch (order.FactorType)
                            {
                                case Document.Sell:
                                    item.AsType = DocumentDet.Sell; break;
                                case Document.Buy:
                                    item.AsType = DocumentDet.Buy; break;
                                case Document.BackBuy:
                                    item.AsType = DocumentDet.BackBuy; break;
                                case Document.BackSell:
                                    item.AsType = DocumentDet.BackSell; break;
                                case Document.PreInvoice:
                                    item.AsType = DocumentDet.PreInvoice; break;
                                case Document.ChangeToBuy:
                                    item.AsType = DocumentDet.ChangeToBuy; break;
                                case Document.TempDispatch:
                                    item.AsType = DocumentDet.TempDispatch; break;
                                case Document.TempReceipt:
                                    item.AsType = DocumentDet.TempReceipt; break;
                            }

                            // Sanad rows are appended after the filler rows, in the same order as
                            // ListSanad_Det.
                            list.Add(item);
                        }
                    #endregion
                    return list;
                }

                // Reached only for Jwebapi.
                return null;
                #endregion
            }
            catch (Exception x)
            {
                // Logs, then rethrows unchanged, so the caller sees the original exception.
                WebErrorLog.Instance.StartLog(x, "");
                throw;
            }
        }
        /// <summary>
        /// Adds one cover row per purchase-request line. Debit and Credit stay zero, while
        /// quantities, prices and the discount are copied from the line. The debit side holds the
        /// product moein and the line's product tafsil; the credit side holds the order's moein and
        /// tafsil.
        /// </summary>
        protected async Task GetPreBuyCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                #region طلب خرید
                // order.ListKala must be non-null, because enumerating it here has no null check.
                foreach (var row in order.ListKala)
                {
                    // GetId2Async is awaited twice per line, once for Id2 and once inside
                    // SanadDesc. SanadDesc joins translated labels, the id, TotalSum formatted
                    // with N0 plus the context's currency unit, and the order description. RDesc
                    // adds the stepped discount, wrapped by ForceLTR, only when SteppedDiscount is
                    // not empty. Qt2 becomes 0 when V2Qt is null.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.ProductMoeinGuid,
                        DebitTafsilGuid = await row.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.BuyRequest,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.MoeinGuid,
                        CreditTafsilGuid = order.TafsilGuid,
                        SanadDesc = PacketParser.Utilities.GetTranslate("درخواست خرید شماره") + " " + $"{await order.GetId2Async(system, tranName, token).ConfigureAwait(false)}" + " " + PacketParser.Utilities.GetTranslate(" جمع") + ":" + $" {order.TotalSum:N0} {ClsCache.GetCache(order.ContextGuid).MultiLanguageConfig.CurrencyUnit}" + "** " + PacketParser.Utilities.GetTranslate("شرح فاکتور") + ": " + order.Description,
                        RDesc = string.IsNullOrEmpty(row.SteppedDiscount) ? row.Description : row.Description + " (تخفیف: " + ForceLTR(row.SteppedDiscount) + " درصد)",
                        DateMoaser = order.GetDate(),
                        DetailGuid = row.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = row.DecimalGuid,
                        DecimalPrice = row.DecimalPrice,
                        DecimalQt = row.DecimalQt,
                        DepotGuid = row.DepotGuid,
                        Modified = DateTime.Now,
                        Price = row.Price,
                        ProductGuid = row.ProductGuid,
                        Qt = row.Quantity,
                        Qt2 = row.V2Qt.GetValueOrDefault(),
                        RBazaryab = row.TotalVisitorPrice,
                        RDiscount = row.Discount,
                        Serial = row.Serial,
                        Status = true,
                        VahedGuid = row.VGuid,
                    });
                }
                #endregion
            }
            catch (Exception x)
            {
                // Logs, then rethrows. Rows added before the failure remain in the caller's list.
                WebErrorLog.Instance.StartLog(x, "");
                throw;
            }
        }
    }
}
