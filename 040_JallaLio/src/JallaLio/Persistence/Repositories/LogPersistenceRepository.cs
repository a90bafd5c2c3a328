/*
 * Stores and reads log entries through Entity Framework. A nested mapper copies the same fields
 * between LogBusiness objects and LogTable rows in both directions, and the repository hands it to
 * the base class through MapFromDatabase and MapToDatabase. Each query method gets a context from
 * dbContext keyed by tranName. When tranName is empty the method disposes that context itself;
 * otherwise the context is left open for the caller's transaction. RemoveAllByDateAsync marks
 * matching rows for deletion without saving, and reports failures in its returned
 * ReturnedSaveFuncInfo instead of throwing.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using JallaLio.Model;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class LogPersistenceRepository : PersistenceRepository<LogBusiness, LogTable>, ILogRepository
    {
        /// <summary>
        /// A single instance serves both mapping directions. Each direction copies Guid, Status,
        /// Modified, DateM, Message, UserDescription and LogPart.
        /// </summary>
        private class mapper : IItemAsyncMapper<LogBusiness, LogTable>, IItemAsyncMapper<LogTable, LogBusiness>
        {
            public mapper()
            { }

            public Task<LogTable> MapAsync(string contextGuid, LogBusiness source, LogTable? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    // A null source gives a completed task holding null rather than an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination passed in by the caller is updated in place, so an entity the
                    // context already tracks keeps its identity. Otherwise a new row is created.
                    if (destination == null)
                        destination = new LogTable();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Message = source.Message;
                    destination.UserDescription = source.UserDescription;
                    destination.LogPart = source.LogPart;
                }
                catch (Exception exp)
                {
                    // The exception is logged and then rethrown unchanged, so callers still see
                    // the original error.
                    Log.Error(exp, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<LogBusiness> MapAsync(string contextGuid, LogTable source, LogBusiness? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid is set again below even when the caller supplies the
                    // destination, so a reused object always takes the current context.
                    if (destination == null)
                        destination = new LogBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Message = source.Message;
                    destination.UserDescription = source.UserDescription;
                    destination.LogPart = source.LogPart;
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<LogTable>> MapListAsync(string contextGuid, IEnumerable<LogBusiness> source, List<LogTable>? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping is delegated to MapperUtilities with this mapper as the per-item
                // mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<LogBusiness>> MapListAsync(string contextGuid, IEnumerable<LogTable>? source, List<LogBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        private mapper Mapper { get; set; } = new mapper();

        internal LogPersistenceRepository(ContextHolder db) : base(db)
        { }

        public async Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(DateTime date, short tryCount, CancellationToken token, string tranName)
        {
            // A transaction name is required because the removal runs on the caller's transaction
            // context, which this method neither saves nor disposes.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var tmpDataModel = (await dbContext.GetContextAsync(tranName)) as Global_ModelContext;
                // DateM is matched by exact equality, so a date carrying a time part only removes
                // rows stamped with that same time. RemoveRange only marks the rows as deleted;
                // they are removed when the context is saved.
                tmpDataModel.Log.RemoveRange(tmpDataModel.Log?.Where(e => e.DateM == date).ToList());
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        public async Task<IEnumerable<LogBusiness>?> GetAllWithOutCacheAsync(bool? status, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block, so the finally block below always has a
            // context to dispose.
            var baseModelContext = await dbContext.GetContextAsync(tranName);
            var localModelContext = baseModelContext as Global_ModelContext;

            using var monitor = new JaegerMonitor();
            try
            {
                var query = localModelContext.Log as IQueryable<LogTable>;

                // A null status means no filter. True or false keeps only rows with that status.
                if (status != null)
                    query = query.Where(q => q.Status == status);

                // An empty result returns null rather than an empty list. Any() runs as its own
                // query before ToListAsync, so a non-empty result costs two round trips.
                if (query == null || !query.Any())
                    return null;

                return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token), null, tranName, token);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                // With no transaction name, this call owns the context and disposes it. A named
                // transaction's context stays open for later work.
                if (string.IsNullOrEmpty(tranName))
                    await localModelContext.DisposeAsync();
            }
        }

        public async Task<IEnumerable<LogBusiness>?> GetAllAsync(LogPartEnum part, bool? status, CancellationToken token, string tranName)
        {
            var baseModelContext = await dbContext.GetContextAsync(tranName);
            var localModelContext = baseModelContext as Global_ModelContext;

            using var monitor = new JaegerMonitor();
            try
            {
                // Rows are narrowed to the requested LogPart first, then optionally by status, in
                // the same way as GetAllWithOutCacheAsync.
                var query = localModelContext.Log?.Where(q => q.LogPart == part) as IQueryable<LogTable>;

                if (status != null)
                    query = query?.Where(q => q.Status == status);

                if (query == null || !query.Any())
                    return null;

                return await MapFromDatabase.MapListAsync(ContextGuid, await (query?.ToListAsync(token)), null, tranName, token);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await localModelContext.DisposeAsync();
            }
        }

        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                // Repeated calls return early. Any exception during disposal is logged and
                // swallowed.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // After disposal, both mapping properties return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Returns true, matching the Status field that the mapper copies.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true, matching the Modified field that the mapper copies.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This property and MapToDatabase return the same mapper instance.
        /// </summary>
        public override IItemAsyncMapper<LogTable, LogBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<LogBusiness, LogTable> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// No synchronous mapper exists, so reading this property always throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<LogTable, LogBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
