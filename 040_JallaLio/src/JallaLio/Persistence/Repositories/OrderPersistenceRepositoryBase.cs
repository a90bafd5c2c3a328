using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Models;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories;

internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
{
    /// <summary>
    /// This stops Dispose from running more than once.
    /// </summary>
    private bool _isDisposed;
    protected OrderDetPersistenceRepository orderDetRepo;
    protected SanadDetPersistenceRepository orderSanadDetRepo;

    protected TableRelatioShipPersistenceRepository orderRelationShipRepo;
    LastPricePersistenceRepository _lastPriceRepo;
    protected ContextHolder dbContext;

    public IOrderDetailRepository OrderDetailRepo { get; }

    public string ContextGuid =>
        dbContext.Context.Guid;

    public WebContextHolder Context =>
        dbContext.Context;
    public IItemAsyncMapper<Entities.Order, OrderReportBusiness> MapFromDatabaseToReport { get; set; } =
        new mapper();

    public IItemAsyncMapper<Entities.Order, OrderBusiness> MapFromDatabase { get; set; } =
        new mapper();

    public IItemAsyncMapper<OrderBusiness, Entities.Order> MapToDatabase { get; set; } =
        new mapper();
    internal OrderPersistenceRepositoryBase(ContextHolder context)
    {
        using var d = new JaegerMonitor();
        try
        {
            dbContext = context;
            orderDetRepo = new OrderDetPersistenceRepository(context);
            orderSanadDetRepo = new SanadDetPersistenceRepository(context);
            orderRelationShipRepo = new TableRelatioShipPersistenceRepository(context);
            _lastPriceRepo = new LastPricePersistenceRepository(context);
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {

            Log.Error(exception, "");
            throw;
        }
    }
    /// <summary>
    /// The child repositories are disposed before the shared context holder they were built from.
    /// Errors are logged and not thrown.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            orderDetRepo?.Dispose();
            orderDetRepo = null;

            orderSanadDetRepo?.Dispose();
            orderSanadDetRepo = null;

            // This is cleared without being disposed.
            orderRelationShipRepo = null;
            _lastPriceRepo?.Dispose();
            _lastPriceRepo = null;

            dbContext?.Dispose();
            dbContext = null;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// True when the order is missing or the server has already accepted it, even with errors.
    /// False only for an order that is still waiting to be sent.
    /// </summary>
    public async Task<bool> CustomerIsSend(Guid guid, CancellationToken token, string tranName)
    {
        try
        {
            // An empty transaction name gives this read its own context, which GetAsync disposes
            // afterwards.
            var order = await GetAsync(guid, token, "");
            if (order == null)
                return true;
            if (order.ServerStatus is not (ServerStatusForClient.Send or ServerStatusForClient.SendWithError))
                return false;

            return true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
    }

    public abstract Task<IEnumerable<OrderReportBusiness>>
        GetAllCustomerLastTransactionAsync(Document? factorType, CancellationToken token, string tranName);

    public abstract Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid,
        Guid orderGuid, CancellationToken token, string tranName);

    /// <summary>
    /// Only the entity is changed. Nothing is written until the transaction's context is saved.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var jm=new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var con = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)con;
            var entity = await dbcontext.Order.FindAsync(guid);
            entity.SanadNo = sanadNo;
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, guid));
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }
    /// <summary>
    /// The order is removed together with its lines, its type 1 accounting entries and its
    /// relations, all within the caller's transaction.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, Document factorType, CancellationToken token,
        string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var jm = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var con = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)con;

            // SingleAsync throws when no order matches, so a missing guid ends in the catch as a
            // failed result, not in the null check.
            var order = await dbcontext.Order.SingleAsync(p => p.Guid == item, token);
            if (order == null)
                return ret;
            dbcontext.Order.Remove(order);

            ret.AddReturnedValue(await orderDetRepo.RemoveAsync(item, factorType, token, tranName));

            ret.AddReturnedValue(await orderSanadDetRepo.RemoveAsync(item, 1, token, tranName));

            ret.AddReturnedValue(
                await orderRelationShipRepo.RemoveRangeAsync(item, order.FactorType, token, tranName));

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }
    public async Task<ReturnedSaveFuncInfo> SetPrintCountAsync(OrderBusiness item, DateTime dateM, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var jm=new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var con = await dbContext.GetContextAsync(tranName);
            var context = (Acc_ModelContext)con;
            var x = await context.Order.Where(x => x.Guid == item.Guid)
                ?.FirstOrDefaultAsync(token);
            if (x == null)
                return ret.AddError($"order with guid({item.Guid}) not founded!");

            // The print count goes up by one on each call. The new value is saved only when the
            // transaction commits.
            x.PrintCount += 1;
            x.PrintDate = dateM;
            context.Update(x);
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }
    /// <summary>
    /// Loads an order with its lines, entries and linked entries. Gives back null when the guid is
    /// not found.
    /// </summary>
    public async Task<OrderBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var con = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)con;
        using var jm = new JaegerMonitor();

        try
        {
            var res = await dbcontext.Order.SingleOrDefaultAsync(x => x.Guid == guid, token);

            if (res == null)
            {
                return null;
            }

            var ret = await MapFromDatabase.MapAsync(ContextGuid, res, null, tranName, token);
            // This marks the result as unchanged, so a later save only treats it as edited after a
            // change.
            ret.ChangeStatus = EntityChangeSt.NotChanged;
            await orderDetRepo.GetAllAsync(ret, token, tranName);
            var san =
                await orderSanadDetRepo.GetAllAsync(ret.Guid, ret.FactorType, null, null, token: token, tranName: tranName);

            foreach (var sand in san ?? new List<Sanad_DetBusiness>())
            {
                // The entries are tagged as the OrderBama document type before they are added to
                // the order's list.
                sand.AsType = Document.OrderBama;//for check on validation
            }

            await ret.AddRangeToListSanadAsync(san, EnSystem.cmdAccounting, token: token);

            var getLinkedGood = await orderRelationShipRepo.GetAllRelatedSanadAsync(guid, res.FactorType, token, tranName);

            if (getLinkedGood != null && getLinkedGood.Any())
            {
                await ret.AddListToLinkedSanadsAsync(getLinkedGood, false);
            }

            return ret;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            // With no transaction name the context is only used for this read, so it is disposed
            // here.
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }

    /// <summary>
    /// The document type is not used, because a guid alone picks out the order.
    /// </summary>
    public Task<OrderBusiness> GetAsync(Guid guid, Document factorType, CancellationToken token, string tranName) =>
        GetAsync(guid, token, tranName);

    // The interface form (IOrder.SaveAsync(order, tryCount, ...)) saves through the SaveAsync of
    // OrderPersistenceRepositoryBase.Save.cs; tryCount is not used there.
    public Task<ReturnedSaveFuncInfo> SaveAsync(OrderBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, tranName, token);

