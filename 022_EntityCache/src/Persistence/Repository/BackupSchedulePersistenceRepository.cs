/*
 * Converts backup schedule records between the SQLite table and their business objects, copying
 * the guid, modified value, title, connection string, backup type, hour, creation date and backup
 * path. One private mapper object does the copying in both directions and is exposed through
 * MapFromDatabase and MapToDatabase. HasStatus and HasModified are overridden to report true for
 * this entity type. Dispose marks the repository disposed and releases the mapper, after which
 * both mapper properties return null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Entities are retrieved out of website database and need to be converted to the appropriate data models.
    /// </summary>
    public class BackupSchedulePersistenceRepository : PersistenceRepository<BackupScheduleBusiness, BackupSchedule>, IBackupScheduleRepository
    {
        private mapper Mapper { get; set; } = new mapper();
        public BackupSchedulePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Fixed at true for this entity type, overriding the base class value.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Also fixed at true; the mapper copies Modified in both directions, so the value survives
        /// a round trip.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Set once in Dispose and never cleared; within this class only Dispose reads it.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc  cref="BaseBusiness.Dispose()"/>
        public override void Dispose()
        {
            try
            {
                // Repeated calls return here; the flag is set before base.Dispose, so a base call
                // that throws is not attempted again.
                if (this.IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged rather than passed to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both properties return the same instance, which is null once Dispose has run.
        /// </summary>
        public override IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule> MapToDatabase => Mapper;

        #region Mapper

        private class mapper : IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule>, IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness>
        {
            public async Task<BackupSchedule> MapAsync(string contextGuid, BackupScheduleBusiness source, BackupSchedule destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Null in gives null out, even when a destination object was passed.
                if (source == null) return destination = null;
                try
                {
                    // A supplied destination is updated in place and returned; otherwise a fresh
                    // row is allocated.
                    destination = destination ?? new BackupSchedule();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.ConnectionString = source.ConnectionString;
                    destination.BackupType = source.BackupType;
                    destination.Houre = source.Houre;
                    destination.CreateDate = source.CreateDate;
                    destination.BackupPath = source.BackupPath;

                }
                catch (Exception ex)
                {
                    // Copy errors are logged and the partly filled destination is returned rather
                    // than null.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<BackupScheduleBusiness> MapAsync(string contextGuid, BackupSchedule source, BackupScheduleBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null) return destination = null;
                try
                {
                    destination = destination ?? new BackupScheduleBusiness(contextGuid);

                    // The context is written on every call, so a reused business object takes on
                    // the caller's context.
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
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Each list element is mapped through this same instance by MapperUtilities.
            /// </summary>
            public Task<List<BackupSchedule>> MapListAsync(string contextGuid, IEnumerable<BackupScheduleBusiness> source, List<BackupSchedule> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<BackupScheduleBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSchedule> source, List<BackupScheduleBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
