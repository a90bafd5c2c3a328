/*
 * Holds one file that is queued for a retried download, and forwards each operation to the
 * IFileInfoReTryDownload repository of the ClsCache picked by a context GUID. SaveAsync,
 * RemoveAsync and KeepRangeAsync each begin their own transaction when no transaction name is
 * given. They merge every repository result and caught exception into one ReturnedSaveFuncInfo,
 * then pass its error state to ClsCache.TransactionDestiny to settle the transaction. Of these,
 * only SaveAsync waits on the semaphore that all instances share. The banner, icon and logo
 * lookups search the Ext part and fall back to a new, unsaved entity with a default file name.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class FileInfoReTryDownloadBusiness : Serializable<FileInfoReTryDownloadBusiness>, IFileInfo, IHasContext, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        #region متغییر

        /// <summary>
        /// A single permit shared by every instance in the process, so SaveAsync calls run their
        /// begin-and-save step one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private string _fileName;
        private long crc;
        private long fileLen;

        #endregion متغییر

        #region Core

        public static int DbCount => 0;

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // A null or empty tranName means this method owns the transaction: it makes a fresh
            // GUID name, begins the transaction and settles it in finally. A non-empty name joins
            // the caller's transaction and leaves settling it to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard wraps the shared semaphore and the caller's token. The using block
                // releases it after the save and before finally settles the transaction, so
                // TransactionDestiny runs outside the lock.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(FileInfoReTryDownloadBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    // If cancellation is seen here, the method returns before any transaction
                    // begins, and transactionHasBeenCreated stays false so finally does nothing.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // This flag is only set once BeginTransactionAsync has returned. If entering
                    // the guard or beginning the transaction throws, the flag stays false and
                    // finally skips TransactionDestiny.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IFileInfoReTryDownload.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveAsync));

            }
            finally
            {
                // TransactionDestiny receives ret.HasError, so any error collected so far decides
                // the outcome, whether it came from the begin step, the repository or a caught
                // exception. Its own result is merged into ret as well.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes by this entity's Guid with the same own-or-join transaction rule as SaveAsync,
        /// but without the semaphore or the created flag. When autoTran is set, finally calls
        /// TransactionDestiny even if BeginTransactionAsync threw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IFileInfoReTryDownload.RemoveAsync(Guid, tryCount, token, tranName));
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

        #endregion Core

        #region متدهای استاتیک عمومی

        /// <summary>
        /// Saves the items in order through each item's SaveAsync and passes tranName on. With an
        /// empty tranName each item opens and settles its own transaction, not one for the whole
        /// list. A null or empty list returns an empty result, and an item's errors are merged into
        /// ret while the loop goes on.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<FileInfoReTryDownloadBusiness> list, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null || !list.Any())
                {
                    return ret;
                }

                foreach (FileInfoReTryDownloadBusiness item in list)
                {
                    // Cancellation is checked before each item, so items already saved are not
                    // undone and the remaining items are skipped.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveRangeAsync));
            }
            return ret;
        }

        public static Task<IEnumerable<FileInfoReTryDownloadBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetAllAsync(status, token, tranName);

        /// <summary>
        /// Uses the same transaction handling as RemoveAsync around the repository's KeepRangeAsync
        /// for the given GUIDs. It is static, so contextGuid picks the cache.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.KeepRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(KeepRangeAsync));
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        public static Task<FileInfoReTryDownloadBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetAsync(guid, token, tranName);

        public static Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(string contextGuid, FileManagement_Parts part, CancellationToken token, string? tranName)
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetFilesByPartAsync(part, token, tranName);

        /// <summary>
        /// Returns the first Ext-part file whose name contains "banner". The match is ordinal and
        /// case-sensitive, so "site-banner.png" matches but "Banner.png" does not. With no match it
        /// returns an unsaved entity named "Banner.jpg", so the result is never null.
        /// </summary>
        public static async Task<FileInfoReTryDownloadBusiness> GetBannerSiteUrlAsync(string contextGuid, CancellationToken token, string? tranName)
        {
            FileInfoReTryDownloadBusiness? ret = (await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetFilesByPartAsync(FileManagement_Parts.Ext, token, tranName)).FirstOrDefault(w => w.FileName.Contains("banner"));
            if (ret == null)
            {
                return new FileInfoReTryDownloadBusiness(contextGuid) { FileName = "Banner.jpg" };
            }
            return ret;
        }

        /// <summary>
        /// Works like the banner lookup with "favicon", but here token and tranName have defaults.
        /// </summary>
        public static async Task<FileInfoReTryDownloadBusiness> GetIconSiteUrlAsync(string contextGuid, CancellationToken token = default(CancellationToken), string? tranName = "")
        {
            FileInfoReTryDownloadBusiness? ret = (await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetFilesByPartAsync(FileManagement_Parts.Ext, token, tranName)).FirstOrDefault(w => w.FileName.Contains("favicon"));
            if (ret == null)
            {
                return new FileInfoReTryDownloadBusiness(contextGuid) { FileName = "favicon.jpg" };
            }
            return ret;
        }

        /// <summary>
        /// The fallback entity has an empty Guid and no FullPath, so GetLocalFilePath builds its
        /// path from the cache's ImagePath, an empty SubDirectory and "logo.jpg".
        /// </summary>
        public static async Task<FileInfoReTryDownloadBusiness> GetLogoSiteUrlAsync(string contextGuid, CancellationToken token, string? tranName)
        {
            FileInfoReTryDownloadBusiness? ret = (await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetFilesByPartAsync(FileManagement_Parts.Ext, token, tranName)).FirstOrDefault(w => w.FileName.Contains("logo"));
            if (ret == null)
            {
                return new FileInfoReTryDownloadBusiness(contextGuid) { FileName = "logo.jpg" };
            }
            return ret;
        }

        /// <summary>
        /// Returns the repository's list for the Slider part unchanged, with no default entry.
        /// </summary>
        public static Task<List<FileInfoReTryDownloadBusiness>> GetListSliderSiteAsync(string contextGuid, CancellationToken token, string? tranName)
            => ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetFilesByPartAsync(FileManagement_Parts.Slider, token, tranName);

        #endregion متدهای استاتیک عمومی

        #region ProtogenSerialize
        public Guid Guid { get; set; }
        /// <summary>
        /// Completes synchronously with the value last passed to SetCrc, or 0 if SetCrc was never
        /// called.
        /// </summary>
        public async Task<long> GetCrcAsync()
        {
            return crc;
        }
        public void SetCrc(long value)
        {
            crc = value;
        }
        /// <summary>
        /// Completes synchronously with the value last passed to SetFileLen, or 0 if it was never
        /// set.
        /// </summary>
        public async Task<long> GetFileLenAsync()
        {
            return fileLen;
        }
        public void SetFileLen(long value)
        {
            fileLen = value;
        }
        /// <summary>
        /// The setter passes the value through FixString and turns null into "". Before any
        /// assignment the field is still null, and the Contains lookups above read it.
        /// </summary>
        public string FileName { get => _fileName; set => _fileName = value?.FixString() ?? ""; }
        public string FullPath { get; set; }
        /// <summary>Where the file lies on this machine: the stored path, or else the cache's image folder with the subdirectory and file name.</summary>
        public string GetLocalFilePath() => !string.IsNullOrEmpty(FullPath) ? FullPath
            : System.IO.Path.Combine(ClsCache.GetCache(ContextGuid)?.ImagePath ?? "", SubDirectory ?? "", FileName ?? "");
        public DateTime Modified { get; set; }
        public FileManagement_Parts Part { get; set; }
        public bool Status { get; set; }
        public Guid EntityGuid { get; set; }
        public string Url { get; set; }
        public int ReTryCount { get; set; }
        public DateTime NextTryCount { get; set; }
        public string SubDirectory { get; set; } = "";
        public byte[] FileContent { get; set; }
        public ENCompressedMode CompressMode { get; set; }
        /// <summary>
        /// Passed to ClsCache.GetCache by every instance method and by GetLocalFilePath to choose
        /// the cache.
        /// </summary>
        public string? ContextGuid { get; set; }

        #endregion ProtogenSerialize



        /// <summary>
        /// The only constructor, so an instance is bound to a cache context from the start. The
        /// other properties keep their defaults until set.
        /// </summary>
        public FileInfoReTryDownloadBusiness(string? contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// An overload of GetAsync that finds the entry by name, subdirectory and part instead of
        /// by Guid.
        /// </summary>
        public static Task<FileInfoReTryDownloadBusiness> GetAsync(string contextGuid, string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string? tranNme)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IFileInfoReTryDownload.GetAsync(name, subDirectory, part, token, tranNme);
        }
    }
}
