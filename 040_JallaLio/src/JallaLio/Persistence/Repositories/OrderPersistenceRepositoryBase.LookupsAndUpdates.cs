/*
 * Looks up orders and changes single fields on them, through an Acc_ModelContext fetched per call
 * from dbContext.GetContextAsync(tranName). Every method runs under a JaegerMonitor and logs
 * exceptions to Serilog, then either rethrows them or returns them inside a ReturnedSaveFuncInfo.
 * The read methods dispose the context in finally only when tranName is empty, because a named
 * transaction's context belongs to whoever opened it. The update methods require a tranName and
 * only mark tracked entities as changed, without saving, so the change is persisted only when that
 * transaction is saved and committed elsewhere. The previous/next navigation methods first find
 * the neighbouring order's Guid by Date and then reload that order through GetAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using Log = Serilog.Log;


namespace JallaLio.Persistence.Repositories;

internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
{
    /// <summary>
    /// Finds the order of the same type that comes after orderGuid by date. Only orders dated on or
    /// after the current one, other than the current one itself, are considered, and the earliest
    /// of them wins. An order with exactly the same Date as the current one therefore also
    /// qualifies.
    /// </summary>
    public async Task<OrderBusiness> GetNextOrderAsync(Document factorType, Guid orderGuid, Guid? cashierGuid, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            // Passing tranName lets GetAsync read inside the same transaction as this method's
            // context.
            var currentOrder = await GetAsync(orderGuid, factorType, token,tranName);
            if (currentOrder == null)
                throw new NullReferenceException("current Ordr is null!!");

            var currentOrderDate = currentOrder!.GetDate();

            var orderQurey = dbcontext.Order
                .Where(p => p.FactorType == factorType && p.Date >= currentOrderDate && p.Guid != currentOrder.Guid);
            // A null cashierGuid and Guid.Empty both mean "any cashier", so no UserAccGuid filter
            // is added.
            if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                orderQurey = orderQurey.Where(p => p.UserAccGuid == cashierGuid!.Value);

            // get order with min date
            var nextOrderGuid =
                (await orderQurey
                    .OrderBy(q => q.Date)
                .FirstOrDefaultAsync(token))?.Guid
                ?? Guid.Empty;

            // Guid.Empty stands for "no row matched"; callers receive null rather than an
            // exception.
            if (nextOrderGuid == Guid.Empty)
                return null;

            // The match is reloaded through GetAsync so the caller gets a full OrderBusiness and
            // not the raw entity.
            return await GetAsync(nextOrderGuid, currentOrder.FactorType, token, tranName);
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // With a named transaction the context is shared and must outlive this call, so it is
            // disposed only when tranName is empty.
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Returns the latest order strictly before toDate. For example, with orders at 09:00 and 09:30
    /// and toDate 10:00, the 09:30 order is returned, while an order at exactly 10:00 is excluded.
    /// </summary>
    public async Task<OrderBusiness> GetLastOrderAsync(Document factorType, DateTime toDate, Guid? cashierGuid, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var orderQurey = dbcontext.Order
                .Where(p => p.FactorType == factorType && p.Date < toDate);
            if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                orderQurey = orderQurey.Where(p => p.UserAccGuid == cashierGuid!.Value);

            // get order with max date
            var nextOrderGuid =
                (await orderQurey
                    .OrderByDescending(q => q.Date)
                    .FirstOrDefaultAsync(token))?.Guid
                ?? Guid.Empty;

            if (nextOrderGuid == Guid.Empty)
                return null;

            return await GetAsync(nextOrderGuid, factorType, token, tranName);
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Adds up TotalSum for orders of one tafsil and type dated strictly after date. An order at
    /// exactly date is not counted. The Sum call runs synchronously, and the token is not passed to
    /// it.
    /// </summary>
    public async Task<decimal> TotalSumOfSales(Guid tafsilGuid, DateTime date, Document orderType, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var queryable = dbcontext.Order.Where(w => w.TafsilGuid == tafsilGuid && w.Date > date && w.FactorType == orderType);
            return queryable != null ? queryable.Sum(q => q.TotalSum) : 0;
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Lists the Guids of orders of the given type whose TransferDate is still null. Returns null,
    /// not an empty list, when there are none. The Any check and the select each run their own
    /// query.
    /// </summary>
    public async Task<List<Guid>?> GetNotTransferedAsync(Document factorType, CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor();
        try
        {
            var queryable = dbcontext.Order
                .Where(p => p.FactorType == factorType && p.TransferDate == null);

            if (queryable == null || !queryable.Any())
                return null;

            return await queryable?.Select(q => q.Guid).ToListAsync(token);
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Stamps filter.TransferDate onto the order that matches both the Guid and the type. A missing
    /// order leaves ret empty. Update marks the whole entity as modified, and saving is left to the
    /// owner of the transaction. Exceptions are rethrown rather than recorded in ret.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();

        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            var entity = await dbcontext.Order
                .Where(x =>
                    x.Guid == filter.ObjectGuid
                    && x.FactorType == filter.ObjectType)
                .FirstOrDefaultAsync(token);

            if (entity == null)
                return ret;

            entity.TransferDate = filter.TransferDate;
            dbcontext.Update(entity);
        }

        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return ret;
    }
    /// <summary>
    /// Returns one more than the highest AttachmentNo among TakePrice orders, or 1 when there are
    /// none. For example, a maximum of 41 gives 42. The number is only read here; nothing reserves
    /// it.
    /// </summary>
    public async Task<int> NextAttachmentNoAsync(CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor();

        try
        {
            var query = dbcontext.Order
                .Where(x => x.FactorType == Document.TakePrice)
                .OrderByDescending(x => x.AttachmentNo)
                .Take(1);

            // Take(1) guarantees at most one row, so SingleOrDefaultAsync cannot throw for having
            // several.
            var maxNo = await query.SingleOrDefaultAsync(token);

            return (maxNo?.AttachmentNo ?? 0) + 1;
        }

        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Sets AttachmentNo on the order matched by Guid alone, whatever its type. Errors are logged
    /// and then returned inside ret instead of being thrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> UpdateAttachmentNoAsync(Guid orderGuid, int attachmentNo, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            var entity = await dbcontext.Order
                .Where(x => x.Guid == orderGuid)
                .FirstOrDefaultAsync(token);

            if (entity == null)
                return ret;

            entity.AttachmentNo = attachmentNo;
            // Marking the entry as Modified makes the tracked change part of the next save on this
            // transaction's context.
            dbcontext.Entry(entity).State = EntityState.Modified;
        }

        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex, "", nameof(UpdateAttachmentNoAsync));
        }

        return ret;
    }
    /// <summary>
    /// Reads DepotGuid from the OrderDet row with this Guid. Returns Guid.Empty when no such row
    /// exists.
    /// </summary>
    public async Task<Guid> GetDepotGuidAsync(Guid guid, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var entity = await dbcontext.OrderDet.Where(x => x.Guid == guid).FirstOrDefaultAsync(token);

            if (entity == null)
                return Guid.Empty;

            return entity.DepotGuid;
        }

        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Returns the most recent order of the given type for a tafsil, mapped to an
    /// OrderReportBusiness that carries this repository's ContextGuid. Returns null when the tafsil
    /// has no orders of that type.
    /// </summary>
    public async Task<OrderReportBusiness> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        // Records how far execution got, so the log entry in the catch block shows which step
        // failed.
        int line = 0;
        try
        {
            var queryStr = dbcontext.Order
                .Where(x => x.TafsilGuid == tafsilGuid && x.FactorType == orderType);
            line = 1;

            if (queryStr == null || !queryStr.Any())
                return null;

            line = 2;
            queryStr = queryStr?.OrderByDescending(q => q.Date);
      
            line = 3;

            // FirstAsync cannot find an empty set here, because the Any check above has already
            // returned for that case.
            return await MapFromDatabaseToReport.MapAsync(this.ContextGuid, await queryStr.FirstAsync(token), new OrderReportBusiness(this.ContextGuid), tranName, token);
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "#Line_" + line);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Computes the next DailyFactorNo for TakePrice orders on the calendar day of dateM. For
    /// example, if the largest number already used that day is 7, the result is 8.
    /// </summary>
    public async Task<short> GetNextDailyFactorNoAsync(DateTime dateM, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var dateStart = dateM.Date;
            // The end bound of 23:59:59.999 closes the day at millisecond precision, so the next
            // midnight is excluded.
            var dateEnd = new DateTime(dateStart.Year, dateStart.Month, dateStart.Day, 23, 59, 59, 999);
            var query = dbcontext.Order
                .Where(w => w.FactorType == Document.TakePrice && w.Date >= dateStart && w.Date <= dateEnd)
                .Select(s => s.DailyFactorNo)
                .OrderByDescending(s => s);

            var result = await query.FirstOrDefaultAsync(token);
            // The result is cast back to short because adding 1 promotes the value to int.
            return (short)(result + 1);
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
    /// <summary>
    /// Overwrites CustomerFullName on the order with item's Guid. All three arguments are checked
    /// before any database work. The lookup uses the synchronous FirstOrDefault, which does not
    /// observe the token. Errors are returned in ret.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(OrderBusiness item, string name, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        if (string.IsNullOrEmpty(name))
            throw new ArgumentNullException(nameof(name));

        if (item == null)
            throw new ArgumentNullException(nameof(item));

        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            var entity = dbcontext.Order
                .Where(x => x.Guid == item.Guid)
                .FirstOrDefault();

            if (entity == null)
                return ret;

            entity.CustomerFullName = name;
            dbcontext.Entry(entity).State = EntityState.Modified;
        }

        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex, "", nameof(UpdateCustomerNameAsync));
        }

        return ret;
    }
    /// <summary>
    /// Filtering is delegated to GetAllQueryAsync using the given OrderFilter. This method only
    /// sums TotalSum over the rows that query yields.
    /// </summary>
    public async Task<decimal> GetVisitorSumPriceAsync(OrderFilter filter, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var queryable = await GetAllQueryAsync(dbcontext, filter, token);
            return queryable != null ? queryable.Sum(q => q.TotalSum) : 0;
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }
}
