/*
 * Holds one row of temporary barcode print data and saves a batch of such rows for one master.
 * SaveRangeAsync runs under a static semaphore that admits one caller at a time. It deletes the
 * rows stored for the first item's MasterGuid and then writes the whole list. When the caller
 * passes no transaction name, the method opens its own transaction and afterwards hands it, with
 * the error flag, to ClsCache.TransactionDestiny. A caller-supplied name leaves the transaction to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Enums;
using Serilog;

namespace EntityCache.Business.Global;

public class TempBarcodePrintBusiness : ITempBarcodePrint
{
    /// <summary>
    /// Being static, this one-slot limit applies to every instance and every context in the
    /// process.
    /// </summary>
    private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

    public Guid Guid { get; set; }
    public bool Status { get; set; }
    public DateTime Modified { get; set; }
    public Guid ProductGuid { get; set; }
    public Guid TafsilGuid { get; set; }
    public Guid MasterGuid { get; set; }
    public Guid DetailGuid { get; set; }
    public string Barcode { get; set; }
    public string GuarantyCode { get; set; }
    public Document AsType { get; set; }
    public string MasterDescription { get; set; }
    public string DetailDescription { get; set; }
    public string TempDescription { get; set; }
    public DateTime MasterDate { get; set; }
    public DateTime? GuarantyStartDate { get; set; }
    public DateTime? GuarantyEndDate { get; set; }
    public string ContextGuid { get; set; }

    public TempBarcodePrintBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid,
        IEnumerable<TempBarcodePrintBusiness> lst, CancellationToken token = default, string tranName = "")
    {
        using var monitor = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();

        // A null or empty list returns an empty result without touching the database.
        if (lst?.Any() != true)
            return res;

        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        bool transactionHasBeenCreated = false;
        // Waits for the semaphore with a 60000 ms limit and the caller's token; the returned
        // object is disposed when the method exits.
        using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,
            "TempBarcodePrintBusiness/SaveRangeAsync", 60000, token);
        try
        {
            if (autoTran)
            {
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                    .BeginTransactionAsync(tranName, 60000));

            }
            // If the transaction could not be begun, the method stops before any delete or insert.
            if (res.HasError)
                return res;
            // The flag is only reached after a successful begin, so finally never ends a
            // transaction that was not opened.
            transactionHasBeenCreated = true;
            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.TempBarcode
                .RemoveRangeAsync(lst.First().MasterGuid, token, tranName));

            if (res.HasError)
                return res;
            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.TempBarcode
                .SaveRangeAsync(lst, 1, token, tranName));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e, "");
        }
        finally
        {
            // TransactionDestiny gets res.HasError, so any error from the delete, the save or a
            // caught exception decides how the transaction is finished.
            if (autoTran && transactionHasBeenCreated)
            {
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName,
                    res.HasError));

            }
        }

        return res;
    }
}
