/*
 * Translates backup log records between the SQLite table and their business objects, and adds a
 * lookup by file id and checksum plus a delete of the whole table. One private mapper instance
 * does the copying in both directions and is handed to the base repository through MapFromDatabase
 * and MapToDatabase. GetAsync reads one row through the async connection and passes it through
 * that mapper, while RemoveAllAsync clears the table. Dispose sets IsDisposed and drops the
 * mapper, after which both public operations throw ObjectDisposedException, so it has to come
 * last.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Entities are retrieved out of website database and need to be converted to the appropriate data models.
    /// </summary>
    public class BackupLogPersistenceRepository : PersistenceNoGuidRepository<BackupLogBusiness, BackupLog>, IBackupLogRepository
    {
        /// <summary>
        /// Serves as both the database-to-business and business-to-database mapper; Dispose sets it
        /// to null, so both mapper properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public BackupLogPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #region Methods - Mapping

        #region Public - Mapping

        public async Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, string tranName)
        {
            // Checked before any work, so a call after Dispose fails at once instead of reaching
            // the null mapper inside the try and coming back as a logged null.
            if (this.IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    // Matches on file id and total checksum together; when no row matches, data is
                    // null, and when several match only the first row the query yields is used.
                    var data = await this.AsyncConnection.Table<BackupLog>().FirstOrDefaultAsync(f => f.FileId == fileId && f.TotalCrc == crc);
                    // A null row maps to null, so a missing record reaches the caller as null
                    // rather than as an exception.
                    return await MapFromDatabase.MapAsync(this.ContextGuid, data);
                }
                catch (Exception ex)
                {
                    // Any failure in the query or the mapping is logged and also yields null, so
                    // from the result alone a caller cannot tell an error from a missing row.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        #endregion

        public bool IsDisposed { get; private set; }

        /// <inheritdoc  cref="BaseBusiness.Dispose()"/>
        public override void Dispose()
        {
            try
            {
                // Makes repeated Dispose calls no-ops; the flag is set before base.Dispose, so
                // even if that call throws, a later Dispose still returns here.
                if (this.IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors raised during disposal are logged rather than rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Deletes every backup log row in one call and reports the outcome through the returned
        /// info object instead of throwing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, string tranName)
        {
            if (this.IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor(nameof(RemoveAllAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    await this.AsyncConnection.DeleteAllAsync<BackupLog>();
                }
                catch (Exception ex)
                {
                    // A failed delete is recorded in the result, so the caller must inspect the
                    // returned info to learn that the table was not cleared.
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Both directions resolve to the same mapper object, which implements both interfaces; the
        /// source type of each MapAsync call picks the overload.
        /// </summary>
        public override IItemAsyncMapper<BackupLog, BackupLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupLogBusiness, BackupLog> MapToDatabase => Mapper;

        #region Mapper

        private class mapper : IItemAsyncMapper<BackupLogBusiness, BackupLog>, IItemAsyncMapper<BackupLog, BackupLogBusiness>
        {
            public async Task<BackupLog> MapAsync(string contextGuid, BackupLogBusiness source, BackupLog destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // A null source gives a null result in either direction, whatever destination was
                // passed in.
                if (source == null) return destination = null;
                try
                {
                    // A supplied destination is overwritten in place and returned; otherwise a new
                    // row object is created.
                    destination = destination ?? new BackupLog();

                    destination.Id = source.Id;
                    destination.DPId = source.DPId;
                    destination.FileId = source.FileId;
                    destination.LastBackup = source.LastBackup;
                    destination.Status = source.Status;
                    destination.Path = source.Path;
                    destination.LastStateChange = source.LastStateChange;
                    destination.Message = source.Message;
                    destination.RetryCount = source.RetryCount;
                    destination.TotalCrc = source.TotalCrc;
                    destination.URL = source.URL;
                    destination.FileName = source.FileName;
                    destination.BackupType = source.BackupType;
                    destination.IsDelete = source.IsDelete;

                }
                catch (Exception ex)
                {
                    // If a copy throws, the error is logged and the partly filled destination is
                    // still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<BackupLogBusiness> MapAsync(string contextGuid, BackupLog source, BackupLogBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null) return destination = null;
                try
                {
                    destination = destination ?? new BackupLogBusiness(contextGuid);

                    // The business object receives the caller's context on every call, including
                    // when an existing destination is reused.
                    destination.ContextGuid = contextGuid;
                    destination.Id = source.Id;
                    destination.DPId = source.DPId;
                    destination.FileId = source.FileId;
                    destination.LastBackup = source.LastBackup;
                    destination.Status = source.Status;
                    destination.Path = source.Path;
                    destination.LastStateChange = source.LastStateChange;
                    destination.Message = source.Message;
                    destination.RetryCount = source.RetryCount;
                    destination.TotalCrc = source.TotalCrc;
                    destination.URL = source.URL;
                    destination.FileName = source.FileName;
                    destination.BackupType = source.BackupType;
                    destination.IsDelete = source.IsDelete;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// MapperUtilities maps each list element with this same instance as the per-item
            /// converter.
            /// </summary>
            public Task<List<BackupLog>> MapListAsync(string contextGuid, IEnumerable<BackupLogBusiness> source, List<BackupLog> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<BackupLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupLog> source, List<BackupLogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName = null) => GetAsync(fileId, crc, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, CancellationToken token, string tranName = null) => RemoveAllAsync(tryCount, tranName);

    }
}
