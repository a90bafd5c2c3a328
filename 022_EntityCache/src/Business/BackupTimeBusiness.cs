/*
 * Holds one backup time entry, a weekday plus a time of day linked by ParentId to a parent record,
 * and passes it to the cache repository of its context. Static readers return all entries or one
 * entry by Guid, and an overload narrows the list to a single parent. SaveAsync and RemoveAsync
 * open their own transaction when no name is given and collect errors in a ReturnedSaveFuncInfo
 * instead of throwing. Both end a transaction they own in finally, and only SaveAsync waits on the
 * class-wide semaphore.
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
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// BankupTimeBusiness
    /// </summary>
    public class BackupTimeBusiness : Serializable<BackupTimeBusiness>, IBackupTime, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid { get; set; }

        public bool Status { get; set; } = true;
        /// <summary>
        /// Has no default here, unlike Status, so it stays DateTime.MinValue unless it is set.
        /// </summary>
        public DateTime Modified { get; set; }
        /// <summary>
        /// Compared with parentGuid by the filtering GetAllAsync overload to group entries under
        /// one parent.
        /// </summary>
        public Guid ParentId { get; set; }
        /// <summary>
        /// DayOfWeek
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// Time
        /// </summary>       
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Time
        /// </summary>
        [JsonIgnore]
        public TimeSpan Time => DateTime.TimeOfDay;

        /// <summary>
        /// Key for ClsCache.GetCache; saves and removals of this entry use the cache it selects.
        /// </summary>
        public string ContextGuid { get; set; }

        public BackupTimeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// بدست آوردن تمام زمان های پشتیبان گیری
        /// </summary>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static Task<IEnumerable<BackupTimeBusiness>> GetAllAsync(string contextGuid,
            bool? status = true,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {

            // The status argument is passed through unchanged and defaults to true.
            return ClsCache.GetCache(contextGuid).CacheRepository.IBackupTime.GetAllAsync(status, token, tranName);
        }


        /// <summary>
        /// Loads through the other overload with its default status of true, then keeps only
        /// entries whose ParentId equals parentGuid. The result is an empty list when none match
        /// and null when the repository returns null.
        /// </summary>
        public async static Task<List<BackupTimeBusiness>> GetAllAsync(string contextGuid, Guid parentGuid,
            CancellationToken token = default(CancellationToken))
        {

            var all = await GetAllAsync(contextGuid, token: token);
            return all?.Where(w => w.ParentId == parentGuid).ToList();
        }
        /// <summary>
        /// Separate from the semaphores of the other backup classes, so saving times never waits on
        /// schedule or settings saves.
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
            // An empty tranName makes this call own the transaction, named by a fresh Guid; a
            // given name means the caller begins and ends it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();

            }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "BackUpTimeBusiness/SaveAsync", 60000, token);

                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                        GlobalDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Compeleted);
                // Set only after the begin call succeeds, so a failed begin or a cancelled guard
                // leaves finally with nothing to end.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                    CacheRepository.IBackupTime.SaveAsync(this, tryCount, token, tranName), ReturnedState.Compeleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Ends only a transaction opened here, passing HasError so any recorded error
                // decides the outcome; that result is merged into ret.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Compeleted);
            }
            return ret;
        }



        /// <summary>
        /// Named without the Async suffix, yet it returns the repository task like the other
        /// readers; awaiting it yields the entry with the given guid.
        /// </summary>
        public static Task<BackupTimeBusiness> Get(string contextGuid, Guid guid,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBackupTime.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// Removes by this instance's Guid under the same transaction ownership rule as SaveAsync,
        /// without taking the semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                var guid = Guid.NewGuid();
                tranName = guid.ToString();

            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                        GlobalDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Compeleted);

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                    CacheRepository.IBackupTime.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.Compeleted);


            }
            catch (Exception ex)
            {
                // Logged and stored in ret rather than rethrown, so callers find the failure
                // through HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // With a self-owned transaction this runs even when the begin call threw, and
                // HasError is true in that case.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Compeleted);
            }
            return ret;
        }


    }


}
