/*
 * Reads and writes summary headers, each with a list of detail rows, by mapping between the
 * database entity and its business object through the nested mapper. A detail repository, created
 * in the constructor, loads the detail rows in GetAsync and rewrites them in SaveAsync. Every
 * database call first resolves a context from the holder by transaction name. Read methods dispose
 * that context themselves only when no transaction name was given. SaveAsync and RemoveAsync
 * refuse an empty name and leave the context to the caller's transaction.
 */
namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using JallaLio.Entities.Accounting.Tolid;
    using JallaLio.Model;
    using EntityCache.Business.Accounting.Tolid.Summary;
    using EntityCache.Core.Repository.Accounting.Tolid;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Enums;
    using PacketParser;
    using PacketParser.Filters;
    using PacketParser.Mapping;
    using Serilog;

    /// <summary>
    /// Subclasses must supply the detail query by master and date; all header reads and writes are
    /// implemented here.
    /// </summary>
    internal abstract class TolidSummaryPersistenceRepositoryBase : PersistenceRepository<TolidSummaryBusiness, TolidSummary>,
        ITolidSummaryRepository
    {
        #region Fields

        private bool _isDisposed;
        /// <summary>
        /// Owned by this repository and released in Dispose, so it must not be shared with another
        /// owner.
        /// </summary>
        private TolidSummaryDetailPersistenceRepository _detRepo;

        #endregion Fields

        #region Constructors

        public TolidSummaryPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
            // The detail repository gets this repository's own context holder, so its calls with
            // the same tranName go through the same holder as the header calls.
            this._detRepo = new TolidSummaryDetailPersistenceRepository(this.dbContext);
        }

        #endregion Constructors

        #region Properties

        public abstract Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master,
            DateTime dateM, CancellationToken token, string tranName);

        public override IItemMapper<TolidSummary, TolidSummaryBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
        public override IItemAsyncMapper<TolidSummary, TolidSummaryBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<TolidSummaryBusiness, TolidSummary> MapToDatabase => this.Mapper;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// One instance serves both mapping directions, which is why both MapFromDatabase and
        /// MapToDatabase return it.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        #endregion Properties

        #region Methods

        /// <summary>
        /// Repeated calls return at once because of the flag. Any exception while releasing
        /// resources is logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this._isDisposed)
                    return;
                this._isDisposed = true;
                this._detRepo?.Dispose();
                this._detRepo = null;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds a projection of every header with its cashier's name, then narrows it with the
        /// filter's bounds. It returns null, not an empty list, when the table has no rows.
        /// </summary>
        public async Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(TolidSummaryFilter filter,
            CancellationToken token, string tranName)
        {
            var modelContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            try
            {
                // The Any check runs a separate query before the projection is built, so an empty
                // table returns null early.
                IQueryable<TolidSummary> summaries = modelContext.TolidSummaries;
                if (summaries == null || !summaries.Any())
                    return null;

                var query = (from q in summaries
                             select new TolidSummaryReportBusiness()
                             {
                                 CashierGuid = q.CashierGuid,
                                 CashierName = q.Cashier.Name,
                                 DateM = q.DateM,
                                 Description = q.Description,
                                 Guid = q.Guid,
                                 Id2 = q.Id2
                             });

                // A null filter returns every row. Each bound is only added when set. Id2 bounds
                // use 0 to mean "no bound". For example, DateFrom set, Id2From 5 and Id2To 0 keep
                // rows on or after that date with Id2 of at least 5 and no upper Id2 limit.
                if (filter != null)
                {
                    if (filter.DateFrom.HasValue)
                        query = query?.Where(q => q.DateM >= filter.DateFrom);
                    if (filter.DateTo.HasValue)
                        query = query?.Where(q => q.DateM <= filter.DateTo);
                    if (filter.Id2From != 0)
                        query = query?.Where(q => q.Id2 >= filter.Id2From);
                    if (filter.Id2To != 0)
                        query = query?.Where(q => q.Id2 <= filter.Id2To);
                    // An empty Guid counts as no cashier filter, just like a missing one.
                    if (filter.CashierGuid.HasValue && filter.CashierGuid != Guid.Empty)
                        query = query?.Where(q => q.CashierGuid == filter.CashierGuid);
                }

                // ToList runs the composed query while the context is still alive, before the
                // finally block may dispose it.
                return query?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a transaction name the context belongs to that transaction and must stay
                // open for later calls, so it is only disposed here for one-off reads.
                if (string.IsNullOrEmpty(tranName))
                    await modelContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns null when no header has this Guid. Otherwise it returns the mapped header with
        /// its detail rows attached as read-only entries.
        /// </summary>
        public override async Task<TolidSummaryBusiness> GetAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var modelContext = await this.dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)modelContext;
            try
            {
                var res = await dbcontext.TolidSummaries.FirstOrDefaultAsync(q => q.Guid == guid, token);
                if (res == null)
                    return null;

                var mappedItem =
                    await this.MapFromDatabase.MapAsync(this.ContextGuid, res, new TolidSummaryBusiness(this.ContextGuid),
                        tranName, token);

                var detList =
                    await this._detRepo.GetAllAsync(guid, token, tranName);
                // A header with no detail rows is returned with its detail list left as the
                // constructor made it.
                if (detList != null && detList.Any())
                    mappedItem.AddRangeToDetList(detList, fillReadOnly: true);

                return mappedItem;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns one more than the largest Id2. An empty table makes Max yield null, so the
        /// result is 1. If the largest is 41, the result is 42.
        /// </summary>
        public async Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var modelContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            try
            {
                var query = modelContext.TolidSummaries.Max(x => x.Id2) ?? 0;
                return query + 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await modelContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Needs a transaction name because the header and its details are written as separate
        /// steps on the transaction's context. Failures are reported through the returned info
        /// rather than thrown, except thread aborts.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TolidSummaryBusiness item, short tryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
                // The Guid is fixed before mapping so the header entity and the detail rows saved
                // below use the same master key.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                // A null destination makes the mapper create a fresh entity rather than reuse a
                // tracked one.
                var t = await this.MapToDatabase.MapAsync(this.ContextGuid, item, null, tranName, token);

                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(t, t.Guid));
                // If the header write reported an error, the details are not touched.
                if (ret.HasError)
                    return ret;

                // Details are replaced wholesale. All existing rows for this master are removed
                // first, then the current list is saved, so rows dropped from the list disappear.
                ret.AddReturnedValue(await this._detRepo
                    .RemoveAsync(item.Guid, tryCount, token, tranName));
                ret.AddReturnedValue(await this._detRepo
                    .SaveAsync(item.ListTolidDet?.ToList(), item.Guid, tryCount, token, tranName));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// A missing Guid is not an error: the empty result is returned. When the header is found,
        /// it and every detail row with that master Guid are removed through the transaction's
        /// context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
                // SingleOrDefault throws if two headers share the Guid; the catch turns that into
                // an error in the returned info.
                var query = dbcontext.TolidSummaries.SingleOrDefault(p => p.Guid == guid);
                if (query == null)
                    return ret;

                dbcontext.TolidSummaries.Remove(query);

                var q = dbcontext.Set<TolidSummaryDetail>()
                    .Where(x => x.MasterGuid == guid);
                dbcontext.Set<TolidSummaryDetail>().RemoveRange(q);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion Methods

        private class mapper : IItemAsyncMapper<TolidSummaryBusiness, TolidSummary>,
            IItemAsyncMapper<TolidSummary, TolidSummaryBusiness>
        {
            #region Methods

            /// <summary>
            /// Maps business to entity. A null source yields null. A null destination yields a new
            /// entity. A null Description is stored as an empty string.
            /// </summary>
            public Task<TolidSummary> MapAsync(string contextGuid, TolidSummaryBusiness source,
                 TolidSummary destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TolidSummary();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description ?? "";
                    destination.Id2 = source.Id2;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps entity to business, creating the business object with the given context Guid
            /// when none is supplied. Description is copied as is, so it can be null here.
            /// </summary>
            public Task<TolidSummaryBusiness> MapAsync(string contextGuid, TolidSummary source,
                 TolidSummaryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TolidSummaryBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.Id2 = source.Id2;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads hand each item back to this mapper through the shared list
            /// helper.
            /// </summary>
            public Task<List<TolidSummary>> MapListAsync(string contextGuid,
                IEnumerable<TolidSummaryBusiness> source, List<TolidSummary> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                    this, destination, tranName);
            }

            public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid,
                IEnumerable<TolidSummary> source, List<TolidSummaryBusiness> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                    this, destination, tranName);
            }

            #endregion Methods
        }
    }
}
