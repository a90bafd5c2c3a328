/*
 * Holds the backup settings record for one context and stores or reads it through the cache
 * repository that ContextGuid selects. SaveAsync follows the same pattern as the other backup
 * business classes. It may own its transaction, takes a class-wide semaphore, and collects errors
 * into the returned ReturnedSaveFuncInfo. GetAsync treats the store as holding a single settings
 * row and returns the first one it finds.
 */
using EntityCache.Core;
using EntityCache.Repository;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// BankupSettingBusiness
    /// </summary>
    public class BackupSettingsBusiness : Serializable<BackupSettingsBusiness>, IBackupSettings, IHasContext
    {

        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Username
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Startup
        /// </summary>     
        public bool Startup { get; set; }
        /// <summary>
        /// برای بکاپ های بعدی فشرده سازی شوند
        /// </summary>
        public bool Zip { get; set; }

        /// <summary>
        /// زمانی که این گزینه فعال باشد ، نام کاربری و رمز عبور ذخیره شده و در پنجره اصلی نمایش داده می شود
        /// </summary>
        public bool RememberMe { get; set; }

        /// <summary>
        /// Key passed to ClsCache.GetCache; every database call made for this object goes through
        /// the cache it selects.
        /// </summary>
        public string ContextGuid { get; set; }

        public BackupSettingsBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Shared by all BackupSettingsBusiness instances, so concurrent saves of settings run one
        /// at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// ذخیره سازی
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken),
            bool awaitOnSemaphore = true,
            short tryCount = 10,
            string tranName = "")
        {
            // With no tranName the method creates, owns and finishes its own transaction; with
            // one, it works inside the caller's transaction and leaves it open.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();

            }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "BackupSettingsBusiness/SaveAsync", 60000, token);

                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                        GlobalDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Compeleted);
                // Set after the begin call succeeds, so a failed begin or the early cancel return
                // leaves nothing for finally to end.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                    CacheRepository.IBackupSetting.SaveAsync(this, tryCount, token, tranName), ReturnedState.Compeleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Ends only a transaction this call opened, and passes HasError so that any
                // recorded error decides its outcome.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Compeleted);
            }
            return ret;
        }


        /// <summary>
        /// Reads every settings row and returns the first, or null when the repository returns null
        /// or no rows. Unlike SaveAsync, it logs failures and rethrows them to the caller.
        /// </summary>
        public async static Task<BackupSettingsBusiness> GetAsync(string contextGuid,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Disposed when the method exits, on both the return path and the rethrow path.
            using var monitor = new JaegerMonitor();
            try
            {
                var all = await ClsCache.GetCache(contextGuid).
                        CacheRepository.IBackupSetting.GetAllAsync(token, tranName);
                return all?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



    }


}
