/*
 * Reads and writes instalment rows (AghsatSh) through an EF Core Acc_ModelContext and converts
 * them to and from AghsatShBusiness objects. Writes go through the base sync repository via
 * SaveAsync, which first reloads the stored row by Guid to block a save that would drop existing
 * metadata. The GetAsync overloads build business objects by hand and work out a paid, unpaid or
 * removed status from the linked payment's five sums. GetAllAsync and the inherited mapping paths
 * use the nested mapper instead. Every query method takes a context for tranName and disposes it
 * only when tranName is empty.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;

using Microsoft.EntityFrameworkCore;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;

using Serilog;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Accounting;
using JallaLio.Model;

namespace JallaLio.Persistence.Repository.Accounting.Aghsat;
/// <summary>
/// Both mapping directions and the persistence plumbing are inherited from
/// PersistenceSyncRepository. This class adds the payment-status logic, the metadata guard and ID2
/// numbering.
/// </summary>
public class AghsatShPersistanceRepositoryBase
     : PersistenceSyncRepository<AghsatShBusiness, AghsatSh>, IAghsatShRepository
{
    #region Abstract Properties
    /// <summary>
    /// Set on the first Dispose call so that later calls return at once.
    /// </summary>
    public bool IsDisposed { get; private set; }

    public override bool HasStatus => true;

    public override bool HasModified => true;

    /// <summary>
    /// Reading and writing share the single nested mapper instance held in Mapper.
    /// </summary>
    public override IItemAsyncMapper<AghsatSh, AghsatShBusiness> MapFromDatabase => this.Mapper;

    public override IItemAsyncMapper<AghsatShBusiness, AghsatSh> MapToDatabase => this.Mapper;

    public override IItemMapper<AghsatSh, AghsatShBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
    #endregion

    /// <summary>
    /// Dispose sets this to null, so MapFromDatabase and MapToDatabase return null once the
    /// repository is disposed.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    public AghsatShPersistanceRepositoryBase(ContextHolder db) : base(db) { }

    /// <summary>
    /// Can be called more than once. Any exception from the teardown is logged and swallowed, so
    /// Dispose never throws.
    /// </summary>
    public override void Dispose()
    {
        try {
            if(this.IsDisposed) return;

            this.IsDisposed = true;
            this.Mapper = null;


            base.Dispose();
        }
        catch(Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// An empty tranName throws before the try block, so that error reaches the caller. All later
    /// failures are logged and returned inside the ReturnedSaveFuncInfo instead.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(AghsatShBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        if(string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException("TranName");

        using var decreaseRam = new JaegerMonitor("SaveAsync");

        ReturnedSaveFuncInfo ret = new();
        try {
            // The stored copy is loaded by Guid, and the save is refused only when the stored row
            // has metadata and the incoming item has none. An item with no stored row, or one that
            // keeps or adds metadata, goes on to the base save.
            var old = await this.GetAsync(item.Guid, token, tranName); if(old != null && old.MetaData != null && item.MetaData == null) { throw new Exception("metaData for aghsatM is removed!"); }

            return await base.SaveAsync(item, tryCount, token, tranName);
        }
        catch(Exception ex) {
            Log.Error(ex, "");
            // The exception is packed into the result, so callers must inspect ret rather than
            // catch.
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
    public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    #region Legacy Methods
    /// <summary>
    /// Returns one more than the highest ID2 in the table. With a largest ID2 of 41 it returns 42,
    /// and with an empty table it returns 1.
    /// </summary>
    public async Task<int> NextId2Async(CancellationToken token, string tranName)
    {
        var context = await this.dbContext.GetContextAsync(tranName, 60000) as Acc_ModelContext;

        using var decreaseRam = new JaegerMonitor("NextId2Async");

        try {
            var Q = await context.AghsatSh
                .OrderByDescending(x => x.ID2)
                .Take(1)
                .SingleOrDefaultAsync(token);

            // A null row means there are no instalments yet, so the null-coalescing turns the
            // count into 0 and numbering starts at 1.
            return (Q?.ID2 ?? 0) + 1;
        }
        catch(ThreadAbortException) { throw; }
        catch(Exception ex) {
            Log.Error(ex, "");
            throw;
        }
        finally {
            // A context obtained for a named transaction is left open. Only a context obtained
            // without a name is disposed here.
            if(string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }
    #endregion

    /// <summary>
    /// The instalments that match every filter given (null ones are left out): the party, its
    /// detail group, the payment, a text in the description, the due-date range and whether the
    /// instalment is paid (a payment with a non-zero sum stands on it, as GetAsync reckons it).
    /// </summary>
    public async Task<IEnumerable<AghsatShBusiness>> GetAllAsync(PacketParser.Filters.Khazane.AghsatShFilter filter, CancellationToken token, string tranName)
    {
        var context = await this.dbContext.GetContextAsync(tranName, 60000) as Acc_ModelContext;
        try {
            // Tafsils is included for the group filter and Pardakhts for the paid test below.
            IQueryable<AghsatSh> q = context.AghsatSh.Include(x => x.Tafsils).Include(x => x.Pardakhts);
            if(filter?.TafsilGuid != null)
                q = q.Where(x => x.TafsilGuid == filter.TafsilGuid.Value);
            if(filter?.GroupGuid != null)
                q = q.Where(x => x.Tafsils.TafsilGroupGuid == filter.GroupGuid.Value);
            if(filter?.PardakhtGuid != null)
                q = q.Where(x => x.PardakhtGuid == filter.PardakhtGuid);
            if(!string.IsNullOrEmpty(filter?.SearchString))
                q = q.Where(x => x.Description.Contains(filter.SearchString));
            if(filter?.DateFrom != null)
                q = q.Where(x => x.DateSarResid >= filter.DateFrom.Value);
            if(filter?.DateTo != null)
                q = q.Where(x => x.DateSarResid <= filter.DateTo.Value);
            // Any other Status value, such as Removed, or a null filter adds no status condition,
            // so rows of every payment state are returned.
            if(filter?.Status == EnAghsatShStatus.Payed || filter?.Status == EnAghsatShStatus.NotPayed) {
                var payed = filter.Status == EnAghsatShStatus.Payed;
                // This test ignores the row's Status flag, so a row with Status false can still
                // match Payed or NotPayed. For example, a row with a PardakhtGuid whose payment
                // has every sum at zero counts as unpaid.
                q = q.Where(x => ((x.PardakhtGuid ?? Guid.Empty) != Guid.Empty && x.Pardakhts != null
                                  && (x.Pardakhts.SumNaghd != 0 || x.Pardakhts.SumBank != 0 || x.Pardakhts.SumCheckM != 0
                                      || x.Pardakhts.SumCheckSh != 0 || x.Pardakhts.SumEnteghal != 0)) == payed);
            }
            // Results come back sorted by due date. The mapper then looks up each row's party name
            // with a separate TafsilBusiness call.
            var rows = await q.OrderBy(x => x.DateSarResid).ToListAsync(token);
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, new List<AghsatShBusiness>(), tranName, token);
        }
        catch(Exception ex) {
            // The error is logged through WebErrorLog and rethrown, so callers still see the
            // failure.
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            throw;
        }
        finally {
            if(string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Looks up by ID2 and returns null when no row matches. If several rows share an ID2,
    /// FirstOrDefaultAsync returns whichever the database yields first.
    /// </summary>
    public async Task<AghsatShBusiness> GetAsync(int id2, CancellationToken token, string tranName)
    {
        var context = await this.dbContext.GetContextAsync(tranName, 60000) as Acc_ModelContext;

        try {
            var Q = await context
             .AghsatSh
             .Include(x => x.Tafsils)
             .Include(x => x.Pardakhts)
             .FirstOrDefaultAsync(q => q.ID2 == id2, token);

            if(Q == null)
                return null;

            // St is Removed whenever Status is false. Otherwise it is Payed when PardakhtGuid is
            // non-empty, the payment row is loaded and at least one of its five sums is non-zero,
            // and NotPayed in every other case. For example, Status true with SumBank 500 and the
            // other sums 0 gives Payed.
            var item = new AghsatShBusinessWithEmptyConstructor()
            {
                ChangeStatus = Q.ChangeStatus,
                Status = Q.Status,
                ContextGuid = this.ContextGuid,
                DateM = Q.DateM,
                DateSarResid = Q.DateSarResid,
                DeliveryDate = Q.DeliveryDate,
                DeliveryId = Q.DeliveryId,
                DeliveryMessage = Q.DeliveryMessage,
                DeliveryShortMessage = Q.DeliveryShortMessage,
                Description = Q.Description,
                Guid = Q.Guid,
                HostRefrenced = Q.HostRefrenced,
                ID2 = Q.ID2,
                Modified = Q.Modified,
                MoeinGuid = Q.MoeinGuid,
                PardakhtGuid = Q.PardakhtGuid,
                Price = Q.Price,
                ServerStatus = Q.ServerStatus,
                Source = Q.Source,
                TafsilGuid = Q.TafsilGuid,
                FullName = Q.Tafsils.Name,
                UserGuid = Q.UserGuid,
                St = Q.Status ? (((Q.PardakhtGuid ?? Guid.Empty) != Guid.Empty
                                && Q.Pardakhts != null)
                                && (Q.Pardakhts.SumNaghd != 0
                                || Q.Pardakhts.SumBank != 0
                                || Q.Pardakhts.SumCheckM != 0
                                || Q.Pardakhts.SumCheckSh != 0
                                || Q.Pardakhts.SumEnteghal != 0))
                    ? (EnAghsatShStatus.Payed)
                    : (EnAghsatShStatus.NotPayed)
                    : (EnAghsatShStatus.Removed),

                MetaData = PacketParser.Json.FromJson<PardakhtChequeShMetaData>(Q.MetaData, "AghsatShPersistanceRepository", "GetAsync", 1),
            };

            return item;
        }
        catch(Exception ex) {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            throw;
        }
        finally {
            if(string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }
    /// <summary>
    /// Same construction as the ID2 overload but keyed by Guid. SaveAsync relies on this overload
    /// for its metadata check.
    /// </summary>
    public override async Task<AghsatShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var context = await this.dbContext.GetContextAsync(tranName, 60000) as Acc_ModelContext;

        try {
            var Q = await context
             .AghsatSh
             .Include(x => x.Tafsils)
             .Include(x => x.Pardakhts)
             .FirstOrDefaultAsync(q => q.Guid == guid, token);

            if(Q == null)
                return null;

            // This initializer duplicates the one in the ID2 overload, so a field change must be
            // made in both. FullName here comes from the included Tafsils row, not from a
            // TafsilBusiness lookup.
            var item = new AghsatShBusinessWithEmptyConstructor()
            {
                ChangeStatus = Q.ChangeStatus,
                Status = Q.Status,
                ContextGuid = this.ContextGuid,
                DateM = Q.DateM,
                DateSarResid = Q.DateSarResid,
                DeliveryDate = Q.DeliveryDate,
                DeliveryId = Q.DeliveryId,
                DeliveryMessage = Q.DeliveryMessage,
                DeliveryShortMessage = Q.DeliveryShortMessage,
                Description = Q.Description,
                Guid = Q.Guid,
                HostRefrenced = Q.HostRefrenced,
                ID2 = Q.ID2,
                Modified = Q.Modified,
                MoeinGuid = Q.MoeinGuid,
                PardakhtGuid = Q.PardakhtGuid,
                Price = Q.Price,
                ServerStatus = Q.ServerStatus,
                Source = Q.Source,
                TafsilGuid = Q.TafsilGuid,
                FullName = Q.Tafsils.Name,
                UserGuid = Q.UserGuid,
                St = Q.Status ? (((Q.PardakhtGuid ?? Guid.Empty) != Guid.Empty
                                && Q.Pardakhts != null)
                                && (Q.Pardakhts.SumNaghd != 0
                                || Q.Pardakhts.SumBank != 0
                                || Q.Pardakhts.SumCheckM != 0
                                || Q.Pardakhts.SumCheckSh != 0
                                || Q.Pardakhts.SumEnteghal != 0))
                    ? (EnAghsatShStatus.Payed)
                    : (EnAghsatShStatus.NotPayed)
                    : (EnAghsatShStatus.Removed),
                MetaData = PacketParser.Json.FromJson<PardakhtChequeShMetaData>(Q.MetaData, "AghsatShPersistanceRepository", "GetAsync", 1),
            };

            return item;
        }
        catch(Exception ex) {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            throw;
        }
        finally {
            if(string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    public virtual Task<List<AghsatSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Converts in both directions between the database entity and the business object.
    /// MapperUtilities uses it for lists through the two MapListAsync members.
    /// </summary>
    private class mapper : IItemAsyncMapper<AghsatShBusiness, AghsatSh>, IItemAsyncMapper<AghsatSh, AghsatShBusiness>
    {
        /// <summary>
        /// A null source yields a null destination. A missing destination is created, and an
        /// existing one is overwritten field by field.
        /// </summary>
        public Task<AghsatSh> MapAsync(string contextGuid, AghsatShBusiness source, AghsatSh destination = null, string tranName = "", CancellationToken token = default)
        {
            try {
                if(source == null) {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if(destination == null) {
                    destination = new AghsatSh();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.ID2 = source.ID2;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.Price = source.Price;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Source = source.Source;

                destination.ChangeStatus = source.ChangeStatus;
                // Metadata is stored as text from ToString(false), and an item without metadata is
                // stored as an empty string rather than null.
                destination.MetaData = source.MetaData?.ToString(false) ?? "";
            }
            catch(Exception ex) {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// A null source yields null. A provided destination is reused and has its ContextGuid
        /// replaced by the one passed in.
        /// </summary>
        public async Task<AghsatShBusiness> MapAsync(string contextGuid, AghsatSh source, AghsatShBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try {
                if(source == null) {
                    destination = null;
                    return destination;
                }

                if(destination == null) {
                    destination = new AghsatShBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;



                destination.ID2 = source.ID2;
                destination.TafsilGuid = source.TafsilGuid;
                // One TafsilBusiness lookup runs per mapped row, and FullName becomes an empty
                // string when the lookup finds nothing.
                destination.FullName = (await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, source.TafsilGuid, tranName, token))?.Name ?? "";
                destination.MoeinGuid = source.MoeinGuid;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.Price = source.Price;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Source = source.Source;

                // Objects from this mapper always start with ChangeStatus None, while both
                // GetAsync overloads copy the stored value.
                destination.ChangeStatus = EntityChangeSt.None;
                destination.MetaData = PacketParser.Json.FromJson<PardakhtChequeShMetaData>(source.MetaData);

            }
            catch(Exception ex) {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// The cancellation token is not forwarded to MapperUtilities, so list mapping cannot be
        /// cancelled.
        /// </summary>
        public Task<List<AghsatSh>> MapListAsync(string contextGuid, IEnumerable<AghsatShBusiness> source, List<AghsatSh> destination = null, string tranName = "", CancellationToken token = default)
                   => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<AghsatShBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatSh> source, List<AghsatShBusiness> destination = null, string tranName = "", CancellationToken token = default)
                    => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName); }
}
