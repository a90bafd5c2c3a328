/*
 * Builds the detail rows of an accounting sanad for a buy order and for a back-buy order. Each row
 * is a Sanad_DetBusiness that carries an amount on either Debit or Credit, a description from
 * OrderDescParser, and Moein and Tafsil guids taken from the order or, for some rows, from
 * AccGlobalSettings. Both methods follow a fixed sequence: a total row on the order's own
 * MoeinGuid/TafsilGuid, one row per ProductTafsilGuid group of ListKala, rows for Tax, Avarez and
 * further charges, and the Discount row last. The two methods use opposite sides for the matching
 * rows. Each row takes its ordinal from sanad.NextOrdinal() and is passed to
 * sanad.AddToListSanadAsync before the next one is built, so row order follows these blocks.
 * Fallback Moein guids from settings are written back into the order object itself.
 */
using EntityCache.DescriptionParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
    {

        /// <summary>
        /// Posts a buy order. TotalSum is credited to the order's MoeinGuid/TafsilGuid. Product
        /// groups, Tax and Avarez are debited. The five TotalHazine amounts and Discount are
        /// credited. Each product group's debit includes its lines' TotalHazinePrice, and the
        /// hazine totals appear as separate credit rows. tranName and token pass unchanged to every
        /// description call and guid setter.
        /// </summary>
        protected virtual async Task GenerateOrderBuyAsync(
            OrderBusiness order,
            SanadBusiness sanad,
            AccGlobalSettings setting,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            // Any failure is logged and rethrown, including cancellation, the empty-product-key
            // exception or a failing setter. Nothing here removes rows already passed to
            // AddToListSanadAsync, so the sanad may hold a partial set of rows.
            try
            {

                // bestankar kol
                if (order.TotalSum != default(decimal))
                {
                    // The test is against zero itself, not greater than zero, so a negative
                    // TotalSum still produces a credit row holding that negative amount; only
                    // exactly zero skips it. NextOrdinal() runs as a constructor argument before
                    // RowDesc is awaited, so the ordinal is taken even if the description call
                    // then throws.
                    var buyCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalSum,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    // order.MoeinGuid is passed as it is, without the null or empty test applied
                    // to the hazine Moein guids further down.
                    await buyCredit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName).ConfigureAwait(false);
                    await buyCredit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(buyCredit, system, token).ConfigureAwait(false);
                }

                // bedehkar kalaha

                // group by ProductTafsilGuid
                if (order.ListKala is not null && order.ListKala.Any())
                {
                    // Lines that share a ProductTafsilGuid collapse into one debit row. Each
                    // group's key becomes that row's Tafsil.
                    var groupByProduct = order.ListKala.GroupBy(q => q.ProductTafsilGuid);

                    if (groupByProduct is not null && groupByProduct.Any())
                    {
                        foreach (var item in groupByProduct)
                        {
                            // A null key (through ?.Key) and Guid.Empty are treated alike. Either
                            // one aborts the whole method with a message-less
                            // InvalidOperationException, which the catch below logs and rethrows.
                            // Groups processed before it have already been added to the sanad.
                            if ((item?.Key ?? Guid.Empty) == Guid.Empty)
                                throw new InvalidOperationException();

                            // For example, two lines with the same ProductTafsilGuid, (RowSum 100,
                            // TotalHazinePrice 10, TaxImpactonCost 5) and (50, 0, 0), give one
                            // debit row of 165.
                            var sum = item.Sum(q => q.RowSum + q.TotalHazinePrice + q.TaxImpactonCost);

                            // A group whose sum is zero or negative yields no row. Because
                            // NextOrdinal() is only called after this check, a skipped group does
                            // not use up an ordinal.
                            if (sum <= decimal.Zero) continue;
                            var buyDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = sum,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                            };

                            // Every product row shares the single ProductMoeinGuid of the order;
                            // only the Tafsil differs between groups.
                            await buyDebit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);


                            await buyDebit.SetTafsilGuidAsync(item.Key, tranName, token).ConfigureAwait(false);


                            await sanad.AddToListSanadAsync(buyDebit, system, token).ConfigureAwait(false);
                        }
                    }
                }

                // bedehkar maliat
                if (order.Tax > decimal.Zero)
                {
                    var buyCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = decimal.Zero,
                        Debit = order.Tax,
                        RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    // A null or empty TaxMoeinGuid is replaced by BuyCoding.Debit_MoeinGuid_Tax
                    // and stored on the order. The order leaves this method with that value set,
                    // and any later code reading it sees the fallback rather than the original
                    // null or empty value.
                    if ((order.TaxMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.TaxMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
                    }

                    // If TaxMoeinGuid is still null after the fallback, SetMoeinGuidAsync is not
                    // called and the row is added without an explicit Moein.
                    if (order.TaxMoeinGuid != null)
                        await buyCredit.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName).ConfigureAwait(false);
                    // TaxTafsilGuid goes to the setter with no null or empty check.
                    await buyCredit.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(buyCredit, system, token).ConfigureAwait(false);
                }

                // bedehkar avarez
                if (order.Avarez > decimal.Zero)
                {
                    var buyCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = decimal.Zero,
                        Debit = order.Avarez,
                        RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    // Same fallback pattern as Tax, using BuyCoding.Debit_MoeinGuid_Avarez, and
                    // again written into the order.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.AvarezMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
                    }

                    if (order.AvarezMoeinGuid != null)
                        await buyCredit.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName).ConfigureAwait(false);
                    await buyCredit.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(buyCredit, system, token).ConfigureAwait(false);
                }

                // hazine1
                if (order.TotalHazine1 > decimal.Zero)
                {
                    // The five hazine blocks are identical apart from the order properties they
                    // read and the index 1 to 5 passed to GetOrderHazineDescAsync. Each one
                    // credits its total.
                    var sanadDet = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalHazine1,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 1, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    // Unlike Tax and Avarez, there is no settings fallback here. A null or empty
                    // HazineMoeinGuid1 just skips SetMoeinGuidAsync, while HazineTafsilGuid1 is
                    // still set.
                    if ((order.HazineMoeinGuid1 ?? Guid.Empty) != Guid.Empty)
                        await sanadDet.SetMoeinGuidAsync(order.HazineMoeinGuid1.Value, token, tranName).ConfigureAwait(false);
                    await sanadDet.SetTafsilGuidAsync(order.HazineTafsilGuid1, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(sanadDet, system, token).ConfigureAwait(false);
                }

                // hazine2
                if (order.TotalHazine2 > decimal.Zero)
                {
                    // Same as hazine1, with index 2 and the HazineMoeinGuid2/HazineTafsilGuid2
                    // pair.
                    var sanadDet = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalHazine2,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 2, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    if ((order.HazineMoeinGuid2 ?? Guid.Empty) != Guid.Empty)
                        await sanadDet.SetMoeinGuidAsync(order.HazineMoeinGuid2.Value, token, tranName).ConfigureAwait(false);
                    await sanadDet.SetTafsilGuidAsync(order.HazineTafsilGuid2, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(sanadDet, system, token).ConfigureAwait(false);
                }

                // hazine3
                if (order.TotalHazine3 > decimal.Zero)
                {
                    // Same as hazine1, with index 3 and its own Moein/Tafsil pair.
                    var sanadDet = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalHazine3,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 3, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    if ((order.HazineMoeinGuid3 ?? Guid.Empty) != Guid.Empty)
                        await sanadDet.SetMoeinGuidAsync(order.HazineMoeinGuid3.Value, token, tranName).ConfigureAwait(false);
                    await sanadDet.SetTafsilGuidAsync(order.HazineTafsilGuid3, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(sanadDet, system, token).ConfigureAwait(false);
                }

                // hazine4
                if (order.TotalHazine4 > decimal.Zero)
                {
                    // Same as hazine1, with index 4 and its own Moein/Tafsil pair.
                    var sanadDet = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalHazine4,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 4, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    if ((order.HazineMoeinGuid4 ?? Guid.Empty) != Guid.Empty)
                        await sanadDet.SetMoeinGuidAsync(order.HazineMoeinGuid4.Value, token, tranName).ConfigureAwait(false);
                    await sanadDet.SetTafsilGuidAsync(order.HazineTafsilGuid4, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(sanadDet, system, token).ConfigureAwait(false);
                }

                // hazine5
                if (order.TotalHazine5 > decimal.Zero)
                {
                    // Same as hazine1, with index 5 and its own Moein/Tafsil pair.
                    var sanadDet = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.TotalHazine5,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 5, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    if ((order.HazineMoeinGuid5 ?? Guid.Empty) != Guid.Empty)
                        await sanadDet.SetMoeinGuidAsync(order.HazineMoeinGuid5.Value, token, tranName).ConfigureAwait(false);
                    await sanadDet.SetTafsilGuidAsync(order.HazineTafsilGuid5, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(sanadDet, system, token).ConfigureAwait(false);
                }

                // TakhfifMoeinGuid
                if (order.Discount > decimal.Zero)
                {
                    // Whatever the variable name suggests, this row holds Discount on the Credit
                    // side, with Debit zero. It is built only for a positive Discount.
                    var buyDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = decimal.Zero,
                        Credit = order.Discount,
                        RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    // DiscountMoeinGuid and DiscountTafsilGuid are used with no fallback or empty
                    // check.
                    await buyDebit.SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName).ConfigureAwait(false);
                    await buyDebit.SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(buyDebit, system, token).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                // Logging happens here, once per failure; the bare throw then passes the exception
                // on with its original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Posts a back-buy order, mirroring the buy posting. TotalSum is debited to the order's
        /// MoeinGuid/TafsilGuid. Product groups, Tax, Avarez and Keraye are credited, and Discount
        /// is debited. No hazine rows are produced. Product sums here omit TotalHazinePrice.
        /// </summary>
        protected virtual async Task GenerateOrderBackBuyAsync(
            OrderBusiness order,
            SanadBusiness sanad,
            AccGlobalSettings setting,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {

            try
            {


                // bedehkar kol
                var debitBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Credit = decimal.Zero,
                    Debit = order.TotalSum,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                    DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                };

                // The total row above is built without any TotalSum test, so even a zero total
                // produces a debit row and uses an ordinal.
                await debitBackBuy.SetMoeinGuidAsync(order.MoeinGuid, token, tranName).ConfigureAwait(false);
                await debitBackBuy.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                await sanad.AddToListSanadAsync(debitBackBuy, system, token).ConfigureAwait(false);


                // bestankar kalaha
                // group by ProductTafsilGuid
                if (order.ListKala is not null && order.ListKala.Any())
                {
                    // Grouping works as in the buy posting, but no key check follows. An empty or
                    // null ProductTafsilGuid reaches SetTafsilGuidAsync as the group key.
                    var groupByProduct = order.ListKala.GroupBy(q => q.ProductTafsilGuid);

                    if (groupByProduct is not null && groupByProduct.Any())
                    {
                        foreach (var item in groupByProduct)
                        {
                            // For example, a group with lines (RowSum 100, TotalHazinePrice 10,
                            // TaxImpactonCost 5) and (50, 0, 0) credits 155, where the buy posting
                            // would debit 165.
                            var sum = item.Sum(q => q.RowSum + q.TaxImpactonCost);

                            // Groups with zero or negative sums are skipped before an ordinal is
                            // taken.
                            if (sum <= decimal.Zero) continue;

                            var creditBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                            {
                                Credit = sum,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                            };

                            // ProductMoeinGuid is the same account the buy posting debits for
                            // products; here it receives the credit.
                            await creditBackBuy.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);


                            await creditBackBuy.SetTafsilGuidAsync(item.Key, tranName, token).ConfigureAwait(false);

                            await sanad.AddToListSanadAsync(creditBackBuy, system, token).ConfigureAwait(false);
                        }
                    }
                }

                // bestankar maliat
                if (order.Tax > decimal.Zero)
                {
                    var creditBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.Tax,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };


                    // A null or empty TaxMoeinGuid falls back to
                    // BackBuyCoding.Credit_MoeinGuid_Tax, not the buy coding, and the value is
                    // written into the order.
                    if ((order.TaxMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.TaxMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
                    }
                    // When the property is still null, the row is added without a
                    // SetMoeinGuidAsync call.
                    if (order.TaxMoeinGuid != null)
                        await creditBackBuy.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName).ConfigureAwait(false);
                    await creditBackBuy.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(creditBackBuy, system, token).ConfigureAwait(false);
                }

                // bestankar avarez
                if (order.Avarez > decimal.Zero)
                {
                    var creditBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.Avarez,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };


                    // Avarez follows the same rule, falling back to
                    // BackBuyCoding.Credit_MoeinGuid_Avarez.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.AvarezMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
                    }

                    if (order.AvarezMoeinGuid != null)
                        await creditBackBuy.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName).ConfigureAwait(false);
                    await creditBackBuy.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(creditBackBuy, system, token).ConfigureAwait(false);
                }

                // bestankar kerayeh
                if (order.Keraye > decimal.Zero)
                {
                    // Keraye is posted only in the back-buy path. Its description comes from
                    // GetOrderFareDescAsync, and it uses the FareMoeinGuid/FareTafsilGuid pair.
                    var creditBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Credit = order.Keraye,
                        Debit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };


                    // A null or empty FareMoeinGuid takes BackBuyCoding.Credit_MoeinGuid_Keraye
                    // and is stored on the order, the same as Tax and Avarez.
                    if ((order.FareMoeinGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        order.FareMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
                    }

                    if (order.FareMoeinGuid != null)
                        await creditBackBuy.SetMoeinGuidAsync(order.FareMoeinGuid.Value, token, tranName).ConfigureAwait(false);
                    await creditBackBuy.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(creditBackBuy, system, token).ConfigureAwait(false);
                }

                // TakhfifMoeinGuid
                if (order.Discount > decimal.Zero)
                {
                    // In a back-buy, Discount is on the Debit side, the reverse of the buy
                    // posting.
                    var debitBackBuyDiscount = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    {
                        Debit = order.Discount,
                        Credit = decimal.Zero,
                        RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                        DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = decimal.Zero, MasterGuid = sanad.Guid
                    };

                    await debitBackBuyDiscount.SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName).ConfigureAwait(false);
                    await debitBackBuyDiscount.SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token).ConfigureAwait(false);
                    await sanad.AddToListSanadAsync(debitBackBuyDiscount, system, token).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                // As in the buy posting, the exception is logged once and rethrown unchanged, and
                // rows added so far are not removed.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
