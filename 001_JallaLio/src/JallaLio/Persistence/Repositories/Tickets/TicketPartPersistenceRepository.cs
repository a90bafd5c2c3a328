/*
 * Reads, saves and queries ticket part records through an Entity Framework Core context fetched
 * per transaction name, converting between the database entity TicketPart and the business object
 * TicketPartBusiness with the nested mapper. Each read fetches the master row, maps it, then has
 * the detail repository fill the mapped item's details. Saving requires a transaction name: it
 * upserts the master, removes every stored detail for that Guid, then writes the item's current
 * detail list. Read methods dispose the context in their finally block when no transaction name
 * was given. Exceptions whose message holds either of two connection texts are rethrown as
 * OperationCanceledException; other exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Tickets;
using JallaLio.Model;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Ticket;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Tickets;
/// <summary>
///     TicketPart的存取器
/// </summary>
internal partial class TicketPartPersistenceRepository : PersistenceRepository<TicketPartBusiness, TicketPart>,
    ITicketPartRepository
{
    /// <summary>
    /// Built in the constructor from the same ContextHolder so detail rows use the same contexts as
    /// the master rows. Dispose sets it to null, so the read and save methods that dereference it
    /// with ! may only be called before disposal.
    /// </summary>
    private SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets.TicketPartDetailPersistenceRepository? _detRepo;
    /// <summary>
    /// Both flags are true, which matches the Status and Modified fields the mapper copies in both
    /// directions.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;
    public bool IsDisposed { get; private set; }
    /// <summary>
    /// One mapper instance implements both interfaces, so MapFromDatabase and MapToDatabase return
    /// the same object.
    /// </summary>
    public override IItemAsyncMapper<TicketPart, TicketPartBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TicketPartBusiness, TicketPart> MapToDatabase => Mapper;
    private mapper Mapper { get; set; } = new mapper();

    public TicketPartPersistenceRepository(ContextHolder db) : base(db)
    {
        _detRepo = new SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets.TicketPartDetailPersistenceRepository(db)
            ;
    }
    /// <summary>
    /// The IsDisposed flag is set before any teardown, so a second call returns at once. Any
    /// exception during teardown is logged and not rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed) return;
            IsDisposed = true;
            // After this, both mapping properties return null.
            Mapper = default;
            _detRepo?.Dispose();
            _detRepo = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    /// <summary>
    /// Looks the row up by primary key and returns null when no row exists. Otherwise it maps the
    /// row and loads its details into the mapped business object before returning it.
    /// </summary>
    public override async Task<TicketPartBusiness?> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        // The context is cast before the try block, so a failed cast skips both the logging and
        // the finally block that would dispose the context.
        var dbcontext = (Global_ModelContext)baseDbContext;
        try
        {
            // FindAsync can return an entity the context already tracks without querying the
            // database.
            var ret = await dbcontext.TicketPart
                .FindAsync([guid])
                .ConfigureAwait(false);
            if (ret == null) return default;
            var mappedItem = await MapFromDatabase.MapAsync(ContextGuid, ret, token: token, tranName: tranName)
                .ConfigureAwait(false);
            // 讀取明細資料
            await _detRepo!.GetAllAsync(mappedItem, token: token, tranName: tranName).ConfigureAwait(false);
            return mappedItem;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Both message checks are plain substring matches. A failure carrying either text
            // surfaces as a cancellation instead of being logged.
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // 如果本次不是在交易過程中啟動的，交易結束後，應該把Context丟棄
            if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Returns the first row whose Name equals the argument. With no ordering applied, duplicate
    /// names give whichever matching row the database returns first.
    /// </summary>
    public async Task<TicketPartBusiness?> GetAsync(string name, CancellationToken token, string tranName)
    {
        var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var dbcontext = (Global_ModelContext)baseDbContext;
        using var monitor = new JaegerMonitor();
        try
        {
            var ret = await dbcontext.TicketPart
                .FirstOrDefaultAsync(x => x.Name == name, cancellationToken: token)
                .ConfigureAwait(false);
            if (ret == null) return default;
            var mappedItem = await MapFromDatabase.MapAsync(ContextGuid, ret, token: token, tranName: tranName)
                .ConfigureAwait(false);
            // 讀取明細資料
            await _detRepo!.GetAllAsync(mappedItem, token: token, tranName: tranName).ConfigureAwait(false);
            return mappedItem;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // 如果本次不是在交易過程中啟動的，交易結束後，應該把Context丟棄
            if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Always throws; the message points callers to the cache.
    /// </summary>
    public Task<IEnumerable<TicketPartBusiness>?> GetSubItemsAsync(Guid masterGuid, CancellationToken token,
        string tranName)
    {
        throw new NotImplementedException("Use Cache !!!");
    }
    /// <summary>
    /// Returns the highest stored Ordinal plus one, or 1 when the table is empty. For example, a
    /// maximum of 7 gives 8.
    /// </summary>
    public async Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
    {
        var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var dbcontext = (Global_ModelContext)baseDbContext;
        try
        {
            var temp = await dbcontext.TicketPart
                .OrderByDescending(x => x.Ordinal)
                .Take(1)
                .SingleOrDefaultAsync(cancellationToken: token)
                .ConfigureAwait(false);
            // The sum is cast to short. In the default unchecked context, a maximum of 32767 wraps
            // to -32768.
            return (short)((temp?.Ordinal ?? 0) + 1);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // 如果本次不是在交易過程中啟動的，交易結束後，應該把Context丟棄
            if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
        }

    }
    /// <summary>
    /// An empty or null tranName is rejected with ArgumentNullException, so a save always runs
    /// inside a named transaction. For that reason this method never disposes the context.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TicketPartBusiness item, CancellationToken token,
        string tranName)
    {
        #region 檢查傳入參數是否正確
        if (string.IsNullOrEmpty(tranName))
            throw
                new
                    ArgumentNullException(nameof(tranName));
        #endregion
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = (Global_ModelContext)baseDbContext;
            var temp = await MapToDatabase.MapAsync(ContextGuid, item, token: token, tranName: tranName)
                .ConfigureAwait(false);
            //開始覆寫(一定要儲存,先做簡我的!!)
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(temp, temp.Guid).ConfigureAwait(false));
            // Returning here on a master error leaves the stored details untouched.
            if (ret.HasError) return ret;
            // 先Remove，再Save light.
            ret.AddReturnedValue(await _detRepo!.RemoveAsync(item.Guid,token, tranName).ConfigureAwait(false));
            if (ret.HasError) return ret;
            // When DetailList is null or empty, nothing is re-saved and the part is left with no
            // details.
            if (item.DetailList?.Any() == true)
                ret.AddReturnedValue(await _detRepo!.SaveAsync(item.DetailList?.ToList(), item.Guid,token, tranName).ConfigureAwait(false));
        }
        #region 例外處理
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            // The exception is recorded in ret but then rethrown, so callers see the exception
            // rather than the returned info.
            ret.AddReturnedValue(ex);
            throw;
        }
        #endregion
        return ret;
    }

    /// <summary>搜尋所有有關連的物件</summary>
    /// <param name="targetGuid">Part GUid</param>
    /// <param name="token">Cancellation token</param>
    /// <param name="tranName">Transaction name</param>
    public async Task<List<Guid>?> GetAllRelatedPartsAsync(Guid targetGuid, CancellationToken token, string tranName)
    {
        var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var db = (Global_ModelContext)baseDbContext;
        try
        {
            // An empty Guid gives null instead of an empty list. The finally block still disposes
            // a context opened without a transaction.
            if (targetGuid == Guid.Empty) return null;
            // The query runs synchronously when ToList executes it.
            var ret = db.TicketPartDetail.Where(q => q.TargetGuid == targetGuid)?.Select(q => q.MasterGuid)?.Distinct()
                ?.ToList();
            return ret;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // 如果本次不是在交易過程中啟動的，交易結束後，應該把Context丟棄
            if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);

        }
    }

    private class mapper :
        IItemAsyncMapper<TicketPartBusiness, TicketPart>,
        IItemAsyncMapper<TicketPart, TicketPartBusiness>
    {
        /// <summary>
        /// Converts a business object to a database entity. A null source yields null, and a
        /// supplied destination is filled in place instead of a new entity being created.
        /// </summary>
        public Task<TicketPart?> MapAsync(string contextGuid, TicketPartBusiness? source, TicketPart? destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new TicketPart();
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                // MetaData is serialized to JSON only when present. A null value therefore leaves
                // a reused destination's MetaData unchanged.
                if (source.MetaData != null) destination.MetaData = Json.ToStringJson(source.MetaData, false);
                return Task.FromResult(destination)!;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Converts a database entity to a business object. ContextGuid is set even on a supplied
        /// destination, so the result always carries the caller's context.
        /// </summary>
        public Task<TicketPartBusiness?> MapAsync(string contextGuid, TicketPart? source, TicketPartBusiness? destination = null
            , string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                else
                {
                    destination ??= new TicketPartBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Description = source.Description;
                    destination.Ordinal = source.Ordinal;
                    // An empty or null JSON string leaves MetaData as the destination already had
                    // it.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = source.MetaData.FromJson<TicketPartMetaData>();
                    return Task.FromResult(destination)!;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Both list overloads hand each element to MapperUtilities.MapListAsync, which maps it
        /// through this same single-item mapper.
        /// </summary>
        public Task<List<TicketPart>> MapListAsync(string contextGuid, IEnumerable<TicketPartBusiness>? source,
            List<TicketPart>? destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        public Task<List<TicketPartBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketPart>? source,
            List<TicketPartBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
