/*
 * Stores BackupTime records through the generic SQLite-backed PersistenceRepository, supplying a
 * nested mapper that converts between the BackupTimeBusiness and BackupTime types in both
 * directions. A single mapper instance serves as both MapFromDatabase and MapToDatabase. Mapping
 * copies Guid, Status, Modified, ParentId, DayOfWeek and DateTime, and also stamps the context
 * guid on business objects. Errors in Dispose and in mapping are logged rather than thrown.
 */
#region Using Directives

using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace EntityCache.Persistence.Repository
{
    #region Class BackupTimePersistenceRepository
    public class BackupTimePersistenceRepository : PersistenceRepository<BackupTimeBusiness, BackupTime>, IBackupTimeRepository
    {
        #region Public Constructors
        public BackupTimePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        #endregion

        #region Public Overrides
        /// <summary>
        /// Both flags are true, which matches the mapper carrying Status and Modified in both
        /// directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        #region Public Properties
        public bool IsDisposed { get; private set; }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            try
            {
                // Repeat calls return here, so base.Dispose runs at most once per instance; the
                // flag is set before the base call, so this holds even if the base call throws.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // After disposal MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller sees Dispose return
                // normally.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        #region Mapping
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// The same object implements both mapper interfaces, so one instance covers reads and
        /// writes.
        /// </summary>
        public override IItemAsyncMapper<BackupTime, BackupTimeBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupTimeBusiness, BackupTime> MapToDatabase => Mapper;

        #region Private Class - mapper
        private class mapper : IItemAsyncMapper<BackupTimeBusiness, BackupTime>, IItemAsyncMapper<BackupTime, BackupTimeBusiness>
        {
            #region Methods - MapAsync
            /// <summary>
            /// Marked async but awaits nothing, so it completes synchronously; contextGuid,
            /// tranName and token are not used in this direction.
            /// </summary>
            public async Task<BackupTime> MapAsync(string contextGuid, BackupTimeBusiness source, BackupTime destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was passed, and that
                    // destination is left unchanged.
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new BackupTime();

                    // Copies only these six fields; any other field on a supplied destination
                    // keeps its old value.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ParentId = source.ParentId;
                    destination.DayOfWeek = source.DayOfWeek;
                    destination.DateTime = source.DateTime;
                }
                catch (Exception ex)
                {
                    // After a failure the destination is still returned, possibly only partly
                    // filled.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<BackupTimeBusiness> MapAsync(string contextGuid, BackupTime source, BackupTimeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new BackupTimeBusiness(contextGuid);

                    // Set even when the constructor already received contextGuid, so a supplied
                    // destination is moved to the current context too.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ParentId = source.ParentId;
                    destination.DayOfWeek = source.DayOfWeek;
                    destination.DateTime = source.DateTime;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Each list overload delegates to MapperUtilities with this mapper for the per-item
            /// work; the cancellation token is not passed on.
            /// </summary>
            public Task<List<BackupTime>> MapListAsync(string contextGuid, IEnumerable<BackupTimeBusiness> source, List<BackupTime> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<BackupTimeBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupTime> source, List<BackupTimeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            #endregion
        }
        #endregion
        #endregion
    }
    #endregion
}
