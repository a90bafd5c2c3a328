/*
 * Stores and reads file records through a shared context holder and converts them between database
 * entities and business objects with one nested mapper. Saves and removals go through a
 * single-slot semaphore, so on one repository instance only one such write reaches the base class
 * at a time, and each write needs a non-empty transaction name. Each read gets a context for the
 * given transaction name, runs an Entity Framework query that is mostly limited to rows with
 * Status true, and maps the rows with the mapper. A read disposes its context only when no
 * transaction name was passed. The bulk delete and keep overrides only write a log entry, and
 * listing all records throws.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WebErrorLog;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Repository for file records that plugs its own mapper and serialized writes into the generic
    /// persistence base, and adds several file-specific queries.
    /// </summary>
    public class BaseFileInfoPersistenceRepository : PersistenceSyncRepository<FileInfoBusiness, JallaLio.Entities.FileInfo>, IFileInfoRepository
    {
        /// <summary>
        /// Both flags are reported as true, telling the base that the entity carries a status
        /// column and a modified column.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Set only by Dispose and used there to make repeated calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both mapping directions return the same mapper object, which implements both interfaces;
        /// after Dispose clears Mapper, this getter and MapToDatabase return null.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.FileInfo, FileInfoBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<FileInfoBusiness, JallaLio.Entities.FileInfo> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemMapper<JallaLio.Entities.FileInfo, FileInfoBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Initial and maximum count are both 1, so the semaphore works as an async lock shared by
        /// SaveAsync and RemoveAsync; writes to one instance run one after another.
        /// </summary>
        private SemaphoreSlim saveSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The mapper keeps no state of its own, so one instance serves every call until Dispose
        /// sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public BaseFileInfoPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Saves the items one at a time in enumeration order, each through SaveAsync, so every
        /// item takes the lock separately. SaveAsync reports its own failures in its result, but
        /// its tranName check throws first: with tranName "" the first item throws
        /// ArgumentNullException, which lands here, is logged, and is added to ret, and the
        /// remaining items are not saved. An empty sequence gives an empty result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<FileInfoBusiness> items, short tryCount = 20, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var file in items)
                    ret.AddReturnedValue(await SaveAsync(file, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Forwards with status true to the overload below, which always throws
        /// InvalidOperationException, so neither GetAllAsync overload returns data.
        /// </summary>
        public override Task<IEnumerable<FileInfoBusiness>> GetAllAsync(CancellationToken token = default, string tranName = "")
        {
            return GetAllAsync(true, token, tranName);
        }
        public override Task<IEnumerable<FileInfoBusiness>> GetAllAsync(bool? status, CancellationToken token = default, string tranName = "")
        {
            throw new InvalidOperationException("getAll for file info is not valid!");
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(FileInfoBusiness item, short tryCount = 20,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so an empty transaction name reaches the caller as
            // an exception instead of being added to the result, as RemoveAsync does.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                // The wait takes no token, so a cancelled token does not end a wait for the lock;
                // the finally block releases the slot even when the base save throws, so later
                // writers are not left waiting.
                await saveSemaphore.WaitAsync();
                try
                {
                    res.AddReturnedValue(await base.SaveAsync(item, tryCount: tryCount, token: token, tranName: tranName));
                }
                finally
                {
                    saveSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }


        public async Task<List<FileInfoBusiness>> GetFilesByPartAsync(FileManagement_Parts part,
            CancellationToken token = default, string tranName = "")
        {
            // The context is bound to tranName. With an empty name this call owns the context and
            // disposes it in finally; with a name given, the context is left open for the rest of
            // that transaction.
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            // The monitor lives until the method returns, because the using declaration disposes
            // it when the method ends.
            using var monitor = new JaegerMonitor("GetFilesByPartAsync");

            try
            {
                // Only active rows of the given part are returned. The query runs with the
                // synchronous ToList, so the token does not cancel the database call.
                var file = dbContext.FileInfoEntity
                    ?.Where(x => x.Part == part && x.Status == true)?.ToList();

                return await MapFromDatabase.MapListAsync(ContextGuid, file, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetFilesByPartAsync");
            }
        }

        public async Task<FileInfoBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part,
            CancellationToken token = default, string tranName = "")
        {
            
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetAsync");

            try
            {
                // Name, subdirectory and part must all match and the row must be active. If no row
                // matches, file is null, and the mapper then returns null instead of throwing.
                var file = await dbContext.FileInfoEntity
                    .FirstOrDefaultAsync(p => p.FileName == name && p.SubDirectory == subDirectory &&
                        p.Part == part && p.Status, token);

                // Passing default as the destination makes the mapper create a new business object
                // bound to ContextGuid.
                return await MapFromDatabase.MapAsync(ContextGuid, file, default, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAsync");
            }
        }

        /// <summary>
        /// The transaction-name check is inside the try here, so an empty name is logged and
        /// returned inside the result instead of being thrown to the caller.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount = 20, CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                await saveSemaphore.WaitAsync();
                try
                {
                    // Runs under the same lock as SaveAsync, so a removal never overlaps a save on
                    // this instance.
                    res.AddReturnedValue(await base.RemoveAsync(guid, tryCount: tryCount, token: token, tranName: tranName));
                }
                finally
                {
                    saveSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Writes a log entry and returns an empty result without touching the given guids; with no
        /// await, it finishes synchronously.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount = 20, CancellationToken token = default, string tranName = "")
        {
            WebErrorLog.ErrorLogInstance.StartLog("!!!!!! Remove Range FileInfo !!!!!!");
            return new ReturnedSaveFuncInfo();
        }

        /// <summary>
        /// Like DeleteRangeAsync, this only logs and returns an empty result; the guids are
        /// ignored.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount = 20, CancellationToken token = default, string tranName = "")
        {
            WebErrorLog.ErrorLogInstance.StartLog("!!!!!! Keep Range FileInfo !!!!!!");
            return new ReturnedSaveFuncInfo();
        }

        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so if the base throws, the error is only
        /// logged and a later call returns at once without trying again.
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns every active file attached to the given entity guid within the part, as a list
        /// that is empty when none match.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache,
            CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetAsync");

            try
            {
                var dbFile = await dbContext.FileInfoEntity
                    .Where(p => p.EntityGuid == entityGuid && p.Part == part && p.Status)
                    .ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid, dbFile, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAsync");
            }
        }

        public async Task<List<FileInfoBusiness>> GetAllCompressedImageAsync(
            CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetAllCompressedImageAsync");

            try
            {
                // Picks active rows that have content stored, a compression mode other than None,
                // and one of the five listed parts. The query runs with the synchronous ToList, so
                // the token does not cancel it.
                var file = dbContext.FileInfoEntity
                    .Where(p => p.CompressMode != CompressMethodType.None && p.Status == true && p.FileContent != null &&
                    (p.Part == FileManagement_Parts.SignaturePictureDoc ||
                    p.Part == FileManagement_Parts.VacationAttachment ||
                    p.Part == FileManagement_Parts.MissionAttachment ||
                    p.Part == FileManagement_Parts.RequestLeaveAttachment ||
                    p.Part == FileManagement_Parts.SettingsReport)).ToList();

                return await MapFromDatabase.MapListAsync(ContextGuid, file, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAllCompressedImageAsync");
            }
        }

        public override FileInfoBusiness Get(Guid guid, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException();
        }

        public override async Task<FileInfoBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetAsync");

            try
            {
                // FindAsync looks up the primary key and applies no Status filter, so inactive
                // records are returned as well; an unknown guid gives null, and the mapper turns
                // that into a null result.
                var file = await dbContext.FileInfoEntity.FindAsync(guid);
                return await MapFromDatabase.MapAsync(ContextGuid, file, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAsync");
            }
        }

        public async Task<List<FileInfoBusiness>> GetWrongExtentionsAsync(
            CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetWrongExtentionsAsync");

            try
            {
                // Picks active rows with content in the same five parts whose lower-cased file
                // name does not end with a listed image extension. For example, "scan.PDF" becomes
                // "scan.pdf" and is returned, while "photo.JPG" becomes "photo.jpg" and is left
                // out.
                var file = await dbContext.FileInfoEntity
                    .Where(p => (p.FileName.ToLower().EndsWith(".jpg") || p.FileName.ToLower().EndsWith(".jpeg") ||
                        p.FileName.ToLower().EndsWith(".gif") || p.FileName.ToLower().EndsWith(".png") ||
                        p.FileName.ToLower().EndsWith(".bmp")) == false &&
                        p.Status == true &&
                        p.FileContent != null &&
                        (p.Part == FileManagement_Parts.SignaturePictureDoc ||
                        p.Part == FileManagement_Parts.VacationAttachment ||
                        p.Part == FileManagement_Parts.MissionAttachment ||
                        p.Part == FileManagement_Parts.RequestLeaveAttachment ||
                        p.Part == FileManagement_Parts.SettingsReport))
                    .ToListAsync(token);

                return await MapFromDatabase.MapListAsync(ContextGuid, file, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetWrongExtentionsAsync");
            }
        }

        public async Task<FileInfoBusiness> GetNoImageAsync(FileManagement_Parts part,
            CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor("GetNoImageAsync");

            try
            {
                // Guid.Empty as EntityGuid selects a record that belongs to no entity. The
                // explicit null check returns null without calling the mapper when no such record
                // exists in the part.
                var file = await dbContext.FileInfoEntity.FirstOrDefaultAsync(q => q.EntityGuid == Guid.Empty && q.Part == part && q.Status, token);
                return file == null ? null : await MapFromDatabase.MapAsync(ContextGuid, file, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetNoImageAsync");
            }
        }
        /// <summary>
        /// With a null filter, or a filter with neither Status nor Part set, every row counts
        /// regardless of status. Each property that is set adds its own Where clause.
        /// </summary>
        public async Task<List<Guid>> GetAllGuidListAsync(FileInfoFilter filter, CancellationToken token = default, string tranName = "")
        {
            var dbContext = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);

            try
            {
                IQueryable<JallaLio.Entities.FileInfo> fileQuery = dbContext.FileInfoEntity;

                if (filter != null)
                {

                    if (filter.Status != null)
                    {
                        fileQuery = fileQuery.Where(q => q.Status == filter.Status.Value);
                    }

                    if (filter.Part != null)
                    {
                        fileQuery = fileQuery.Where(q => q.Part == filter.Part.Value);
                    }
                }

                // Any sends its own query before the select below. When no row matches, the method
                // returns null, not an empty list.
                if (fileQuery == null || !fileQuery.Any())
                    return null;

                // Rows are sorted by a newly generated Guid, so the order of the returned guids is
                // not stable from one call to the next.
                return fileQuery.Select(q => q.Guid).OrderBy(q => Guid.NewGuid()).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("GetAllGuidListAsync");
            }
        }

        /// <summary>
        /// Converts in both directions between the entity and the business object. The list
        /// overloads hand each sequence, with this mapper, to the MapListAsync extension.
        /// </summary>
        private class mapper : IItemAsyncMapper<FileInfoBusiness, Entities.FileInfo>,
            IItemAsyncMapper<JallaLio.Entities.FileInfo, FileInfoBusiness>
        {
            /// <summary>
            /// Maps a business object to an entity. A null source gives null; otherwise the given
            /// destination is filled in, or a new entity when none is given. LocalFullPath,
            /// FullPath and MetaData are always set to empty strings whatever the source holds.
            /// </summary>
            public async Task<JallaLio.Entities.FileInfo> MapAsync(string contextGuid, FileInfoBusiness source, Entities.FileInfo destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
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
                    destination.LocalFullPath = "";
                    destination.FullPath = "";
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
                    destination.MetaData = "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Maps an entity to a business object and returns an already completed task.
            /// ContextGuid is assigned even when a destination is passed in, so a reused object is
            /// bound to the current context, and the path goes through SetFullPath instead of a
            /// plain property.
            /// </summary>
            public Task<FileInfoBusiness> MapAsync(string contextGuid, JallaLio.Entities.FileInfo source, FileInfoBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");

                try
                {
                    // A null entity, such as a failed lookup, maps to a null business object,
                    // which lets callers pass query results through without checking them first.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new FileInfoBusiness(contextGuid);
                    }

                    ((EntityCache.Business.Core.BaseBusiness<FileInfoBusiness>)destination).ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Crc = source.Crc;
                    destination.FileLen = source.FileLen;
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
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
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Maps a list of business objects to entities by handing the source and this mapper to
            /// the MapListAsync extension.
            /// </summary>
            public Task<List<Entities.FileInfo>> MapListAsync(string contextGuid, IEnumerable<FileInfoBusiness> source, List<Entities.FileInfo> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Maps a list of entities to business objects the same way; the read queries above
            /// call this with the rows they load.
            /// </summary>
            public Task<List<FileInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.FileInfo> source, List<FileInfoBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
