/*
 * Keeps records of file downloads that must be retried, reading them from the database and turning
 * them into business objects, and back. Each query method gets a context for the given transaction
 * name, runs one query on the FileInfoReTryDownload set, and maps the rows through the nested
 * mapper. The context is disposed afterwards only when no transaction name was given. Cancellation
 * exceptions and two known connection error messages surface as OperationCanceledException, while
 * any other error is logged and rethrown. The base repository reaches the same mapper instance
 * through MapFromDatabase and MapToDatabase.
 */
using EntityCache.Core.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using PacketParser.Entities;
using JallaLio.Entities;
using EntityCache.Business;
using System.Threading;

namespace JallaLio.Persistence.Repositories
{
    internal class FileInfoReTryDownloadPersistenceRepository : PersistenceRepository<FileInfoReTryDownloadBusiness, Entities.FileInfoReTryDownload>, IFileInfoReTryDownloadRepository
    {
        /// <summary>
        /// One instance serves both mapping directions and both overrides at the end of the class.
        /// Dispose sets it to null, so no mapping works after that.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public FileInfoReTryDownloadPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The mapper copies Status and Modified in both directions, so these flags match fields
        /// the entity really carries.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;


        public async Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName)
        {
            // The context is resolved by transaction name. The finally block disposes it only when
            // tranName is null or empty, so a named transaction keeps its context open for the
            // caller.
            var baseContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Global_ModelContext)baseContext;
            using (new JaegerMonitor())
            {
                try
                {
                    {
                        // The filter runs synchronously through ToList, and the token is not
                        // passed to the query. Only the mapping step receives it.
                        var entityResult = db.FileInfoReTryDownload?.Where(x => x.Part == part).ToList();
                        return await Mapper.MapListAsync(ContextGuid, entityResult, tranName: tranName, token: token).ConfigureAwait(false);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Matching on message text turns a user cancel or a closed connection into a
                    // plain OperationCanceledException, which is not logged. For example, a
                    // connection that closes mid-query reaches the caller as cancellation, not as
                    // a logged error.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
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
        /// Looks up one record by file name, sub-directory and part. With no match the mapper
        /// receives null and returns null.
        /// </summary>
        public async Task<FileInfoReTryDownloadBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName)
        {
            var baseContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Global_ModelContext)baseContext;
            using (new JaegerMonitor())
            {
                try
                {
                    {
                        // SingleOrDefaultAsync throws when more than one row matches. That message
                        // matches neither cancellation string, so it is logged and rethrown.
                        var entityResult = await db.FileInfoReTryDownload.SingleOrDefaultAsync(p => p.FileName == name && p.Part == part && p.SubDirectory == subDirectory, token).ConfigureAwait(false);
                        return await Mapper.MapAsync(ContextGuid, entityResult, tranName: tranName, token: token).ConfigureAwait(false);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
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
        /// The tryCount argument is ignored. The call forwards to the overload below, which uses
        /// its own fixed limit of 10.
        /// </summary>
        public Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(short tryCount, CancellationToken token, string tranName) => GetAllForDownloadAsync(token, tranName);
        public async Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(CancellationToken token, string tranName)
        {
            var baseContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Global_ModelContext)baseContext;
            using (new JaegerMonitor())
            {
                try
                {
                    {
                        // Rows at or above 10 retries are removed first. RemoveRange only marks
                        // them as deleted in this context, and nothing in this method calls
                        // SaveChanges.
                        var deleted = db.FileInfoReTryDownload?.Where(p => p.ReTryCount >= 10).ToList();
                        db.FileInfoReTryDownload.RemoveRange(deleted);

                        // Returns rows still under the limit whose next-try time has passed,
                        // compared against local DateTime.Now. For example, a row with ReTryCount
                        // 9 and a NextTryCount one minute ago is returned, and one with ReTryCount
                        // 10 is not.
                        var entityResult = db.FileInfoReTryDownload.Where(p => p.ReTryCount < 10 && p.NextTryCount < DateTime.Now).ToList();
                        return await Mapper.MapListAsync(ContextGuid, entityResult, tranName: tranName, token: token).ConfigureAwait(false);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The IsDisposed check makes repeated calls do nothing. Any exception from base disposal
        /// is logged and swallowed, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this line MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public override IItemAsyncMapper<Entities.FileInfoReTryDownload, FileInfoReTryDownloadBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<FileInfoReTryDownloadBusiness, Entities.FileInfoReTryDownload> MapToDatabase => Mapper;

        /// <summary>
        /// Implements both mapping interfaces in one class, so the same object converts entities to
        /// business objects and back.
        /// </summary>
        class mapper : IItemAsyncMapper<FileInfoReTryDownloadBusiness, Entities.FileInfoReTryDownload>, IItemAsyncMapper<Entities.FileInfoReTryDownload, FileInfoReTryDownloadBusiness>
        {
            /// <summary>
            /// Converts a business object into an entity, filling the given destination if one is
            /// passed or else creating a new one. A null source returns null even when a
            /// destination was supplied.
            /// </summary>
            public async Task<Entities.FileInfoReTryDownload> MapAsync(string contextGuid, FileInfoReTryDownloadBusiness source, Entities.FileInfoReTryDownload destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination = destination ?? new Entities.FileInfoReTryDownload();
                    destination.Guid = source.Guid;
                    // Crc and FileLen come from async getters on the business object and are
                    // awaited one after the other.
                    destination.Crc = await source.GetCrcAsync().ConfigureAwait(false);
                    destination.FileLen = await source.GetFileLenAsync().ConfigureAwait(false);
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    // Both LocalFullPath and FullPath on the entity receive the same
                    // source.FullPath value.
                    destination.LocalFullPath = source.FullPath;
                    destination.FullPath = source.FullPath;
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    destination.ReTryCount = source.ReTryCount;
                    destination.NextTryCount = source.NextTryCount;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Runs synchronously and wraps its result in Task.FromResult. ContextGuid is
            /// overwritten even on a reused destination, so the object always carries the caller's
            /// context id.
            /// </summary>
            public Task<FileInfoReTryDownloadBusiness> MapAsync(string contextGuid, Entities.FileInfoReTryDownload source, FileInfoReTryDownloadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination = destination ?? new FileInfoReTryDownloadBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // Crc and FileLen are set through methods, not properties, mirroring the async
                    // getters used in the other direction. The entity's LocalFullPath is not read
                    // here.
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Hands this mapper, the transaction name and the fixed value 20 to the shared
            /// list-mapping extension. The cancellation token is not forwarded.
            /// </summary>
            public Task<List<Entities.FileInfoReTryDownload>> MapListAsync(string contextGuid, IEnumerable<FileInfoReTryDownloadBusiness> source, List<Entities.FileInfoReTryDownload> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Same delegation in the database-to-business direction. This is the path the query
            /// methods above take for their lists.
            /// </summary>
            public Task<List<FileInfoReTryDownloadBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.FileInfoReTryDownload> source, List<FileInfoReTryDownloadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
