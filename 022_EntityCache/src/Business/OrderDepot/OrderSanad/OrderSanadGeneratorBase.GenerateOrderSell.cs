/*
 * Builds the journal rows of a sell order's sanad, turning order totals into Sanad_DetBusiness
 * rows that are appended to the sanad one block at a time. One debit row carries the order total.
 * Credit rows follow for each product tafsil group, each service tafsil group, tax, Avarez, B1 to
 * B4 and Keraye, and a final debit row holds the discount. Every row follows the same steps: it
 * takes the sanad's next ordinal, gets a description from OrderDescParser, gets a fresh Guid, is
 * linked to the sanad, has its moein and tafsil set, and is then added with AddToListSanadAsync.
 * The order is also written to: an empty Avarez or fare moein guid is filled in on it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.DescriptionParser;
using System.Diagnostics.Contracts;
using PacketParser;
using PacketParser.Entities;
using PacketParser.DefaultsCoding;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
    {


        /// <summary>
        /// Runs the blocks one after another and awaits each row's setup before starting the next,
        /// so rows reach the sanad in the order of the blocks below. Each block is skipped when its
        /// amount does not pass its own test. An order with every amount at zero and no product or
        /// service rows therefore leaves the sanad with no new rows, though it is still marked
        /// confirmed.
        /// </summary>
        protected virtual async Task GenerateOrderSellAsync(OrderBusiness order, SanadBusiness sanad, PacketParser.Settings.Accounting.AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // The status is set before any row is built, so the sanad stays marked confirmed
                // even if a later step throws.
                sanad.SanadSt = SanadSt.Confirmed;

                // This test uses != rather than >, so a negative total still makes a debit row,
                // with a negative Debit. The credit blocks below skip anything that is not
                // strictly positive.
                if (order.TotalSum != decimal.Zero)
                {
                    // Each row calls sanad.NextOrdinal() when it is constructed, so the order of
                    // the blocks in this method decides the sequence in which rows request their
                    // ordinals.
                    Sanad_DetBusiness debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Debit = order.TotalSum;
                    debitSell.Credit = decimal.Zero;

                    // ConfigureAwait(false) on this and every await means the continuations do not
                    // resume on the caller's captured synchronization context.
                    debitSell.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    // DecimalGuid is cleared and Qt set to zero on every row, because these rows
                    // carry amounts only, with no quantity.
                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    // MasterGuid ties the row to its parent sanad. It is set before the moein and
                    // tafsil calls and before the row is added to the sanad.
                    debitSell.MasterGuid = sanad.Guid;

                    // The debit side uses the order's own moein and tafsil guids, while the credit
                    // rows below use the product, service, tax and other accounts.
                    await debitSell
                        .SetMoeinGuidAsync(order.MoeinGuid, token, tranName)
                        .ConfigureAwait(false);
                    await debitSell
                       .SetTafsilGuidAsync(order.TafsilGuid, tranName, token)
                       .ConfigureAwait(false);

                    // Adding is the last step, so the sanad only receives a row after its amounts,
                    // description and accounts are all set.
                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }

                // ===========================================



                if (order.ListProduct?.Any() == true)
                {
                    // The null-conditional Any() above skips both a null list and an empty one.
                    // Products are grouped by ProductTafsilGuid so that all lines sharing a tafsil
                    // become a single credit row.
                    var dics = order.ListProduct.GroupBy(q => q.ProductTafsilGuid);


                    if (dics != null && dics.Any())
                    {
                        foreach (var item in dics)
                        {
                            // The group's net amount is the sum over its lines of RowSum minus
                            // TotalVisitorPrice plus TaxImpactonCost. Example: one line with 100,
                            // 10, 5 gives 95, and another with 50, 0, 0 gives 50, so the group
                            // totals 145 and gets one credit row of 145.
                            decimal totalSum = item.Sum(q => q.RowSum - q.TotalVisitorPrice + q.TaxImpactonCost);

                            // Groups whose net is zero or negative get no row, so their amounts
                            // never reach the sanad.
                            if (totalSum > decimal.Zero)
                            {
                                Sanad_DetBusiness debitSell =
                                    new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                                debitSell.Debit = decimal.Zero;
                                debitSell.Credit = totalSum;

                                // The description comes from the whole order rather than from the
                                // group, so every product row gets the same text as the debit row.
                                debitSell.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                                debitSell.DecimalGuid = Guid.Empty;
                                debitSell.Guid = Guid.NewGuid();

                                debitSell.Qt = 0;
                                debitSell.MasterGuid = sanad.Guid;

                                // Every product group shares order.ProductMoeinGuid as its moein,
                                // and the group key becomes the row's tafsil.
                                await debitSell
                                    .SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName)
                                    .ConfigureAwait(false);
                                await debitSell
                                   .SetTafsilGuidAsync(item.Key, tranName, token)
                                   .ConfigureAwait(false);

                                await sanad
                                    .AddToListSanadAsync(debitSell, system, token)
                                    .ConfigureAwait(false);

                            }
                        }
                    }
                }

                // ===========================================

                if (order.ListService?.Any() == true)
                {
                    // Services are handled exactly like products above: they are grouped by
                    // ProductTafsilGuid, each group is netted with the same formula, and only
                    // groups with a positive net become credit rows.
                    var dics = order.ListService.GroupBy(q => q.ProductTafsilGuid);
                    if (dics != null && dics.Any())
                    {
                        foreach (var item in dics)
                        {
                            // The same netting applies here: RowSum minus TotalVisitorPrice plus
                            // TaxImpactonCost, summed over the group's service lines.
                            decimal totalSum = item.Sum(q => q.RowSum - q.TotalVisitorPrice + q.TaxImpactonCost);
                            if (totalSum > decimal.Zero)
                            {
                                Sanad_DetBusiness debitSell =
                                    new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                                debitSell.Debit = decimal.Zero;
                                debitSell.Credit = totalSum;

                                debitSell.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                                debitSell.DecimalGuid = Guid.Empty;
                                debitSell.Guid = Guid.NewGuid();

                                debitSell.Qt = 0;
                                debitSell.MasterGuid = sanad.Guid;

                                // Service groups use order.ServiceMoeinGuid, read through .Value,
                                // instead of the product moein.
                                await debitSell
                                    .SetMoeinGuidAsync(order.ServiceMoeinGuid.Value, token, tranName)
                                    .ConfigureAwait(false);
                                await debitSell
                                   .SetTafsilGuidAsync(item.Key, tranName, token)
                                   .ConfigureAwait(false);

                                await sanad
                                    .AddToListSanadAsync(debitSell, system, token)
                                    .ConfigureAwait(false);

                            }
                        }
                    }
                }
                // =============================================

                if (order.Tax > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.Tax;
                    debitSell.Debit = decimal.Zero;

                    // Tax, Avarez, Keraye and discount each use their own description method from
                    // OrderDescParser rather than the general order description.
                    debitSell.RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    await debitSell
                        .SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName)
                        .ConfigureAwait(false);
                    await debitSell
                        .SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token)
                        .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                //===================================================
                if (order.Avarez > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.Avarez;
                    debitSell.Debit = decimal.Zero;

                    debitSell.RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName , token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;
                    // When the Avarez moein is null or empty and the system is not Shop, a default
                    // from MoeinCoding is written onto the order itself, so the order keeps that
                    // value after this method returns.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty && system != EnSystem.Shop)
                    {
                        order.AvarezMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein29843;
                    }

                    await debitSell
                        .SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName)
                        .ConfigureAwait(false);
                    await debitSell
                      .SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }

                //===================================================

                if (order.B1 > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.B1;
                    debitSell.Debit = decimal.Zero;

                    // B1 to B4 share GetOrderVisitorDescAsync, and the number passed (1 to 4)
                    // picks which one the text is for.
                    debitSell.RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 1, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    // The moein is set only when B1MoeinGuid has a non-empty value. Otherwise
                    // SetMoeinGuidAsync is not called for this row, while the tafsil is still set.
                    if ((order.B1MoeinGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        await debitSell
                            .SetMoeinGuidAsync(order.B1MoeinGuid ?? Guid.Empty, token, tranName)
                            .ConfigureAwait(false);
                    }
                    await debitSell
                      .SetTafsilGuidAsync(order.B1TafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                // ========================
                if (order.B2 > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.B2;
                    debitSell.Debit = decimal.Zero;

                    debitSell.RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 2, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    if ((order.B2MoeinGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        await debitSell
                            .SetMoeinGuidAsync(order.B2MoeinGuid ?? Guid.Empty, token, tranName)
                            .ConfigureAwait(false);
                    }
                    await debitSell
                      .SetTafsilGuidAsync(order.B2TafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                //==================================================  

                if (order.B3 > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.B3;
                    debitSell.Debit = decimal.Zero;

                    debitSell.RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 3, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    if ((order.B3MoeinGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        await debitSell
                            .SetMoeinGuidAsync(order.B3MoeinGuid ?? Guid.Empty, token, tranName)
                            .ConfigureAwait(false);
                    }
                    await debitSell
                      .SetTafsilGuidAsync(order.B3TafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                //==================================================

                if (order.B4 > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.B4;
                    debitSell.Debit = decimal.Zero;

                    debitSell.RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 4, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    if ((order.B4MoeinGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        await debitSell
                            .SetMoeinGuidAsync(order.B4MoeinGuid ?? Guid.Empty, token, tranName)
                            .ConfigureAwait(false);
                    }
                    await debitSell
                      .SetTafsilGuidAsync(order.B4TafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                //==========================keraye

                if (order.Keraye > Decimal.Zero)
                {
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Credit = order.Keraye;
                    debitSell.Debit = decimal.Zero;

                    // The Keraye amount goes to the credit side with a fare description and the
                    // fare tafsil.
                    debitSell.RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    // An empty fare moein is filled from the sells settings, and written back onto
                    // the order. If setting or its Sells part is null, Guid.Empty is stored and
                    // passed on.
                    if ((order.FareMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.FareMoeinGuid = setting?.Sells?.KerayeMoeinGuid ?? Guid.Empty;
                    }
                    await debitSell
                        .SetMoeinGuidAsync(order.FareMoeinGuid ?? Guid.Empty, token, tranName)
                        .ConfigureAwait(false);
                    await debitSell
                      .SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
                //=============================discount

                if (order.Discount > Decimal.Zero)
                {
                    // The discount is the last row and, like the total row, is posted as a debit
                    // rather than a credit.
                    Sanad_DetBusiness debitSell =
                        new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());

                    debitSell.Debit = order.Discount;
                    debitSell.Credit = decimal.Zero;

                    debitSell.RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

                    debitSell.DecimalGuid = Guid.Empty;
                    debitSell.Guid = Guid.NewGuid();

                    debitSell.Qt = 0;
                    debitSell.MasterGuid = sanad.Guid;

                    await debitSell
                        .SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName)
                        .ConfigureAwait(false);
                    await debitSell
                      .SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token)
                      .ConfigureAwait(false);

                    await sanad
                        .AddToListSanadAsync(debitSell, system, token)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original stack trace for the caller.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }

}
