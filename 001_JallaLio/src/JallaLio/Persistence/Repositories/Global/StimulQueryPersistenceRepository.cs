/*
 * Stores StimulQuery rows and reads them back. Business objects are turned into database entities
 * by the nested mapper and written through a context that is fetched by transaction name, and
 * entities read back are turned into business objects by that same mapper instance.
 * GetNextRefrenced works out the next RefrencedId from the largest one stored, SaveAsync upserts
 * one row by RefrencedId and Order, SaveRangeAsync inserts many rows at once, and TruncateAsync
 * empties the table. Both save methods need a non-empty transaction name. Dispose clears the
 * shared mapper, so afterwards both mapping properties return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Global;

/// <summary>
/// One mapper object covers both directions, so the base class reads and writes through the same
/// instance.
/// </summary>
internal class StimulQueryPersistenceRepository : PersistenceRepository<EntityCache.Business.Global.StimulQueryBusiness, Entities.Global.StimulQuery>, EntityCache.Core.Repository.Global.IStimulQueryRepository
{
    public override IItemAsyncMapper<Entities.Global.StimulQuery, EntityCache.Business.Global.StimulQueryBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<EntityCache.Business.Global.StimulQueryBusiness, Entities.Global.StimulQuery> MapToDatabase => Mapper;
    public override bool HasStatus => true;
    public override bool HasModified => true;
    /// <summary>
    /// Set by Dispose so that a second call returns at once.
    /// </summary>
    public bool IsDisposed { get; private set; }

    public StimulQueryPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Both MapFromDatabase and MapToDatabase return this property, and Dispose sets it to null, so
    /// neither mapping property works after disposal.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public override void Dispose()
    {
        // The flag is set before base.Dispose, so a repeated call still returns early even if the
        // base threw the first time. Any exception from the body is logged and not passed on.
        try
        {
            if (IsDisposed)
                return;

            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }

    /// <summary>
    /// The transaction name may be empty here. The context is then made for this call alone and
    /// disposed in the finally block. With a name, the context stays open for the rest of that
    /// transaction. For example, if the largest stored RefrencedId is 41, the result is 42.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(CancellationToken token, string tranName)
    {
        ReturnedSaveFuncInfoWithValue<int> ret = new();
        using var m = new JaegerMonitor();
        // The context is fetched before the try, so a failure to get it escapes without this
        // method logging it.
        var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var dbc = (Acc_ModelContext)db;
        try
        {
            var maxModified = await dbc.ExecuteScalarAsync<int?>(
                "SELECT TOP (1) RefrencedId FROM StimulQuery WITH (UPDLOCK, HOLDLOCK) ORDER BY RefrencedId DESC",
                null,
                tranName, token, cmdType: System.Data.CommandType.Text);
            // An empty table yields null, so numbering starts at 1. Within a named transaction the
            // read is locked until that transaction ends, so a second caller waits for it.
            ret.value = (maxModified ?? 0) + 1;
        }   
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            // Driver errors that report a user cancel or a closed connection are turned into
            // OperationCanceledException, so callers deal with a single cancellation type. Every
            // other error is logged and rethrown unchanged.
            if (e.Message.Contains(@"Operation cancelled by user.") || e.Message.Contains(@"Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            // The context is released here only when it was made for this call. A named
            // transaction's context is left open for the calls that follow.
            if (string.IsNullOrEmpty(tranName))
                await dbc.DisposeAsync().ConfigureAwait(false);
        }
        return ret;
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.Global.StimulQueryBusiness item, CancellationToken token, string tranName)
    {
        using var m = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        // A null or empty name is rejected before any database work starts.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        try
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbc = (Acc_ModelContext)db;
            // The caller's object is stamped with the current local time. The mapper reads the
            // clock again for the entity, so the stored values can differ from these by a few
            // ticks.
            item.Modified = item.Date = DateTime.Now;
            var dbItem = await MapToDatabase.MapAsync(ContextGuid,item, null, tranName, token).ConfigureAwait(false);
            // RefrencedId and Order are passed as the key values for the upsert, and its result is
            // added to the returned info.
            ret.AddReturnedValue(await dbc.AddOrUpdateAsync(dbItem, new object[] { item.RefrencedId, item.Order }).ConfigureAwait(false));
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            if (e.Message.Contains(@"Operation cancelled by user.") || e.Message.Contains(@"Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
            throw;
        }
        return ret;
    }
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.Global.StimulQueryBusiness> items, CancellationToken token, string tranName)
    {
        using var m = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        try
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbc = (Acc_ModelContext)db;
            // Unlike SaveAsync, this does not stamp the business items, although the mapper still
            // stamps each entity with the current time. All entities are added first and then
            // written together in a single SaveChangesAsync.
            var dbItems = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
            await dbc.AddRangeAsync(dbItems, token).ConfigureAwait(false);
            await dbc.SaveChangesAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            Utilities.HandleSqlUserCancelledException(e);
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
            throw;
        }
        return ret;
    }

    /// <summary>
    /// Removes every row of StimulQuery with one text command and adds the command's result to the
    /// returned info. Unlike GetNextRefrenced, this method has no finally block, so the context is
    /// never disposed here.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> TruncateAsync(CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        using var m = new JaegerMonitor();
        var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var dbc = (Acc_ModelContext)db;
        try
        {
            res.AddReturnedValue(await dbc.ExecuteNoneQueryAsync("Truncate Table StimulQuery", null, tranName, token, commandType: System.Data.CommandType.Text).ConfigureAwait(false));
            return res;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            if (e.Message.Contains(@"Operation cancelled by user.") || e.Message.Contains(@"Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(e);
            res.AddReturnedValue(e);
            throw;
        }
    }
    /// <summary>
    /// Converts in both directions. Going to the database, Modified and Date come from the clock
    /// and the source's values are ignored. Coming from the database, all fields are copied exactly
    /// as stored.
    /// </summary>
    private class mapper : IItemAsyncMapper<EntityCache.Business.Global.StimulQueryBusiness, Entities.Global.StimulQuery>,
        IItemAsyncMapper<Entities.Global.StimulQuery, EntityCache.Business.Global.StimulQueryBusiness>
    {
        public Task<Entities.Global.StimulQuery> MapAsync(string contextGuid, EntityCache.Business.Global.StimulQueryBusiness source, Entities.Global.StimulQuery destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null instead of throwing.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A destination passed in is reused, and each mapped field is overwritten on it.
                // Otherwise a new entity is created.
                destination ??= new Entities.Global.StimulQuery();

                destination.Guid = source.Guid;
                // The clock is read again for Date, so the stored Date changes on every save, not
                // only on the first insert.
                destination.Modified = DateTime.Now;
                destination.RefrencedId = source.RefrencedId;
                destination.Order = source.Order;
                destination.Date = DateTime.Now;
                destination.Id = source.Id;
                destination.SecondKey = source.SecondKey;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains(@"Operation cancelled by user.") || e.Message.Contains(@"Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Copies the stored timestamps as they are, so a business object read back shows the times
        /// written by the last save.
        /// </summary>
        public Task<EntityCache.Business.Global.StimulQueryBusiness> MapAsync(string contextGuid, Entities.Global.StimulQuery source, EntityCache.Business.Global.StimulQueryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object is built with the caller's contextGuid. A destination
                // passed in keeps its own.
                destination ??= new EntityCache.Business.Global.StimulQueryBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.RefrencedId = source.RefrencedId;
                destination.Order = source.Order;
                destination.Date = source.Date;
                destination.Id = source.Id;
                destination.SecondKey = source.SecondKey;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains(@"Operation cancelled by user.") || e.Message.Contains(@"Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public Task<List<Entities.Global.StimulQuery>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Global.StimulQueryBusiness> source, List<Entities.Global.StimulQuery> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The per-item mapping goes to MapperUtilities, which receives this mapper as the
            // converter for each element.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<EntityCache.Business.Global.StimulQueryBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Global.StimulQuery> source, List<EntityCache.Business.Global.StimulQueryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
