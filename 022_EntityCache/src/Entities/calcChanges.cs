/*
 * Accumulates the net effect of saving or deleting accounting and inventory documents into lists
 * the caller owns. Balance changes per account go into HesabChanges entries, and quantity changes
 * per product and depot go into ProductsChanges entries. Each Compute method first finds or
 * appends the entry for its key. It then adds the line's amount when the line belongs to the
 * version being saved, and subtracts it when it belongs to the earlier version, so an unchanged
 * line passed for both versions nets to zero. Each method catches and logs its own exceptions and
 * does not rethrow, so changes already applied stay in the list.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Entities
{
    /// <summary>
    /// Bundles the arguments of ComputeOrderChangeAsync; only ContextGuid is fixed at construction,
    /// and PrdChanges must already hold a list because new entries are appended to it.
    /// </summary>
    public class ComputeOrderChangesConfig
    {
        public ComputeOrderChangesConfig(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Handed to each ProductsChanges entry that a call with this config creates.
        /// </summary>
        public string ContextGuid { get; private set; }
        public Business.OrderDetailBusiness OrderDetial { get; set; }
        public Document FactorType { get; set; }
        /// <summary>
        /// Shared accumulator keyed on product and depot; ComputeOrderChangeAsync expects at most
        /// one entry per pair because it looks them up with SingleOrDefault.
        /// </summary>
        public List<ProductsChanges> PrdChanges { get; set; }
        public bool IsNew { get; set; }
        /// <summary>
        /// IsNew false reverses the line whatever this flag says; IsNew true applies the line only
        /// when this is false, and otherwise leaves a zero entry behind.
        /// </summary>
        public bool IsDeleteAction { get; set; }
        public EnSystem System { get; set; }
    }

    public class CalcChanges
    {

        /// <summary>
        /// Folds one voucher line into retList under its Moein and first Tafsil, with a null Tafsil
        /// keyed as Guid.Empty, then again for each of TafsilGuid2 to TafsilGuid4 that is set, each
        /// under its own relation level. The amount is Credit minus Debit: Credit 500 and Debit 200
        /// add 300 to each matched entry for a new, non-delete line, and remove 300 otherwise.
        /// </summary>
        private static void ComputeHesabChange(Business.Sanad_DetBusiness item, List<PacketParser.BusinessLayer.HesabChanges> retList, bool isNew, bool isDeleteAction)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    // Matching uses only Moein and Tafsil, so the first entry with that pair is
                    // reused whatever its Level.
                    var foundItem = retList == null ? null : retList.FirstOrDefault(e => e.MoeinGuid == item.MoeinGuid && e.TafsilGuid == (item.TafsilGuid ?? Guid.Empty));
                    if (foundItem == null)
                    {
                        foundItem = new HesabChanges() { MoeinGuid = item.MoeinGuid, TafsilGuid = item.TafsilGuid == null ? Guid.Empty : item.TafsilGuid.Value, Account = 0, Level = EnMoeinTafsilRelationLevel.MoeinOnly };
                        retList.Add(foundItem);
                    }
                    //تغیرات حساب مربوط به حساب معین
                    if (isNew && !isDeleteAction)
                        foundItem.Account += (item.Credit - item.Debit);
                    else
                        foundItem.Account -= (item.Credit - item.Debit);

                    //تغیرات حساب مربوط به حساب تفصیل 1
                    if ((item?.TafsilGuid2 ?? Guid.Empty) != Guid.Empty)
                    {
                        // foundItem is reassigned here, so each Tafsil slot that is set receives
                        // the full amount rather than a share of it.
                        foundItem = retList == null ? null : retList.FirstOrDefault(e => e.MoeinGuid == item.MoeinGuid && e.TafsilGuid == item.TafsilGuid2.Value);
                        if (foundItem == null)
                        {
                            foundItem = new HesabChanges() { MoeinGuid = item.MoeinGuid, TafsilGuid = item.TafsilGuid2.Value, Account = 0, Level = EnMoeinTafsilRelationLevel.MoeinWithTafsilLevel1 };
                            retList.Add(foundItem);
                        }
                        if (isNew && !isDeleteAction)
                            foundItem.Account += (item.Credit - item.Debit);
                        else
                            foundItem.Account -= (item.Credit - item.Debit);

                    }

                    // تغیرات حساب مربوط به حساب تفصیل 2
                    if ((item?.TafsilGuid3 ?? Guid.Empty) != Guid.Empty)
                    {
                        foundItem = retList == null ? null : retList.FirstOrDefault(e => e.MoeinGuid == item.MoeinGuid && e.TafsilGuid == item.TafsilGuid3.Value);
                        if (foundItem == null)
                        {
                            foundItem = new HesabChanges() { MoeinGuid = item.MoeinGuid, TafsilGuid = item.TafsilGuid3.Value, Account = 0, Level = EnMoeinTafsilRelationLevel.MoeinWithTafsilLevel2 };
                            retList.Add(foundItem);
                        }
                        if (isNew && !isDeleteAction)
                            foundItem.Account += (item.Credit - item.Debit);
                        else
                            foundItem.Account -= (item.Credit - item.Debit);
                    }

                    // تغیرات حساب مربوط به حساب تفصیل 3
                    if ((item?.TafsilGuid4 ?? Guid.Empty) != Guid.Empty)
                    {
                        foundItem = retList == null ? null : retList.FirstOrDefault(e => e.MoeinGuid == item.MoeinGuid && e.TafsilGuid == item.TafsilGuid4.Value);
                        if (foundItem == null)
                        {
                            foundItem = new HesabChanges() { MoeinGuid = item.MoeinGuid, TafsilGuid = item.TafsilGuid4.Value, Account = 0, Level = EnMoeinTafsilRelationLevel.MoeinWithTafsilLevel3 };
                            retList.Add(foundItem);
                        }
                        if (isNew && !isDeleteAction)
                            foundItem.Account += (item.Credit - item.Debit);
                        else
                            foundItem.Account -= (item.Credit - item.Debit);
                    }

                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Resolves the line's depot and finds or appends the entry for product and depot. It then
        /// moves qt by the line Quantity, with the direction set by FactorType. Document types
        /// outside both groups still leave a zero entry but no change.
        /// </summary>
        public async static Task ComputeOrderChangeAsync(ComputeOrderChangesConfig config, string tranName)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    var depGuid = await config.OrderDetial.GetDepotGuidAsync();
                    // If the list already holds two entries for the pair, SingleOrDefault throws;
                    // the exception is logged and this line is skipped.
                    var foundItem = config.PrdChanges.SingleOrDefault(e => e.PrdGuid == config.OrderDetial.ProductGuid && e.depGuid == depGuid);
                    if (foundItem == null)
                    {
                        foundItem = new ProductsChanges(config.ContextGuid) { PrdGuid = config.OrderDetial.ProductGuid, depGuid = depGuid, qt = 0 };
                        config.PrdChanges.Add(foundItem);
                    }


                    switch (config.FactorType)
                    {
                        // In this group a saved line subtracts Quantity and a reversed line adds
                        // it back: Quantity 5 on a new OrderBuy gives qt -5, and the same line on
                        // the old version restores 5, so an unchanged edit nets 0.
                        case Document.OrderBuy:
                        case Document.BackOrderBuy:
                        case Document.BuyYearStart:
                        case Document.GoodsValueAdd:
                        case Document.OrderRequest:
                        case Document.CompletionReceipt:
                        case Document.WorkOrderResultsReceipt:
                        case Document.ConvertProductReceipt:
                            if (config.IsNew)
                            {
                                if(!config.IsDeleteAction)
                                     foundItem.qt -= config.OrderDetial.Quantity;
                            }
                            else
                                foundItem.qt += config.OrderDetial.Quantity;
                            break;

                        // This group uses the opposite signs: a saved line adds Quantity and a
                        // reversed line subtracts it.
                        case Document.OrderSell:
                        case Document.BackOrderSell:
                        case Document.Wastage:
                        case Document.SellYearEnd:
                        case Document.SellAssetEnd:
                        case Document.WorkOrderMaterialToLifeIssue:
                        case Document.ConvertProductIssue:
                        case Document.IssueFactor:
                            if (config.IsNew)
                            {
                                if (!config.IsDeleteAction)
                                    foundItem.qt += config.OrderDetial.Quantity;
                            }
                            else
                                foundItem.qt -= config.OrderDetial.Quantity;

                            break;
                        default:
                            break;
                    }

                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Applies QtEzafe minus QtKasr, both cast to decimal, to the entry for the line's product
        /// and depot. QtEzafe 10 with QtKasr 4 adds 6 on save and removes 6 when the old version is
        /// reversed.
        /// </summary>
        public static void ComputeAnbarGardaniChange(string contextGuid, IPrdAnbarGardaniDet orderDet, List<ProductsChanges> prdChanges, bool isNew, bool isDeleteAction)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    // FirstOrDefault accepts duplicate entries and updates the first one.
                    var foundItem = prdChanges.Where(e => e.PrdGuid == orderDet.PrdGuid && e.depGuid == orderDet.DptGuid).FirstOrDefault();
                    if (foundItem == null)
                    {
                        foundItem = new ProductsChanges(contextGuid) { PrdGuid = orderDet.PrdGuid, depGuid = orderDet.DptGuid, qt = 0 };
                        prdChanges.Add(foundItem);
                    }

                    if (isNew)
                    {
                        if (!isDeleteAction)
                        {
                            foundItem.qt += (decimal)orderDet.QtEzafe;
                            foundItem.qt -= (decimal)orderDet.QtKasr;
                        }
                    }
                    else
                    {
                        foundItem.qt -= (decimal)orderDet.QtEzafe;
                        foundItem.qt += (decimal)orderDet.QtKasr;
                    }
                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// The sign follows the master document's Type: a Receipt line adds Quantity on save, a
        /// Havale line subtracts it, and reversal swaps both. Any other Type leaves qt unchanged,
        /// and MasterItem must be set or the access throws and is logged.
        /// </summary>
        public static void ComputeDepotReceiptChange(string contextGuid, Business.Accounting.DepotReceipt.DepotReceiptDetailBusiness orderDet, List<ProductsChanges> prdChanges, bool isNew, bool isDeleteAction)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    var foundItem = prdChanges.Where(e => e.PrdGuid == orderDet.ProductGuid && e.depGuid == orderDet.DepotGuid).FirstOrDefault();
                    if (foundItem == null)
                    {
                        foundItem = new ProductsChanges(contextGuid) { PrdGuid = orderDet.ProductGuid, depGuid = orderDet.DepotGuid, qt = 0 };
                        prdChanges.Add(foundItem);
                    }

                    if (isNew)
                    {
                        if (!isDeleteAction && orderDet.MasterItem.Type == EnDepotReceiptType.Receipt)
                            foundItem.qt += orderDet.Quantity;
                        if (!isDeleteAction && orderDet.MasterItem.Type == EnDepotReceiptType.Havale)
                            foundItem.qt -= orderDet.Quantity;
                    }
                    else
                    {
                        if (orderDet.MasterItem.Type == EnDepotReceiptType.Receipt)
                            foundItem.qt -= orderDet.Quantity;
                        if (orderDet.MasterItem.Type == EnDepotReceiptType.Havale)
                            foundItem.qt += orderDet.Quantity;
                    }
                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// A transfer line touches one entry per depot, moving Quantity from source to destination
        /// on save and back on reversal, so the total across the two depots does not change.
        /// </summary>
        public static void ComputeDepEnteghalChange(string contextGuid, Business.Accounting.DepEnteghalDetBusiness orderDet, List<ProductsChanges> prdChanges, bool isNew, bool isDeleteAction)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    var foundItemSrc = prdChanges.Where(e => e.PrdGuid == orderDet.ProductGuid && e.depGuid == orderDet.DptGuidSrc).FirstOrDefault();
                    var foundItemDst = prdChanges.Where(e => e.PrdGuid == orderDet.ProductGuid && e.depGuid == orderDet.DptGuidDst).FirstOrDefault();

                    if (foundItemSrc == null)
                    {
                        foundItemSrc = new ProductsChanges(contextGuid) { PrdGuid = orderDet.ProductGuid, depGuid = orderDet.DptGuidSrc, qt = 0 };
                        prdChanges.Add(foundItemSrc);
                    }

                    if (foundItemDst == null)
                    {
                        foundItemDst = new ProductsChanges(contextGuid) { PrdGuid = orderDet.ProductGuid, depGuid = orderDet.DptGuidDst, qt = 0 };
                        prdChanges.Add(foundItemDst);
                    }

                    if (isNew)
                    {
                        if (!isDeleteAction)
                        {
                            foundItemSrc.qt -= orderDet.Quantity;
                            foundItemDst.qt += orderDet.Quantity;
                        }
                    }
                    else
                    {
                        foundItemSrc.qt += orderDet.Quantity;
                        foundItemDst.qt -= orderDet.Quantity;
                    }
                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// This method has no delete flag: a new line always adds and an old line always subtracts.
        /// Quantity is rounded to three decimals with Math.Round's default midpoint-to-even rule,
        /// so 1.23456 becomes 1.235 and 2.0005 becomes 2.000.
        /// </summary>
        public static async Task ComputeTolidChangeAsync(string contextGuid, Business.OrderDetailBusiness orderDet, List<ProductsChanges> prdChanges, bool isNew)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    var depGuid = await orderDet.GetDepotGuidAsync();
                    var foundItem = prdChanges.Where(e => e.PrdGuid == orderDet.ProductGuid && e.depGuid == depGuid).FirstOrDefault();
                    if (foundItem == null)
                    {
                        foundItem = new ProductsChanges(contextGuid) { PrdGuid = orderDet.ProductGuid, depGuid = depGuid, qt = 0 };
                        prdChanges.Add(foundItem);
                    }

                    if (isNew)
                        foundItem.qt += Math.Round(orderDet.Quantity, 3);
                    else
                        foundItem.qt -= Math.Round(orderDet.Quantity, 3);
                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Builds account deltas for replacing sanadOld with sanad, counting only lines whose
        /// AsType and AsGuid match an entry of autoSanadItemsForSave. Null entries are skipped and
        /// an empty array yields an empty list. Any exception makes the method return null instead
        /// of a partial list.
        /// </summary>
        public static List<HesabChanges> ComputeHesabChange(Business.SanadBusiness sanadOld, Business.SanadBusiness sanad, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            using (new PacketParser.Entities.JaegerMonitor())
                try
                {
                    var result = new List<HesabChanges>();

                    // Old lines are always subtracted, because the helper reverses whenever isNew
                    // is false. Old and new amounts merge into the same entries: an old credit of
                    // 100 and a new credit of 150 on one account leave Account at 50.
                    if (sanadOld?.ListSanad_Det != null)
                        foreach (var item in sanadOld.ListSanad_Det)
                            if (autoSanadItemsForSave.Any(p => p != null && p.Item1 == item.AsType && p.Item2 == item.AsGuid))
                                ComputeHesabChange(item, result, false, isDeleteAction);

                    if (sanad?.ListSanad_Det != null)
                        foreach (var item in sanad.ListSanad_Det)
                            if (!isDeleteAction && autoSanadItemsForSave.Any(p => p != null && p.Item1 == item.AsType && p.Item2 == item.AsGuid))
                                ComputeHesabChange(item, result, true, false);

                    return result;
                }
                catch (Exception ex) { Serilog.Log.Error(ex, ""); return null; }
        }
    }
}
