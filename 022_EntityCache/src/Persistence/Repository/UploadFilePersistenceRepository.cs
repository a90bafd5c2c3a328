/*
 * Stores upload-file records in a SQLite table through sqlite-net and turns them into business
 * objects for the entity cache. Lookups by checksum or file id read one row and pass it through
 * the nested mapper, which copies the same fields in both directions. Whether a file is fully sent
 * is judged from its separate part rows. Each public query first checks IsDisposed, wraps its work
 * in a JaegerMonitor, and logs and swallows database errors, returning null or false. Dispose
 * drops the mapper, so MapFromDatabase and MapToDatabase return null afterwards.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    public class UploadFilePersistenceRepository:
        PersistenceRepository<UploadFileBusiness, UploadFile>, IUploadFileRepository
    {
        /// <summary>
        /// The entity has Status and Modified fields, which the mapper copies in both directions;
        /// these overrides report that to the base repository.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #region Mapper

        /// <summary>
        /// The single mapper instance serves both directions; it is set to null on Dispose, after
        /// which both mapper properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public UploadFilePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #endregion Mapper

        public async Task<UploadFileBusiness> GetAsync(long crc, string traName)
        {
            // The disposed check sits outside the try, so ObjectDisposedException reaches the
            // caller instead of being logged and turned into null.
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            using (JaegerMonitor watch = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    // Returns the first row whose Crc matches; with no ORDER BY, when several rows
                    // share a checksum SQLite decides which one comes back. With no match, data is
                    // null and the mapper returns null.
                    UploadFile data = await AsyncConnection.Table<UploadFile>().FirstOrDefaultAsync(w => w.Crc == crc);
                    return await MapFromDatabase.MapAsync(ContextGuid, data);
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the disposed flag and reported as null, the same
                    // result as a missing row, so callers cannot tell the two apart.
                    Serilog.Log.Error(ex, $"IsDisposed:{IsDisposed}");
                    return null;
                }
            }
        }

        public async Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, string traName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            using (JaegerMonitor watch = new JaegerMonitor(nameof(GetByFileIdAsync)))
            {
                try
                {
                    // Matches on the Id field, not the Guid field; a missing row gives null
                    // through the mapper.
                    UploadFile data = await AsyncConnection.Table<UploadFile>().FirstOrDefaultAsync(w => w.Id == fileid);
                    return await MapFromDatabase.MapAsync(ContextGuid, data);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public async Task<bool> IsSentCompleteAsync(Guid fileId, string traName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            using (JaegerMonitor watch = new JaegerMonitor(nameof(IsSentCompleteAsync)))
            {
                try
                {
                    // Counts this file's parts still marked unsent, and the file is complete when
                    // none remain. A file with no part rows at all also yields true, since 0 <= 0.
                    // A query error yields false, so callers see the file as not complete.
                    return await AsyncConnection.Table<UploadFilePart>().CountAsync(w => w.FileId == fileId && w.IsSent == false) <= 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return false;
                }
            }
        }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here, so the base is disposed only once; an exception from
                // base.Dispose is logged rather than thrown.
                if (IsDisposed) { return; }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public override IItemAsyncMapper<UploadFile, UploadFileBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<UploadFileBusiness, UploadFile> MapToDatabase => Mapper;

        #region mapper class

        /// <summary>
        /// Copies the same sixteen fields one-to-one in both directions; a field added to only one
        /// MapAsync will be lost on a round trip.
        /// </summary>
        private class mapper: IItemAsyncMapper<UploadFileBusiness, UploadFile>, IItemAsyncMapper<UploadFile, UploadFileBusiness>
        {
            public async Task<UploadFile> MapAsync(string contextGuid, UploadFileBusiness source, UploadFile destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // A null source gives null even when a destination was passed in; otherwise a
                // supplied destination is filled in place and returned.
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = new UploadFile(); }

                try
                {
                    destination.Id = source.Id;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Crc = source.Crc;
                    destination.FileManagementParts = source.FileManagementParts;
                    destination.MinChunk = source.MinChunk;
                    destination.MaxChunk = source.MaxChunk;
                    destination.UrlPath = source.UrlPath;
                    destination.PartCount = source.PartCount;
                    destination.PartSent = source.PartSent;
                    destination.SubDirectory = source.SubDirectory;
                    destination.RetryCount = source.RetryCount;
                    destination.InsertTime = source.InsertTime;
                    destination.EntityGuid = source.EntityGuid;
                }
                catch (Exception ex)
                {
                    // A failing assignment is logged, and the partly filled destination is still
                    // returned.
                    Serilog.Log.Error(ex, "");
                }
                return destination;
            }

            public async Task<UploadFileBusiness> MapAsync(string contextGuid, UploadFile source, UploadFileBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = new UploadFileBusiness(contextGuid); }
                // ContextGuid is set even on a supplied destination, so a reused business object
                // takes the caller's context.
                destination.ContextGuid = contextGuid;
                try
                {
                    destination.Id = source.Id;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Crc = source.Crc;
                    destination.FileManagementParts = source.FileManagementParts;
                    destination.MinChunk = source.MinChunk;
                    destination.MaxChunk = source.MaxChunk;
                    destination.UrlPath = source.UrlPath;
                    destination.PartCount = source.PartCount;
                    destination.PartSent = source.PartSent;
                    destination.SubDirectory = source.SubDirectory;
                    destination.RetryCount = source.RetryCount;
                    destination.InsertTime = source.InsertTime;
                    destination.EntityGuid = source.EntityGuid;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return destination;
            }

            public Task<List<UploadFile>> MapListAsync(string contextGuid, IEnumerable<UploadFileBusiness> source, List<UploadFile> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Each item goes through this same mapper; building the list is left to
                // MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<UploadFileBusiness>> MapListAsync(string contextGuid, IEnumerable<UploadFile> source, List<UploadFileBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion mapper class
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<UploadFileBusiness> GetAsync(long crc, CancellationToken token, string traName = null) => GetAsync(crc, traName);
        public Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, CancellationToken token, string traName = null) => GetByFileIdAsync(fileid, traName);
        public Task<bool> IsSentCompleteAsync(Guid fileId, CancellationToken token, string traName = null) => IsSentCompleteAsync(fileId, traName);

    }
}
