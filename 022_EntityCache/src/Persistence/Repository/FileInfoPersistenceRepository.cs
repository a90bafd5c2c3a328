/*
 * Serves stored file records from the SQLite table of EntityCache.Entities.FileInfo through its
 * PersistenceSyncRepository base. One private mapper converts rows to and from FileInfoBusiness in
 * both directions. Lookups select by part; by part, file name and subdirectory; by part and owning
 * entity guid; or by compression mode. Each runs one sqlite-net query and maps the rows with the
 * repository's ContextGuid. Query and mapping failures are logged and give null. Paths are not
 * copied straight across: writing stores the business object's computed local path, and reading
 * rebuilds the path through SetFullPath.
 */
using System.Threading;
namespace EntityCache.Persistence.Repository
{
    using EntityCache.Business;
    using EntityCache.Core.Repository;
    using EntityCache.Entities;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal partial class FileInfoPersistenceRepository : PersistenceSyncRepository<FileInfoBusiness, EntityCache.Entities.FileInfo>, IFileInfoRepository
    {
        #region Public Override Properties
        /// <summary>
        /// Both flags are true for file records, and the mapper carries Status and Modified in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion

        #region Private Properties
        /// <summary>
        /// A single mapper instance serves both MapFromDatabase and MapToDatabase. Dispose clears
        /// it, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        public FileInfoPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {

        }


        #region IFileInfoRepository interface

        /// <summary>
        /// Lists every record stored for one part, with no ordering applied.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetFilesByPartAsync(FileManagement_Parts part, string tranName)
        {
            // The check sits outside the try, so the ObjectDisposedException reaches the caller
            // rather than being logged.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Where builds a deferred query that ToListAsync runs. When no row matches,
                    // ToListAsync gives an empty list.
                    var dbItem = await AsyncConnection.Table<EntityCache.Entities.FileInfo>().Where(x => x.Part == part)?.ToListAsync();
                    // A fresh list is passed as the destination that receives the mapped objects.
                    return await MapFromDatabase.MapListAsync(ContextGuid, dbItem, new List<FileInfoBusiness>());
                }

