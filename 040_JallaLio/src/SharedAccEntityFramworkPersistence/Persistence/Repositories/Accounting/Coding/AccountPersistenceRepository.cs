/*
 * Reads and writes account rows (keyed by the pair MoeinGuid/TafsilGuid, with a separate Guid) and
 * their companion balance rows through an Entity Framework context obtained by transaction name. A
 * private nested mapper copies fields between the business object, the database entity and the web
 * payload, and the base repository reaches it through the MapFromDatabase and MapToDatabase
 * properties. Write methods require a transaction name and only stage changes on that shared
 * context, collecting failures into a ReturnedSaveFuncInfo instead of throwing. Read methods
 * accept an empty name and then dispose the context they obtained in their finally block; most log
 * and rethrow errors.
 */
using JallaLio;
using JallaLio.Model;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using static EntityCache.Core.Repository.Accounting.Coding.IAccountRepository;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding;
class AccountPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<AccountBusiness, AccountClass>, IAccountRepository
{
    #region Properties

    /// <summary>
    /// Both directions resolve to the same mapper instance, because it implements both mapping
    /// interfaces; after Dispose these return null.
    /// </summary>
    public override IItemAsyncMapper<AccountClass, AccountBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<AccountBusiness, AccountClass> MapToDatabase => Mapper;

    /// <summary>
    /// Set by Dispose so that a second Dispose call returns before touching the mapper or the base
    /// class again.
    /// </summary>
    public bool IsDisposed { get; private set; }
    /// <summary>
    /// No synchronous mapper is provided; any caller that reads this property gets
    /// NotSupportedException, so only the async mapping path works here.
    /// </summary>
    public override IItemMapper<AccountClass, AccountBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();


    public override bool HasStatus => true;

    public override bool HasModified => true;

