/*
 * Overrides four steps of OrderSanadGeneratorBase so that, after the base output, a
 * kardex-affecting order also carries its cost of goods. The two Generate overrides post rows into
 * a SanadBusiness, grouped by ProductTafsilGuid and balanced as one debit and one credit of the
 * same amount, and they set TotalCostPrice on each line. The two cover overrides append
 * ViewSanadDetailCoverBusiness rows to a list, one pair per line item. Sale and back-sale use the
 * same Permanent setting accounts, with the debit and credit sides swapped. Every override calls
 * the base first, and any exception is logged to WebErrorLog and rethrown.
 */
namespace EntityCache.Business.OrderDepot.OrderSanad
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using DescriptionParser;

    using EntityCache.Business.Accounting.Sanad;

    using PacketParser.Entities;
    using PacketParser.Settings.Accounting;

    /// <summary>
    /// Perpetual-inventory variant: after the base entries it adds one cost line and one inventory
    /// line per product group, each at last unit cost times quantity, and zeroes cost on service lines.
    /// </summary>
    public class OrderSanadGeneratorPermanent : OrderSanadGeneratorBase
    {
        /// <summary>
        /// Back-sale reverses the sale's cost posting: inventory (ProductMoeinGuid) is debited and
        /// cost (CostMoeinGuid) credited. NextOrdinal is only called here after the base entries
        /// have been added.
        /// </summary>
        protected override async Task GenerateOrderBackSellAsync(
            OrderBusiness order,
            SanadBusiness sanad,
            AccGlobalSettings setting,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            // One try wraps everything, so failures from the base, the cost lookup or row creation
            // all reach the same log-and-rethrow.
            try
            {
                await base.GenerateOrderBackSellAsync(order, sanad, setting, system, token, tranName).ConfigureAwait(false);

                // Orders that do not affect the kardex get only the base entries, and
                // TotalCostPrice on their lines is left as it was.
                if (!order.KardexAffective)
                {
                    return;
                }

                if (order.ListKala?.Any() == true)
                {
                    // One group per ProductTafsilGuid; lines with the same tafsil share one pair
                    // of rows.
                    var productGroups = order.ListProduct.GroupBy(q => q.ProductTafsilGuid);

                    foreach (var grp in productGroups)
                    {
                        // The group total is the sum of each line's unit last cost times quantity.
                        // For example, lines with unit costs 100 and 250 and quantities 2 and 1 give 450.
                        decimal costPrice = 0;
                        foreach (var det in grp)
                        {
                            // Null lines are skipped and add nothing to the group total.
                            if (det == null)
                            {
                                continue;
                            }

                            // Math.Round with no mode rounds half to even, to whole units: 24.5
                            // becomes 24 and 37.5 becomes 38.
                            var unitLastCost = await det.GetUnitLastCostAsync(token, tranName).ConfigureAwait(false);
                            // Each line is rounded before summing, so the group total is a sum of
                            // whole amounts.
                            var lineCost = Math.Round(unitLastCost * det.Quantity, 0);
                            costPrice = costPrice + lineCost;
                            // Each line keeps its own total cost, so the per-line values add
                            // up to the group amount.
                            det.TotalCostPrice = lineCost;
                        }

                        // A zero group total posts nothing, while a negative total still posts,
                        // with that negative amount on both rows.
                        if (costPrice != 0)
                        {
                            // The same amount goes on both rows, so the pair nets to zero.
                            decimal amount = costPrice;

                            // The inventory row asks sanad.NextOrdinal for its ordinal before the
                            // cost row does.
                            Sanad_DetBusiness sellInventory = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());
                            sellInventory.Debit = amount;
                            sellInventory.Credit = 0;
                            // The description is rebuilt for each row with the same arguments.
                            sellInventory.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token)
                                                        .ConfigureAwait(false);
                            // Rows carry no quantity (Qt 0) and an empty DecimalGuid.
                            sellInventory.DecimalGuid = Guid.Empty;
                            sellInventory.Guid = Guid.NewGuid();
                            sellInventory.Qt = 0;
                            // MasterGuid ties the row to the sanad it is added to.
                            sellInventory.MasterGuid = sanad.Guid;

                            // SetMoeinGuidAsync takes token before tranName, while
                            // SetTafsilGuidAsync takes tranName before token; keep that order when
                            // editing these calls.
                            await sellInventory
                                .SetMoeinGuidAsync(setting.CodeSetting.Permanent.ProductMoeinGuid, token, tranName)
                                .ConfigureAwait(false);
                            await sellInventory
                                .SetTafsilGuidAsync(setting.CodeSetting.Permanent.ProductTafsilGuid, tranName, token)
                                .ConfigureAwait(false);
                            // The row is added only after its moein and tafsil are set.
                            await sanad.AddToListSanadAsync(sellInventory, system, token).ConfigureAwait(false);

                            // The cost row credits the Permanent CostMoeinGuid and CostTafsilGuid.
                            Sanad_DetBusiness sellCost = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());
                            sellCost.Debit = 0;
                            sellCost.Credit = amount;
                            sellCost.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token)
                                                   .ConfigureAwait(false);
                            sellCost.DecimalGuid = Guid.Empty;
                            sellCost.Guid = Guid.NewGuid();
                            sellCost.Qt = 0;
                            sellCost.MasterGuid = sanad.Guid;

                            await sellCost.SetMoeinGuidAsync(setting.CodeSetting.Permanent.CostMoeinGuid, token, tranName)
                                .ConfigureAwait(false);
                            await sellCost.SetTafsilGuidAsync(setting.CodeSetting.Permanent.CostTafsilGuid, tranName, token)
                                .ConfigureAwait(false);
                            // This add completes the pair; the next group starts its own pair.
                            await sanad.AddToListSanadAsync(sellCost, system, token).ConfigureAwait(false);
                        }
                    }
                }

                // Service lines never carry a cost price here: TotalCostPrice is forced to 0.
                if (order.ListService?.Any() == true)
                {
                    var serviceGroups = order.ListService.GroupBy(q => q.ProductTafsilGuid);
                    foreach (var grp in serviceGroups)
                    {
                        if (grp == null)
                        {
                            // A null group throws, and the catch below logs and rethrows it, so
                            // the whole method ends there.
                            throw new NullReferenceException();
                        }

                        foreach (var det in grp)
                        {
                            if (det == null)
                            {
                                continue;
                            }

                            // Setting 0 rather than skipping overwrites any cost a service line
                            // carried before.
                            det.TotalCostPrice = 0;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Rows already added to the sanad before a failure are not removed here; the
                // caller gets the exception after it is logged.
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Sale entry: cost is debited and inventory credited for the group's summed unit last
        /// cost times quantity.
        /// </summary>
        protected override async Task GenerateOrderSellAsync(
            OrderBusiness order,
            SanadBusiness sanad,
            AccGlobalSettings setting,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            try
            {
                // The base sale entries are added first; the return for non-kardex orders just
                // below keeps only those.
                await base.GenerateOrderSellAsync(order, sanad, setting, system, token, tranName).ConfigureAwait(false);

                if (!order.KardexAffective)
                {
                    return;
                }

                // Same per-tafsil totals as the back-sale path: lines with unit costs 40 and 10
                // and quantities 3 and 5 sum to 170 for their group.
                if (order.ListProduct?.Any() == true)
                {
                    var productGroups = order.ListProduct.GroupBy(q => q.ProductTafsilGuid);
                    // GroupBy yields groups in first-seen order, so rows follow the order in which
                    // each tafsil first appears among the lines.
                    foreach (var grp in productGroups)
                    {
                        if (grp == null)
                        {
                            throw new NullReferenceException();
                        }

                        decimal costPrice = 0;
                        foreach (var det in grp)
                        {
                            if (det == null)
                            {
                                continue;
                            }

                            var unitLastCost = await det.GetUnitLastCostAsync(token, tranName).ConfigureAwait(false);
                            var lineCost = Math.Round(unitLastCost * det.Quantity, 0);
                            costPrice = costPrice + lineCost;
                            // TotalCostPrice is overwritten for every non-null product line, so a
                            // later run recomputes it.
                            det.TotalCostPrice = lineCost;
                        }

                        // A group whose lines all cost 0 adds no rows.
                        if (costPrice != 0)
                        {
                            decimal amount = costPrice;

                            // Cost is debited first, then inventory is credited with the same
                            // amount, so this group's pair balances.
                            Sanad_DetBusiness sellCost = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());
                            sellCost.Debit = amount;
                            sellCost.Credit = 0;
                            sellCost.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token)
                                                   .ConfigureAwait(false);
                            sellCost.DecimalGuid = Guid.Empty;
                            sellCost.Guid = Guid.NewGuid();
                            sellCost.Qt = 0;
                            sellCost.MasterGuid = sanad.Guid;

                            await sellCost.SetMoeinGuidAsync(setting.CodeSetting.Permanent.CostMoeinGuid, token, tranName)
                                .ConfigureAwait(false);
                            await sellCost.SetTafsilGuidAsync(setting.CodeSetting.Permanent.CostTafsilGuid, tranName, token)
                                .ConfigureAwait(false);
                            // The cost row is created and added before the inventory row is built,
                            // so it takes its ordinal from NextOrdinal first.
                            await sanad.AddToListSanadAsync(sellCost, system, token).ConfigureAwait(false);

                            Sanad_DetBusiness sellInventory = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal());
                            sellInventory.Debit = 0;
                            sellInventory.Credit = amount;
                            sellInventory.RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token)
                                                        .ConfigureAwait(false);
                            sellInventory.DecimalGuid = Guid.Empty;
                            sellInventory.Guid = Guid.NewGuid();
                            sellInventory.Qt = 0;
                            sellInventory.MasterGuid = sanad.Guid;

                            // Inventory is credited on the Permanent ProductMoeinGuid and
                            // ProductTafsilGuid.
                            await sellInventory
                                .SetMoeinGuidAsync(setting.CodeSetting.Permanent.ProductMoeinGuid, token, tranName)
                                .ConfigureAwait(false);
                            await sellInventory
                                .SetTafsilGuidAsync(setting.CodeSetting.Permanent.ProductTafsilGuid, tranName, token)
                                .ConfigureAwait(false);
                            await sanad.AddToListSanadAsync(sellInventory, system, token).ConfigureAwait(false);
                        }
                    }
                }

                // As on the back-sale path, service lines get a zero cost price.
                if (order.ListService?.Any() == true)
                {
                    var serviceGroups = order.ListService.GroupBy(q => q.ProductTafsilGuid);
                    foreach (var grp in serviceGroups)
                    {
                        if (grp == null)
                        {
                            throw new NullReferenceException();
                        }

                        foreach (var det in grp)
                        {
                            if (det == null)
                            {
                                continue;
                            }

                            det.TotalCostPrice = 0;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The caller sees the original exception after it is logged.
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Builds cover rows for a back-sale: each item with a positive rounded cost gets a debit
        /// row and a credit row, both naming inventory as the debit account and cost as the credit
        /// account.
        /// </summary>
        protected override async Task GetBackSellCoverAsync(
            OrderBusiness order,
            List<ViewSanadDetailCoverBusiness> list,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            try
            {
                // Settings are loaded here from LocalSettingBusiness because this override
                // receives no setting parameter.
                var setting = await LocalSettingBusiness.GetSettingAsync(order.ContextGuid, token).ConfigureAwait(false);

                // The base rows come before those added here and are kept even for orders that do
                // not affect the kardex.
                await base.GetBackSellCoverAsync(order, list, system, token, tranName).ConfigureAwait(false);

                if (!order.KardexAffective)
                {
                    return;
                }

                // Unlike the posting path, rows here are per line item, not per tafsil group.
                if (order.ListKala?.Any() == true)
                {
                    // Two lines of the same product therefore produce two row pairs.
                    foreach (var item in order.ListKala)
                    {
                        // A null line is skipped before GetUnitLastCostAsync is called on it.
                        if (item == null)
                        {
                            continue;
                        }

                        // Same rounding as posting, per line: a unit cost of 7.5 times 3 is 22.5,
                        // which rounds to 22.
                        var lastCost = Math.Round(await item.GetUnitLastCostAsync(token, tranName).ConfigureAwait(false) * item.Quantity, 0);
                        // Only a positive line cost adds rows; zero or negative costs add nothing,
                        // whereas posting uses any non-zero group total.
                        if (lastCost > 0)
                        {
                            // The first row holds lastCost in Debit; Price is the rounded line
                            // total, not a unit price, and Qt is the line's quantity.
                            list.Add(
                                new ViewSanadDetailCoverBusiness(order.ContextGuid)
                                    {
                                        DebitMoeinGuid = setting.CodeSetting.Permanent.ProductMoeinGuid,
                                        DebitTafsilGuid = setting.CodeSetting.Permanent.ProductTafsilGuid,
                                        Date = order.GetDate(),
                                        AsGuid = order.Guid,
                                        AsType = DocumentDet.Sell,
                                        AsTypeDocument = order.FactorType,
                                        Debit = lastCost,
                                        Credit = 0,
                                        CashierGuid = order.UserAccGuid,
                                        SanadNo = order.SanadNo,
                                        SanadSt = order.SanadSt,
                                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                                        CreditMoeinGuid = setting.CodeSetting.Permanent.CostMoeinGuid,
                                        CreditTafsilGuid = setting.CodeSetting.Permanent.CostTafsilGuid,
                                        SanadDesc = order.Description,
                                        RDesc = item.Description,
                                        DateMoaser = order.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = item.DepotGuid,
                                        Modified = DateTime.Now,
                                        Price = lastCost,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = item.Serial,
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });

                            // The second row mirrors the first with lastCost in Credit; every
                            // other field matches except a new Guid, a freshly read Modified time
                            // and a separately fetched Id2.
                            list.Add(
                                new ViewSanadDetailCoverBusiness(order.ContextGuid)
                                    {
                                        DebitMoeinGuid = setting.CodeSetting.Permanent.ProductMoeinGuid,
                                        DebitTafsilGuid = setting.CodeSetting.Permanent.ProductTafsilGuid,
                                        Date = order.GetDate(),
                                        AsGuid = order.Guid,
                                        AsType = DocumentDet.Sell,
                                        AsTypeDocument = order.FactorType,
                                        Debit = 0,
                                        Credit = lastCost,
                                        CashierGuid = order.UserAccGuid,
                                        SanadNo = order.SanadNo,
                                        SanadSt = order.SanadSt,
                                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                                        CreditMoeinGuid = setting.CodeSetting.Permanent.CostMoeinGuid,
                                        CreditTafsilGuid = setting.CodeSetting.Permanent.CostTafsilGuid,
                                        SanadDesc = order.Description,
                                        RDesc = item.Description,
                                        DateMoaser = order.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = item.DepotGuid,
                                        Modified = DateTime.Now,
                                        Price = lastCost,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = item.Serial,
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Sale counterpart of the back-sale cover: per item, cost is the debit account and
        /// inventory the credit account, again with one debit and one credit row per positive line
        /// cost.
        /// </summary>
        protected override async Task GetSellCoverAsync(
            OrderBusiness order,
            List<ViewSanadDetailCoverBusiness> list,
            EnSystem system,
            CancellationToken token, string tranName)
        {
            try
            {
                // Settings come from the order's own context and are read before the base runs.
                var setting = await LocalSettingBusiness.GetSettingAsync(order.ContextGuid, token).ConfigureAwait(false);

                await base.GetSellCoverAsync(order, list, system, token, tranName).ConfigureAwait(false);

                if (!order.KardexAffective)
                {
                    return;
                }

                if (order.ListKala?.Any() == true)
                {
                    // Lines are processed in ListKala order, and each qualifying line appends its
                    // two rows together.
                    foreach (var item in order.ListKala)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        // A line of quantity 4 at unit cost 12.5 gives 50, so two rows of 50 are
                        // added.
                        var lastCost = Math.Round(await item.GetUnitLastCostAsync(token, tranName).ConfigureAwait(false) * item.Quantity, 0);
                        if (lastCost > 0)
                        {
                            // Debit row: CostMoeinGuid and CostTafsilGuid on the debit side,
                            // ProductMoeinGuid and ProductTafsilGuid on the credit side.
                            list.Add(
                                new ViewSanadDetailCoverBusiness(order.ContextGuid)
                                    {
                                        DebitMoeinGuid = setting.CodeSetting.Permanent.CostMoeinGuid,
                                        DebitTafsilGuid = setting.CodeSetting.Permanent.CostTafsilGuid,
                                        Date = order.GetDate(),
                                        AsGuid = order.Guid,
                                        AsType = DocumentDet.Sell,
                                        AsTypeDocument = order.FactorType,
                                        Debit = lastCost,
                                        Credit = 0,
                                        CashierGuid = order.UserAccGuid,
                                        SanadNo = order.SanadNo,
                                        SanadSt = order.SanadSt,
                                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                                        CreditMoeinGuid = setting.CodeSetting.Permanent.ProductMoeinGuid,
                                        CreditTafsilGuid = setting.CodeSetting.Permanent.ProductTafsilGuid,
                                        SanadDesc = order.Description,
                                        RDesc = item.Description,
                                        DateMoaser = order.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = item.DepotGuid,
                                        Modified = DateTime.Now,
                                        Price = lastCost,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = item.Serial,
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });

                            // Credit row with the same account pair; Id2 is fetched again by a
                            // separate GetId2Async call.
                            list.Add(
                                new ViewSanadDetailCoverBusiness(order.ContextGuid)
                                    {
                                        DebitMoeinGuid = setting.CodeSetting.Permanent.CostMoeinGuid,
                                        DebitTafsilGuid = setting.CodeSetting.Permanent.CostTafsilGuid,
                                        Date = order.GetDate(),
                                        AsGuid = order.Guid,
                                        AsType = DocumentDet.Sell,
                                        AsTypeDocument = order.FactorType,
                                        Debit = 0,
                                        Credit = lastCost,
                                        CashierGuid = order.UserAccGuid,
                                        SanadNo = order.SanadNo,
                                        SanadSt = order.SanadSt,
                                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                                        CreditMoeinGuid = setting.CodeSetting.Permanent.ProductMoeinGuid,
                                        CreditTafsilGuid = setting.CodeSetting.Permanent.ProductTafsilGuid,
                                        SanadDesc = order.Description,
                                        RDesc = item.Description,
                                        DateMoaser = order.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = item.DepotGuid,
                                        Modified = DateTime.Now,
                                        Price = lastCost,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = item.Serial,
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure in settings loading, the base call or row building is logged and
                // passed on unchanged.
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }
    }
}