                catch (System.Threading.ThreadAbortException)
                {
                    // ThreadAbortException is let through rather than logged and turned into null
                    // like other failures.
                    throw;

                }
                catch (Exception exp)
                {

                    // Other failures are logged and give null, not an empty list, so callers must
                    // check for null.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return default;
                }

            }

        }




        /// <summary>
        /// Finds one record by part, file name and subdirectory together. Example: with no matching
        /// row, FirstOrDefaultAsync gives null, and the mapper turns that null source into a null
        /// result rather than an exception.
        /// </summary>
        public async Task<FileInfoBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var dbItem = await AsyncConnection.Table<EntityCache.Entities.FileInfo>().FirstOrDefaultAsync(p => (p.Part == part) && (p.FileName == name) && (p.SubDirectory == subDirectory));
                    return await MapFromDatabase.MapAsync(ContextGuid, dbItem);
                }

                catch (System.Threading.ThreadAbortException)
                {
                    throw;

                }
                catch (Exception exp)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return default;
                }

            }
        }
        #endregion
        #region IDisposable
        public bool IsDisposed { get; private set; } = false;
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before base.Dispose, so a second call returns early even if the
                // base throws. Errors are logged, not rethrown.
                IsDisposed = true;
                // Clearing the mapper makes MapFromDatabase and MapToDatabase return null after
                // disposal.
                Mapper = null;
                base.Dispose();

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        #endregion


        /// <summary>
        /// Lists every record of one part that belongs to the entity with entityGuid. No match
        /// gives an empty list from the query.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAsync(Guid entityGuid, FileManagement_Parts part, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var dbItem = await AsyncConnection.Table<EntityCache.Entities.FileInfo>().Where(p => (p.Part == part) && (p.EntityGuid == entityGuid) && (p.Part == part)).ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, dbItem);
                }

                catch (System.Threading.ThreadAbortException)
                {
                    throw;

                }
                catch (Exception exp)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return default;
                }

            }
        }



        public override IItemAsyncMapper<Entities.FileInfo, FileInfoBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<FileInfoBusiness, Entities.FileInfo> MapToDatabase => Mapper;

        /// <summary>
        /// One class implements both directions of IItemAsyncMapper and keeps no state between
        /// calls.
        /// </summary>
        private class mapper : IItemAsyncMapper<FileInfoBusiness, Entities.FileInfo>, IItemAsyncMapper<Entities.FileInfo, FileInfoBusiness>
        {

            public async Task<Entities.FileInfo> MapAsync(string contextGuid, FileInfoBusiness source, Entities.FileInfo destination = default, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null whatever destination was passed. A null
                    // destination gets a fresh Entities.FileInfo; otherwise the given object is
                    // filled in place.
                    if (source == default)
                    {
                        destination = default;
                        return destination;
                    }
                    if (destination == default)
                    {
                        destination = new Entities.FileInfo();
                    }

                    destination.Guid = source.Guid;
                    destination.Crc = source.Crc;
                    destination.FileLen = source.FileLen;
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    // The row receives the path computed by GetLocalFilePath on the business
                    // object. Only FullPath is read back when mapping from the database.
                    destination.LocalFullPath = source.GetLocalFilePath();
                    destination.FullPath = source.FullPath;
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    // FileContent is copied as is together with CompressMode, and no compression
                    // or decompression happens in the mapper.
                    destination.FileContent = source.FileContent;
                    destination.CompressMode = source.CompressMode;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }


                catch (Exception exp)
                {

                    // If an assignment throws, the error is logged and the partly filled
                    // destination is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;

            }

            public async Task<FileInfoBusiness> MapAsync(string contextGuid, Entities.FileInfo source, FileInfoBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == default)
                    {
                        destination = default;
                        return destination;
                    }
                    if (destination == default)
                    {
                        // New business objects are built with the context guid. ContextGuid is
                        // assigned again below so a passed-in destination also takes this context.
                        destination = new FileInfoBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Crc = source.Crc;
                    destination.FileLen = source.FileLen;
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    // FullPath goes through SetFullPath rather than a property assignment, and the
                    // row's LocalFullPath is not read.
                    destination.SetFullPath(source.FullPath);
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    destination.FileContent = source.FileContent;
                    destination.CompressMode = source.CompressMode;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }


                catch (Exception exp)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            /// <summary>
            /// Both list forms hand the sequence to the MapListAsync extension with this mapper,
            /// passing destination and tranName through.
            /// </summary>
            public Task<List<Entities.FileInfo>> MapListAsync(string contextGuid, IEnumerable<FileInfoBusiness> source, List<Entities.FileInfo> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<FileInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.FileInfo> source, List<FileInfoBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);

            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<FileInfoBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName = null) => GetAsync(name, subDirectory, part, tranName);
        public Task<List<FileInfoBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName = null) => GetFilesByPartAsync(part, tranName);

        /// <summary>
        /// Every file record whose content is stored compressed (GZip or Brotli). Failures are
        /// logged and give null.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAllCompressedImageAsync(CancellationToken token, string tranName)
        {
            try
            {
                // Only rows whose CompressMode is GZip or Brotli are selected, and rows in any
                // other mode are left out. The results are mapped into a fresh list, as in
                // GetFilesByPartAsync.
                var dbItem = await AsyncConnection.Table<EntityCache.Entities.FileInfo>()
                    .Where(x => x.CompressMode == ENCompressedMode.GZip || x.CompressMode == ENCompressedMode.Brotli).ToListAsync();
                return await MapFromDatabase.MapListAsync(ContextGuid, dbItem, new List<FileInfoBusiness>());
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                return default;
            }
        }

    }
}
