/*
 * Maps backup schedule records between BackupScheduleBusiness objects and BackupSchedule rows for
 * the persistence base class. The nested mapper copies each schedule field in both directions and
 * serves as both MapFromDatabase and MapToDatabase. HasStatus and HasModified report true to the
 * base class, and the Modified value is carried through both mappings. Dispose releases the mapper
 * once and then hands off to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Entities;
using JallaLio.Entities.Uploader;
using JallaLio.Entities;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal partial class BackupSchedulePersistenceRepository : PersistenceRepository<BackupScheduleBusiness, BackupSchedule>, IBackupScheduleRepository, IRepository<BackupScheduleBusiness>, INoGuidRepository<BackupScheduleBusiness>
    {
        /// <summary>
        /// Shared by both mapping directions and set to null by Dispose, after which both mapping
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public BackupSchedulePersistenceRepository(ContextHolder db) : base(db)
        {

        }


        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// These tell the base repository that this entity has a status and a modified value; both
        /// return true in every case.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Guarded by IsDisposed, so only the first call clears the mapper and disposes the base;
        /// any exception is logged, not rethrown.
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
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
        }


        public override IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule> MapToDatabase => Mapper;
        /// <summary>
        /// Holds no state; each method copies the schedule fields across, one assignment at a time.
        /// </summary>
        private class mapper : IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule>, IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness>
        {
            /// <summary>
            /// Business to row. A null source gives null, a supplied destination is updated in
            /// place, and otherwise a new BackupSchedule is created. Only the fields assigned below
            /// reach the row.
            /// </summary>
            public Task<BackupSchedule> MapAsync(string contextGuid, BackupScheduleBusiness source, BackupSchedule destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jrp = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        destination = new BackupSchedule();
                    }
                    // Guid is taken from the business object, so the row keeps the identity
                    // assigned on the business side.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.ConnectionString = source.ConnectionString;
                    destination.BackupType = source.BackupType;
                    destination.Houre = source.Houre;
                    destination.CreateDate = source.CreateDate;
                    destination.BackupPath = source.BackupPath;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    // Cancellation or closed-connection messages become
                    // OperationCanceledException; any other error is logged and rethrown as is.
                    if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(x);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Row to business, with the same rules for null source and supplied destination.
            /// </summary>
            public Task<BackupScheduleBusiness> MapAsync(string contextGuid, BackupSchedule source, BackupScheduleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jrp = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        destination = new BackupScheduleBusiness(contextGuid);
                    }
                    // Set even when a destination is supplied, so a reused business object is
                    // tagged with the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.ConnectionString = source.ConnectionString;
                    destination.BackupType = source.BackupType;
                    destination.Houre = source.Houre;
                    destination.CreateDate = source.CreateDate;
                    destination.BackupPath = source.BackupPath;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(x);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Both list overloads go through MapperUtilities, with this mapper converting each
            /// item.
            /// </summary>
            public Task<List<BackupSchedule>> MapListAsync(string contextGuid, IEnumerable<BackupScheduleBusiness> source, List<BackupSchedule> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<BackupScheduleBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSchedule> source, List<BackupScheduleBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
