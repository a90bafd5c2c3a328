/*
 * Stores and reads the numbers attached to a tafsil guid through an Entity Framework context and
 * converts rows to and from business objects with one nested mapper. Each read gets a context for
 * the given transaction name, queries the TafsilNumber set and maps the rows through
 * MapFromDatabase. A read disposes the context itself only when no transaction name is given.
 * Removes and saves need a context tied to a transaction: they only change tracked entities,
 * report failures in a ReturnedSaveFuncInfo instead of throwing, and never call SaveChanges here.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilNumberRepo;

/// <summary>
/// Repository for TafsilNumber rows whose key is a tafsil guid plus an original number rather than
/// a single guid; its reads, removes and saves all share the context supplied through the base
/// class.
/// </summary>
internal class TafsilNumberPersistenceRepositoryV6 :
    PersistenceNoGuidRepository<TafsilNumberBusiness, TafsilNumber>, ITafsilNumberRepository
{
    /// <summary>
    /// A single mapper instance serves both directions, so MapFromDatabase and MapToDatabase return
    /// the same object until Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    public TafsilNumberPersistenceRepositoryV6(ContextHolder context) : base(context)
    {
    }

    public async Task<List<TafsilNumberBusiness>> GetAllAsync(Guid tafsilGuid
        , CancellationToken token, string tranName)
    {
        // With a transaction name the context belongs to that transaction and stays open; with an
        // empty name it is disposed in the finally block below.
        var dbContext = await this.dbContext.GetContextAsync(tranName,methodName: nameof(GetAllAsync));
        var db = (Acc_ModelContext)dbContext;
        try
        {
            // Every number row of the tafsil is returned, so a tafsil with numbers 101 and 102
            // yields two business objects, and an unknown guid yields an empty list.
            var ids = await db.TafsilNumber.Where(q => q.TafsilGuid == tafsilGuid).ToListAsync(token);
            return await MapFromDatabase.MapListAsync(ContextGuid, ids, token: token, tranName: tranName);
        }
        catch (Exception ex)
        {
            // The error is logged and rethrown unchanged, so callers still see the original
            // exception.
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // Only a context opened without a transaction is disposed here; a transaction's
            // context must outlive this call for later work on it.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync(nameof(GetAllAsync));
        }
    }

    public async Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName: tranName, methodName: nameof(GetInfoAsync));
        var db = (Acc_ModelContext)dbContext;
        using var monitor = new JaegerMonitor(nameof(GetInfoAsync));
        try
        {
            // A null status leaves the status filter off, so every row with this original number
            // matches; true or false keeps only rows whose linked TafsilItem has that status.
            var ids = await db.TafsilNumber.Where(x => x.OriginalNumber == number
                                    && (status == null || x.TafsilItem.Status == status))
                              .Include(x => x.TafsilItem).ToListAsync(token);
            // The mapper copies only the number fields and the title, so the TafsilItem loaded by
            // Include is not carried into the business objects.
            return await MapFromDatabase.MapListAsync(ContextGuid, ids, token: token, tranName: tranName);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync(nameof(GetInfoAsync));
        }
    }

    public async Task<List<string?>> GetTitleListAsync(CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName,methodName: nameof(GetTitleListAsync));
        var db = (Acc_ModelContext)dbContext;
        try
        {
            // Duplicates and null or empty titles are dropped, so titles "A", "A", "" and null
            // come back as the single entry "A".
            var res = await db.TafsilNumber?.Select(q => q.Title).Distinct().Where(q => !string.IsNullOrEmpty(q))!
                              .ToListAsync(token: token)!;
            return res;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync(nameof(GetTitleListAsync));
        }
    }

    public async Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number, CancellationToken token,
                                                                                 string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName: tranName, methodName: nameof(GetInfoByCalcNumberAsync));
        var db = (Acc_ModelContext)dbContext;
        using var monitor = new JaegerMonitor(nameof(GetInfoByCalcNumberAsync));
        try
        {
            // When the table has no rows at all the method returns null, not an empty list; when
            // rows exist but none match, the mapped list is empty.
            if (db.TafsilNumber?.Any() != true)
                return null;
            // Rows are matched on CalcedNumber, not on OriginalNumber as in GetInfoAsync.
            var ids = await db.TafsilNumber?.Where(x => x.CalcedNumber == number)?.ToListAsync(token)!;
            return await MapFromDatabase.MapListAsync(ContextGuid, ids, token: token, tranName: tranName);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync(nameof(GetInfoByCalcNumberAsync));
        }
    }

    /// <summary>
    /// Removes every number row of each listed tafsil guid; unlike the single-guid overloads, it
    /// does not reject an empty transaction name.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, short tryCount, CancellationToken token,
                                                             string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(RemoveAsync));
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName,
                                                                 methodName: nameof(RemoveAsync));
            var db = (Acc_ModelContext)dbContext;
            var items = new List<TafsilNumber>();
            foreach (var item in tafsilGuids)
            {
                // Every row per guid is picked, so a guid with several numbers loses all of them,
                // as in the single-guid overload below.
                items.AddRange(await db.TafsilNumber.Where(w => w.TafsilGuid == item).ToListAsync(token));
            }

            // An empty guid list, or guids with no rows, returns a result with nothing added, so
            // it needs no special handling by the caller.
            if (items.Count <= 0)
                return ret;
            // RemoveRange only marks the rows as deleted in the context; they leave the database
            // only when that context saves.
            db.TafsilNumber?.RemoveRange(items);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // Exceptions are stored in the result instead of being rethrown, so the caller must
            // check the result for errors.
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token,
                                                             string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(RemoveAsync));
        var ret = new ReturnedSaveFuncInfo();
        // This check sits outside the try, so a missing transaction name is thrown to the caller
        // rather than placed in the result.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName,
                                                                 methodName: nameof(RemoveAsync));
            var db = (Acc_ModelContext)dbContext;
            // All rows of the tafsil are loaded so each of its numbers is marked for removal
            // together.
            var row = await db.TafsilNumber.Where(w => w.TafsilGuid == tafsilGuid).ToListAsync(token);
            if (row.Count <= 0)
                return ret;
            db.TafsilNumber.RemoveRange(row);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Removes only the one row matching both the tafsil guid and the original number: with numbers
    /// 101 and 102 on guid G, removing (G, 101) leaves 102 in place.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, long Number, short tryCount, CancellationToken token,
                                                             string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(RemoveAsync));
        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName,
                                                                 methodName: nameof(RemoveAsync));
            var context = (Acc_ModelContext)dbContext;
            var row = await context.TafsilNumber.FirstOrDefaultAsync(w => w.TafsilGuid == tafsilGuid && w.OriginalNumber == Number, token);
            // A missing row is not an error; the empty result reports success.
            if (row == null)
                return ret;
            context.TafsilNumber.Remove(row);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Saves items one by one on the same transaction and stops at the first item whose result has
    /// an error.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilNumberBusiness> items, short tryCount, CancellationToken token,
                                               string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        var res = new ReturnedSaveFuncInfo();
        try
        {
            foreach (var item in items)
            {
                res.AddReturnedValue(await SaveAsync(item, token: token, tryCount: tryCount, tranName: tranName));
                // With three items where the second fails, the third is never attempted and the
                // result holds both the first item's and the second item's outcomes; the first
                // item's changes stay in the context.
                if (res.HasError) return res;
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
    /// Maps the business object to a new row, then adds or updates it in the context using the
    /// tafsil guid and original number as the key.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilNumberBusiness item, short tryCount, CancellationToken token,
                                                               string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(SaveAsync));
        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        try
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName,
                                                                 methodName: nameof(SaveAsync));
            var dbContext1 = (Acc_ModelContext)dbContext;
            // No destination row is passed, so the mapper always creates a fresh TafsilNumber
            // entity here.
            var row = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            // The result of AddOrUpdateAsync is collected in ret and returned, so a failure it
            // reports reaches the caller as well as any exception.
            ret.AddReturnedValue(await dbContext1.AddOrUpdateAsync(row, item.TafsilGuid, item.OriginalNumber));
            return ret;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Dispose runs its body only once; a second call returns at the IsDisposed check, and any
    /// exception is logged rather than thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed) return;
            IsDisposed = true;
            // Once the mapper is cleared, MapFromDatabase and MapToDatabase return null, so
            // mapping calls after disposal are not expected.
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public override IItemAsyncMapper<TafsilNumber, TafsilNumberBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TafsilNumberBusiness, TafsilNumber> MapToDatabase => Mapper;

    #region Mapper

    /// <summary>
    /// Maps between TafsilNumberBusiness and TafsilNumber in both directions by copying TafsilGuid,
    /// OriginalNumber, CalcedNumber, Prefix and Title; the work is synchronous and returned as
    /// completed tasks.
    /// </summary>
    private class mapper : IItemAsyncMapper<TafsilNumberBusiness, TafsilNumber>,
                           IItemAsyncMapper<TafsilNumber, TafsilNumberBusiness>
    {
        public Task<TafsilNumber> MapAsync(string contextGuid, TafsilNumberBusiness source, TafsilNumber destination = null,
                           string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null row rather than an exception, even when a
                // destination was passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A passed destination is filled in place, which lets a tracked entity be updated
                // without creating another one.
                if (destination == null)
                    destination = new TafsilNumber();
            
                destination.TafsilGuid = source.TafsilGuid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Prefix = source.Prefix;
                destination.Title = source.Title;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a database row to a business object bound to the given context guid.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, TafsilNumber source, TafsilNumberBusiness destination = null,
                                     string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null, mirroring the other direction.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new TafsilNumberBusiness(contextGuid);
                // The context guid is set again because a passed-in destination may carry the guid
                // of a different context.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Prefix = source.Prefix;
                destination.Title = source.Title;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a sequence by calling back into this mapper for each item through
        /// MapperUtilities.
        /// </summary>
        public Task<List<TafsilNumber>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source,
                                     List<TafsilNumber> destination = null, string tranName = "",
                                     CancellationToken token = default)
        {
            return
                MapperUtilities.MapListAsync<TafsilNumberBusiness, TafsilNumber>(source
                               , contextGuid, this, destination, tranName
                               , 20
                               );
        }

        /// <summary>
        /// Used by every read above to turn query rows into business objects; it also delegates to
        /// MapperUtilities with this mapper.
        /// </summary>
        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilNumber> source,
                                     List<TafsilNumberBusiness> destination = null, string tranName = "",
                                     CancellationToken token = default)
        {
            return
                MapperUtilities.MapListAsync<TafsilNumber, TafsilNumberBusiness>(source
                               , contextGuid, this, destination, tranName
                               , 20
                               );
        }
    }

    #endregion
}
