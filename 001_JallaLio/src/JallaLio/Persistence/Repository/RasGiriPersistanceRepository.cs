/*
 * Stores a RasGiri master record with its detail rows, reads one back by Guid, and lists records
 * for reporting. SaveAsync maps the business object to a database row through the nested mapper
 * and writes it with AddOrUpdateAsync. It then asks the detail repository to remove rows by the
 * master's Guid and saves the current items under that Guid. GetAsync and GetAllReportAsync get a
 * context from dbContext by transaction name and dispose it themselves only when no name is given,
 * so a named transaction's context stays open for its owner. One mapper instance handles all three
 * mapping directions, and Dispose releases it together with the detail repository.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Business.Accounting.RasGiri;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repository
{
    internal class RasGiriPersistanceRepository : PersistenceRepository<RasGiriBusiness, RasGiri>, IRasGiriRepository
    {
        /// <summary>
        /// Built over the same ContextHolder as this repository, so detail calls made with the same
        /// tranName use the same context. Dispose sets it to null, so the repository must not be
        /// used after disposal.
        /// </summary>
        private RasGiriDetPersistanceRepository _detRepo;
        /// <summary>
        /// Both flags are true here; the mappers copy Status and Modified in every direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        public RasGiriPersistanceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new RasGiriDetPersistanceRepository(db);
        }


        /// <summary>
        /// The IsDisposed guard turns repeated calls into no-ops. Errors during teardown are logged
        /// rather than propagated to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                _detRepo?.Dispose();
                _detRepo = null;
                // After this point the three MapFrom/MapTo properties return null.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// All three properties return the same mapper. The interface type of each property selects
        /// which MapAsync overload runs.
        /// </summary>
        public override IItemAsyncMapper<RasGiri, RasGiriBusiness> MapFromDatabase => Mapper;
        public IItemAsyncMapper<RasGiri, RasGiriReportBusiness> MapFromDatabaseToReport => Mapper;
        public override IItemAsyncMapper<RasGiriBusiness, RasGiri> MapToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Requires a transaction name, so a save always runs inside a named transaction. For that
        /// reason this method never disposes the context itself. The master row is written before
        /// any detail rows. Each step's result is merged into ret, and the method returns as soon
        /// as ret reports an error, which skips the remaining steps.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(RasGiriBusiness item, CancellationToken token, string tranName)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor("SaveAsync"))
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = (Acc_ModelContext)context;

                    // The Guid is assigned before mapping so that the row and every detail share
                    // it. For example, an item with Guid.Empty gets a new value g; dbitem.Guid
                    // becomes g, and each det.MasterGuid is set to g below.
                    if (item.Guid==Guid.Empty)
                        item.Guid = Guid.NewGuid();

                    var dbitem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbitem, dbitem.Guid).ConfigureAwait(false));
                    if (ret.HasError) return ret;

                    // Removal runs even when Items is null or empty, so existing details for this
                    // Guid are cleared whether or not new ones are supplied.
                    ret.AddReturnedValue(await _detRepo.RemoveAllByMasterGuidAsync(item.Guid, token, tranName).ConfigureAwait(false));
                    if (ret.HasError) return ret;

                    // A null Items collection is treated as empty through the ?? false fallback.
                    if (item.Items?.Any() ?? false)
                    {
                        foreach (var det in item.Items)
                            det.MasterGuid = item.Guid;
                        // ToList hands the detail repository a snapshot of the items after their
                        // MasterGuid values have been set.
                        ret.AddReturnedValue(await _detRepo.SaveRangeAsync(item.Items.ToList(), token, tranName).ConfigureAwait(false));
                    }

                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without being logged or recorded in ret.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and added to ret, then rethrown. The caller
                    // therefore receives the exception rather than the returned ret.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }

            return ret;
        }

        /// <summary>
        /// Returns null when no master row has this Guid. Otherwise it maps the row and then
        /// attaches each detail returned by the detail repository through AddItem.
        /// </summary>
        public override async Task<RasGiriBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;
            try
            {
                var dbitem = await dbcontext.RasGiri.FindAsync(guid);
                if (dbitem == null)
                    return null;

                var mappedData = await MapFromDatabase.MapAsync(ContextGuid, dbitem, tranName: tranName, token: token).ConfigureAwait(false);

                var dbDet = await _detRepo.GetAllByMasterGuidAsync(guid, token, tranName);
                // A null or empty detail result leaves the mapped object with no items added.
                if (dbDet != null && dbDet.Any())
                    foreach (var det in dbDet) mappedData.AddItem(det, token);

                return mappedData;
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
                // With a transaction name, the context belongs to that transaction and is left
                // open. Without one, the context was obtained just for this call and is disposed
                // here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns master rows only; no detail rows are loaded for the report.
        /// </summary>
        public async Task<IEnumerable<RasGiriReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;
            try
            {
                // A null status returns every row, while true or false keeps only the matching
                // rows. For example, status false yields only rows whose Status is false.
                var dbitems = await dbcontext.RasGiri.Where(q => (status == null || q.Status == status.Value)).ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabaseToReport.MapListAsync(ContextGuid, dbitems, tranName: tranName, token: token).ConfigureAwait(false);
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
                // Uses the same disposal rule as GetAsync: the context is disposed only when no
                // transaction name was given.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }


        /// <summary>
        /// Each MapAsync overload copies fields one by one and returns an already completed task;
        /// none of them awaits anything.
        /// </summary>
        private class mapper : IItemAsyncMapper<RasGiriBusiness, RasGiri>,
            IItemAsyncMapper<RasGiri, RasGiriBusiness>,
            IItemAsyncMapper<RasGiri, RasGiriReportBusiness>
        {

            public Task<RasGiri> MapAsync(string contextGuid, RasGiriBusiness source, RasGiri destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync"))
                    try
                    {
                        // A null source yields a null result instead of an exception.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // A supplied destination is updated in place, so it keeps any fields that
                        // are not copied here.
                        if (destination == null)
                            destination = new RasGiri();

                        destination.Guid = source.Guid;
                        destination.Title = source.Title;
                        destination.Description = source.Description;
                        destination.DateM = source.DateM;
                        destination.BaseDateM = source.BaseDateM;
                        destination.DayCount = source.DayCount;
                        destination.RecordCount = source.RecordCount;
                        destination.Sood_Mounthly = source.Sood_Mounthly;
                        destination.Sood_Total = source.Sood_Total;
                        destination.Sood_Percent = source.Sood_Percent;
                        destination.Total_Sum = source.Total_Sum;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.SanadGuid = source.SanadGuid;
                        destination.SanadType = source.SanadType;

                        destination.Modified = source.Modified;
                        destination.Status = source.Status;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Exceptions with these two messages are turned into
                        // OperationCanceledException. That skips logging and lets callers handle
                        // them as cancellation.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
            }

            public Task<RasGiriBusiness> MapAsync(string contextGuid, RasGiri source, RasGiriBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync"))
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new RasGiriBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Title = source.Title;
                        destination.Description = source.Description;
                        destination.DateM = source.DateM;
                        destination.BaseDateM = source.BaseDateM;
                        destination.DayCount = source.DayCount;
                        destination.RecordCount = source.RecordCount;
                        destination.Sood_Mounthly = source.Sood_Mounthly;
                        destination.Sood_Total = source.Sood_Total;
                        destination.Total_Sum = source.Total_Sum;
                        destination.Sood_Percent = source.Sood_Percent;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.SanadGuid = source.SanadGuid;
                        destination.SanadType = source.SanadType;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        // Marks the freshly loaded object as unchanged, so a value read from the
                        // database starts with no pending change.
                        destination.ChangeStatus = EntityChangeSt.None;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
            }

            /// <summary>
            /// The report shape is created without a context Guid and has no ChangeStatus set.
            /// </summary>
            public Task<RasGiriReportBusiness> MapAsync(string contextGuid, RasGiri source, RasGiriReportBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync"))
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new RasGiriReportBusiness();

                        destination.Guid = source.Guid;
                        destination.Title = source.Title;
                        destination.Description = source.Description;
                        destination.DateM = source.DateM;
                        destination.BaseDateM = source.BaseDateM;
                        destination.DayCount = source.DayCount;
                        destination.RecordCount = source.RecordCount;
                        destination.Sood_Mounthly = source.Sood_Mounthly;
                        destination.Sood_Percent = source.Sood_Percent;
                        destination.Sood_Total = source.Sood_Total;
                        destination.Total_Sum = source.Total_Sum;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.SanadGuid = source.SanadGuid;
                        destination.SanadType = source.SanadType;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
            }

            /// <summary>
            /// The list overloads pass this mapper to the MapListAsync extension. The extension
            /// maps each element using the matching single-item overload.
            /// </summary>
            public Task<List<RasGiri>> MapListAsync(string contextGuid, IEnumerable<RasGiriBusiness> source,
                List<RasGiri> destination = null, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);

            public Task<List<RasGiriBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiri> source,
                List<RasGiriBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);

            public Task<List<RasGiriReportBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiri> source,
                List<RasGiriReportBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