#if OLD_ORDER_SAVE // Another version's SaveAsync and SaveRemovedLastPriceAsync (the latter repeats OrderPersistenceRepositoryBase.LastPriceAndTaxService.cs); not built.
    /// <summary>
    /// Saves an order with its lines, accounting entries and last prices, all within the named
    /// transaction. Failures come back as a failed result, not an exception, and they also mark the
    /// order as SendWithError and temporary so it can be resent.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(OrderBusiness item, short tryCount, CancellationToken token,
        string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var jm = new JaegerMonitor();

        var mapperB2Db = MapToDatabase;
        var mapperDb2B = MapFromDatabase;
        var ret = new ReturnedSaveFuncInfo();

        try
        {

            var con = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)con;

            Entities.Order? inOrder;
            OrderBusiness? innerOrder;

            inOrder = await dbcontext.Order.SingleOrDefaultAsync(p => p.Guid == item.Guid);
            innerOrder = inOrder == null ? null : await mapperDb2B.MapAsync(ContextGuid, inOrder, null, tranName, token);

            // Anything other than a stored order with the same guid counts as a new order, so no
            // earlier state is compared.
            if (innerOrder?.Guid != item.Guid)
                innerOrder = null;

            // If the caller gave no warehouse, the stored one is kept. A new order with no stored
            // one gets the default warehouse further down.
            if (item.WarehouseIdSpecified == false)
            {
                item.WarehouseId = innerOrder?.WarehouseId;
            }

            if (innerOrder != null)
            {
                // An order stamped by another operator cannot be changed from here. An empty
                // operator guid means it has no owner yet.
                if (innerOrder.OpratorReferance != Guid.Empty && innerOrder.OpratorReferance != Context.OperatorGuid)
                {
                    return ret.AddError("عدم تطابق اپراتور");
                }
            }

            // An order the server has already accepted, even one with errors, cannot be saved
            // again.
            if (item.ServerStatus is ServerStatusForClient.Send or ServerStatusForClient.SendWithError)
            {
                return ret.AddError("ارسال شده");
            }

            // Validation failures are written onto the item itself, so the caller can see why it
            // was turned away.
            var bll = item.Prepare4Update(innerOrder);
            if (bll != true)
            {
                item.ServerStatus = ServerStatusForClient.SendWithError;
                item.DeliveryMessage = bll.Messages;
                item.DeliveryShortMessage = bll.ShortMessage;
                item.IsTemp = true;
                ret.IsSuccess = false;
                ret.Message = bll.Messages;
                ret.ShortMessage = bll.ShortMessage;

                return ret;

            }

            var special=await item.UpdateSpecialParts<Entities.Order, OrderBusiness>(innerOrder);
            
            ICollection<Sanad_DetBusiness>? goodsForSanad = null;
            // A failed price calculation is reported the same way as a failed validation and does
            // not reach the outer handler.
            try
            {
                goodsForSanad = await item.OrderPriceCalCulation(innerOrder, Context.MainDbName);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exception2)
            {
                item.ServerStatus = ServerStatusForClient.SendWithError;
                item.DeliveryMessage = exception2.StackTrace;
                item.DeliveryShortMessage = exception2.Message;
                item.IsTemp = true;
                ret.IsSuccess = false;
                ret.Message = exception2.StackTrace;
                ret.ShortMessage = exception2.Message;
                return ret;
            }


            if (item.WarehouseIdSpecified == false && item.Status == EntityChangeSt.New)
            {
                item.WarehouseId = Context.DefSetting?.DefaultWarehouseReferance;
            }

            // A number of zero means none has been given yet. The next free number is taken per
            // document type. Two saves running at the same time can read the same maximum and get
            // the same number.
            if (item.Id2 == 0)
            {
                item.Id2 = await NextId2Async(item.FactorType, token, tranName);

            }
            
            // The lines are mapped against the stored details before anything is removed, because
            // the Edited branch below deletes the order and its related rows.
            var mapInsert = await mapperB2Db.MapListAsync(item.ContextGuid, item.List4Save, inOrder?.Detail?.ToList(), tranName, token);
            // This looks up the guid that is stored under the new number. For a new order, the
            // order is not written yet at this point, so this can give an empty guid.
            ret.NotifyNewCreatedId(item.FactorType, await GetById2Async(token, tranName, item.Id2, item.FactorType));

            // An edit is saved as delete and re-add. The order, its lines, its type 1 entries and
            // its relations are removed, then written again below.
            if (item.Status == EntityChangeSt.Edited)
            {
                var removed = await RemoveAsync(item.Guid, item.FactorType, token, tranName);
                ret.AddReturnedValue(removed);
                if (removed.IsSuccess != true)
                    return ret;
            }

            ret.AddReturnedValue(await dbcontext.Order.AddOrUpdateAsync(
                (await mapperB2Db.MapAsync(item.ContextGuid, item, (Entities.Order)inOrder, tranName, token)),
                item.Guid));

            ret.AddReturnedValue(await dbcontext.List4Save.AddOrUpdateAsyncByCheck(mapInsert));


            var sanadMapper = new SanadDetPersistenceRepository(dbContext);
            
            ret.AddReturnedValue(await sanadMapper.SaveAsync(item, Context.MainDbName, tryCount, token, tranName));
            // New entry row guids are given out before saving, tied to the order's linked entry.
            // Saving stops at the first failed row, so the rows before it stay in the transaction.
            if (goodsForSanad is { Count: > 0 })
            {
                SanadDetPersistenceRepository.SetNewSanadDetGuids(goodsForSanad.ToList(), item.LinkedSanadGuid);
                foreach (var sandUpd in goodsForSanad)
                {
                    var a = (await sanadMapper.SaveAsync(sandUpd, Context.MainDbName, tryCount, token, tranName));

                    ret.AddReturnedValue(a);
                    if (a.IsSuccess != true)
                        return ret;
                }
            }
            // The true branch (New or SendWithError) skips the last-price refresh and only clears
            // the prices of linked entries. Other statuses save the prices again for New or Edited
            // orders.
            ret.AddReturnedValue(await SaveRemovedLastPriceAsync(item, item.ServerStatus == ServerStatusForClient.New ||
                                                                       item.ServerStatus == ServerStatusForClient.SendWithError, token, tranName));

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (RetryLimitExceededException e)
        {
            item.ServerStatus = ServerStatusForClient.SendWithError;
            item.DeliveryMessage = e.Message;
            item.DeliveryShortMessage = "صف سندهای مربوطه به صورت کامل ساخته نشد";
            item.IsTemp = true;
            ret.IsSuccess = false;
            ret.Message = e.Message;
            ret.ShortMessage = "صف سندهای مربوطه به صورت کامل ساخته نشد";

            return ret;

        }
        catch (Exception exception2)
        {
            item.ServerStatus = ServerStatusForClient.SendWithError;
            item.DeliveryMessage = exception2.StackTrace;
            item.DeliveryShortMessage = exception2.Message;
            item.IsTemp = true;
            ret.IsSuccess = false;
            ret.Message = exception2.StackTrace;
            ret.ShortMessage = exception2.Message;
            return ret;

        }


        return ret;

    }

    /// <summary>
    /// isRemoved set to false saves the last prices again for this order: added for New, replaced
    /// for Edited. Either way, the last prices of every linked entry are removed after that. The
    /// order must not be null when isRemoved is false.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> SaveRemovedLastPriceAsync(OrderBusiness? order, bool isRemoved, CancellationToken token, string tranName)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (!isRemoved)
            {
                switch (order.Status)
                {
                    case EntityChangeSt.New:
                        // This uses the transaction name with 12 appended, which is not the
                        // caller's transaction name.
                        ret.AddReturnedValue(await _lastPriceRepo.SaveAsync(order.Guid, order.OrderDate, $"از سفارش مشتری با شماره {order.Id2}",
                            (Document)10, token,
                            tranName + 12));

                        break;
                    case EntityChangeSt.Edited:
                        ret.AddReturnedValue(_lastPriceRepo.Remove(new List<Guid?> { order.Guid }));
                        ret.AddReturnedValue(await _lastPriceRepo.SaveAsync(order.Guid, order.OrderDate, $"از سفارش مشتری با شماره {order.Id2}",
                            (Document)10, token,
                            tranName + 12));

                        break;
                }
            }



            if (order != null)
            {
                foreach (var linkedGudSanad in order.LinkedSanads.Select(linkedGud => linkedGud.LinkedGuid))
                {
                    if (linkedGudSanad == null)
                        continue;
                    ret.AddReturnedValue(await _lastPriceRepo.RemoveWithOutCheckAsync((Guid)linkedGudSanad, token, tranName));
                }
            }

            return ret;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
            return ret;
        }
    }
