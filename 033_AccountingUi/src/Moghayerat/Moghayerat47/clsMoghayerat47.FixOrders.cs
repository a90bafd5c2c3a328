/*
 * Reconciles kardex conflict records by correcting unit prices on the documents they point to and
 * saving those documents again. FixDataAsync is the single public entry: it buckets the records by
 * SanadType, collects the distinct document guids in each bucket, and sends them to one private
 * fixer per document type. The fixers for transfers, waste orders, stock counts and production
 * also get the full record list and filter it by document guid, so each document only sees its own
 * records. Every save result and every caught exception is merged into one ReturnedSaveFuncInfo;
 * exceptions are logged and added to the result, never rethrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Records.Kardex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat47
{
    public class clsMoghayerat47
    {
        /// <summary>
        /// A null or empty list returns an empty result without touching any document. For example,
        /// records for two depot transfers and one buy factor give two buckets: the transfer bucket
        /// holds two guids and the buy-factor bucket holds one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, IEnumerable<KardexConflictRecord> list)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (list?.Any() != true)
                    return res;

                var sanadLists = list.GroupBy(q => q.SanadType).ToList();
                foreach (var sanad in sanadLists)
                {
                    // Grouping by SanadGuid and keeping only the keys gives the distinct document
                    // guids in this bucket, so each document is loaded and saved once even if it
                    // has several conflict records.
                    var asGuidList = sanad.GroupBy(q => q.SanadGuid).Select(q => q.Key).ToList();
                    switch (sanad.Key)
                    {
                        case Document.DepotTransfer:
                            // The whole record list is passed rather than just this bucket. The
                            // fixer filters it again by each document's guid.
                            res.AddReturnedValue(await FixDepotTransferAync(contextGuid, asGuidList, list));
                            break;
                        case Document.BuyZayeatFaktor:
                            res.AddReturnedValue(await FixOrderZayeatAync(contextGuid, asGuidList, list));
                            break;
                        case Document.AnbarGardani:
                            res.AddReturnedValue(await FixAnbarGardaniAync(contextGuid, asGuidList, list));
                            break;
                        case Document.BuyFaktor:
                        case Document.ReturnBuyFaktor:
                            // Only the type and guids are passed here, so these orders are
                            // reloaded and saved without any price being changed in this class.
                            res.AddReturnedValue(await FixOrderSellAync(contextGuid, sanad.Key, asGuidList));
                            break;
                        case Document.Tolid:
                            res.AddReturnedValue(await FixTolidAync(contextGuid, asGuidList, list));
                            break;
                        // These types are left alone on purpose. Their records add nothing to the
                        // result.
                        case Document.SellFaktor:
                        case Document.SellTransfer:
                        case Document.BazargardaniZayeat:
                        case Document.BazargardaniSell:
                        case Document.PishFactorSell:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Each fixer catches its own exceptions, so this catch only sees failures in the
                // grouping and dispatch itself. Results already added stay in res.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// For each transfer, finds detail rows whose product and source depot match a record and
        /// whose Price differs from the record's TrustUnitPrice, then overwrites the Price of every
        /// such row. The document is saved whenever it has at least one record, even if no row
        /// needed a change.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixDepotTransferAync(string contextGuid, List<Guid> asGuidList
            , IEnumerable<KardexConflictRecord> masterList)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var sanadGuid in asGuidList)
                {
                    var depTransfer = await DepEnteghalBusiness.GetAsync(contextGuid, sanadGuid);
                    if (depTransfer?.LstEnteghalDet?.Any() == true)
                    {
                        var list = masterList?.Where(q => q.SanadGuid == depTransfer.Guid);
                        if (list != null && list.Any())
                        {
                            foreach (var depTransferDet in list)
                            {
                                // The record's DepotGuid is compared with the source depot
                                // DptGuidSrc, so rows are matched on the sending side of the
                                // transfer.
                                var listDepTransferDet = depTransfer.LstEnteghalDet
                                    .Where(q => q.ProductGuid == depTransferDet.ProductGuid
                                    && q.DptGuidSrc == depTransferDet.DepotGuid
                                    && q.Price != depTransferDet.TrustUnitPrice);

                                if (listDepTransferDet != null && listDepTransferDet.Any())
                                {
                                    foreach (var item in listDepTransferDet)
                                    {
                                        if (item != null)
                                        {
                                            item.Price = depTransferDet.TrustUnitPrice;
                                        }
                                    }
                                }
                            }
                            // The save is not guarded by a change flag, so a transfer whose prices
                            // already match is still saved.
                            var retVal = await depTransfer.SaveAsync(EnSystem.Teaching);
                            res.AddReturnedValue(retVal);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here stops the remaining guids of this type, but FixDataAsync goes
                // on with the other document types.
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }


        /// <summary>
        /// Loads each waste purchase order as Document.BuyZayeatFaktor and matches rows by product
        /// and depot where Price differs from the trusted price. It changes prices through
        /// SetPriceAsync instead of assigning the field, then saves the order whenever it has
        /// records.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixOrderZayeatAync(string contextGuid, List<Guid> asGuidList
            , IEnumerable<KardexConflictRecord> masterList)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var sanadGuid in asGuidList)
                {
                    var order = await OrderBusiness.GetAsync(contextGuid, sanadGuid, Document.BuyZayeatFaktor, true);
                    if (order?.ListKala?.Any() == true)
                    {
                        var list = masterList?.Where(q => q.SanadGuid == order.Guid);
                        if (list != null && list.Any())
                        {
                            foreach (var item in list)
                            {
                                var listOrderDetail = order.ListKala
                                    .Where(q => q.ProductGuid == item.ProductGuid
                                    && q.DepotGuid == item.DepotGuid
                                    && q.Price != item.TrustUnitPrice);

                                if (listOrderDetail != null && listOrderDetail.Any())
                                {
                                    // Only the first mismatched row for each record is repriced.
                                    // Other rows with the same product and depot are left as they
                                    // are in this pass.
                                    await listOrderDetail.First().SetPriceAsync(EnSystem.Teaching, item.TrustUnitPrice);
                                }
                            }

                            var retVal = await order.SaveAsync(EnSystem.Teaching);
                            res.AddReturnedValue(retVal);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// Same matching as the waste orders, but on PrdGuid, DptGuid and UnitPrice of the
        /// stock-count rows. The first match gets the trusted price assigned directly.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixAnbarGardaniAync(string contextGuid, List<Guid> asGuidList
            , IEnumerable<KardexConflictRecord> masterList)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var sanadGuid in asGuidList)
                {
                    var anbarGardani = await PrdAnbarGardaniBusiness.GetAsync(contextGuid, sanadGuid);
                    if (anbarGardani?.ListAnbarGardaniDet?.Any() == true)
                    {
                        var list = masterList?.Where(q => q.SanadGuid == anbarGardani.Guid);
                        if (list != null && list.Any())
                        {
                            // The save only runs when at least one row was repriced, unlike the
                            // transfer and waste fixers, which always save.
                            var flagSave = false;
                            foreach (var item in list)
                            {
                                var listOrderDetail = anbarGardani.ListAnbarGardaniDet
                                    .Where(q => q.PrdGuid == item.ProductGuid
                                    && q.DptGuid == item.DepotGuid
                                    && q.UnitPrice != item.TrustUnitPrice);

                                if (listOrderDetail != null && listOrderDetail.Any())
                                {
                                    listOrderDetail.First().UnitPrice =
                                    item.TrustUnitPrice;
                                    flagSave = true;
                                }
                            }

                            if (flagSave)
                            {
                                var retVal = await anbarGardani.SaveAsync(EnSystem.Teaching, 0);
                                res.AddReturnedValue(retVal);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// Loads each order with the caller's document type (buy or return buy) and saves it if it
        /// has any rows. No conflict records are read, so no price is set here.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixOrderSellAync(string contextGuid, Document factorType
            , List<Guid> asGuidList)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var sanadGuid in asGuidList)
                {
                    var order = await OrderBusiness.GetAsync(contextGuid, sanadGuid, factorType, true);
                    if (order?.ListKala?.Any() == true)
                    {
                        var retVal = await order.SaveAsync(EnSystem.Teaching);
                        res.AddReturnedValue(retVal);
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// For each production document, loads its materials list through GetMavadListAsync,
        /// reprices the first mismatched row per record, then runs SetTolidAdjustAsync and
        /// SaveAsync on the production document. Both steps run only when something was repriced.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixTolidAync(string contextGuid, List<Guid> asGuidList
            , IEnumerable<KardexConflictRecord> masterList)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var sanadGuid in asGuidList)
                {
                    var tolid = await TolidBusiness.GetAsync(contextGuid, sanadGuid);
                    if (tolid != null)
                    {
                        var order = await tolid.GetMavadListAsync(EnSystem.Teaching);
                        if (order?.ListKala?.Any() == true)
                        {
                            var list = masterList?.Where(q => q.SanadGuid == tolid.Guid);
                            if (list != null && list.Any())
                            {
                                var flagFix = false;
                                foreach (var item in list)
                                {
                                    var listOrderDetail = order.ListKala
                                        .Where(q => q.ProductGuid == item.ProductGuid
                                        && q.DepotGuid == item.DepotGuid
                                        && q.Price != item.TrustUnitPrice);

                                    if (listOrderDetail != null && listOrderDetail.Any())
                                    {
                                        // The price is set with EnSystem.Accounting here, while
                                        // every other call in this class uses EnSystem.Teaching.
                                        await listOrderDetail.First().SetPriceAsync(EnSystem.Accounting, item.TrustUnitPrice);
                                        flagFix = true;
                                    }
                                }

                                if (flagFix)
                                {
                                    // The adjustment runs before the save, and its result is added
                                    // first so a failure can be checked before saving.
                                    var retVal1 = await tolid.SetTolidAdjustAsync(EnSystem.Teaching);
                                    res.AddReturnedValue(retVal1);
                                    // res collects results from all earlier documents of this
                                    // type, so an error from any of them also stops here. In that
                                    // case the current document is not saved and the remaining
                                    // guids are skipped.
                                    if (res.HasError)
                                        return res;
                                    var retVal = await tolid.SaveAsync(EnSystem.Teaching);
                                    res.AddReturnedValue(retVal);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
}
