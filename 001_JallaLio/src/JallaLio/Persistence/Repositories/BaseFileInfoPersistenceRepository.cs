/*
 * Reads and writes file records (FileInfo rows) through Entity Framework and converts them to and
 * from FileInfoBusiness using a private two-way mapper. The base PersistenceSyncRepository reaches
 * that mapper through MapFromDatabase and MapToDatabase. Writes go through SaveAsync and
 * RemoveAsync: both need a transaction name, and one semaphore per instance lets only one of them
 * run at a time. When a new active reference photo is saved, SaveAsync first deactivates any other
 * active reference photo of the same item. Every read gets a context from
 * dbContext.GetContextAsync(tranName), queries, maps the result, and disposes the context only
 * when no transaction name was given. Errors whose message shows a user cancel or a closed
 * connection become OperationCanceledException; other errors are logged through WebErrorLog and
 * rethrown, except in RemoveAsync and SaveRangeAsync, which return them inside the
 * ReturnedSaveFuncInfo.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using System.Linq.Expressions;
using static JallaLio.Model.Global_ModelContext;
using EntityCache;
using EntityCache.Business;
using JallaLio.Model;
using static EntityCache.ClsCache;
using EntityCache.Core.Repository;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using JallaLio.Entities;
using Compression_Mode = PacketParser.Entities.ENCompressedMode;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The class is abstract, so it is used through a derived repository. It overrides the base
    /// save, remove and read members and adds file-specific lookups, all sharing the one mapper and
    /// the one save semaphore.
    /// </summary>
    public abstract class BaseFileInfoPersistenceRepository : PersistenceSyncRepository<FileInfoBusiness, JallaLio.Entities.FileInfo>, IFileInfoRepository, IDisposable
    {
        /// <summary>
        /// One instance implements both mapping directions, so MapFromDatabase and MapToDatabase
        /// below hand out the same object. It has no fields of its own.
        /// </summary>
        private class mapper : IItemAsyncMapper<FileInfoBusiness, JallaLio.Entities.FileInfo>,
            IItemAsyncMapper<JallaLio.Entities.FileInfo, FileInfoBusiness>
        {
            /// <summary>
            /// Maps business to entity. A null source gives null even when a destination is passed.
            /// Otherwise the given destination is filled in place, or a new entity is created.
            /// LocalFullPath, FullPath and MetaData are not copied; they are reset to empty strings
            /// whenever this direction runs.
            /// </summary>
            public async Task<JallaLio.Entities.FileInfo> MapAsync(string contextGuid, FileInfoBusiness source, JallaLio.Entities.FileInfo destination = null, string tranName = "", CancellationToken token = default)
            {

                // The using disposes the monitor scope on every exit path, including the early
                // null return and any thrown exception.
                using (JaegerMonitor jaegerMonitor = new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        if (destination == null)
                            destination = new JallaLio.Entities.FileInfo();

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

                        destination.Title = source.Title;
                        destination.Description = source.Description;


                        return destination;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // An exception whose message contains either text counts as cancellation:
                        // it is replaced by a new OperationCanceledException without logging, so
                        // callers see it like a token cancel. Any other exception is logged and
                        // rethrown unchanged. Each read method below repeats this check.
                        if ((ex.Message.Contains("Operation cancelled by user.")) ||
                            (ex.Message.Contains("Invalid operation. The connection is closed.")))
                            throw new OperationCanceledException();
                        else
                            WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Maps entity to business. The path is set through SetFullPath rather than assigned
            /// directly, and LocalFullPath and MetaData are not read. No step awaits, so the result
            /// is wrapped with Task.FromResult.
            /// </summary>
            public Task<FileInfoBusiness> MapAsync(string contextGuid, JallaLio.Entities.FileInfo source, FileInfoBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor jaegerMonitor = new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }


                        if (destination == null)
                            destination = new FileInfoBusiness(contextGuid);
                        // A destination supplied by the caller may carry a different context; this
                        // line overwrites it, so the result always belongs to the contextGuid
                        // passed in.
                        destination.ContextGuid = contextGuid;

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

                        destination.Title = source.Title;
                        destination.Description = source.Description;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if ((ex.Message.Contains("Operation cancelled by user.")) ||
                            (ex.Message.Contains("Invalid operation. The connection is closed.")))
                            throw new OperationCanceledException();
                        else
                            WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Both list overloads delegate to the MapListAsync extension, passing this mapper as
            /// the per-item converter together with the fixed argument 20.
            /// </summary>
            public Task<List<JallaLio.Entities.FileInfo>> MapListAsync(string contextGuid, IEnumerable<FileInfoBusiness> source, List<JallaLio.Entities.FileInfo> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<FileInfoBusiness, JallaLio.Entities.FileInfo>(contextGuid, this, destination, tranName, 20);
            }
            public Task<List<FileInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.FileInfo> source, List<FileInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {

                return source.MapListAsync<JallaLio.Entities.FileInfo, FileInfoBusiness>(contextGuid, this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// Both report true to the base repository; FileInfo rows carry a Status flag and a
        /// Modified value.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// SaveAsync and RemoveAsync share this semaphore, and its count of one lets only one save
        /// or remove run at a time per repository object. Reads do not take it. SaveAsync calls
        /// GetAsync while holding it, which works because GetAsync never waits on this semaphore.
        /// </summary>
        private SemaphoreSlim saveSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Dispose sets this to null, after which MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<JallaLio.Entities.FileInfo, FileInfoBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<FileInfoBusiness, JallaLio.Entities.FileInfo> MapToDatabase => Mapper;

        public BaseFileInfoPersistenceRepository(ContextHolder db) : base(db)
        {
        }





        /// <summary>
        /// Saves the items one at a time, in order, through SaveAsync, so each item takes the
        /// semaphore separately and all results collect in one ReturnedSaveFuncInfo. SaveAsync
        /// rethrows its errors, so the first failing item ends the loop. That error is logged again
        /// here and added to the result, and the items after it are not saved. An empty sequence
        /// returns an empty result, and cancellation is rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<FileInfoBusiness> items, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                foreach (var item in items)
                    res.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Delegates with status true to the overload below, which in this class throws
        /// InvalidOperationException. So neither overload lists file records; use the filtered
        /// GetAllAsync or the specific lookups instead.
        /// </summary>
        public override Task<IEnumerable<FileInfoBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(true, token, tranName);
        }
        public override Task<IEnumerable<FileInfoBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new InvalidOperationException("getAll for file info is not valid!");
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(FileInfoBusiness item, CancellationToken token, string tranName)
        {


            var res = new ReturnedSaveFuncInfo();
            // This check sits before the try block, unlike in RemoveAsync. A missing transaction
            // name therefore throws ArgumentNullException straight to the caller, without logging
            // and before the semaphore is touched.
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // Records whether WaitAsync succeeded, so the finally block releases only a slot this
            // call holds. If the wait is cancelled, releasing anyway would either free a slot
            // another call still holds or throw SemaphoreFullException, because the maximum count
            // is one.
            var semaphoreHasBeenTaken = false;
            try
            {
                await saveSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphoreHasBeenTaken = true;

                // Only an active reference photo triggers this rule. Example: item X is saved as
                // the active reference photo of entity E while photo Y, with another Guid, is
                // still active for E. Y is fetched, the conflict is logged, and Y is deactivated
                // with its content cleared. Y is then saved and its outcome passed to
                // TransactionDestiny, and only after that is X saved.
                if ((item.Part == FileManagement_Parts.StoreItemReferencePhoto) && (item.Status))
                {
                    // GetAsync returns only active rows for the entity and part. Filtering by Guid
                    // excludes the item itself, so re-saving the current reference photo is not a
                    // conflict. SingleOrDefault throws if two or more other active reference
                    // photos exist; the outer catch then logs and rethrows, and nothing is saved.
                    var refPic = (await GetAsync(item.EntityGuid, FileManagement_Parts.StoreItemReferencePhoto, false, token, tranName).ConfigureAwait(false))?.SingleOrDefault(p => p.Status && (p.Guid != item.Guid));
                    if (refPic != null)
                    {
                        try
                        {
                            // The exception is thrown and caught at once, so it only reaches the
                            // log with the translated message. It never leaves this block, and the
                            // save continues.
                            throw new InvalidOperationException(Utilities.GetTranslate("کالا در حال حاضر تصویر مرجع دارد و تصویر مرجع دیگری برای این کالا در حال درج شدن هست."));
                        }
                        catch (Exception ec)
                        {
                            WebErrorLog.Instance.StartLog(ec, "", "SaveAsync");
                        }

                        // The old photo is written through base.SaveAsync rather than this
                        // override. Calling the override would wait on the semaphore this call
                        // already holds, and it would also apply the content check below, which an
                        // inactive record does not need.
                        refPic.Status = false;
                        refPic.FileContent = null;
                        refPic.ServerStatus = ServerStatusForClient.NotReady;
                        res.AddReturnedValue(await base.SaveAsync(refPic, token, tranName).ConfigureAwait(false));
                        // The outcome of the demotion, marked by whether any error has been
                        // collected so far, goes to ClsCache.TransactionDestiny for the named
                        // transaction before the new photo is saved.
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false);
                    }

                }

                // Records from packet handlers are exempt. For every other cache source, an active
                // record must carry content; otherwise it fails with ArgumentException naming its
                // Guid and part. Inactive records may have null content, as the demoted reference
                // photo above does.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.PacketsHandlers)
                {
                    if ((item.Status == true) && (item.FileContent == null))
                        throw new ArgumentException($"FileInfo HasBeen Saved With Status = True and FileContent = Null \r\n FileGuid: {item.Guid} \r\n FilePart: {item.Part}");
                }
                // The outcome of the real save joins the same result, which may already hold the
                // demotion's outcome.
                res.AddReturnedValue(await base.SaveAsync(item, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // On cancellation, errors already collected in res are thrown; if none were
                // collected, the cancellation is rethrown.
                res.throwExceptionIfError();
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged, added to res and rethrown, so the method returns res
                // only when every step succeeded.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    saveSemaphore?.Release();
            }
            return res;
        }
        /// <summary>
        /// Finds one active record with exactly this file name, subdirectory and part; string
        /// matching follows the database collation. With no match, the mapper receives null and
        /// returns null.
        /// </summary>
        public async Task<FileInfoBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName)
        {



            // The context is fetched before the monitor scope and outside the try, so a failure to
            // get it is neither logged nor turned into a cancellation by the handlers below.
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    // No order is given, so if several active rows share the name, subdirectory
                    // and part, whichever the database returns first is used.
                    var entity = await (db.FileInfoEntity).FirstOrDefaultAsync(p => p.FileName == name && p.SubDirectory == subDirectory && p.Part == part && p.Status, token).ConfigureAwait(false);

                    return await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // A context obtained without a transaction name belongs to this call and is
                    // disposed here. With a name, this method leaves it open. Every read below
                    // ends the same way.
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Takes the same semaphore as SaveAsync. Here the transaction-name check is inside the
        /// try, so a missing name is logged and returned as an error in the result instead of
        /// thrown, and no wait happens. Other non-cancel failures are also returned rather than
        /// rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var semaphoreHasBeenTaken = false;

            try
            {
                if (String.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));
                await saveSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphoreHasBeenTaken = true;
                res.AddReturnedValue(await base.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // Handles cancellation the same way as in SaveAsync.
                res.throwExceptionIfError();
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    saveSemaphore?.Release();
            }
            return res;
        }
        /// <summary>
        /// Only logs a marker line and returns an empty result; no rows are deleted. KeepRangeAsync
        /// below does the same.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            WebErrorLog.Instance.StartLog($"!!!!!! Remove Range FileInfo !!!!!!");
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }
        public override Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            WebErrorLog.Instance.StartLog($"!!!!!! Keep Range FileInfo !!!!!!");
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }
        /// <summary>
        /// A second call returns at once because of the IsDisposed flag. Clearing Mapper makes the
        /// mapper properties return null from then on. Any exception from the base dispose is
        /// logged, not thrown.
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
        /// Returns all active records of one part attached to the given entity. SaveAsync uses it
        /// to find a competing reference photo.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    List<JallaLio.Entities.FileInfo> entity = await (from q in db.FileInfoEntity
                                                                                    where (q.EntityGuid == entityGuid) && (q.Part == part) &&
                                                                                           (q.Status == true)
                                                                                    select q).ToListAsync(token).ConfigureAwait(false);

                    return await MapFromDatabase.MapListAsync(ContextGuid, entity, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Lists active records that still have content and whose CompressMode is anything other
        /// than NoNeedToChange, limited to the five picture parts named in the filter. The query
        /// runs synchronously through ToList.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAllCompressedImageAsync(CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAllCompressedImageAsync"))
            {
                try
                {
                    List<JallaLio.Entities.FileInfo> fileInfo = (from p in db.FileInfoEntity
                                                                                where (p.CompressMode != Compression_Mode.NoNeedToChange) &&
                                                                                        (p.Status == true) && (p.FileContent != null)
                                                                                        && ((p.Part == FileManagement_Parts.PicPrd)
                                                                                        || (p.Part == FileManagement_Parts.Store)
                                                                                        || (p.Part == FileManagement_Parts.FactorAccessoriesPhoto)
                                                                                        || (p.Part == FileManagement_Parts.Brand)
                                                                                        || (p.Part == FileManagement_Parts.PicCustomer))
                                                                                select p).ToList();

                    return await MapFromDatabase.MapListAsync(ContextGuid, fileInfo, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Looks up by primary key with FindAsync, which does not filter by Status, so inactive
        /// records are returned too. A missing key gives null through the mapper.
        /// </summary>
        public override async Task<FileInfoBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    JallaLio.Entities.FileInfo fileInfoEntity = await db.FileInfoEntity.FindAsync(guid).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, fileInfoEntity, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Finds active records with content, in the same five picture parts, whose file name does
        /// not end in one of the six listed image extensions. Names are lowered first, so case is
        /// ignored: "a.JPG" becomes "a.jpg" and is left out, while "a.tiff" or "a.jpg.bak" are
        /// returned.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetWrongExtentionsAsync(CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetWrongExtentionsAsync"))
            {
                try
                {
                    var fileInfo = await (from p in db.FileInfoEntity
                                          where (!((p.FileName.ToLower().EndsWith(".jpg")) || (p.FileName.ToLower().EndsWith(".jpeg"))
                                          || (p.FileName.ToLower().EndsWith(".gif")) || (p.FileName.ToLower().EndsWith(".png")) || (p.FileName.ToLower().EndsWith(".webp")) || (p.FileName.ToLower().EndsWith(".bmp"))) &&
                                                  (p.Status == true) && (p.FileContent != null) &&
                                                  ((p.Part == FileManagement_Parts.PicPrd)
                                                  || (p.Part == FileManagement_Parts.Store)
                                                  || (p.Part == FileManagement_Parts.FactorAccessoriesPhoto)
                                                  || (p.Part == FileManagement_Parts.PicCustomer)
                                                  || (p.Part == FileManagement_Parts.Brand)))
                                          select p).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, fileInfo, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// The placeholder image for a part is the active record whose EntityGuid is Guid.Empty; if
        /// there is none, null is returned.
        /// </summary>
        /// <summary>
        /// Every active file of one file management part.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName)
        {
            // Unlike GetNoImageAsync, this returns every active record of the part, including any
            // placeholder with an empty EntityGuid.
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetFilesByPartAsync"))
            {
                try
                {
                    var list = await db.FileInfoEntity.Where(q => q.Part == part && q.Status == true).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public async Task<FileInfoBusiness> GetNoImageAsync(FileManagement_Parts part, CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetNoImageAsync"))
            {
                try
                {
                    var fileInfo = await (from q in db.FileInfoEntity
                                          where q.EntityGuid == Guid.Empty && q.Part == part &&
                                                q.Status == true
                                          select q).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    // Returns null early when no placeholder exists; the mapper would also give
                    // null, so this only skips the call.
                    if (fileInfo == null)
                        return null;
                    return await MapFromDatabase.MapAsync(ContextGuid, fileInfo, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// A report query with an optional free-text search and an optional status filter. With a
        /// null filter, every record, active or not, is returned.
        /// </summary>
        public virtual async Task<List<FileInfoReportBusiness>> GetAllAsync(FileInfoFilter filter, CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAllAsync"))
            {
                try
                {

                    IQueryable<JallaLio.Entities.FileInfo> fileInfo = db.FileInfoEntity;
                    // The search string is split on spaces, slashes, brackets, punctuation and the
                    // Arabic-script question mark and comma, then duplicates are removed. Each
                    // word adds its own Where, so words are combined with AND while the three
                    // columns are combined with OR for each word. Example: "blue/box" gives "blue"
                    // and "box"; a row passes only if "blue" appears in Title, FileName or
                    // Description and "box" does too.
                    if (filter?.SearchString?.Length > 0)
                        foreach (string word in (filter.SearchString).SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~\'\".?؟،;:").Distinct())
                        {
                            if ((!string.IsNullOrEmpty(word)) && (!string.IsNullOrEmpty(word)))
                                fileInfo = fileInfo?.Where(p => EF.Functions.Like(p.Title, string.Format("%{0}%", word)) ||
                                                                         EF.Functions.Like(p.FileName, string.Format("%{0}%", word)) ||
                                                                         EF.Functions.Like(p.Description, string.Format("%{0}%", word)));
                        }
                    if (filter != null)
                    {
                        // The status filter applies only when set; null keeps both active and
                        // inactive rows.
                        if (filter.Status != null)
                            fileInfo = fileInfo?.Where(q => q.Status == filter.Status.Value);

                    }
                    // The projection runs in SQL, so only the listed columns are read:
                    // FileContent, the delivery fields and HostRefrenced are never selected.
                    var queryResult = await fileInfo?.Select(q => new FileInfoReportBusiness()
                    {
                        Status = q.Status,
                        CompressMode = q.CompressMode,
                        Crc = q.Crc,
                        Description = q.Description,
                        EntityGuid = q.EntityGuid,
                        FileLen = q.FileLen,
                        FileName = q.FileName,
                        Guid = q.Guid,
                        Modified = q.Modified,
                        Part = q.Part,
                        ServerStatus = q.ServerStatus,
                        SubDirectory = q.SubDirectory,
                        Title = q.Title,
                        Url = q.Url
                    }).ToListAsync(token);
                    return queryResult;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (SqlException sqlex)
                {
                    sqlex.HandleSqlUserCancelledException();
                    WebErrorLog.Instance.StartLog(sqlex);
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Returns the Guids of records matching the optional status and part filters, or null
        /// rather than an empty list when nothing matches. It makes two database round trips: Any
        /// tests for rows, then the projection reads them.
        /// </summary>
        public async Task<List<Guid>> GetAllGuidListAsync(FileInfoFilter filter, CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                IQueryable<JallaLio.Entities.FileInfo> fileInfo = db.FileInfoEntity;
                if (filter != null)
                {
                    if (filter.Status != null)
                        fileInfo = fileInfo?.Where(q => q.Status == filter.Status.Value);
                    if (filter.Part != null)
                        fileInfo = fileInfo?.Where(q => q.Part == filter.Part.Value);
                }
                if (!(fileInfo?.Any() ?? false))
                    return null;
                // Ordering by a new Guid per row shuffles the list, so repeated calls return the
                // same set in different orders.
                return fileInfo?.Select(q => q.Guid)?.OrderBy(q => Guid.NewGuid())?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if ((ex.Message.Contains("Operation cancelled by user.")) ||
                    (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Builds the business object by hand instead of through the mapper, so FileContent stays
        /// empty and Title, Description and the full path are not set either. A missing key returns
        /// null before any object is built.
        /// </summary>
        public async Task<FileInfoBusiness> GetWithNoContentAsync(Guid guid, CancellationToken token, string tranName)
        {



            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("GetWithNoContentAsync"))
            {
                try
                {

                    var entity = await db.FileInfoEntity.FindAsync(guid).ConfigureAwait(false);

                    if (entity == null)
                        return null;
                    var res = new FileInfoBusiness(ContextGuid);
                    res.ContextGuid = ContextGuid;

                    res.Part = entity.Part;
                    res.Guid = entity.Guid;
                    // The copy is marked NotChanged, so it starts out without pending changes.
                    res.ChangeStatus = EntityChangeSt.NotChanged;
                    res.CompressMode = entity.CompressMode;
                    res.Crc = entity.Crc;
                    res.DeliveryDate = entity.DeliveryDate;
                    res.DeliveryId = entity.DeliveryId;
                    res.DeliveryMessage = entity.DeliveryMessage;
                    res.DeliveryShortMessage = entity.DeliveryShortMessage;
                    res.EntityGuid = entity.EntityGuid;
                    res.FileLen = entity.FileLen;
                    res.FileName = entity.FileName;
                    res.HostRefrenced = entity.HostRefrenced;
                    res.Modified = entity.Modified;
                    res.ServerStatus = entity.ServerStatus;
                    res.Status = entity.Status;
                    res.SubDirectory = entity.SubDirectory;
                    res.Url = entity.Url;
                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if ((ex.Message.Contains("Operation cancelled by user.")) ||
                        (ex.Message.Contains("Invalid operation. The connection is closed.")))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
    }
}