#endif

    /// <summary>
    /// Gives back the highest Id2 for the document type plus one. For example, if the highest is 41
    /// the result is 42, and a type with no orders gives 1.
    /// </summary>
    public async Task<int> NextId2Async(Document factorType, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName);
        var context = (Acc_ModelContext)dbContext;
        using var jm = new JaegerMonitor();

        try
        {
            var id2 = await context.Order
                .Where(x => x.FactorType == factorType)?.OrderByDescending(x => x.Id2).Take(1)
                ?.SingleOrDefaultAsync(token);

            return (id2?.Id2 ?? 0) + 1;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            // With no transaction name the context belongs to this call only, so it is disposed
            // here. Inside a transaction, the holder keeps it.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Gives back an empty guid when no order has this number. SingleOrDefault throws if more than
    /// one order of the type shares the number.
    /// </summary>
    public async Task<Guid> GetById2Async(CancellationToken token, string tranName, int id2, Document factorType)
    {
        Acc_ModelContext? context = null;
        using var jm = new JaegerMonitor();

        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            context = (Acc_ModelContext)dbContext;

            var g = await context.Order
                .SingleOrDefaultAsync(x => factorType == x.FactorType && x.Id2 == id2, token);
            return g?.Guid ?? Guid.Empty;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception, $"Id2:{id2}//factorType:{factorType}//tranName:{tranName}");

            throw;
        }
        finally
        {
            // The context is still null here if getting it failed, so disposing it would fail as
            // well.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// PageNumber starts at 1. For example, page 3 with 20 per page skips 40 rows. The results go
    /// into a bag, so their order is not kept.
    /// </summary>
#if OLD_ORDER_SAVE // Another version's list (an OrderFilter with CustomFilter and paging); the interface form runs the filter query of OrderPersistenceRepositoryBase.GetAllByFilter.cs.
    public virtual async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName)
    {
        var ret = new ConcurrentBag<OrderReportBusiness>();
        var con = await dbContext.GetContextAsync(tranName);
        var context = (Acc_ModelContext)con;
        using var jm = new JaegerMonitor();

        try
        {
            var list = await context.Order
                    .Where(filter.CustomFilter)
                    .OrderBy(x => x.Guid)
                    .Skip((filter.PageNumber - 1) * filter.CountPerPage).Take(filter.CountPerPage)
                    .ToListAsync(token);

            foreach (var res in list)
            {
                ret.Add(await MapFromDatabaseToReport.MapAsync(ContextGuid, res, null, tranName, token));
            }

            return ret;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }
#else
    public virtual Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName) => GetAllAsync(tranName, filter, token);
#endif

    /// <summary>
    /// Records what the server said about delivery. A success marks the order Send and not
    /// temporary, and a failure marks it SendWithError and temporary. A guid that is not known is
    /// ignored without an error.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var jm=new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)dbContext;
            var toupdate = await dbcontext.Order.FirstOrDefaultAsync(x => x.Guid == item.Guid, token);
            if (toupdate == null)
                return ret;
            toupdate.HostRefrenced = item.HostRefrenced;
            toupdate.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Send : ServerStatusForClient.SendWithError;
            toupdate.DeliveryMessage = item.Message;
            toupdate.DeliveryShortMessage = item.Shortmessage;
            toupdate.IsTemp = !item.SaveResultStatus;
            // Setting the state to Modified marks every column as changed, so the whole row is
            // written.
            dbcontext.Entry(toupdate).State = EntityState.Modified;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }
}
