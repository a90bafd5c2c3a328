/*
 * Reads and writes product serial rows and their detail rows through EF Core contexts fetched by
 * transaction name. A private two-way mapper converts between the PrdSerial entity and
 * PrdSerialBusiness. A detail repository, created once in the constructor on the same
 * ContextHolder, handles the detail rows. Saves upsert the serial row first, then delete its
 * detail rows and insert the item's current list. Read paths log errors and rethrow them. Write
 * paths require a transaction name and add any error to a ReturnedSaveFuncInfo instead of
 * throwing; the removal methods only mark rows on the context and never call SaveChanges here.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Enums.WebService;
using PacketParser;
using PacketParser.Filters;
using PacketParser.Logs;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// The two GetAllAsync overloads are abstract, so each concrete repository supplies its own
    /// filtered and report queries.
    /// </summary>
    public abstract class PrdSerialPersistanceRepositoryBase : PersistenceSyncRepository<PrdSerialBusiness, PrdSerial>,
        IPrdSerialRepository,
        ISyncRepository<PrdSerialBusiness>
    {


        #region Params

        /// <summary>
        /// Built on the same ContextHolder as this repository, so detail reads and writes get the
        /// same tranName as the serial row they belong to. Dispose sets it to null.
        /// </summary>
        private PrdSerialDetailPersistenceRepository _detRepo;

        /// <summary>
        /// Set at the start of Dispose so a second Dispose call returns at once instead of
        /// disposing the detail repository again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public abstract Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token
            , string tranName);
        public abstract Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token
            , string tranName);


        /// <summary>
        /// Both flags report true; the mapper copies ServerStatus and Modified in both directions
        /// to match.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A single instance implements both mapping directions, so MapFromDatabase and
        /// MapToDatabase return the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<PrdSerial, PrdSerialBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<PrdSerialBusiness, PrdSerial> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// No synchronous mapper is provided; any caller of this property gets
        /// NotImplementedException.
        /// </summary>
        public override IItemMapper<PrdSerial, PrdSerialBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Ctor

        public PrdSerialPersistanceRepositoryBase(ContextHolder db) : base(db)
        {
            _detRepo = new PrdSerialDetailPersistenceRepository(db);
        }
        #endregion

        #region CURD

        /// <summary>
        /// Returns the first row whose Serial equals serialNumber, mapped without its detail rows,
        /// unlike the Guid overload. When nothing matches, the mapper receives null and returns
        /// null.
        /// </summary>
        public async Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var dbcontext = await dbContext.GetContextAsync(tranName);
                var c = (Acc_ModelContext)dbcontext;
                try
                {
                    var m = await c.PrdSerials.FirstOrDefaultAsync(p => p.Serial == serialNumber, token);
                    return await this.MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // With no transaction name the context belongs to this call alone, so it is
                    // disposed here; a named transaction keeps its context open for later calls.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the serial row by Guid and attaches its detail rows. It returns null early when
        /// the row is missing, so no detail query is made for an unknown Guid.
        /// </summary>
        public override async Task<PrdSerialBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var dbcontext = await dbContext.GetContextAsync(tranName);
                var c = (Acc_ModelContext)dbcontext;
                try
                {
                    var obj = await c.PrdSerials.FirstOrDefaultAsync(p => p.Guid == guid, token);
                    if (obj == null)
                        return null;
                    // Details are looked up by the serial's Guid with the same tranName. They are
                    // attached only when at least one exists, so an empty or null list leaves the
                    // mapped DetList untouched.
                    var detList = await _detRepo.GetAllAsync(guid, token, tranName);
                    var m = await this.MapFromDatabase.MapAsync(ContextGuid, obj, null, tranName, token);
                    if (detList?.Any() == true)
                    {
                        m.AddDetList(detList, true);
                    }
                    return m;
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
                        await c.DisposeAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Marks for removal only the first serial row whose ProductGuid matches, and returns an
        /// empty result whether or not a row was found. The context is not disposed here because a
        /// transaction name is required.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, CancellationToken token
            , string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var dbcontext = await dbContext.GetContextAsync(tranName);
                var c = (Acc_ModelContext)dbcontext;
                try
                {
                    var m = await c.PrdSerials.FirstOrDefaultAsync(x => x.ProductGuid == prdGuid, token);
                    if (m != null)
                    {
                        c.PrdSerials.Remove(m);
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    return new ReturnedSaveFuncInfo(w);
                }
            }
        }
        /// <summary>
        /// Releases the detail repository and mapper, then the base. Exceptions are logged, not
        /// thrown, so disposal never fails for the caller.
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
                _detRepo?.Dispose();
                _detRepo = null;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
        }


        /// <summary>
        /// Saves every item in turn into one result. Because ret carries across items, an item
        /// whose header upsert runs while ret already reports an error still has its header
        /// upserted, but its detail delete and insert are skipped.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdSerialBusiness> items, short tryCount
            , CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A null or empty sequence returns an empty result without fetching a context.
                    // Count() enumerates items once here, and the foreach enumerates it again.
                    if (items?.Count() > 0)
                    {
                        var dbcontext = await dbContext.GetContextAsync(tranName);
                        // Like SaveAsync, this path replaces the existing detail rows with the
                        // item's list, and assigns a Guid when it is empty.
                        foreach (var item in items)
                        {
                            // The Guid is assigned before mapping so the entity key and the detail
                            // rows' owner Guid are the same value.
                            if (item.Guid == Guid.Empty)
                            {
                                item.Guid = Guid.NewGuid();
                            }
                            var m = await this.MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(m, item.Guid));
                            if (!ret.HasError)
                            {
                                // Detail rows are replaced as a whole: the old ones are removed
                                // first, so an item with a null or empty DetList ends up with no
                                // details at all.
                                ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                                if (!ret.HasError && item.DetList?.Any() == true)
                                {
                                    ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetList, item.Guid, tryCount, token, tranName));
                                }
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    ret.AddReturnedValue(w);
                }
                return ret;
            }
        }


        /// <summary>
        /// Upserts one serial row, then replaces its detail rows. If the upsert reports an error it
        /// returns at once, so existing details are left untouched.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdSerialBusiness item, short tryCount, CancellationToken token
            , string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    var m = await this.MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    var dbcontext = await dbContext.GetContextAsync(tranName);
                    // m.Guid equals item.Guid because the mapper copies Guid, so the upsert key
                    // and the key used for the detail removal match.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(m, m.Guid));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                    if (!ret.HasError && item.DetList?.Any() == true)
                    {
                        ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetList, item.Guid, tryCount, token, tranName));
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    ret.AddReturnedValue(w);
                }
                return ret;
            }
        }


        /// <summary>
        /// Removes detail rows directly on the context by DetailGuid and document type, without
        /// going through the detail repository. The enum values are compared as int in the query.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var dbcontext = await dbContext.GetContextAsync(tranName);
                var c = (Acc_ModelContext)dbcontext;
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var ls = c.PrdSerialDetails.Where(x => x.DetailGuid == asGuid && (int)x.AsType == (int)asType);
                    // When no row matches, the method returns the empty result with nothing
                    // marked. Any() runs one query, and RemoveRange enumerates the query again to
                    // load the rows.
                    if (ls == null || !ls.Any())
                    {
                        return ret;
                    }
                    c.Set<PrdSerialDetails>().RemoveRange(ls);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    ret.AddReturnedValue(w);
                }
                return ret;
            }
        }
        #endregion

        #region Additionals
        /// <summary>
        /// Virtual and unimplemented here; calling it without an override throws
        /// NotImplementedException.
        /// </summary>
        public virtual Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Mapper
        /// <summary>
        /// Stateless field-by-field copier. It does not touch DetList, which GetAsync(Guid)
        /// attaches separately and the save methods write through the detail repository.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<PrdSerialBusiness, PrdSerial>,
            PacketParser.Mapping.IItemAsyncMapper<PrdSerial, PrdSerialBusiness>
        {

            /// <summary>
            /// Business to entity. A null source yields a null task result, and a missing
            /// destination is created fresh, so callers may pass null to get a new entity.
            /// </summary>
            public Task<PrdSerial> MapAsync(string contextGuid, PrdSerialBusiness source
                , PrdSerial destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdSerial();
                    }
                    destination.ProductGuid = source.ProductGuid;
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode ;
                    // An empty warranty code is stored as null, so "" and null both persist as
                    // null; whitespace is kept as given.
                    if (string.IsNullOrEmpty(destination.GarrantyCode))
                    {
                        destination.GarrantyCode = null;
                    }
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity to business. ContextGuid is written even into a supplied destination, so the
            /// result always carries the caller's context. A stored null warranty code stays null,
            /// with no conversion back to empty.
            /// </summary>
            public Task<PrdSerialBusiness> MapAsync(string contextGuid, PrdSerial source
                , PrdSerialBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdSerialBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode;
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception w)
                {
                    Log.Error(w, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Both list overloads pass this mapper to MapperUtilities, so each element goes
            /// through the matching single-item MapAsync above.
            /// </summary>
            public Task<List<PrdSerial>> MapListAsync(string contextGuid, IEnumerable<PrdSerialBusiness> source
                , List<PrdSerial> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerial> source
                , List<PrdSerialBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
