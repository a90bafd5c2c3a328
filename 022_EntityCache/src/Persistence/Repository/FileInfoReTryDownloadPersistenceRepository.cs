/*
 * Reads and updates SQLite rows for files whose download is to be retried, and converts them to
 * and from business objects. Each query method checks the disposed flag, reads through
 * AsyncConnection and passes the rows to the nested mapper via MapFromDatabase. Any failure other
 * than ThreadAbortException is logged and gives a null result. GetAllForDownloadAsync first
 * deletes rows that have reached ten retries, holding the shared database semaphore. It then
 * returns the rows still due, and retries the whole step after a one-second pause if it fails.
 * Dispose sets a flag that makes later calls throw ObjectDisposedException, and it drops the
 * mapper.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class FileInfoReTryDownloadPersistenceRepository : PersistenceRepository<FileInfoReTryDownloadBusiness, FileInfoReTryDownload>, IFileInfoReTryDownloadRepository
    {
        public FileInfoReTryDownloadPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #region Fields

        /// <summary>
        /// Both flags are true; the entity carries Status and Modified values, and the mapper
        /// copies them in each direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// A single mapper instance serves both directions. After Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Methods

        /// <summary>
        /// Returns every row of the given part, with no retry-count or due-time filter. The list is
        /// empty when no row matches; the result is null only when the read or mapping fails.
        /// </summary>
        public async Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor oJaegerMonitor = new JaegerMonitor();

            try
            {
                var source = await AsyncConnection.Table<FileInfoReTryDownload>()
                    .Where(x => x.Part == part).ToListAsync().ConfigureAwait(false);

                return await MapFromDatabase.MapListAsync(ContextGuid, source, new List<FileInfoReTryDownloadBusiness>())
                    .ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown before the general catch below can log it and
                // swallow it.
                throw;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return null;
        }

        /// <summary>
        /// Matches file name, part and sub-directory together. When no row matches,
        /// FirstOrDefaultAsync yields null and the mapper turns that into a null result.
        /// </summary>
        public async Task<FileInfoReTryDownloadBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor oJaegerMonitor = new JaegerMonitor();

            try
            {
                var source = await AsyncConnection.Table<FileInfoReTryDownload>()
                    .FirstOrDefaultAsync(p => p.FileName == name && p.Part == part && p.SubDirectory == subDirectory).ConfigureAwait(false);

                return await MapFromDatabase.MapAsync(ContextGuid, source)
                    .ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return null;
        }

        /// <summary>
        /// Returns rows that are due for another attempt. tryCount is the number of extra attempts
        /// after a failure: with tryCount 2, a call that fails every time runs three times, waiting
        /// one second before each retry, then logs the error and returns null.
        /// </summary>
        public async Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor oJaegerMonitor = new JaegerMonitor();

            try
            {
                try
                {
                    // The delete holds the shared DbSemaphore, the same lock the full-text word
                    // save holds around its write. The read that follows runs without it.
                    await Locks.DbSemaphore.WaitAsync().ConfigureAwait(false);
                    // Rows with ReTryCount of 10 or more are removed for good, so the table
                    // shrinks each time this runs.
                    await AsyncConnection.Table<FileInfoReTryDownload>()
                        .DeleteAsync(p => p.ReTryCount >= 10)
                        .ConfigureAwait(false);
                }
                finally
                {
                    // Released in finally, so a failed delete frees the semaphore before the outer
                    // catch waits and retries. Otherwise the retry's WaitAsync would wait on a
                    // lock this call still holds.
                    Locks.DbSemaphore.Release();
                }

                // The ReTryCount < 10 test repeats the purge rule, so rows written at 10 or above
                // after the delete are still left out. NextTryCount is compared with local time.
                var source = await AsyncConnection.Table<FileInfoReTryDownload>()
                    .Where(p => p.ReTryCount < 10 && p.NextTryCount < DateTime.Now)
                    .ToListAsync()
                    .ConfigureAwait(false);

                return await MapFromDatabase.MapListAsync(ContextGuid, source, new List<FileInfoReTryDownloadBusiness>())
                    .ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000).ConfigureAwait(false);
                    // Each retry recurses with one fewer attempt and takes the semaphore again;
                    // only the final failure is logged.
                    return await GetAllForDownloadAsync((short)(tryCount - 1), tranName);
                }
                ex.StartLog();
            }
            return null;
        }

        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at the flag check. Exceptions from base disposal are logged, not
        /// rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before cleanup starts, so a method called during base.Dispose
                // already sees the object as disposed.
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex0)
            {
                ex0.StartLog();
            }
        }

        #endregion

        #region Mapper
        public override IItemAsyncMapper<FileInfoReTryDownload, FileInfoReTryDownloadBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownload> MapToDatabase => Mapper;

        private class mapper :
            IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownload>,
            IItemAsyncMapper<FileInfoReTryDownload, FileInfoReTryDownloadBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives null even when a destination was
            /// passed; otherwise a passed destination is filled in place. Crc and FileLen are
            /// awaited from the business object, and LocalFullPath stores what GetLocalFilePath
            /// returns.
            /// </summary>
            public async Task<FileInfoReTryDownload> MapAsync(
                    string contextGuid,
                    FileInfoReTryDownloadBusiness source,
                    FileInfoReTryDownload destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return (destination = null);

                    if (destination == null)
                        destination = new FileInfoReTryDownload();

                    destination.Guid = source.Guid;
                    destination.Crc = await source.GetCrcAsync().ConfigureAwait(false);
                    destination.FileLen = await source.GetFileLenAsync().ConfigureAwait(false);
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    destination.LocalFullPath = source.GetLocalFilePath();
                    destination.FullPath = source.FullPath;
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    destination.ReTryCount = source.ReTryCount;
                    destination.NextTryCount = source.NextTryCount;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                // After a logged exception, the destination is returned with only the fields set
                // before the failure.
                return destination;
            }

            /// <summary>
            /// Entity-to-business direction. Crc and FileLen go in through SetCrc and SetFileLen,
            /// and the stored LocalFullPath is not copied back.
            /// </summary>
            public async Task<FileInfoReTryDownloadBusiness> MapAsync(
                string contextGuid,
                FileInfoReTryDownload source,
                FileInfoReTryDownloadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return (destination = null);

                    if (destination == null)
                        destination = new FileInfoReTryDownloadBusiness(contextGuid);

                    // Assigned again because a caller-supplied destination skips the constructor
                    // that takes contextGuid.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.SetCrc(source.Crc);
                    destination.SetFileLen(source.FileLen);
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    destination.FullPath = source.FullPath;
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    destination.ReTryCount = source.ReTryCount;
                    destination.NextTryCount = source.NextTryCount;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                return destination;
            }

            public Task<List<FileInfoReTryDownload>> MapListAsync(string contextGuid, IEnumerable<FileInfoReTryDownloadBusiness> source,
                List<FileInfoReTryDownload> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list forms hand the work to MapperUtilities, with this instance as the
                // mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<FileInfoReTryDownloadBusiness>> MapListAsync(string contextGuid, IEnumerable<FileInfoReTryDownload> source,
                List<FileInfoReTryDownloadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(short tryCount, CancellationToken token, string tranName = null) => GetAllForDownloadAsync(tryCount, tranName);
        public Task<FileInfoReTryDownloadBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName = null) => GetAsync(name, subDirectory, part, tranName);
        public Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName = null) => GetFilesByPartAsync(part, tranName);

    }
}