    #endregion
    #region Mapper
    /// <summary>
    /// Copies fields one by one in three directions: business to entity, entity to business, and
    /// web payload to entity. A null source always yields a null result, and a supplied destination
    /// is overwritten in place rather than replaced.
    /// </summary>
    private class mapper : IItemAsyncMapper<AccountBusiness, AccountClass>, IItemAsyncMapper<AccountClass, AccountBusiness>, IItemAsyncMapper<WebAccount, AccountClass>
    {
        /// <summary>
        /// Business to entity: DeliveryMessage, DeliveryShortMessage and HostRefrenced are turned
        /// from null into "", so the entity never receives null for these three.
        /// </summary>
        public Task<AccountClass> MapAsync(string contextGuid, AccountBusiness source, AccountClass destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Reuses the caller's entity when one is given, which lets an already tracked row
                // be updated instead of a new one being created.
                destination ??= new AccountClass();
                destination.Guid = (source.Guid);
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage ?? "";
                destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                destination.HostRefrenced = source.HostRefrenced ?? "";
                destination.DeliveryDate = (source.DeliveryDate);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Entity to business: the new business object is built with contextGuid. Only
        /// HostRefrenced is coerced to ""; both delivery messages are copied as they are and may be
        /// null.
        /// </summary>
        public Task<AccountBusiness> MapAsync(string contextGuid, AccountClass source, AccountBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new AccountBusiness(contextGuid);
                destination.Guid = (source.Guid);
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = (source.DeliveryId);
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced ?? "";
                destination.DeliveryDate = (source.DeliveryDate);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Web payload to entity with the same empty-string coercions as the business mapping;
        /// GardeshHesab is not copied here, because SaveRangeAsync stores it in a separate balance
        /// row.
        /// </summary>
        public Task<AccountClass> MapAsync(string contextGuid, WebAccount source, AccountClass destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new AccountClass();
                destination.Guid = (source.Guid);
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage ?? "";
                destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                destination.HostRefrenced = source.HostRefrenced ?? "";
                destination.DeliveryDate = source.DeliveryDate;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// The list overloads pass this mapper to MapperUtilities, and the element type of source
        /// decides which single-item MapAsync overload applies.
        /// </summary>
        public Task<List<AccountClass>> MapListAsync(string contextGuid, IEnumerable<AccountBusiness> source, List<AccountClass> destination = null, string tranName = "", CancellationToken token = default)
         => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<AccountBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountClass> source, List<AccountBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<AccountClass>> MapListAsync(string contextGuid, IEnumerable<WebAccount> source, List<AccountClass> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

    }
    /// <summary>
    /// A single mapper instance is shared by every mapping call on this repository and is cleared
    /// on Dispose.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    #endregion Mapper
    #region Constractors And Initializer
    public AccountPersistenceRepository(ContextHolder db)
        : base(db)
    {
    }
    /// <summary>
    /// Idempotent: the flag is set before base.Dispose runs, so a repeat call returns early even
    /// when the first call failed. Exceptions are logged and swallowed, never rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion Constractors And Initializer
    #region General CRUD Method
    /// <summary>
    /// The base class's generic save is not supported; rows are written through SetAccountAsync,
    /// BallanceAccountAsync or the WebAccount SaveRangeAsync.
    /// </summary>
    public override Task<ReturnedSaveFuncInfo> SaveAsync(AccountBusiness item, short TryCount, CancellationToken token = default, string tranName = "")
    {
        throw new NotSupportedException();
    }
    public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<AccountBusiness> items, short tryCount, CancellationToken token = default, string tranName = "")
    {
        throw new NotSupportedException();
    }
    /// <summary>
    /// Stages the removal of the row whose key is (moeinGuid, tafsilGuid). A missing row is not an
    /// error and returns an empty result; lookup failures are logged and added to the result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid moeinGuid, Guid tafsilGuid, decimal account, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var res = new ReturnedSaveFuncInfo();
        // This check sits outside the try block, so a missing transaction name reaches the caller
        // as an exception instead of being collected into res.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        try
        {
            var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            AccountBusiness item = new(ContextGuid)
            {
                MoeinGuid = moeinGuid,
                TafsilGuid = tafsilGuid,
                Account = account,
                ServerStatus = ServerStatusForClient.DeletedByApi
            };
            // The matching row is only marked for deletion; it is deleted when the caller saves
            // the named transaction.
            var source = await context.Accounts.FindAsync(new object[] { item.MoeinGuid, item.TafsilGuid }, token);
            // With no matching row, nothing is staged and res stays empty.
            if (source != null)
            {
                context.Accounts.Remove(source);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        return res;
    }
    /// <summary>
    /// Returns the accounts of one tafsil, optionally filtered by status. Moein and tafsil code and
    /// name come through navigation properties inside the query projection, so they are read as
    /// part of the same query.
    /// </summary>
    public async Task<IEnumerable<AccountTableViewModel>> GetAllAsync(Guid tafsilGuid, bool? status, string tranName, CancellationToken token)
    {
        var contextdb = await dbContext.GetContextAsync(tranName);
        var context = contextdb as Acc_ModelContext;
        try
        {
            var source = context.Accounts.Where(q => q.TafsilGuid == tafsilGuid);
            // A null status returns rows in both states; true or false keeps only rows with that
            // status.
            if (status.HasValue)
            {
                source = source.Where(q => q.Status == status.Value);
            }
            return await source.Select(q => new AccountTableViewModel()
            {
                Account = q.Account,
                MoeinCode = q.Moein.Code,
                MoeinGuid = q.MoeinGuid,
                MoeinName = q.Moein.Name,
                TafsilCode = q.Tafsil.Code,
                TafsilGuid = q.TafsilGuid,
                TafsilName = q.Tafsil.Name,
                Guid = q.Guid,
            }).ToListAsync(token);
        }
        catch (Exception ex)
        {
            // A cancelled token rethrows as OperationCanceledException here, so cancellations skip
            // the error log.
            token.ThrowIfCancellationRequested();
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // An empty transaction name means the context was obtained only for this call and is
            // not shared, so it is disposed here.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Sums Account over rows whose TafsilGuid is in tafsilGuidList. An empty or null moein list
    /// means every moein and a null status means every status. Example: tafsils {T1}, moeins {M1,
    /// M2}, rows (M1,T1,100), (M2,T1,-40), (M3,T1,5) give 60.
    /// </summary>
    public async Task<decimal> GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, string tranName, CancellationToken token)
    {
        var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
        // At least one tafsil is required, so an unfiltered sum over the whole table can't be
        // requested.
        if (tafsilGuidList == null || !tafsilGuidList.Any())
        {
            throw new ArgumentException("Please Fill TafsilGuid for Get AccountSum");
        }
        try
        {
            var source = context.Accounts?.Where(q => tafsilGuidList.Contains(q.TafsilGuid));
            if (moeinGuidList != null && moeinGuidList.Any())
            {
                source = source?.Where(q => moeinGuidList.Contains(q.MoeinGuid));
            }
            if (status.HasValue)
            {
                source = source?.Where(q => q.Status == status.Value);
            }
            // Any runs before Sum, so an empty selection returns 0 as an explicit result.
            if (source != null && source.Any())
            {
                return source.Sum(q => q.Account);
            }
            return 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Same sum for a single tafsil with no status filter; a null or empty moeinGuids sums every
    /// moein of that tafsil.
    /// </summary>
    public async Task<decimal> GetAccountSumAsync(Guid tafsilGuid, List<Guid> moeinGuids, string tranName, CancellationToken token)
    {
        var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
        try
        {
            var source = context.Accounts?.Where(q => q.TafsilGuid == tafsilGuid);
            if (moeinGuids != null && moeinGuids.Any())
            {
                source = source?.Where(q => moeinGuids.Contains(q.MoeinGuid));
            }
            if (source != null && source.Any())
            {
                return source.Sum(q => q.Account);
            }
            return 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }
    }
    #endregion General CRUD Method
    #region Receiving
    /// <summary>
    /// Looks the row up by its Guid rather than the composite key. No match returns null, and more
    /// than one match makes SingleOrDefaultAsync throw, which is logged and rethrown.
    /// </summary>
    public override async Task<AccountBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token = default, string tranName = "")
    {
        var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
        try
        {
            var item = await context.Accounts.SingleOrDefaultAsync(q => q.Guid == guid, token);
            if (item == null)
            {
                return default;
            }
            return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }
    }
    /// <summary>
    /// No cache sits in between here; every get reads the database through GetFromDatabaseAsync.
    /// </summary>
    public override Task<AccountBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
    {
        return GetFromDatabaseAsync(guid, token, tranName);
    }

    #endregion Receiving
    #region Set Method
    /// <summary>
    /// Applies a server save response to the row with item.Guid. A true SaveResultStatus marks it
    /// SavedForApi, false marks it ErroredForLocal, and the delivery messages and host reference
    /// are overwritten. A missing row returns an empty result, and the change stays staged on the
    /// named transaction.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        var contextdb = await dbContext.GetContextAsync(tranName);
        var context = contextdb as Acc_ModelContext;

        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // Checked before the query, so a token that is already cancelled makes no database
            // call and returns the cancellation in ret without logging it.
            token.ThrowIfCancellationRequested();
            var source = await context.Accounts.SingleOrDefaultAsync(q => q.Guid == item.Guid, token);
            if (source == null)
            {
                return ret;
            }

            source.HostRefrenced = item.HostRefrenced ?? "";
            source.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.SavedForApi : ServerStatusForClient.ErroredForLocal;
            source.DeliveryMessage = (item.Message);
            source.DeliveryShortMessage = (item.Shortmessage);

            context.Update(source);
        }
        catch (OperationCanceledException ex)
        {
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
    /// <summary>
    /// Each tuple pairs a tafsil Guid with the moein Guids it should keep; every other row of that
    /// tafsil is staged for removal. Example: (T, {M1}) with rows (M1,T) and (M2,T) removes only
    /// (M2,T), while (T, null) or (T, empty) removes every row of T.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<Tuple<Guid, List<Guid>>> data, string tranName, CancellationToken token)
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        var contextdb = await dbContext.GetContextAsync(tranName);
        var context = contextdb as Acc_ModelContext;

        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            foreach (var tafsil in data)
            {
                // Cancellation is checked once per tafsil; removals already staged for earlier
                // tuples stay tracked on the shared context.
                token.ThrowIfCancellationRequested();
                var sourceList = await context.Accounts.Where(p => p.TafsilGuid == tafsil.Item1).ToListAsync(token);
                if (sourceList != null && sourceList.Any())
                {
                    var removed = sourceList.Where(p => tafsil.Item2?.Any() != true || tafsil.Item2.Contains(p.MoeinGuid) == false).ToList();
                    if (removed != null && removed.Any())
                    {
                        context.Accounts.RemoveRange(removed);
                    }
                }
            }
        }
        catch (OperationCanceledException ex)
        {
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Maps the business item to an entity, forces Status to true and upserts it by (MoeinGuid,
    /// TafsilGuid). A null item makes the mapper return null, and the exception that follows is
    /// logged and added to the result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();

        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        try
        {
            var contextdb = await dbContext.GetContextAsync(tranName);
            var context = contextdb as Acc_ModelContext;
            var source = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            source.Status = true;
            ret.AddReturnedValue(await context.AddOrUpdateAsync(source, source.MoeinGuid, source.TafsilGuid));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
    /// <summary>
    /// Adds item.Account to an existing row's Account, or inserts a mapped copy when no row exists.
    /// Example: stored 100 plus item -30 stores 70. Either way the row is set active before the
    /// upsert.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> BallanceAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();

        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        try
        {
            var contextdb = await dbContext.GetContextAsync(tranName);
            var context = contextdb as Acc_ModelContext;
            var source = await context.Accounts.FindAsync(item.MoeinGuid, item.TafsilGuid);
            if (source == null)
            {
                source = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            }
            else
            {
                source.Account += item.Account;
                // This status change is applied only when an existing row is updated, not when a
                // new row is inserted from the mapper.
                source.ServerStatus = ServerStatusForClient.DeletedByApi;
            }
            source.Status = true;
            ret.AddReturnedValue(await context.AddOrUpdateAsync(source, source.MoeinGuid, source.TafsilGuid));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Returns the raw GardeshHesab bytes for the key, or a null value when no balance row exists.
    /// Unlike the other reads, errors are added to the result instead of being rethrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(Guid moeinGuid, Guid tafsilGuid, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfoWithValue<byte[]>();

        var contextdb = await dbContext.GetContextAsync(tranName);
        var context = contextdb as Acc_ModelContext;

        try
        {
            var item = await context.AccountBallance.FindAsync(moeinGuid, tafsilGuid);
            ret.value = item?.GardeshHesab;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return ret;
    }

    /// <summary>
    /// Creates the balance row when it is missing, then replaces its whole GardeshHesab with the
    /// given bytes before the upsert.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveBallanceAsync(Guid moeinGuid, Guid tafsilGuid, byte[] gardesh, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        try
        {
            var contextdb = await dbContext.GetContextAsync(tranName);
            var context = contextdb as Acc_ModelContext;

            var item = await context.AccountBallance.FindAsync(moeinGuid, tafsilGuid);
            if (item == null)
            {
                item = new AccountBallance
                {
                    MoeinGuid = moeinGuid,
                    TafsilGuid = tafsilGuid,
                };
            }
            item.GardeshHesab = gardesh;
            ret.AddReturnedValue(await context.AddOrUpdateAsync(item, moeinGuid, tafsilGuid));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    #endregion Set Method
    #region Extera
    /// <summary>
    /// For each web account, upserts the mapped account row and, when GardeshHesab holds data, a
    /// balance row built from a copy of those bytes. The first failure ends the loop, and ret keeps
    /// the results of the accounts handled before it.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebAccount> accounts, string tranName, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        try
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            var contextdb = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            foreach (var account in accounts)
            {
                var source = await Mapper.MapAsync(ContextGuid, account, tranName: tranName, token: token);
                // Checked after mapping but before the upsert, so a cancelled token stops the loop
                // before this account is written and the cancellation is collected into ret.
                token.ThrowIfCancellationRequested();
                ret.AddReturnedValue(await contextdb.AddOrUpdateAsync(source, source.MoeinGuid, source.TafsilGuid));
                // A null or empty GardeshHesab leaves any existing balance row untouched.
                if (account.GardeshHesab?.Any() == true)
                {
                    var item = new AccountBallance
                    {
                        MoeinGuid = account.MoeinGuid,
                        TafsilGuid = account.TafsilGuid,
                        GardeshHesab = account.GardeshHesab.ToArray()
                    };
                    ret.AddReturnedValue(await contextdb.AddOrUpdateAsync(item, account.MoeinGuid, account.TafsilGuid));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
    #endregion Extera
}
