using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Cached record of a file attached to an entity (picture, attachment, logo). Persistence goes
    /// through IFileInfo of the cache picked by ContextGuid; a saved record can be sent to the server.
    /// </summary>
    public class FileInfoBusiness : Serializable<FileInfoBusiness>, IFileInfo, IHasContext, IDeliverableEntity
    {
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        private string _fileName;

        public FileInfoBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid EntityGuid { get; set; }
        public string FileName { get => _fileName; set => _fileName = value?.FixString() ?? ""; }
        public string SubDirectory { get; set; } = "";
        public FileManagement_Parts Part { get; set; }
        public string FullPath { get; set; }
        public string Url { get; set; }
        public long Crc { get; set; }
        public long FileLen { get; set; }
        public byte[] FileContent { get; set; }
        public ENCompressedMode CompressMode { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        // Columns of Acc_FileInfo the repository maps both ways.
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>How the object stands against its stored row (set by the repository's reads).</summary>
        public EntityChangeSt ChangeStatus { get; set; }
        #endregion

        public void SetFullPath(string fullPath) => FullPath = fullPath;
        /// <summary>Drops the file's content; the record itself stays.</summary>
        public void ClearFile() => FileContent = null;

        /// <summary>
        /// Where the file lies on this machine: the stored path, or else the cache's image folder
        /// with the subdirectory and file name.
        /// </summary>
        public string GetLocalFilePath()
        {
            if (!string.IsNullOrEmpty(FullPath))
            {
                return FullPath;
            }
            var root = ClsCache.GetCache(ContextGuid)?.ImagePath ?? "";
            return System.IO.Path.Combine(root, SubDirectory ?? "", FileName ?? "");
        }

        #region Core
        /// <summary>
        /// Saves this record; an empty tranName opens and settles its own transaction. After a
        /// successful save it is sent to the server when asked and the cache buffers.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(FileInfoBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName)); }
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IFileInfo.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                if (!ret.HasError && sendToServer)
                {
                    if (await4send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps this record into a save packet, sends it and waits for the server's save response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, $"{nameof(FileInfoBusiness)}/{nameof(Send2ServerAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                var webItems = new List<WebFileInfo> { await FileInfoMapper.Instance.MapAsync(ContextGuid, this, new WebFileInfo(), "", token) };
                var paks = WebFileInfo.GenerateSaveRequest(webItems, 0);
                using var waiter = new FileInfoWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                _ = Task.Run(async () => await ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("fileInfoBusinessWaiter"));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName)); }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IFileInfo.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(RemoveAsync));
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        #endregion

        #region Static
        /// <summary>
        /// Saves the items one after another; the loop stops early if the token is cancelled.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, short autoFixValidationCount, IEnumerable<FileInfoBusiness> list, bool sendToServer = true, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null) return ret;
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, sendToServer, priority, true, false, tryCount, tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        public static Task<FileInfoBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetAsync(guid, token, tranName);

        /// <summary>
        /// Files of one entity in one part. With justFromCache set, storage is not queried.
        /// </summary>
        public static Task<List<FileInfoBusiness>> GetAsync(string contextGuid, Guid entityGuid, FileManagement_Parts part, CancellationToken token = default, string tranName = "", bool justFromCache = true)
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetAsync(entityGuid, part, justFromCache, token, tranName);

        public static Task<FileInfoBusiness> GetAsync(string contextGuid, string name, string subDirectory, FileManagement_Parts part, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetAsync(name, subDirectory, part, token, tranName);

        public static Task<List<FileInfoBusiness>> GetFilesByPartAsync(string contextGuid, FileManagement_Parts part, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetFilesByPartAsync(part, token, tranName);

        public static Task<List<Guid>> GetAllGuidListAsync(string contextGuid, FileInfoFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetAllGuidListAsync(filter, token, tranName);

        public static Task<FileInfoBusiness> GetNoImageAsync(string contextGuid, FileManagement_Parts part, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetNoImageAsync(part, token, tranName);

        public static Task<List<FileInfoBusiness>> GetWrongExtentionsAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetWrongExtentionsAsync(token, tranName);

        /// <summary>
        /// The first logo/icon/banner file whose name contains "logo", or null.
        /// </summary>
        public static async Task<FileInfoBusiness> GetCompanyLogoAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => (await GetFilesByPartAsync(contextGuid, FileManagement_Parts.LogoIconBanner, token, tranName))?
                .FirstOrDefault(w => w.Status && (w.FileName ?? "").IndexOf("logo", StringComparison.OrdinalIgnoreCase) >= 0);

        /// <summary>
        /// Path of the first active picture of the product, or "" when it has none.
        /// </summary>
        public static async Task<string> GetDefaultProductUrlAsync(string contextGuid, Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            var files = await GetAsync(contextGuid, productGuid, FileManagement_Parts.Product, token, tranName);
            var file = files?.FirstOrDefault(q => q.Status);
            if (file == null) return "";
            return string.IsNullOrEmpty(file.FullPath) ? file.Url ?? "" : file.FullPath;
        }

        /// <summary>
        /// Stores every compressed image uncompressed, so the pictures can be shown directly.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DecompressZipedImagesAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var items = await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.GetAllCompressedImageAsync(token, "");
                foreach (var item in items ?? new List<FileInfoBusiness>())
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (item.FileContent == null) continue;
                    switch (item.CompressMode)
                    {
                        case ENCompressedMode.GZip:
                            item.FileContent = await GZip.Decompress(item.FileContent);
                            break;
                        case ENCompressedMode.Brotli:
#if NETCOREAPP
                            item.FileContent = await Brotli.Decompress(item.FileContent);
                            break;
#else
                            // .NET Framework has no Brotli stream, so such a file is left as it is.
                            continue;
#endif
                        default:
                            continue;
                    }
                    item.CompressMode = ENCompressedMode.None;
                    item.FileLen = item.FileContent.LongLength;
                    ret.AddReturnedValue(await item.SaveAsync(system, 0, false, Priority.Normal, true, false, 10, "", token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(DecompressZipedImagesAsync));
            }
            return ret;
        }
        #endregion
    }
}
