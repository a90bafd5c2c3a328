/*
 * Builds or extends an accounting voucher (SanadBusiness) for an order and checks it before
 * returning it. GenerateSanadAsync loads the voucher already linked to the order's Guid, or
 * creates a systemic Amani voucher and adds it to the cache. It then appends detail rows through
 * the protected generators, recalculates balances and runs two tafsil checks. Each generator posts
 * one row of order.SumKalaKhadamat on the order's moein/tafsil and one opposite row per
 * ProductTafsilGuid group of ListKala on ProductMoeinGuid. Row ordinals come from
 * sanad.NextOrdinal(), so the call order sets the row order. A failed check or an empty order Guid
 * throws with message key "@2051;".
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.DescriptionParser;
using PacketParser.Entities;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    /// <summary>
    /// Base for order voucher generators; it holds no fields, so all state passes through the
    /// order, the voucher and the settings arguments.
    /// </summary>
    public abstract class OrderSanadGeneratorBase : IOrderSanadGenerator
    {
        /// <summary>
        /// Returns the voucher for the order after adding AmaniKhoroj rows and then Zayeat rows to
        /// it. It throws if the order has no Guid, if the voucher's Taraz is not zero, or if any
        /// tafsil combination fails validation. The oldOrder parameter is not read here.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, EnSystem system, CancellationToken token, string tranName)
        {
            SanadBusiness sanad;
            // The global accounting settings are loaded once and passed to every generator, which
            // uses them to build row descriptions.
            var setting = await order.GetGlobalSettingAsync(token, tranName).ConfigureAwait(false);

            // An order with an empty Guid cannot be tied to a voucher, so it goes straight to the
            // exception in the else branch.
            if (order.Guid != Guid.Empty)
            {
                // Looks up an existing voucher by the order Guid, OrderType and context. When one
                // is found, new rows are appended to it rather than replacing its rows.
                sanad = await SanadBusiness.GetSanadByMasterAsync(order.Guid, order.OrderType, order.ContextGuid, token, tranName).ConfigureAwait(false);
                // Only when no voucher exists is a new one created. It takes the order's branch,
                // date and FactorType as MasterOrdinal, gets a fresh Guid and is marked systemic.
                if (sanad == null)
                {
                    sanad = new SanadBusiness(order.ContextGuid)
                    {
                        BranchTafsilGuid = order.BranchTafsilGuid,
                        BranchGuid = order.BranchGuid,
                        MasterGuid = order.Guid,
                        MasterOrdinal = order.FactorType,
                        RowDesc = string.Empty,
                        Guid = Guid.NewGuid(),
                        SanadDate = order.PersianDate,
                        SanadType = (int)SanadType.Amani,
                        IsSystemic = true
                    };

                    // add to cache
                    sanad.AddToCache(order.ContextGuid, system, token);
                }

                // AmaniKhoroj runs before Zayeat, so its rows get the lower ordinals. Each call
                // adds a debit of SumKalaKhadamat plus one credit per product tafsil group with a
                // positive sum.
                await GenerateOrderAmaniKhorojAsync(order, sanad, setting, system, token, tranName).ConfigureAwait(false);
                await GenerateOrderZayeatAsync(order, sanad, setting, system, token, tranName).ConfigureAwait(false);

                // Balances must be recalculated after all rows are added, because Taraz is read
                // right after this call.
                await sanad.CalculateAccountBalanceGuidAsync(setting, system, token, tranName).ConfigureAwait(false);
                // Taraz must be exactly zero to pass. Example: ListKala rows of 100 and 50 under
                // tafsil A and 30 under B give credits of 150 and 30. A debit of 180 then
                // balances, while 200 would fail.
                var result = sanad.Taraz == 0;
                if (result)
                {
                    // First check groups the live rows that use at least one tafsil by account and
                    // by how many of the three tafsil slots are filled.
                    await (from r in sanad.ListSanad_Det
                           where !r.IsDeleted
                           where r.TafsilGuid != Guid.Empty || r.TafsilGuid2 != Guid.Empty || r.TafsilGuid3 != Guid.Empty
                           group r by new
                           {
                               // TGCount counts the non-empty tafsil slots. A row with only
                               // TafsilGuid and TafsilGuid2 set gives TGCount 2.
                               r.HesabGuid,
                               TGCount = (r.TafsilGuid != Guid.Empty ? 1 : 0) + (r.TafsilGuid2 != Guid.Empty ? 1 : 0) + (r.TafsilGuid3 != Guid.Empty ? 1 : 0)
                           }).ForEach(async x =>
                           {
                               // The auxiliary setup for the account is read. When one exists, its
                               // CountTafsil must equal TGCount + 1, so the example with TGCount 2
                               // needs CountTafsil 3; a missing auxiliary is not treated as a
                               // failure.
                               var sanadAux = await sanad.GetAuxiliaryAsync(x.Key.HesabGuid, token, tranName).ConfigureAwait(false);

                               if (sanadAux != null && x.Key.TGCount + 1 != sanadAux.CountTafsil)
                                   result = false;
                           });
                }

                // The second check runs only if the first passed. It groups rows by account and
                // the exact trio of tafsil Guids, so each distinct combination is validated once.
                if (result)
                {
                    await (from r in sanad.ListSanad_Det
                           where !r.IsDeleted
                           where r.TafsilGuid != Guid.Empty || r.TafsilGuid2 != Guid.Empty || r.TafsilGuid3 != Guid.Empty
                           group r by new
                           {
                               r.HesabGuid,
                               r.TafsilGuid,
                               r.TafsilGuid2,
                               r.TafsilGuid3
                           }).ForEach(async x =>
                           {
                               // A temporary MoeinTafsil_GroupBusiness is built only to carry the
                               // combination into the validator; it is not saved here.
                               var mtg = new MoeinTafsil_GroupBusiness(order.ContextGuid, token, tranName)
                               {
                                   HesabGuid = x.Key.HesabGuid,
                                   TafsilGuid = x.Key.TafsilGuid,
                                   TafsilGuid2 = x.Key.TafsilGuid2,
                                   TafsilGuid3 = x.Key.TafsilGuid3
                               };

                               // Any combination that the validator reports as invalid clears
                               // result, which leads to the exception below.
                               var flag = await new MoeinTafsil_GroupBusiness.Mtg_ValidateStr(order.ContextGuid).ValidateAsync(mtg, token, tranName).ConfigureAwait(false);
                               if (!flag.IsValid)
                                   result = false;
                           });
                }

                // Both the balance and the tafsil failures end in the same translated "@2051;"
                // message, so the caller cannot tell which check failed.
                if (!result)
                {
                    throw new Exception(PSTranslations.ConvertMessage(
                        new Exception($"@2051;"),
                        "@2051;"));
                }
            }
            else
            {
                throw new Exception(PSTranslations.ConvertMessage(
                        new Exception($"@2051;"),
                        "@2051;"));
            }

            // On success the voucher is returned with the new rows already added through
            // AddToListSanadAsync.
            return sanad;
        }

        /// <summary>
        /// Adds a debit of SumKalaKhadamat on the order's MoeinGuid/TafsilGuid, then one credit per
        /// ProductTafsilGuid group on ProductMoeinGuid. Errors are logged and rethrown unchanged.
        /// </summary>
        protected async Task GenerateOrderZayeatAsync(OrderBusiness order, SanadBusiness sanad, PacketParser.Settings.Accounting.AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // بدهکار زیان و بستانکاری حساب کالا برابر کالا و خدمات
                var zayeatDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = order.SumKalaKhadamat,
                    Credit = 0,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };
                // The account is set before the tafsil and before the row is added to the voucher,
                // so the row already carries both when it enters the list.
                await zayeatDebit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName).ConfigureAwait(false);
                await zayeatDebit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                await sanad.AddToListSanadAsync(zayeatDebit, system, token).ConfigureAwait(false);


                // خرید بدهکار و بستانکاری حساب کالا
                if (order.ListKala?.Any() == true)
                {
                    // Rows sharing a ProductTafsilGuid are merged, so three rows under two tafsils
                    // give two credit rows.
                    var groupedKalaZayeatList = order.ListKala.GroupBy(q => q.ProductTafsilGuid);
                    if (groupedKalaZayeatList != null && groupedKalaZayeatList.Any())
                    {
                        foreach (var kalaSanadGroup in groupedKalaZayeatList)
                        {
                            var kalaSum = kalaSanadGroup.Sum(q => q.RowSum);
                            // Groups whose RowSum total is zero or negative get no row, and no
                            // ordinal is used for them because NextOrdinal is only called after
                            // this test.
                            if (kalaSum <= 0)
                                continue;

                            var kalaCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                            {
                                Debit = 0,
                                Credit = kalaSum,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = 0,
                                MasterGuid = sanad.Guid
                            };
                            await kalaCredit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);
                            await kalaCredit.SetTafsilGuidAsync(kalaSanadGroup.Key, tranName, token).ConfigureAwait(false);
                            await sanad.AddToListSanadAsync(kalaCredit, system, token).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged here and rethrown with throw, which keeps the original
                // stack trace for GenerateSanadAsync's caller.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Mirror of the other two generators, with the sides swapped and the order reversed.
        /// Per-group debits on ProductMoeinGuid come first, then one credit of SumKalaKhadamat on
        /// the order's moein/tafsil.
        /// </summary>
        protected async Task GenerateOrderAmaniVorodAsync(OrderBusiness order, SanadBusiness sanad, PacketParser.Settings.Accounting.AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // When ListKala is null or empty, only the single credit row below is added.
                if (order.ListKala?.Any() == true)
                {
                    var groupedKalaZayeatList = order.ListKala.GroupBy(q => q.ProductTafsilGuid);
                    if (groupedKalaZayeatList != null && groupedKalaZayeatList.Any())
                    {
                        foreach (var kalaSanadGroup in groupedKalaZayeatList)
                        {
                            var kalaSum = kalaSanadGroup.Sum(q => q.RowSum);
                            // The same rule applies as in the other generators: a group with a
                            // non-positive total adds no debit.
                            if (kalaSum <= 0)
                                continue;

                            var amaniVorodDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                            {
                                Debit = kalaSum,
                                Credit = 0,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = 0,
                                MasterGuid = sanad.Guid
                            };
                            await amaniVorodDebit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);
                            await amaniVorodDebit.SetTafsilGuidAsync(kalaSanadGroup.Key, tranName, token).ConfigureAwait(false);
                            await sanad.AddToListSanadAsync(amaniVorodDebit, system, token).ConfigureAwait(false);
                        }
                    }

                }


                // The closing credit always uses the whole SumKalaKhadamat, whatever the product
                // groups added up to.
                var amaniVorodCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = 0,
                    Credit = order.SumKalaKhadamat,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };
                await amaniVorodCredit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName).ConfigureAwait(false);
                await amaniVorodCredit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                await sanad.AddToListSanadAsync(amaniVorodCredit, system, token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown so the caller still sees the failure.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Same row layout as GenerateOrderZayeatAsync: a debit of SumKalaKhadamat on the order's
        /// moein/tafsil, then per-group credits on ProductMoeinGuid. It runs first in
        /// GenerateSanadAsync.
        /// </summary>
        protected async Task GenerateOrderAmaniKhorojAsync(OrderBusiness order, SanadBusiness sanad, PacketParser.Settings.Accounting.AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // The description is rebuilt from the order and settings for every row, so all
                // rows of one order share the same text.
                var amaniKhorojDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = order.SumKalaKhadamat,
                    Credit = 0,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };
                await amaniKhorojDebit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName).ConfigureAwait(false);
                await amaniKhorojDebit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token).ConfigureAwait(false);
                await sanad.AddToListSanadAsync(amaniKhorojDebit, system, token).ConfigureAwait(false);

                if (order.ListKala?.Any() == true)
                {
                    // Grouping by ProductTafsilGuid means each product tafsil gets one credit row
                    // carrying its summed RowSum.
                    var groupedKalaZayeatList = order.ListKala.GroupBy(q => q.ProductTafsilGuid);
                    if (groupedKalaZayeatList != null && groupedKalaZayeatList.Any())
                    {
                        foreach (var kalaSanadGroup in groupedKalaZayeatList)
                        {
                            var kalaSum = kalaSanadGroup.Sum(q => q.RowSum);
                            // Zero or negative group totals are skipped. If SumKalaKhadamat
                            // counted them, the voucher's Taraz will not be zero and
                            // GenerateSanadAsync throws.
                            if (kalaSum <= 0)
                                continue;

                            var amaniKhorojCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                            {
                                Debit = 0,
                                Credit = kalaSum,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token).ConfigureAwait(false),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = 0,
                                MasterGuid = sanad.Guid
                            };
                            // The credit side always uses the order's ProductMoeinGuid, with the
                            // group key as the tafsil.
                            await amaniKhorojCredit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName).ConfigureAwait(false);
                            await amaniKhorojCredit.SetTafsilGuidAsync(kalaSanadGroup.Key, tranName, token).ConfigureAwait(false);
                            await sanad.AddToListSanadAsync(amaniKhorojCredit, system, token).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged once here and rethrown unchanged.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
