/*
 * Reads and writes SarNakhNumbers rows, each identified by a SarNakhGuid and a Number, and
 * converts them to and from SarNakhNumbersBusiness objects through one nested mapper that handles
 * both directions. A save maps the business item to a row and passes it to AddOrUpdateAsync on the
 * context for the given transaction name. A range save runs the single save once per item. Loading
 * filters rows by the master's Guid, maps each row into a factory-built business object and
 * appends it to the master. Save and remove errors are logged and stored in the returned
 * ReturnedSaveFuncInfo, while loading rethrows them.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks;

internal class SarNakhNumbersPersistenceRepository : PersistenceNoGuidRepository<SarNakhNumbersBusiness, SarNakhNumbers>, ISarNakhNumbersRepository
{
    /// <summary>
    /// Dispose sets this flag once, and GetAllAsync throws ObjectDisposedException once it is set;
    /// the save and remove methods do not check it.
    /// </summary>
    public bool IsDisposed { get; private set; } = false;
    /// <summary>
    /// Both mapping directions return the same Mapper instance, so after Dispose clears it both
    /// properties yield null.
    /// </summary>
    public override IItemAsyncMapper<SarNakhNumbers, SarNakhNumbersBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<SarNakhNumbersBusiness, SarNakhNumbers> MapToDatabase => Mapper;
    private mapper Mapper { get; set; } = new mapper();
    public SarNakhNumbersPersistenceRepository(ContextHolder db):base(db)
    {
    }

    /// <summary>
    /// A second call returns early because the flag is set before teardown starts, so base.Dispose
    /// runs at most once; any exception is logged and swallowed.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);//ignore
        }
    }

    /// <summary>
    /// The transaction name must be non-empty, or ArgumentNullException is thrown before any work
    /// starts. The matching rows are only marked for removal on that transaction's context, and
    /// nothing here saves the context.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
        using var F = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var q = db.SarNakhNumbers.Where(x => x.SarNakhGuid == masterGuid);
            // Any() runs its own query first; when the master has no rows nothing is removed and
            // an empty result is returned.
            if (q != null && q.Any()) db.SarNakhNumbers.RemoveRange(q);
        }
        catch (ThreadAbortException) { throw; } catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            // The exception is not rethrown, so callers must inspect the returned info to detect
            // the failure.
            ret.AddReturnedValue(e);
        }
        return ret;
    }

    // The base's token forms: TryCount is not used by these saves.
    public override Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhNumbersBusiness item, CancellationToken token, string tranName) => SaveAsync(item, 0, token, tranName);
    public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhNumbersBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, 0, token, tranName);
    /// <summary>
    /// A null item returns an empty result. The mapper is given no destination, so it builds a new
    /// row, and SarNakhGuid and Number are passed with it as the values that identify the row for
    /// the add-or-update; TryCount is not read.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhNumbersBusiness item, short TryCount = 20, CancellationToken token = default, string tranName = "")
    {
        using var F = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        if (item == null) return ret;
        try
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var q = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
            ret.AddReturnedValue((await db.AddOrUpdateAsync(q, q.SarNakhGuid, q.Number).ConfigureAwait(false)));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }
        return ret;
    }

    /// <summary>
    /// Items are saved one at a time in order, and each result is merged into ret. For example,
    /// with three items where the second fails, SaveAsync catches that failure itself, so the loop
    /// still saves the third and ret holds all three results.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhNumbersBusiness> items, short tryCount = 20, CancellationToken token = default, string tranName = "")
    {
        using var F = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        if (items == null) return ret;
        try
        {
            if (items != null && items.Any())
            {
                foreach (var item in items)
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName).ConfigureAwait(false));
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }
        return ret;
    }

    /// <summary>
    /// Nothing is returned: the loaded details are added to master through
    /// AddDetailNumbersListAsync, one call per matching row.
    /// </summary>
    public async Task GetAllAsync(SarNakhBusiness master, CancellationToken token, string tranName = "")
    {
        if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        using var F = new JaegerMonitor();
         // The context is fetched outside the try so the finally block can reach it. With an empty
         // transaction name it is disposed after the read; with a name it stays open for that
         // transaction.
         var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var q = db.SarNakhNumbers.Where(x => x.SarNakhGuid == master.Guid);
            if (q != null && q.Any())
            {
                foreach (var item in q)
                {
                    // Each row gets its own new business object from GetFactoryAsync, which the
                    // mapper then fills, because the row-to-business direction expects the caller
                    // to supply the destination.
                    var tmpBusiness = await MapFromDatabase.
                        MapAsync(ContextGuid, item, await SarNakhNumbersBusiness.GetFactoryAsync(ContextGuid, master, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                    await master.AddDetailNumbersListAsync(tmpBusiness).ConfigureAwait(false);
                }
            }
        }
        catch (ThreadAbortException) { throw; } catch(OperationCanceledException) { throw; } catch (Exception e)
        {
                // These two exception messages are turned into OperationCanceledException, so
                // callers see them as a cancellation. Every other error is logged and rethrown as
                // is.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally 
        {
            if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync("GetAllAsync").ConfigureAwait(false);
        }
    }



    /// <summary>
    /// Copies SarNakhGuid, Number and Title in both directions; ContextGuid is set only on the
    /// business object, since the row has no such field here.
    /// </summary>
    private class mapper : IItemAsyncMapper<SarNakhNumbers, SarNakhNumbersBusiness>, IItemAsyncMapper<SarNakhNumbersBusiness, SarNakhNumbers>
    {
        public Task<SarNakhNumbersBusiness> MapAsync(string contextGuid, SarNakhNumbers source, SarNakhNumbersBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            using var F = new JaegerMonitor();
            if (destination == null) new ArgumentNullException("Please Pass New Destination");
            try
            {
                // A null source always yields a null result, whatever destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination.ContextGuid = contextGuid;                
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Number = source.Number;
                destination.Title = source.Title;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        public Task<SarNakhNumbers> MapAsync(string contextGuid, SarNakhNumbersBusiness source, SarNakhNumbers destination = null, string tranName = "", CancellationToken token = default)
        {
            using var F = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Without a destination a fresh row is created; when one is given, its fields are
                // overwritten in place.
                if (destination == null) destination = new SarNakhNumbers();
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Number = source.Number;
                destination.Title = source.Title;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// Both list forms delegate to MapperUtilities with this mapper; the token is not passed
        /// on.
        /// </summary>
        public Task<List<SarNakhNumbersBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbers> source, List<SarNakhNumbersBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<SarNakhNumbers>> MapListAsync(string contextGuid, IEnumerable<SarNakhNumbersBusiness> source, List<SarNakhNumbers> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

}
