/*
 * Holds an upload-file record bound to one cache context, with static lookups and instance save
 * and remove methods. The static lookups pass straight to that context's cache repository.
 * ContextGuid, set in the constructor, selects the ClsCache entry that every instance call uses.
 * SaveAsync and RemoveAsync either join a caller's named transaction or, when tranName is empty,
 * begin one under a fresh Guid name and settle it in finally through ClsCache.TransactionDestiny.
 * Outcomes and exceptions are collected into a ReturnedSaveFuncInfo rather than thrown, and one
 * static semaphore serializes saves across all instances.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class UploadFileBusiness : Serializable<UploadFileBusiness>, IUploadFile, IDisposable, PacketParser.Entities.Interfaces.IHasContext
    {

        public Guid Id { get; set; }

        public Guid Guid { get; set; }
        public string Name { get; set; }
        public long Crc { get; set; }
        public FileManagement_Parts FileManagementParts { get; set; }
        public int MinChunk { get; set; }
        public int MaxChunk { get; set; }
        public string UrlPath { get; set; }
        public int PartCount { get; set; }
        public int PartSent { get; set; }
        public string SubDirectory { get; set; }
        public short RetryCount { get; set; }
        /// <summary>
        /// Computed from InsertTime through Calendar.MiladiToShamsi on every read and never stored,
        /// so it follows any later change to InsertTime.
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToShamsi(InsertTime) ; } }
        private bool disposed;

        public Guid EntityGuid { get ; set; }
        public string ContextGuid { get ; set; }
        /// <summary>
        /// Both timestamps default to local time when the object is constructed.
        /// </summary>
        public DateTime Modified { get; set ; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime InsertTime { get; set; } = DateTime.Now;

        public UploadFileBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Static with a count of 1, so one SaveAsync at a time, across every instance and context,
        /// runs inside the guarded block.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Looks up by crc, whereas GetFileAsync looks up by Guid and GetByFileIdAsync by file id.
        /// </summary>
        public static async Task<UploadFileBusiness> GetAsync(string contextGuid, long crc, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.GetAsync(crc, token, tranName);
        }


        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {

            // An empty or null tranName means this call owns the transaction it creates and must
            // settle it itself.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }


            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard's wait honours awaitOnSemaphore, the 60000 value and the caller's
                // token, and it is disposed when the block exits, early returns included.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "UploadFileBusiness/SaveAsync", 60000, token))
                {

                    // This returns before any transaction is begun, so transactionHasBeenCreated
                    // stays false and finally skips TransactionDestiny.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }


                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName: tranName), ReturnedState.Ignore);
                    }

                    // This is set even when joining a caller's transaction, but finally also
                    // requires autoTran, so only owned transactions are settled here.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IUploadFile.SaveAsync(this, tryCount: tryCount, token: token, tranName: tranName));
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and folded into ret instead of rethrown, so callers must
                // check ret for failure.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // If the guard or BeginTransactionAsync throws before the flag is set, nothing is
                // settled for a transaction that may not exist.
                if (autoTran && transactionHasBeenCreated)
                {
                    // The outcome of settling the transaction is merged into the same ret, and
                    // ret.HasError tells TransactionDestiny whether any earlier step failed.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }

            }
            return ret;

        }



        public static async Task<UploadFileBusiness> GetByFileIdAsync(string contextGuid, Guid fileid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.GetByFileIdAsync(fileid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName: tranName), ReturnedState.Ignore);
                }

                // The row is removed by the Guid property, not by Id.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IUploadFile.RemoveAsync(Guid, tryCount: tryCount, token: token, tranName: tranName));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // With no creation flag, an owned transaction is settled here even when
                // BeginTransactionAsync itself threw.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }

            }
            return ret;

        }
        public static async Task<UploadFileBusiness> GetFileAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.GetAsync(guid, token, tranName);
        }
        public static async Task<bool> IsSentCompleteAsync(string contextGuid, Guid fileId,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.IsSentCompleteAsync(fileId, token, tranName);
        }


        public static async Task<string> GetSubDirectoryAsync(string contextGuid, Guid fileId,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var ent = await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.GetByFileIdAsync(fileId, token, tranName);
            // A missing entity or a null SubDirectory both yield an empty string.
            return ent?.SubDirectory ?? "";

        }

        /// <summary>
        /// Status defaults to true, and a null status is passed to the repository unchanged.
        /// </summary>
        public static async Task<IEnumerable<UploadFileBusiness>> GetAllAsync(string contextGuid, bool? status = true,
            CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IUploadFile.GetAllAsync(status, token, tranName);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This only sets the disposed flag and releases nothing, so second and later calls return
        /// immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
        }
    }
}
