/*
 * Exposes read-sale records to SignalR clients. Each hub method forwards to a static
 * ClsScaleMessage_ReadSale call, using the connection string taken at construction. Any exception
 * is turned into a returned error result instead of reaching the caller. The insert and
 * ReadSaleJamande methods then call ForceAll2ReadSale on the shared CalmeniaManagerStore; the read
 * and delete methods do not. A JaegerMonitor is opened in a using in the constructor and in each
 * method, so it is disposed when that method returns or throws.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using ScaleService.Hubs;
using ScaleService.Services;
using Serilog;

namespace ScaleService.Hubs;

/// <summary>
/// SignalR creates a new hub instance for each invocation, so these fields are filled from
/// dependency injection on every call and carry no state between calls.
/// </summary>
public class ScaleMessage_ReadSaleHub : Hub
{
    private readonly string connectionString;
    private readonly ILogger logger;
    private readonly CalmeniaManagerStore managerStore;

    public ScaleMessage_ReadSaleHub(ConnectionStringOptions conProvider, CalmeniaManagerStore managerStore, LogCache loggerFactory)
    {
        using JaegerMonitor j = new();
        connectionString = conProvider.Default;
        logger = loggerFactory.Get("scale");
        this.managerStore = managerStore;
    }

    /// <summary>
    /// Returns true for any message, including null, and never reads the argument, so a completed
    /// call only shows that the hub can be reached.
    /// </summary>
    public bool PingPong(string message)
    {
        return true;
    }

    #region Base
    public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>>> GetAll()
    {
        using JaegerMonitor jg = new();
        try
        {
            // The data call is synchronous, so the returned task is already complete when this
            // method returns.
            return ClsScaleMessage_ReadSale.GetAll(connectionString);
        }
        catch (Exception ex)
        {
            // The exception is logged through Serilog and passed to StartLog. Its message is then
            // packed into a new result tagged with the method name, so the client always gets a
            // result object rather than a hub error.
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>> r = new();
            r.AddError(ex.Message, nameof(GetAll));
            return r;
        }
    }

    public async Task<ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale>> Get(int id)
    {
        using JaegerMonitor jg = new();
        try
        {
            return ClsScaleMessage_ReadSale.Get(id, connectionString);
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale> r = new();
            r.AddError(ex.Message, nameof(Get));
            return r;
        }
    }

    public async Task<ReturnedSaveFuncInfo> Insert(ClsScaleMessage_ReadSale item)
    {
        using JaegerMonitor j = new();
        try
        {
            var x = await ClsScaleMessage_ReadSale.InsertAsync(item, connectionString);
            // Runs whenever InsertAsync returns without throwing, even if the returned result
            // carries errors. An exception skips it and is reported by the catch below.
            managerStore.ForceAll2ReadSale();
            return x;
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfo r = new();
            r.AddError(ex.Message);
            return r;
        }
    }
    public async Task<ReturnedSaveFuncInfo> InsertBatch(IEnumerable<ClsScaleMessage_ReadSale> sales)
    {
        using JaegerMonitor j = new();
        try
        {
            // The whole batch goes to InsertBatchAsync in one call, and the store is forced once
            // afterwards, not once per sale.
            var x = await ClsScaleMessage_ReadSale.InsertBatchAsync(sales, connectionString);
            managerStore.ForceAll2ReadSale();
            return x;
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfo r = new();
            r.AddError(ex.Message);
            return r;
        }
    }
    public async Task<ReturnedSaveFuncInfo> Delete(int id)
    {
        using JaegerMonitor jg = new();
        try
        {

            // Unlike the insert paths, a delete does not call ForceAll2ReadSale.
            return ClsScaleMessage_ReadSale.Delete(id, connectionString);
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfo r = new();
            r.AddError(ex.Message);
            return r;
        }
    }

    #endregion Base

    #region شبیه سازی شده

    public async Task<ReturnedSaveFuncInfo> ReadSaleJamandeByDate(DateTime d1, DateTime d2, int scaleId)
    {
        using JaegerMonitor jg = new();
        try
        {

            // This method uses the synchronous ReadSaleJamande overload with the date range. The
            // member-number variant below awaits the async overload instead. Both force the store
            // the same way afterwards.
            var x = ClsScaleMessage_ReadSale.ReadSaleJamande(d1, d2, scaleId, connectionString);
            managerStore.ForceAll2ReadSale();
            return x;
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfo r = new();
            r.AddError(ex.Message);
            return r;
        }
    }
    public async Task<ReturnedSaveFuncInfo> ReadSaleJamandeByMemNo(int memId1, int memId2, int scaleId)
    {
        using JaegerMonitor j = new();
        try
        {
            var x = await ClsScaleMessage_ReadSale.ReadSaleJamandeAsync(memId1, memId2, scaleId, connectionString);
            managerStore.ForceAll2ReadSale();
            return x;
        }
        catch (Exception ex)
        {
            logger.Error(ex, "");
            ex.StartLog();
            ReturnedSaveFuncInfo r = new();
            r.AddError(ex.Message);
            return r;
        }
    }

    #endregion شبیه سازی شده
}
