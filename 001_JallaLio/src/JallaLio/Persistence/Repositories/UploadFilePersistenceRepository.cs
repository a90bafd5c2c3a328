/*
 * Loads and maps upload-file records between the Entity Framework entity UploadFile and the
 * business object UploadFileBusiness. Lookups are by checksum or by id, and a completeness check
 * counts the file's unsent parts. Each query method obtains a Global_ModelContext from dbContext
 * for an optional transaction name and runs inside a JaegerMonitor scope. Each disposes that
 * context afterwards only when no transaction name was given. One nested mapper instance converts
 * in both directions for the base repository's MapFromDatabase and MapToDatabase.
 */
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Repository for upload files that plugs the nested mapper into PersistenceRepository and adds
    /// lookups specific to uploads.
    /// </summary>
    class UploadFilePersistenceRepository : PersistenceRepository<EntityCache.Business.UploadFileBusiness, JallaLio.Entities.Uploader.UploadFile>, IUploadFileRepository
    {
        /// <summary>
        /// A single mapper instance serves both mapping directions; Dispose sets it to null, after
        /// which both mapper properties return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        public UploadFilePersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Both flags are fixed at true for this entity type and reported to the base repository.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Returns the business object for the upload whose Crc equals crc, or null when no row
        /// matches.
        /// </summary>
        public async Task<UploadFileBusiness> GetAsync(long crc, CancellationToken token = default, string tranName = "")
        {
            // With an empty tranName the context belongs to this call and is disposed in the
            // finally block; with a name it is left open so later work under that name can keep
            // using it.
            JallaLio.Model.Global_ModelContext db = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);

            using (new JaegerMonitor())
            {
                try
                {
                    // SingleOrDefaultAsync returns null when nothing matches and throws when more
                    // than one row has the same Crc, so crc is treated as unique.
                    UploadFile u = await db.UploadFile.SingleOrDefaultAsync(w => w.Crc == crc, token);

                    // A null entity maps to a null result, so a missing row comes back as null
                    // rather than an exception.
                    return await MapFromDatabase.MapAsync(ContextGuid, u, null, tranName, token);
                }
                catch (OperationCanceledException)
                {
                    throw;

                }
                catch (Exception ex)
                {
                    // Errors whose message text matches a user cancel or a closed connection are
                    // rethrown as OperationCanceledException, so callers handle them like a token
                    // cancel; any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex); throw;

                }
                finally
                {
                    // Disposal depends only on tranName, so it happens on success, on error and on
                    // cancel alike.
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Same flow as GetAsync, but matches on the primary key Id instead of the checksum.
        /// </summary>
        public async Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, CancellationToken token = default, string tranName = "")
        {
            JallaLio.Model.Global_ModelContext db = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);

            using (new JaegerMonitor())
            {
                try
                {

                    UploadFile u = await db.UploadFile.SingleOrDefaultAsync(w => w.Id == fileid, token);

                    return await MapFromDatabase.MapAsync(ContextGuid, u, null, tranName, token);
                }
                catch (OperationCanceledException)
                {
                    throw;

                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex); throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Reports whether every UploadFilePart row for the file has been sent, matching parts
        /// whose Guid equals fileId.
        /// </summary>
        public async Task<bool> IsSentCompleteAsync(Guid fileId, CancellationToken token = default, string tranName = "")
        {
            JallaLio.Model.Global_ModelContext db = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);

            using (new JaegerMonitor())
            {
                try
                {
                    // The count of parts with IsSent false decides the result: 3 pending parts
                    // give 3 <= 0, which is false. A file with no part rows at all gives 0 and
                    // reports true.
                    return (db.UploadFilePart.Count(w => w.Guid == fileId && w.IsSent == false) <= 0);
                }
                catch (OperationCanceledException)
                {
                    throw;

                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex); throw;

                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Set by Dispose so that repeated calls return early instead of disposing the base twice.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Safe to call more than once; any exception during disposal is logged and swallowed
        /// rather than passed to the caller.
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
                WebErrorLog.Instance.StartLog(ex); 
            }
        }
        /// <summary>
        /// Both properties return the same Mapper object, which implements each direction through
        /// its two MapAsync overloads.
        /// </summary>
        public override IItemAsyncMapper<UploadFile, UploadFileBusiness> MapFromDatabase { get { return Mapper; } }

        public override IItemAsyncMapper<UploadFileBusiness, UploadFile> MapToDatabase { get { return Mapper; } }





        /// <summary>
        /// Stateless converter that copies the same fifteen fields each way; the results are built
        /// synchronously and wrapped with Task.FromResult.
        /// </summary>
        class mapper : IItemAsyncMapper<UploadFileBusiness, UploadFile>, IItemAsyncMapper<UploadFile, UploadFileBusiness>
        {

            /// <summary>
            /// Business-to-entity direction: fills the caller's destination if one is given, or
            /// else a new UploadFile; a null source yields null.
            /// </summary>
            public Task<UploadFile> MapAsync(string contextGuid, UploadFileBusiness source, UploadFile destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new UploadFile();
                        // Plain property assignments with no conversion, so the entity and the
                        // business type must keep matching property types for every field listed.
                        destination.Id = source.Id;
                        destination.Guid = source.Guid;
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
                    catch (OperationCanceledException)
                    {
                        throw;

                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex); throw;
                    }

                    return Task.FromResult(destination);

                }
            }

            /// <summary>
            /// Entity-to-business direction: a new UploadFileBusiness is created with contextGuid,
            /// or the supplied destination is reused.
            /// </summary>
            public Task<UploadFileBusiness> MapAsync(string contextGuid, UploadFile source, UploadFileBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {

                    try
                    {

                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new UploadFileBusiness(contextGuid);
                        // ContextGuid is assigned even on a reused destination, so it always ends
                        // up equal to the contextGuid argument of this call.
                        destination.ContextGuid = contextGuid;
                        destination.Id = source.Id;
                        destination.Guid = source.Guid;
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
                    catch (OperationCanceledException)
                    {
                        throw;

                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex); throw;

                    }
                    return Task.FromResult(destination);

                }
            }

            /// <summary>
            /// Lists are handled by MapperUtilities.MapListAsync, which receives this mapper along
            /// with the source, the context guid, the optional destination list and the transaction
            /// name.
            /// </summary>
            public Task<List<UploadFile>> MapListAsync(string contextGuid, IEnumerable<UploadFileBusiness> source, List<UploadFile> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }

            /// <summary>
            /// Same delegation for the entity-to-business direction; overload resolution on the
            /// source element type selects which list mapping runs.
            /// </summary>
            public Task<List<UploadFileBusiness>> MapListAsync(string contextGuid, IEnumerable<UploadFile> source, List<UploadFileBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
