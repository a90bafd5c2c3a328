/*
 * Reads and removes CheckedSave rows in Global_ModelContext, filtered by report type and entity
 * guid, and converts them to and from CheckedSaveBusiness objects through one private mapper. Each
 * concrete query method fetches a context from the holder by transaction name. The read disposes
 * that context itself when no name is given. The delete methods require a name and only mark rows
 * for removal, so the save is left to whoever owns that transaction's context. Dispose drops the
 * mapper, so MapFromDatabase and MapToDatabase return null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Model;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Abstract because the delete keyed by detail guid is left to subclasses; everything else,
    /// including mapping, is shared here.
    /// </summary>
    internal abstract class CheckedSavePersistenceRepositoryBase : PersistenceRepository<CheckedSaveBusiness, CheckedSave>, ICheckedSaveRepository
    {
        public abstract Task<ReturnedSaveFuncInfo> DeleteAsync
            (checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, CancellationToken token, string tranName);
        /// <summary>
        /// The tryCount argument is not passed on; this overload simply forwards to the abstract
        /// delete with the remaining arguments.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName) => DeleteAsync(reportType, hesabGuid, detailGuid, token, tranName);
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// One instance serves both mapping directions, because the nested class implements both
        /// mapper interfaces.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public CheckedSavePersistenceRepositoryBase(ContextHolder db): base(db)
        {

        }
        public async Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync
            (checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            // When tranName is empty, the context belongs to this call and is disposed in the
            // finally block; with a name it stays open for the transaction that shares it.
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // ToList runs the query synchronously on this context, so rows are fully loaded
                // before the context can be disposed in finally.
                var result = dbContext.CheckedSaves.Where(q => q.ReportType == reportType && q.EntityGuid == hesabGuid);
                return await MapFromDatabase.MapListAsync(ContextGuid, result?.ToList(), null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Provider errors whose message says the user cancelled or the connection closed
                // are turned into OperationCanceledException, so callers see a cancellation and
                // nothing is logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                // Any other error is logged and then rethrown with `throw;`, which keeps its
                // original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync().ConfigureAwait(false); }
        }
        /// <summary>
        /// Removes at most one row: the first match within the inclusive range d1 to d2. The
        /// returned ReturnedSaveFuncInfo is new and left unfilled.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync
          (checkedTablReportType reportType, Guid tafsilGuid, DateTime d1, DateTime d2, CancellationToken token, string tranName)
        {
            // An empty name is rejected because the removal is only staged on the context and
            // needs a transaction that will later save it.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Both bounds are inclusive. If d2 is midnight of a day, a row stamped exactly at
                // that midnight matches, but one later that same day does not.
                var item = await dbContext.CheckedSaves.FirstOrDefaultAsync(q => q.ReportType == reportType && q.EntityGuid == tafsilGuid && q.DateM >= d1 && q.DateM <= d2, token).ConfigureAwait(false);
                // With no match, nothing is removed and the call still returns normally.
                if (item != null) dbContext.CheckedSaves.Remove(item);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Stages removal of every row for the report type and entity guid, with no date or detail
        /// filter.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync
            (checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName)
        {
            var monitor = new JaegerMonitor();
            try
            {
                // The check sits inside the try so the monitor is still disposed in finally when
                // it throws.
                if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var item = context.CheckedSaves.Where(q => q.ReportType == reportType && q.EntityGuid == hesabGuid)?.ToList();
                    // A non-null list always passes this test, so an empty result calls
                    // RemoveRange with nothing to remove.
                    if (item?.Count >= 0) context.CheckedSaves.RemoveRange(item);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
            finally
            { monitor?.Dispose(); }
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeat calls return at once. Errors from the base Dispose are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Both properties return the same Mapper, so after Dispose both return null.
        /// </summary>
        public override IItemAsyncMapper<CheckedSave, CheckedSaveBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CheckedSaveBusiness, CheckedSave> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<CheckedSaveBusiness, CheckedSave>, IItemAsyncMapper<CheckedSave, CheckedSaveBusiness>
        {
            /// <summary>
            /// A null source gives a null result. A supplied destination has its fields overwritten
            /// in place; otherwise a new entity is created. The work is synchronous and comes back
            /// as a completed task.
            /// </summary>
            public Task<CheckedSave> MapAsync(string contextGuid, CheckedSaveBusiness source, CheckedSave destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null) destination = new CheckedSave();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.EntityGuid = source.EntityGuid;
                    destination.IsDebit = source.IsDebit;
                    destination.ReportType = source.ReportType;
                    destination.DateM = source.DateM;
                    destination.DetailGuid = source.DetailGuid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Same field copy in reverse; a new business object receives contextGuid through its
            /// constructor.
            /// </summary>
            public Task<CheckedSaveBusiness> MapAsync(string contextGuid, CheckedSave source, CheckedSaveBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null) destination = new CheckedSaveBusiness(contextGuid);
                    // ContextGuid is set again so that a supplied destination also carries the
                    // caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.EntityGuid = source.EntityGuid;
                    destination.IsDebit = source.IsDebit;
                    destination.ReportType = source.ReportType;
                    destination.DateM = source.DateM;
                    destination.DetailGuid = source.DetailGuid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<CheckedSave>> MapListAsync(string contextGuid, IEnumerable<CheckedSaveBusiness> source, List<CheckedSave> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast picks which of the two interface implementations the list extension
                // uses, since this class implements both directions.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<CheckedSaveBusiness, CheckedSave>)this, destination, tranName, 20);
            }
            public Task<List<CheckedSaveBusiness>> MapListAsync(string contextGuid, IEnumerable<CheckedSave> source, List<CheckedSaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<CheckedSave, CheckedSaveBusiness>)this, destination, tranName, 20);
            }
        }
    }
}
