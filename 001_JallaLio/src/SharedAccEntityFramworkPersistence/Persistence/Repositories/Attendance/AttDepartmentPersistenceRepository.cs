/*
 * Loads attendance departments from the database and converts them between the stored
 * AttDepartment entity and the AttDepartmentBusiness model. The repository builds on
 * PersistenceSyncRepository and gives it one nested mapper instance for both directions. GetAsync
 * uses that mapper to turn a row found by name into a business object. GetAsync gets its context
 * by transaction name and disposes it at the end only when no name was given. Dispose clears the
 * mapper, so both mapping properties return null afterwards.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal class AttDepartmentPersistenceRepository : PersistenceSyncRepository<AttDepartmentBusiness, AttDepartment>, IAttDepartmentRepository
    {
        bool _isDisposed;
        /// <summary>
        /// A single instance implements both mapping interfaces, so MapFromDatabase and
        /// MapToDatabase below return the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<AttDepartment, AttDepartmentBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AttDepartmentBusiness, AttDepartment> MapToDatabase => Mapper;
        /// <summary>
        /// Both report true to the base repository, and the mapper copies Status and Modified in
        /// each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// True once either this class or the base has been disposed.
        /// </summary>
        public bool IsDisposed { get => base.IsDisposed || _isDisposed; }

        public AttDepartmentPersistenceRepository(ContextHolder db) : base(db) { }

        public override void Dispose()
        {
            try
            {
                // Guards against a second call, which would otherwise run base.Dispose again.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<AttDepartmentBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The cast assumes the holder returns an Att_ModelContext. Any other context type
            // throws InvalidCastException here, before the try block, so the finally that disposes
            // the context does not run.
            var db = (Att_ModelContext)dbContext;
            try
            {
                // Matches on Name only. When several rows share a name, whichever row the database
                // returns first is used, and no match returns null.
                var department = await db.AttDepartments.FirstOrDefaultAsync(q => q.Name == name).ConfigureAwait(false);
                if (department == null)
                {
                    return null;
                }

                // The repository's ContextGuid is stamped on the resulting business model.
                var model = await MapFromDatabase.MapAsync(ContextGuid, department, tranName: tranName, token: token).ConfigureAwait(false);

                return model;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // These two messages are treated as cancellation, and the caller gets a new
                // OperationCanceledException without any logging. Any other error is logged and
                // rethrown unchanged. For example, a connection closed mid-query reaches the
                // caller as cancellation rather than as the original exception.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context is left open for later calls under that
                // name. Without one, it is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }


        /// <summary>
        /// Copies fields one by one in both directions. Errors are logged and swallowed, so a
        /// failing map returns the destination filled only up to the field that failed.
        /// </summary>
        class mapper : IItemAsyncMapper<AttDepartmentBusiness, AttDepartment>, IItemAsyncMapper<AttDepartment, AttDepartmentBusiness>
        {

            public Task<AttDepartment> MapAsync(string contextGuid, AttDepartmentBusiness source, AttDepartment destination = null, string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    // A null source always yields null, even when a destination object was
                    // supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new AttDepartment();
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AdminGuid = source.AdminGuid;
                    destination.CreatedDate = source.CreatedDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // When source.MetaData is null, a supplied destination keeps its previous
                    // MetaData text instead of being cleared.
                    if (source.MetaData != null)
                        destination.MetaData = Json.ToStringJson(source.MetaData);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return Task.FromResult(destination);
            }

            public Task<AttDepartmentBusiness> MapAsync(string contextGuid, AttDepartment source, AttDepartmentBusiness destination = null, string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new AttDepartmentBusiness(contextGuid);
                    // Assigned again here so that a supplied destination created under another
                    // context takes this call's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AdminGuid = source.AdminGuid;
                    destination.CreatedDate = source.CreatedDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // A null or empty column leaves the business MetaData untouched. Malformed
                    // JSON throws inside the try and is logged, which leaves MetaData unset.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = Json.FromJson<PacketParser.Entities.MetaData.Attendance.AttDepartmentMetaData>(source.MetaData);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return Task.FromResult(destination);
            }

            public Task<List<AttDepartment>> MapListAsync(string contextGuid, IEnumerable<AttDepartmentBusiness> source, List<AttDepartment> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Delegates to the shared list helper and passes this mapper to handle each item.
                // The cancellation token is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AttDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<AttDepartment> source, List<AttDepartmentBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
