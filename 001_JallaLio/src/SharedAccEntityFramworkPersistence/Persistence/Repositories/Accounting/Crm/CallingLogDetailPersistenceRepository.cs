/*
 * Persists call-detail records keyed by their Uuid text rather than a Guid, and reads them back
 * singly or through a filtered query. SaveAsync stores a detail only when its LinkedId matches an
 * existing CallingLog row. It fills a missing pick-up time from that row and raises Version before
 * an add-or-update. Each method gets its context from the holder by transaction name and disposes
 * it only when no name was given. A nested mapper converts between business and entity types in
 * both directions and backs MapFromDatabase and MapToDatabase.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Crm.Calling;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Crm;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Crm
{
    internal class CallingLogDetailPersistenceRepository : PersistenceNoGuidRepository<CallingLogDetailBusiness, CallingLogDetail>,
        ICallingLogDetailRepository
    {
        #region Constructor
        /// <summary>
        /// Guards Dispose so the mapper is cleared and the base disposed only once.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Properties
        public override IItemAsyncMapper<CallingLogDetail, CallingLogDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CallingLogDetailBusiness, CallingLogDetail> MapToDatabase => Mapper;

        #endregion

        #region Private Properties
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Methods
        public CallingLogDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        // Saves the items one at a time on the same transaction, collecting every result.
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CallingLogDetailBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null sequence saves nothing and returns an empty result. The first item that
            // throws stops the loop, and the results gathered for earlier items are not returned.
            foreach (var item in items ?? Enumerable.Empty<CallingLogDetailBusiness>()) ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CallingLogDetailBusiness item, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                // A null or empty Uuid is rejected before any context is opened, since the Uuid is
                // the key handed to AddOrUpdateAsync.
                if (string.IsNullOrEmpty(item.Uuid)) throw new ArgumentNullException(nameof(item.Uuid));
                Acc_ModelContext dbcontext = null;
                try
                {
                    dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    // SingleOrDefaultAsync throws if more than one CallingLog row has this Uuid.
                    // When there is none, nothing is written and an empty result is returned.
                    var master = await dbcontext.CallingLog.SingleOrDefaultAsync(q => q.Uuid == item.LinkedId, token).ConfigureAwait(false);
                    if (master == null)
                        return ret;

                    CallingLogDetail dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                    // The parent's PickUpDateM is copied only when the detail has none. Otherwise
                    // the detail keeps the value it was mapped with.
                    if (!(dbItem.PickUpDateM.HasValue))
                    {
                        dbItem.PickUpDateM = master.PickUpDateM;
                    }   

                    // Version is raised from the value the business object carried; an item mapped
                    // with Version 3 is written with 4.
                    dbItem.Version++;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Uuid).ConfigureAwait(false));
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // The exception is recorded in ret and then rethrown, so callers receive the
                    // exception and not the returned info.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                finally
                {
                    // With no transaction name the context belongs to this call and is disposed; a
                    // named transaction's context is left open. The null check covers a failure
                    // inside GetContextAsync.
                    if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
                return ret;
            }
        }

        public async Task<CallingLogDetailBusiness> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // SingleOrDefaultAsync throws when two rows share the Uuid. A missing row
                    // reaches the mapper's null-source branch and comes back as null.
                    var dbItem = await dbcontext.CallingLogDetail.SingleOrDefaultAsync(q => q.Uuid == uuid).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, dbItem, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors whose message shows a user cancel or a closed connection become
                    // OperationCanceledException without being logged, so callers treat them as
                    // cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public async Task<IEnumerable<CallingLogDetailBusiness>> GetAllAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Stopwatch sw = Stopwatch.StartNew();
            int recordCount = 0;
            try
            {
                var queryable = dbcontext.CallingLogDetail as IQueryable<CallingLogDetail>;
                // Each filter field that is set adds an AND condition, and a null filter leaves
                // the query unfiltered. DateFrom and DateTo are inclusive bounds on DateInsert.
                if (filter != null)
                {
                    if (filter.DateFrom != null)
                        queryable = queryable.Where(q => q.DateInsert >= filter.DateFrom);
                    if (filter.DateTo != null)
                        queryable = queryable.Where(q => q.DateInsert <= filter.DateTo);

                    // A null or empty CashierGuid adds no cashier condition.
                    if ((filter.CashierGuid ?? Guid.Empty) != Guid.Empty)
                        queryable = queryable.Where(q => q.CashierGuid == filter.CashierGuid.Value);

                    if (filter.linkedId != null)
                        queryable = queryable.Where(q => q.LinkedId == filter.linkedId);

                    // callfrom matches either side of the call, so a given number keeps rows where
                    // it is the caller or the callee.
                    if (filter.callfrom != null)
                        queryable = queryable.Where(q => q.CallFrom_Number == filter.callfrom || q.CallTo_Number == filter.callfrom);

                    // NumberList applies the same either-side match for any number in the list; a
                    // null or empty list adds no condition.
                    if (filter.NumberList?.Any() == true)
                    {
                        queryable = queryable?.Where(q => filter.NumberList.Contains(q.CallFrom_Number) || filter.NumberList.Contains(q.CallTo_Number));
                    }
                }
                // When no rows match, the method returns null rather than an empty sequence.
                if (queryable == null || !(queryable.Any()))
                    return null;

                // The count runs as its own query and only feeds the slow-query message in
                // finally.
                recordCount = queryable.Count();
                var rt = await MapFromDatabase.MapListAsync(ContextGuid, queryable, null, tranName, token).ConfigureAwait(false);

                return rt;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);

                // Past 20000 ms, an exception carrying the elapsed time, the record count and the
                // filter is thrown from finally. That exception replaces any list the try block
                // returned.
                if (sw.ElapsedMilliseconds > 20000)
                {
                    throw new Exception($"Totlal elapsed time for getAll calling log is:{sw.ElapsedMilliseconds}(ms)\r\n" +
                        $"RecordCount:{recordCount}\r\n" +
                        $"filter:{filter.ToStringJson()} ");
                }
            }
        }

        #endregion

        #region Classes

        public class mapper : IItemAsyncMapper<CallingLogDetailBusiness, CallingLogDetail>,
            IItemAsyncMapper<CallingLogDetail, CallingLogDetailBusiness>
        {
            public Task<CallingLogDetail> MapAsync(string contextGuid, CallingLogDetailBusiness source, CallingLogDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // ReSharper disable once ExpressionIsAlwaysNull
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new CallingLogDetail();

                    // Guid.Empty is stored as a null CashierGuid, so a detail without a cashier
                    // never matches GetAllAsync's cashier filter.
                    if (source.CashierGuid == Guid.Empty)
                    {
                        destination.CashierGuid = null;
                    }
                    else
                    {
                        destination.CashierGuid = source.CashierGuid;
                    }
                    destination.DateInsert = source.DateInsert;
                    destination.PickUpDateM = source.PickUpDateM;
                    destination.HangUpDateM = source.HangUpDateM;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.CallFrom_Number = source.CallFrom_Number;
                    destination.CallTo_Number = source.CallTo_Number;
                    destination.CallFrom_Name = source.CallFrom_Name;
                    destination.CallTo_Name = source.CallTo_Name;
                    destination.Description = source.Description;
                    destination.LinkedId = source.LinkedId;
                    destination.Uuid = source.Uuid;
                    destination.Rings = source.Rings;
                    // Version is copied as-is; SaveAsync increments it after this mapping.
                    destination.Version = source.Version;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // The same message check as the repository methods turns a user cancel or
                    // closed connection into cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<CallingLogDetailBusiness> MapAsync(string contextGuid, CallingLogDetail source, CallingLogDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // ReSharper disable once ExpressionIsAlwaysNull
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new CallingLogDetailBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    // CashierGuid is copied back unchanged, so a null stored cashier stays null
                    // and is not turned back into Guid.Empty.
                    destination.CashierGuid = source.CashierGuid;
                    destination.DateInsert = source.DateInsert;
                    destination.PickUpDateM = source.PickUpDateM;
                    destination.HangUpDateM = source.HangUpDateM;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.CallFrom_Number = source.CallFrom_Number;
                    destination.CallTo_Number = source.CallTo_Number;
                    destination.CallFrom_Name = source.CallFrom_Name;
                    destination.CallTo_Name = source.CallTo_Name;
                    destination.Description = source.Description;
                    destination.LinkedId = source.LinkedId;
                    destination.Uuid = source.Uuid;
                    destination.Rings = source.Rings;
                    destination.Version = source.Version;
                }
                catch (Exception ex)
                {
                    // This direction has no separate cancellation catch; every exception is logged
                    // and rethrown.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<CallingLogDetail>> MapListAsync(string contextGuid, IEnumerable<CallingLogDetailBusiness> source, List<CallingLogDetail> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            /// <summary>
            /// Both list overloads pass this mapper instance to MapperUtilities for per-item
            /// mapping and do not forward the token.
            /// </summary>
            public Task<List<CallingLogDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLogDetail> source, List<CallingLogDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
