/*
 * Stores and loads call-center queue log rows through the shared persistence base class. It
 * supplies only the mapping between the business object and the database entity. One private
 * mapper instance serves both directions, exposed as MapFromDatabase and MapToDatabase, and the
 * list methods hand that same instance on for per-item mapping. Dispose drops the mapper before
 * disposing the base, so both mapping properties return null afterwards.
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
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Crm
{
    internal class CallCenterQueueLogPersistenceRepository : PersistenceRepository<CallCenterQueueLogBusiness, CallCenterQueueLog>,
        ICallCenterQueueLogRepository
    {
        public override IItemAsyncMapper<CallCenterQueueLog, CallCenterQueueLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CallCenterQueueLogBusiness, CallCenterQueueLog> MapToDatabase => Mapper;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both overrides return false to the base repository; the mapper still copies StatusId and
        /// DateM as ordinary fields like the rest.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => false;
        private mapper Mapper { get; set; } = new mapper();

        public CallCenterQueueLogPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose runs, so a second call returns at once and
                // the base is disposed at most once per instance.
                if (IsDisposed) return;

                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures while disposing are logged here and not rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper : IItemAsyncMapper<CallCenterQueueLogBusiness, CallCenterQueueLog>,
            IItemAsyncMapper<CallCenterQueueLog, CallCenterQueueLogBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: reuses a passed destination or creates a new entity,
            /// then overwrites the seven queue fields; contextGuid, tranName and token are not
            /// read.
            /// </summary>
            public Task<CallCenterQueueLog> MapAsync(string contextGuid, CallCenterQueueLogBusiness source, CallCenterQueueLog destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // ReSharper disable once ExpressionIsAlwaysNull
                    if (source == null)
                    {
                        // A null source yields a completed task holding null rather than an
                        // exception, so callers must check the result.
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new CallCenterQueueLog();


                    destination.Guid = source.Guid;
                    destination.QueueGuid = source.QueueGuid;
                    destination.Position = source.Position;
                    destination.Count = source.Count;
                    destination.DateM = source.DateM;
                    destination.Action = source.Action;
                    destination.StatusId = source.StatusId;


                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Cancellations pass through the earlier catch unlogged; every other error is
                    // logged and then rethrown.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<CallCenterQueueLogBusiness> MapAsync(string contextGuid, CallCenterQueueLog source, CallCenterQueueLogBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new CallCenterQueueLogBusiness(contextGuid);

                    // ContextGuid is assigned even when a destination was passed in, so the result
                    // always carries the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.QueueGuid = source.QueueGuid;
                    destination.Position = source.Position;
                    destination.Count = source.Count;
                    destination.DateM = source.DateM;
                    destination.Action = source.Action;
                    destination.StatusId = source.StatusId;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// List mapping passes this instance to MapperUtilities as the item mapper; the token
            /// is not handed on.
            /// </summary>
            public Task<List<CallCenterQueueLog>> MapListAsync(string contextGuid, IEnumerable<CallCenterQueueLogBusiness> source, List<CallCenterQueueLog> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<CallCenterQueueLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallCenterQueueLog> source, List<CallCenterQueueLogBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
