/*
 * Reads and writes key/value setting rows through an Entity Framework context looked up by
 * transaction name, and maps between the `LocalSetting` entity and `LocalSettingBusiness`. The
 * read methods accept an empty transaction name and then dispose the context themselves. The write
 * and remove methods demand a transaction name and never dispose the context, so it stays open for
 * other work under that name. Write methods log failures and record them in a
 * `ReturnedSaveFuncInfo` instead of throwing, while reads log and rethrow. The nested mapper
 * copies `Key` and `Value` both ways and backs both mapping properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using PacketParser.Mapping;
using Serilog;
using static EntityCache.Core.RepositoryContainer;
using System.Collections.Generic;
using System.Threading;
namespace JallaLio.Persistence.Repositories;

public abstract class LocalSettingPersistenceRepositoryBase : PersistenceNoGuidRepository<LocalSettingBusiness, Entities.LocalSetting>, ILocalSettingRepository
{

    /// <summary>
    /// One mapper instance serves both `MapFromDatabase` and `MapToDatabase`, and `Dispose` sets it
    /// to null, so after disposal both properties return null.
    /// </summary>
    private mapper _Mapper = new();
    private mapper Mapper
    {
        get => _Mapper;
        set => _Mapper = value;
    }

    public LocalSettingPersistenceRepositoryBase(ContextHolder context) : base(context)
    {
    }

    /// <summary>
    /// Subclasses supply the three version lookups, which take a connection string rather than a
    /// transaction name.
    /// </summary>
    public abstract VersionModel GetDbRefreshVer(string sqlConnection, CancellationToken token);

    public abstract VersionModel GetCacheVersion(string sqlConnection, CancellationToken token);

    public abstract VersionModel GetExeVersion(string sqlConnection, CancellationToken token);

    public async Task<string?> GetAsync(string Name, CancellationToken token, string tranName)
    {
        // The context is fetched before the `try`, so a failure here is neither logged nor
        // followed by disposal.
        var dbContext_1 =await dbContext.GetContextAsync(tranName,60000);
        var context = (Global_ModelContext)dbContext_1;
        using var _1 = new JaegerMonitor("GetAsync",60000);
        try
        {
            // `SingleOrDefaultAsync` throws when more than one row has this key, and that error is
            // logged and rethrown. The method returns null both when no row matches and when the
            // stored value is null.
            var M = await context.LocalSettings.SingleOrDefaultAsync(x => x.Key == Name, token);
            return M?.Value;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        finally
        {
            // With an empty transaction name the context belongs to this call alone and is
            // released here. A named context is left open for later operations in the same
            // transaction.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(LocalSettingBusiness item, short TryCount, CancellationToken token, string tranName)
    {
        // Writes need a named transaction because the context is never disposed in this method.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var monitor=new JaegerMonitor("SaveAsync",60000);
        var ret = new ReturnedSaveFuncInfo();
        var dbcontext_1 =await dbContext.GetContextAsync(tranName,60000);
        var context = (Global_ModelContext)dbcontext_1;
        try
        {
            // The mapper returns null only for a null `item`, in which case `M` is null despite
            // the `!`.
            var M = (await MapToDatabase.MapAsync(ContextGuid, item, null,tranName,token))!;
            // The upsert is keyed on `item.Key`, and its returned info is merged into `ret`.
            ret.AddReturnedValue(await context.AddOrUpdateAsync(M, item.Key));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            // The failure is not rethrown, so callers must check `ret` to detect it.
            ret.AddReturnedValue(exception, "", "SaveAsync");
        }
        return ret;
    }




    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LocalSettingBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var _ = new JaegerMonitor("SaveRangeAsync",60000);

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // Each item goes through `SaveAsync` under the same transaction, and per-item failures
            // are recorded there. An exception from `SaveAsync`'s context lookup, which sits
            // outside its `try`, is caught by the outer handler here and stops the loop, leaving
            // earlier items already processed.
            foreach (var b in items)
            {
                ret.AddReturnedValue(await SaveAsync(b, tryCount, token, tranName));
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception, "", "SaveRangeAsync");
        }

        return ret;
    }


    public string? Get(string Name, CancellationToken token, string tranName)
    {
        var dbcontext_1= dbContext.GetContext(tranName,60000);
        var context = (Global_ModelContext)dbcontext_1;
        using var _1 = new JaegerMonitor("Get",60000);
        try
        {
            // Unlike `GetAsync`, this uses `FirstOrDefault`, so duplicate keys do not throw, and
            // `token` is not used.
            var M = context.LocalSettings.FirstOrDefault(x => x.Key == Name);
            return M?.Value;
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
                context.Dispose();
        }
    }



    /// <summary>
    /// Only `Dispose` sets this flag.
    /// </summary>
    public bool IsDisposed { get; private set; }

    #region Setting

    public async Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var monitor=new JaegerMonitor("SaveAsync",60000);

        var ret = new ReturnedSaveFuncInfo();
        var dbcontext_1 = await dbContext.GetContextAsync(tranName,60000);
        var context = (Global_ModelContext)dbcontext_1;
        try
        {
            // The entity is built directly without the mapper, and `name` serves both as the row
            // key and as the upsert key.
            ret.AddReturnedValue(await context.AddOrUpdateAsync(new Entities.LocalSetting()
            {
                Key = name,
                Value = value
            }, name));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception, "", "SaveAsync");
        }

        return ret;
    }




    public async Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var _ = new JaegerMonitor("RemoveAsync",60000);
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // Unlike `SaveAsync`, the context is obtained inside the `try`, so a lookup failure
            // ends up recorded in `ret`.
            var dbcontext_1 = await dbContext.GetContextAsync(tranName,60000);
            var dbcontext = (Global_ModelContext)dbcontext_1;
            var UUser = await dbcontext.LocalSettings.FirstOrDefaultAsync(x => x.Key == name, token);
            // A missing key is not treated as an error. `Remove` only marks the tracked entity as
            // deleted, and the row is deleted in the database only when the context's changes are
            // saved.
            if (UUser != null)
                dbcontext.LocalSettings.Remove(UUser);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception, "", "RemoveAsync");
        }

        return ret;
    }

    public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(IEnumerable<LocalSettingBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using var _ = new JaegerMonitor("RemoveRangeAsync",60000);
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext_1 =await dbContext.GetContextAsync(tranName,60000);
            var dbcontext = (Global_ModelContext)dbcontext_1;

            foreach (var item in items)
            {
                // This runs one query per item, and items match on `Key` alone, so their `Value`
                // plays no part.
                var items_1 = await dbcontext.LocalSettings.FirstOrDefaultAsync(x => x.Key == item.Key, token);
                if (items_1 != null)
                    dbcontext.LocalSettings.Remove(items_1);
            }

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception, "", "RemoveRangeAsync");
        }

        return ret;
    }



    #endregion

    #region IDisposable
    public override void Dispose()
    {
        try
        {
            // Repeated calls return at this point, so `base.Dispose` runs at most once.
            if (IsDisposed)
                return;

            IsDisposed = true;
            Mapper = null!;
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Errors are swallowed after logging. Because `IsDisposed` is already true, a second
            // call will not retry the base disposal.
            Log.Error(ex, "");
        }
    }

    #endregion
    #region AsyncMapper

    public override IItemAsyncMapper<Entities.LocalSetting, LocalSettingBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<LocalSettingBusiness, Entities.LocalSetting> MapToDatabase => Mapper;

    /// <summary>
    /// Implementing both directions lets one object serve both mapping properties, with the
    /// overload chosen by the source type.
    /// </summary>
    private class mapper : IItemAsyncMapper<LocalSettingBusiness, Entities.LocalSetting>, IItemAsyncMapper<Entities.LocalSetting, LocalSettingBusiness>
    {
        public Task<Entities.LocalSetting?> MapAsync(string contextGuid, LocalSettingBusiness source, Entities.LocalSetting? destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source maps to a null result in an already-completed task.
                if (source == null) 
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A passed-in destination is updated in place. For example, a destination with
                // `Key` "a" mapped from a source with `Key` "b" ends up with `Key` "b".
                destination ??= new Entities.LocalSetting();
                destination.Key = source.Key;
                destination.Value = source.Value;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<LocalSettingBusiness?> MapAsync(string contextGuid, Entities.LocalSetting source, LocalSettingBusiness? destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // `ContextGuid` is overwritten even when an existing destination is supplied.
                destination ??= new LocalSettingBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Key = source.Key;
                destination.Value = source.Value;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<Entities.LocalSetting>> MapListAsync(string contextGuid, IEnumerable<LocalSettingBusiness> source, List<Entities.LocalSetting>? destination = null, string tranName = "", CancellationToken token = default)
        {
            // The list overloads delegate to the `MapListAsync` extension, passing this mapper as
            // the per-item mapper. `token` is not forwarded.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<LocalSettingBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.LocalSetting> source, List<LocalSettingBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
    #endregion
}
