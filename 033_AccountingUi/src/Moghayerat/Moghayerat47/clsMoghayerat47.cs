/*
 * Rewrites unit prices on stored documents so they match the TrustUnitPrice carried by kardex
 * conflict records. FixDataAsync groups the incoming records by SanadType, collects the distinct
 * SanadGuid values of each group, and routes them to one of three private fixers. Each fixer loads
 * one document per guid, sets the price on the single detail line whose product matches a conflict
 * record, and saves the document. Every save result or caught exception is fed into a
 * ReturnedSaveFuncInfo that is passed back up to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using EntityCache.ViewModel;
using EntityCache.Entities;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using PacketParser.Entities;
using System.Linq;
using PacketParser.Records.Kardex;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace AccountingUi.Moghayerat.Moghayerat47
{
    public class clsMoghayerat47
    {
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, IEnumerable<KardexConflictRecord> list)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns a fresh result object without loading or saving
                // anything.
                if (list?.Any() != true)
                    return res;

                // Example: records typed Anbar_Hav for guids A, A, B and one Sefaresh_Forosh
                // record for guid C give two groups, which are handled one after another in the
                // order they appear.
                var groupedBySanadeType = list.GroupBy(q => q.SanadType).ToList();
                foreach (var item in groupedBySanadeType)
                {
                    // Several conflict records can point at one document, so the guids are reduced
                    // to distinct keys. In the example this gives [A, B], and each of those
                    // documents is loaded and saved once.
                    var sanadeGuidList = item.GroupBy(q => q.SanadGuid).Select(q => q.Key).ToList();
                    switch (item.Key)
                    {
                        case Document.Anbar_Hav:
                            // The whole list, not just this group, is passed as masterList. The
                            // fixer picks out the records for each document by SanadGuid.
                            res.AddReturnedValue(await FixDepotTransferAync(contextGuid, sanadeGuidList, list), default(ReturnedState), "FixDataAsync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 29);
                            break;
                        case Document.Sefaresh_Forosh:
                            res.AddReturnedValue(await FixOrderAync(contextGuid, sanadeGuidList, list), default(ReturnedState), "FixDataAsync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 32);
                            break;
                        case Document.Anbar_Gardani:
                            res.AddReturnedValue(await FixAnbarGardaniAync(contextGuid, sanadeGuidList, list), default(ReturnedState), "FixDataAsync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 35);
                            break;
                        // Any SanadType without a case here is ignored and adds nothing to res.
                        default:
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp, "", "FixDataAsync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 43);
            }

            return res;
        }

        static async Task<ReturnedSaveFuncInfo> FixDepotTransferAync(string contextGuid, List<Guid> asGuidList, IEnumerable<KardexConflictRecord> masterList)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var item in asGuidList)
                {
                    var depTransfer = await DepEnteghalBusiness.GetAsync(contextGuid, item);
                    // A transfer that cannot be loaded or has no detail lines is skipped without
                    // saving.
                    if (depTransfer?.LstEnteghalDet?.Any() != true)
                        continue;

                    var kardexConflict = masterList?.Where(q => q.SanadGuid == depTransfer.Guid);
                    if (kardexConflict?.Any() != true)
                        continue;

                    foreach (var depTransferDet in kardexConflict)
                    {
                        // Only a product that appears on exactly one detail line is repriced. If
                        // product P1 appears once and P2 twice, P1 gets TrustUnitPrice, while P2
                        // and any product with no line stay as they were.
                        var transferDet = depTransfer.LstEnteghalDet.Where(q => q.ProductGuid == depTransferDet.ProductGuid);
                        if (transferDet?.Any() != true ||
                            transferDet.Count() > 1)
                            continue;

                        // The price is assigned directly here, unlike the order path, which goes
                        // through SetPriceAsync.
                        transferDet.First().Price = depTransferDet.TrustUnitPrice;

                    }

                    // The save runs once per document after all its matching lines are updated. It
                    // runs even when every conflict record was skipped, as long as at least one
                    // record referenced the document.
                    res.AddReturnedValue(await depTransfer.SaveAsync(EnSystem.Commerce, depTransfer.No), default(ReturnedState), "FixDepotTransferAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 67);
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp, "", "FixDepotTransferAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 73);
            }

            return res;
        }

        static async Task<ReturnedSaveFuncInfo> FixOrderAync(string contextGuid, List<Guid> asGuidList, IEnumerable<KardexConflictRecord> masterList)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var item in asGuidList)
                {
                    // The order is loaded as a Sefaresh_Forosh document, and orders with no
                    // ListKala lines are skipped.
                    var order = await OrderBusiness.GetAsync(contextGuid, item, Document.Sefaresh_Forosh, true);
                    if (order?.ListKala?.Any() != true)
                        continue;

                    var kardexConflict = masterList?.Where(q => q.SanadGuid == order.Guid);
                    if (kardexConflict?.Any() != true)
                        continue;

                    foreach (var masterDetItem in kardexConflict)
                    {
                        // This follows the same one-line-per-product rule as the transfer fixer:
                        // zero or duplicate matches leave the order's lines unchanged.
                        var detOrder = order.ListKala.Where(q => q.ProductGuid == masterDetItem.ProductGuid);
                        if (detOrder == null ||
                            !detOrder.Any() ||
                            detOrder.Count() > 1)
                            continue;

                        // SetPriceAsync is awaited for each line in turn, so the price updates
                        // finish one by one before the order is saved.
                        await detOrder.First().SetPriceAsync(EnSystem.Commerce, masterDetItem.TrustUnitPrice);
                    }

                    // A single save per order records the combined result of all the line updates.
                    res.AddReturnedValue(await order.SaveAsync(EnSystem.Commerce, true, false, false), default(ReturnedState), "FixOrderAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 97);
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp, "", "FixOrderAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 103);
            }

            return res;
        }

        static async Task<ReturnedSaveFuncInfo> FixAnbarGardaniAync(string contextGuid, List<Guid> asGuidList, IEnumerable<KardexConflictRecord> masterList)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (asGuidList?.Any() != true)
                    return res;

                foreach (var item in asGuidList)
                {
                    // Stocktaking documents are loaded by guid, and ones with no detail lines are
                    // skipped.
                    var anbarGardani = await PrdAnbarGardaniBusiness.GetAsync(contextGuid, item);
                    if (anbarGardani?.ListAnbarGardaniDet?.Any() != true)
                        continue;

                    var kardexConflict = masterList?.Where(q => q.SanadGuid == anbarGardani.Guid);
                    if (kardexConflict?.Any() != true)
                        continue;

                    foreach (var item2 in kardexConflict)
                    {
                        // Detail lines are matched on PrdGuid against the record's ProductGuid,
                        // and a product matching more than one line is left alone.
                        var gardaniDet = anbarGardani.ListAnbarGardaniDet.Where(q => q.PrdGuid == item2.ProductGuid);
                        if (gardaniDet == null ||
                            !gardaniDet.Any() ||
                            gardaniDet.Count() > 1)
                            continue;

                        // UnitPrice is overwritten in memory and only persisted by the save after
                        // the loop.
                        gardaniDet.First().UnitPrice = item2.TrustUnitPrice;
                    }

                    // Each stocktaking document is saved once after its lines are repriced, and
                    // the result is added to res.
                    res.AddReturnedValue(await anbarGardani.SaveAsync(EnSystem.Commerce, 0, true, false), default(ReturnedState), "FixAnbarGardaniAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 127);
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp, "", "FixAnbarGardaniAync",
                              "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Moghayerat47\\clsMoghayerat47.cs", 133);
            }

            return res;
        }
    }
}
