/*
 * Reads file retry-download records from the database and turns them into business objects. Each
 * query method takes a context from the shared context holder by transaction name, runs a LINQ
 * query over the FileInfoReTryDownload set, and sends the rows through the nested mapper that is
 * exposed as MapFromDatabase. When the transaction name is null or empty, the method disposes the
 * context before it returns. When a name is given, the context stays open for the caller's
 * transaction. The same mapper instance also serves as MapToDatabase, which turns business objects
 * back into entity rows.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using static JallaLio.Model.Global_ModelContext;

namespace JallaLio.Persistence.Repositories;

internal class FileInfoReTryDownloadPersistenceRepository : PersistenceRepository<
        FileInfoReTryDownloadBusiness,
        FileInfoReTryDownload
    >, IFileInfoReTryDownloadRepository
{
    /// <summary>
    /// One mapper object handles both directions. Dispose sets it to null, so MapFromDatabase and
    /// MapToDatabase return null after disposal.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public FileInfoReTryDownloadPersistenceRepository(ContextHolder db) : base(db) { }



    /// <summary>
    /// Tells the base repository that this entity carries Status and Modified values.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;
    /// <summary>
    /// Returns every record whose Part equals the given part, as business objects. The list is
    /// empty when no row matches.
    /// </summary>
    public async Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName)
    {
        //Monitoring
        Global_ModelContext db =
            (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        using JaegerMonitor monitor = new(nameof(GetFilesByPartAsync));
        //Monitoring

        try
        {
            // ToList runs the query right away, so the rows are loaded before the finally block
            // can dispose a context that is not part of a transaction.
            var fileInfoReTryDownload = db.FileInfoReTryDownload?
                .Where(x => x.Part == part)
                .ToList();

            // Passing ContextGuid gives each mapped business object this repository's context
            // guid.
            var ret = await MapFromDatabase.MapListAsync(ContextGuid, fileInfoReTryDownload, null, tranName, token);

            return ret;
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            // A null or empty tranName means the context was opened only for this call. A named
            // context belongs to the caller's transaction, so it is left open.
            if (String.IsNullOrEmpty(tranName))
                await db.DisposeAsync();
        }
    }
    /// <summary>
    /// Looks up one record by the combination of file name, part and subdirectory. If no row
    /// matches, SingleOrDefaultAsync yields null and the mapper passes null back. If more than one
    /// row matches, the call throws.
    /// </summary>
    public async Task<FileInfoReTryDownloadBusiness?> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName)
    {
        //Monitoring
        Global_ModelContext db =
            (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        using JaegerMonitor monitor = new(nameof(GetAsync));
        //Monitoring

        try
        {
            var fileInfoReTryDownload = await db.FileInfoReTryDownload.SingleOrDefaultAsync(p =>
                                                    p.FileName == name &&
                                                    p.Part == part &&
                                                    p.SubDirectory == subDirectory
                                                    , token);

            var ret = await MapFromDatabase.MapAsync(ContextGuid, fileInfoReTryDownload, null, tranName, token);

            return ret;
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (String.IsNullOrEmpty(tranName))
                await db.DisposeAsync();
        }
    }

    /// <summary>
    /// Marks rows that reached ten retries for removal, then returns rows under ten retries whose
    /// NextTryCount time is earlier than the current local time. For example, a row with ReTryCount
    /// 9 and NextTryCount five minutes ago is returned. A row with ReTryCount 10 is removed from
    /// the set and not returned.
    /// </summary>
    public async Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(Int16 tryCount, CancellationToken token, string tranName)
    {
        //Monitoring
        Global_ModelContext db =
            (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        using JaegerMonitor monitor = new(nameof(GetAllForDownloadAsync));
        //Monitoring

        try
        {
            // RemoveRange marks the matched rows as Deleted in the context's change tracker.
            var tmpDeleteRange = db.FileInfoReTryDownload?.Where(p => p.ReTryCount >= 10).ToList();
            db.FileInfoReTryDownload.RemoveRange(tmpDeleteRange);

            // This filter uses the same threshold of 10 as the removal step, so no removed row can
            // be among the returned ones.
            var fileInfoReTryDownload = db.FileInfoReTryDownload.Where(p =>
                                                p.ReTryCount < 10 && p.NextTryCount < DateTime.Now
                                                ).ToList();

            var ret = await MapFromDatabase.MapListAsync(ContextGuid, fileInfoReTryDownload, null, tranName, token);

            return ret;
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (String.IsNullOrEmpty(tranName))
                await db.DisposeAsync();
        }
    }


    #region "IDisposable Support"
    /// <summary>
    /// Hides the base IsDisposed and tracks disposal for this class.
    /// </summary>
    public new bool IsDisposed { get; private set; }
    public override void Dispose()
    {
        // Any exception from disposal is logged and swallowed, so Dispose never throws.
        try
        {
            // A repeated Dispose call returns early, so base.Dispose runs at most once.
            if (IsDisposed)
                return;

            IsDisposed = true;

            Mapper = null;

            base.Dispose();
        }
        catch (Exception ex) { Log.Error(ex, ""); }
    }
    #endregion

    #region Mapper
    /// <summary>
    /// Implements mapping in both directions, entity to business and business to entity. The list
    /// overloads hand each item back to this same object through a MapListAsync extension.
    /// </summary>
    class mapper : IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownload>,
                        IItemAsyncMapper<FileInfoReTryDownload, FileInfoReTryDownloadBusiness>
    {
        /// <summary>
        /// Maps a business object to an entity. A null source yields null and discards any
        /// destination that was passed in. A destination that is given has its fields overwritten
        /// in place; otherwise a new entity is created. Crc and FileLen are read through async
        /// getters, and the other values are copied directly.
        /// </summary>
        public async Task<FileInfoReTryDownload> MapAsync(string contextGuid, FileInfoReTryDownloadBusiness source,
                                                           FileInfoReTryDownload destination = null,
                                                           string tranName = "",
                                                           CancellationToken token = new())
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                }
                else
                {
                    destination ??= new FileInfoReTryDownload();

                    destination.Guid = source.Guid;
                    destination.Crc = await source.GetCrcAsync();
                    destination.FileLen = await source.GetFileLenAsync();
                    destination.FileName = source.FileName;
                    destination.Part = source.Part;
                    destination.SubDirectory = source.SubDirectory;
                    destination.Status = source.Status;
                    destination.EntityGuid = source.EntityGuid;
                    // Both LocalFullPath and FullPath on the entity receive the business object's
                    // FullPath.
                    destination.LocalFullPath = source.FullPath;
                    destination.FullPath = source.FullPath;
                    destination.Modified = source.Modified;
                    destination.Url = source.Url;
                    destination.ReTryCount = source.ReTryCount;
                    destination.NextTryCount = source.NextTryCount;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return destination;
        }
        /// <summary>
        /// Maps an entity to a business object. The work is synchronous and is returned through
        /// Task.FromResult. A null source yields null.
        /// </summary>
        public Task<FileInfoReTryDownloadBusiness> MapAsync(string contextGuid, FileInfoReTryDownload source,
                                                           FileInfoReTryDownloadBusiness destination = null,
                                                           string tranName = "",
                                                           CancellationToken token = new())
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                }
                else
                {
                    // A new business object is built with the context guid.
                    destination ??= new(contextGuid);

                    // The context guid is assigned again so that a reused destination also carries
                    // the caller's context guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // Crc and FileLen are set through setter methods, not property assignments.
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
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        public Task<List<FileInfoReTryDownload>> MapListAsync(string contextGuid,
                                                            IEnumerable<FileInfoReTryDownloadBusiness> source,
                                                            List<FileInfoReTryDownload> destination = null,
                                                            string tranName = "",
                                                            CancellationToken token = new())

        {
            // Hands the sequence to the MapListAsync extension with this mapper, the optional
            // destination list, the transaction name and the value 20.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        public Task<List<FileInfoReTryDownloadBusiness>> MapListAsync(string contextGuid,
                                                                    IEnumerable<FileInfoReTryDownload> source,
                                                                    List<FileInfoReTryDownloadBusiness> destination = null,
                                                                    string tranName = "",
                                                                    CancellationToken token = new())

        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
    #endregion
    /// <summary>
    /// MapFromDatabase and MapToDatabase both return the same mapper instance.
    /// </summary>
    public override IItemAsyncMapper<FileInfoReTryDownload, FileInfoReTryDownloadBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownload> MapToDatabase => Mapper;

    /// <summary>
    /// Reading the synchronous mapper property always throws NotImplementedException.
    /// </summary>
    public override IItemMapper<FileInfoReTryDownload, FileInfoReTryDownloadBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
}
