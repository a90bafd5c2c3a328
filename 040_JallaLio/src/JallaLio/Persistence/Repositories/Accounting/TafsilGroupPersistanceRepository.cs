/*
 * Reads and writes TafsilGroup rows through an Entity Framework context and converts them to and
 * from TafsilGroupBusiness objects and WebTafsilGroup inputs. Every data method first takes a
 * context from the shared ContextHolder by transaction name. The four read methods dispose that
 * context in finally only when no transaction name was given. Both save methods reject an empty
 * name and never dispose the context. The nested mapper is the one converter used in every
 * direction: reads pass rows through it to business objects, and saves pass business or web
 * objects through it to entities before AddOrUpdateAsync. Reads log and rethrow errors, while
 * saves log them and return them inside the result object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting;

/// <summary>
/// The overrides below hand the one nested mapper instance to the base class for each mapping
/// direction it asks for.
/// </summary>
internal class TafsilGroupPersistanceRepository : PersistenceSyncRepository<TafsilGroupBusiness, TafsilGroup>, ITafsilGroupRepository
{
    public override IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup> MapToDatabase => Mapper;
    public override IItemMapper<TafsilGroup, TafsilGroupBusiness> MapFromDatabaseNoneAsync => Mapper;
    /// <summary>
    /// Both flags return true, and the entity carries Status and Modified fields that every mapper
    /// direction copies.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;
    /// <summary>
    /// Set once by Dispose, so a second Dispose call returns early.
    /// </summary>
    public bool IsDisposed { get; private set; }
    /// <summary>
    /// One mapper instance serves all conversions. Dispose sets it to null, after which the Map
    /// properties above also return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public TafsilGroupPersistanceRepository(ContextHolder db) : base(db)
    {
    }


    public async Task<List<TafsilGroupBusiness>> GetAllAsync(string? search, CancellationToken token, bool? status, string tranName)
    {
        // The context comes from the holder by transaction name. With an empty tranName it is
        // disposed in finally, and with a name it is left open here.
        var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
        // The using declaration covers the whole method, so the monitor is disposed only after the
        // try and finally blocks below have finished.
        using var monitor = new JaegerMonitor(nameof(GetAllAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        try
        {
            List<string>? crc;

            {
                // A null search keeps crc null through the null-conditional calls, so no text
                // filter is added. Otherwise the fixed search text is split into words on the
                // whitespace and punctuation characters listed.
                crc = search?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                // Cancellation at this point returns null rather than throwing, so a caller can
                // receive a null list.
                if (token.IsCancellationRequested)
                    return null;

                IQueryable<TafsilGroup> q =
                    dbContext
                        .TafsilLevel;

                // Each non-empty word adds its own Where, and stacked Where clauses combine with
                // AND. For the search "iron bar", a row matches only if "iron" occurs in Name or
                // Description and "bar" also occurs in Name or Description. The LIKE patterns put
                // % on both sides, so a word can match anywhere in the text.
                if (crc is { Count: > 0 })
                    foreach (var word in crc.Where(word => !string.IsNullOrEmpty(word)))
                    {
                        q =
                            q.Where(p =>
                                EF.Functions.Like(p.Description, $"%{word}%") ||
                                EF.Functions.Like(p.Name, $"%{word}%")
                            );
                    }

                // A null status keeps rows of every status, while true or false keeps only rows
                // with exactly that Status.
                if (status.HasValue)
                    q = q.Where(p => p.Status == status.Value);

                if (token.IsCancellationRequested)
                    return null;

                // ToList runs the built query synchronously, and the rows are then converted to
                // business objects by the mapper with no destination list supplied.
                return await MapFromDatabase.MapListAsync(ContextGuid,
                    q.ToList(),
                    null, tranName, token);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation propagates without a log entry; only the general handler below writes
            // an error.
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // A context obtained under a named transaction is not disposed here.
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync(nameof(GetAllAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs");
        }
    }

    public async Task<TafsilGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
    {
        var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
        using var monitor = new JaegerMonitor(nameof(GetAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        try
        {
            // Matches on exact Name and takes the first row. No ordering is applied, so when
            // several groups share a name, which one is returned depends on the database.
            var item =
                await (dbContext
                        .Set<TafsilGroup>()
                        .FirstOrDefaultAsync(x => x.Name == name, token))
                    ;

            // A name that matches no row yields null rather than an exception.
            if (item is null)
                return null;

            return await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token)
                ;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync(nameof(GetAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs");
        }
    }

    public async Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync(long codeMin, long codeMax, Guid guid, CancellationToken token, string tranName)
    {
        var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
        using var monitor = new JaegerMonitor(nameof(IsDuplicateCodeAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        // The result is returned with value null unless at least one conflicting group is found.
        var ret = new ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>();
        try
        {
            // A range of 0..0 is treated as no range and returns at once, with value still null.
            if (codeMin == 0 && codeMax == 0)
                return ret;

            // Every group is loaded and then compared in memory; the query itself applies no
            // filter.
            var list =
                await dbContext
                    .Set<TafsilGroup>()
                    .ToListAsync(token);

            if (list is null || !list.Any())
                return ret;

            // Two ranges overlap if the new minimum lies inside an existing range, the new maximum
            // lies inside it, or the new range encloses it. Against an existing 100..199, the
            // range 150..250 passes the first test, 50..120 the second and 50..300 the third,
            // while 200..299 fails all three.
            foreach (var tafsilGroup in list)
                if ((codeMin >= tafsilGroup.CodeMin && codeMin <= tafsilGroup.CodeMax)
                    || ((codeMax >= tafsilGroup.CodeMin && codeMax <= tafsilGroup.CodeMax))
                    || ((codeMin <= tafsilGroup.CodeMin && codeMax >= tafsilGroup.CodeMax)))
                    if (tafsilGroup.Guid != guid)
                        (ret.value ??= new List<TafsilGroupBusiness>()).Add(await MapFromDatabase.MapAsync(ContextGuid, tafsilGroup, null, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync(nameof(IsDuplicateCodeAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs");
        }

        return ret;
    }

    public async Task<long> NextMinCodeAsync(CancellationToken token, string tranName)
    {
        var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
        using var monitor = new JaegerMonitor(nameof(NextMinCodeAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        try
        {
            // Sorting by CodeMax descending and taking one row gives the group with the highest
            // upper bound.
            var maxCodeIndex = dbContext
                .TafsilLevel
                .OrderByDescending(x => x.CodeMax)
                .Take(1);

            var maxCodeTafsilItem =
                await (maxCodeIndex
                    .FirstOrDefaultAsync(token));

            // An empty table starts numbering at 1. Otherwise the next code follows the highest
            // CodeMax, so a top range of 100..499 gives 500.
            if (maxCodeTafsilItem is null)
                return 1;

            return maxCodeTafsilItem.CodeMax + 1;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync(nameof(NextMinCodeAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs");
        }
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilGroupBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(SaveAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        var ret = new ReturnedSaveFuncInfo();
        // This check sits outside the try, so a missing transaction name throws
        // ArgumentNullException instead of being recorded in ret. The context tied to that
        // transaction is not disposed in this method.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        try
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            // The business-to-entity mapping passes the same transaction name and token on to
            // GetMoeinGuidAsync.
            var destination = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
            // AddOrUpdateAsync is keyed by the item's Guid, and its outcome is merged into ret.
            ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(destination, item.Guid));
        }
        catch (Exception ex)
        {
            // Any other failure is logged and stored in ret, so the caller learns of it from the
            // returned result rather than from an exception.
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    public override void Dispose()
    {
        try
        {
            // Repeated calls return after the first. Errors raised during disposal are logged and
            // not rethrown.
            if (IsDisposed)
                return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilGroup> items, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor(nameof(SaveRangeAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Coding\TafsilGroupPersistanceRepository.cs", 60000);
        var ret = new ReturnedSaveFuncInfo();
        // As in SaveAsync, a missing transaction name throws rather than being recorded in ret.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        try
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);

            // Web inputs go through the mapper's WebTafsilGroup conversion, which copies MoeinGuid
            // as given instead of resolving it.
            var list = await Mapper.MapListAsync(ContextGuid, items, 
                null, tranName, token);
            // Null or empty input returns a result with nothing recorded in it.
            if (list is null || !list.Any())
                return ret;

            // Each entity is added or updated in turn and its outcome accumulated. An exception
            // ends the loop, leaves the remaining items unprocessed and is recorded in ret.
            foreach (var item in list)
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(item, token, item.Guid));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Implements four conversions: business to entity, entity to business in both async and sync
    /// form, and web input to entity. The list methods hand each element back to this same instance
    /// through MapperUtilities.
    /// </summary>
    private class mapper :
        IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup>,
        IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness>,
        IItemMapper<TafsilGroup, TafsilGroupBusiness>,
        IItemAsyncMapper<WebTafsilGroup, TafsilGroup>
    {
        public async Task<TafsilGroup> MapAsync(string contextGuid, TafsilGroupBusiness source, TafsilGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null even when a destination was passed in, and the passed
                // object is left untouched.
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                // An existing destination is overwritten field by field in place; a new entity is
                // created only when none is given.
                destination ??= new TafsilGroup();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;
                // MoeinGuid is the only field obtained through an awaited call on the source, with
                // the transaction name and token passed through. Every other field is a plain
                // copy.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(token, tranName);
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // BazaryabDefaultGuid is stored as a JSON string in BazaryabDefaultGuidData and
                // parsed back by the entity-to-business Map.
                destination.BazaryabDefaultGuidData = Json.ToStringJson(source.BazaryabDefaultGuid);
                destination.Type = source.Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<TafsilGroupBusiness> MapAsync(string contextGuid, TafsilGroup source, TafsilGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This direction does no asynchronous work, so the result of the sync Map is wrapped
            // in a completed task. The token is not forwarded.
            return Task.FromResult(Map(contextGuid, source, destination, tranName));
        }

        public TafsilGroupBusiness Map(string contextGuid, TafsilGroup source, TafsilGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                // A new business object gets contextGuid through its constructor.
                destination ??= new TafsilGroupBusiness(contextGuid);

                // ContextGuid is assigned again so that a reused destination also carries the
                // caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;
                // SetMoeinGuid takes the stored value, the reverse of GetMoeinGuidAsync used on
                // the save path.
                destination.SetMoeinGuid(source.MoeinGuid);
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // A freshly loaded object is marked as having no pending change.
                destination.ChangeStatus = EntityChangeSt.None;
                // Parses the JSON written by the save mappers back into
                // DefualtBazaryabGuidInTafsilGroup.
                destination.BazaryabDefaultGuid = Json.FromJson<SerializeData.DefualtBazaryabGuidInTafsilGroup>(source.BazaryabDefaultGuidData);
                destination.Type = source.Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<TafsilGroup>> MapListAsync(string contextGuid, IEnumerable<TafsilGroupBusiness> source, List<TafsilGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The list helpers use this mapper as the element converter. The cancellation token is
            // not passed on to them.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilGroup> source, List<TafsilGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<TafsilGroup> MapAsync(string contextGuid, WebTafsilGroup source, TafsilGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // As in the other directions, a null source yields null and any passed destination
                // is left unchanged.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TafsilGroup();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;
                // Unlike the business-to-entity mapping, MoeinGuid is copied directly, with no
                // awaited lookup, so this method completes synchronously.
                destination.MoeinGuid = source.MoeinGuid;
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.BazaryabDefaultGuidData = Json.ToStringJson(source.BazaryabDefaultGuid);
                destination.Type = source.Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TafsilGroup>> MapListAsync(string contextGuid, IEnumerable<WebTafsilGroup> source, List<TafsilGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Used by SaveRangeAsync to turn a batch of web inputs into entities before they are
            // saved.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
