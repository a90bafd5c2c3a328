/*
 * Reads visitor areas from an Entity Framework Core context and converts between the database
 * entity VisitorArea and the business object VisitorAreaBusiness. Each read method gets a context
 * from dbContext.GetContextAsync(tranName), casts it to Acc_ModelContext, runs one query inside a
 * JaegerMonitor block and maps the result through the single private mapper that both
 * MapFromDatabase and MapToDatabase return. The context is disposed only when tranName is null or
 * empty, so a context that belongs to a named transaction stays open for the caller. Errors follow
 * one pattern: cancellations are rethrown, messages about user cancellation or a closed connection
 * become OperationCanceledException, and anything else is logged through WebErrorLog and rethrown.
 */
using EntityCache.Core.Repository;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Read repository for visitor areas, built on the generic sync repository with
    /// VisitorAreaBusiness as the business type and VisitorArea as the stored entity.
    /// </summary>
    class VistorAreaPersistenceRepository : PersistenceSyncRepository<VisitorAreaBusiness, VisitorArea>, IVistorAreaRepository
    {
        /// <summary>
        /// Fixed answers to the base class: this repository reports no status support but does
        /// report a modified value.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => true;
        /// <summary>
        /// Set by Dispose so that a second call returns early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping directions return the same instance; after Dispose it is null, so these
        /// properties then return null.
        /// </summary>
        public override IItemAsyncMapper<VisitorArea, VisitorAreaBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<VisitorAreaBusiness, VisitorArea> MapToDatabase { get => Mapper; }
        #region Constructors
        public VistorAreaPersistenceRepository(ContextHolder db) : base(db) { }
        #endregion
        #region Mapper
        mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// One class serves both directions, and the compiler picks the MapAsync or MapListAsync
        /// overload from the source type.
        /// </summary>
        private class mapper : IItemAsyncMapper<VisitorAreaBusiness, VisitorArea>, IItemAsyncMapper<VisitorArea, VisitorAreaBusiness>
        {
            /// <summary>
            /// Maps a business object onto an entity synchronously and wraps the result in a
            /// completed task; a null source gives a null result, a null destination gets a new
            /// VisitorArea, and a given destination is overwritten field by field.
            /// </summary>
            public Task<VisitorArea> MapAsync(String contextGuid, VisitorAreaBusiness source, VisitorArea destination = null, String tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new VisitorArea();
                     destination.Level = source.Level;
                     // Description, HostRefrenced, DeliveryMessage and DeliveryShortMessage are
                     // coalesced to an empty string, so a null Description in the business object
                     // is stored as "" rather than null.
                     destination.Description = source.Description??"";
                     destination.Name = source.Name;
                     destination.Status = source.Status;
                     destination.Guid = source.Guid;
                     destination.Modified = source.Modified;
                     destination.ParentGuid = source.ParentGuid;
                     destination.FullCode = source.FullCode;
                     destination.Code = source.Code;
                     destination.ServerStatus = source.ServerStatus;
                     destination.HostRefrenced = source.HostRefrenced??"";
                     destination.DeliveryDate = source.DeliveryDate;
                     destination.DeliveryId = source.DeliveryId;
                     destination.DeliveryMessage = source.DeliveryMessage??"";
                     destination.DeliveryShortMessage = source.DeliveryShortMessage??"";
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Provider errors are recognised by their message text and turned into
                    // cancellations, so callers see one exception type for an aborted operation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Maps an entity back to a business object; unlike the other direction, strings are
            /// copied as they are, so null stays null.
            /// </summary>
            public Task<VisitorAreaBusiness> MapAsync(String contextGuid, VisitorArea source, VisitorAreaBusiness destination = null, String tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new VisitorAreaBusiness(contextGuid);
                     // Set even when the caller supplies a destination, so the result always
                     // carries the contextGuid passed here.
                     destination.ContextGuid = contextGuid;
                     destination.Description = source.Description;
                     destination.Name = source.Name;
                     destination.Status = source.Status;
                     destination.Guid = source.Guid;
                     destination.Modified = source.Modified;
                     destination.Code = source.Code;
                     destination.FullCode = source.FullCode;
                     destination.ParentGuid = source.ParentGuid;
                     destination.Level = source.Level;
                     destination.ServerStatus = source.ServerStatus;
                     destination.HostRefrenced = source.HostRefrenced;
                     destination.DeliveryDate = source.DeliveryDate;
                     destination.DeliveryId = source.DeliveryId;
                     destination.DeliveryMessage = source.DeliveryMessage;
                     destination.DeliveryShortMessage = source.DeliveryShortMessage;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// List mapping hands each item to this mapper through the shared MapListAsync
            /// extension, with at most 20 mapping tasks running at once.
            /// </summary>
            public Task<List<VisitorArea>> MapListAsync(String contextGuid, IEnumerable<VisitorAreaBusiness> source, List<VisitorArea> destination = null, String tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            public Task<List<VisitorAreaBusiness>> MapListAsync(String contextGuid, IEnumerable<VisitorArea> source, List<VisitorAreaBusiness> destination = null, String tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }
        #endregion
        #region Read Functions
        /// <summary>
        /// Finds the first area with the given code under the given parent, or returns null when
        /// none matches.
        /// </summary>
        public async Task<VisitorAreaBusiness> GetAsync(long code, Guid? parentGuid, CancellationToken token, string tranName)
        {
            // The context is fetched and cast before the try block, so a failure here is neither
            // logged nor converted.
            BaseModelContext m = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext)m;
            using (new JaegerMonitor())
            {
                try
                {
                    // Guid.Empty is treated as no parent, so a call with code 105 and Guid.Empty
                    // matches the top-level row with code 105 whose ParentGuid is null.
                    if (parentGuid.HasValue && parentGuid == Guid.Empty)
                        parentGuid = null;
                    var data = await db.VisitorAreas.
                        FirstOrDefaultAsync(x => x.Code == code && x.ParentGuid == parentGuid, token).ConfigureAwait(false);
                    if (data == null) return null;
                    // A fresh business object is passed as destination, so the result is never
                    // shared with another caller.
                    return await MapFromDatabase.MapAsync(ContextGuid, data, new VisitorAreaBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException) { throw; }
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
                    // With a transaction name the context belongs to that transaction and must
                    // stay open for later calls in it.
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Wrapping the bool in bool? means this overload always filters by status.
        /// </summary>
        public Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName) => GetAllAsync(parentGuid, (bool?)status, token, tranName);
        /// <summary>
        /// A null status skips the status filter, and a null or empty parent skips the parent
        /// filter, so GetAllAsync(null, null, ...) returns every area at every level; here
        /// Guid.Empty means no filter, whereas GetAsync reads it as the root.
        /// </summary>
        public async Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool? status, CancellationToken token, string tranName)
        {
            BaseModelContext m = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext)m;
            using (new JaegerMonitor())
            {
                try
                {
                    IQueryable<VisitorArea> data = db.VisitorAreas;
                    if (status != null)
                        data = data.Where(q => q.Status == status.Value);
                    if (parentGuid != null && parentGuid != Guid.Empty)
                        data = data?.Where(q => q.ParentGuid == parentGuid);
                    // The query runs while the list is mapped, and the await finishes before the
                    // finally block can dispose the context.
                    return await MapFromDatabase.MapListAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);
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
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Widens the level to short? so both overloads share one query.
        /// </summary>
        public Task<long> GetNextCodeAsync(short level, CancellationToken token, string tranName) => GetNextCodeAsync((short?)level, token, tranName);
        public async Task<Int64> GetNextCodeAsync(Int16? level, CancellationToken token, string tranName)
        {
            BaseModelContext m = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext)m;
            using (new JaegerMonitor())
            {
                try
                {
                    // All areas at the given level are considered, active or not, and a null level
                    // is treated as level 0.
                    var lastId = await db.VisitorAreas.Where(x => (x.Level == (level ?? 0)))
                        .OrderByDescending(x => x.Code)
                        .Take(1)
                        .FirstOrDefaultAsync(token).ConfigureAwait(false);
                    // When the level has no area yet, numbering starts at 100.
                    if (lastId == null)
                        return 100;
                    // The next code is the highest code plus one, for example 105 gives
                    // 106.
                    return lastId.Code + 1;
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
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Always throws; children of an area are not read through this repository.
        /// </summary>
        public Task<IEnumerable<VisitorAreaBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName) => throw new NotImplementedException("Please Use Cache");

        /// <summary>
        /// Finds the first area whose name matches exactly, at any level and under any parent, or
        /// returns null.
        /// </summary>
        public async Task<VisitorAreaBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext m = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext)m;
            using (new JaegerMonitor())
            {
                try
                {
                    var data = await db.VisitorAreas.
                        FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    if (data == null) return null;
                    return await MapFromDatabase.MapAsync(ContextGuid, data, new VisitorAreaBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException) { throw; }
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
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Safe to call more than once; the first call clears the mapper and disposes the base, and
        /// any error it raises is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
