/*
 * Holds one backup schedule record and moves it between callers and the cache repository of its
 * context. Each instance carries a ContextGuid, and ClsCache.GetCache uses it to pick the cache
 * whose repository and database manager every call here uses. Reads are static pass-throughs.
 * SaveAsync and RemoveAsync open their own transaction when the caller gives no name, call the
 * repository, and gather errors in a ReturnedSaveFuncInfo instead of throwing. They then finish
 * that transaction in a finally block, and SaveAsync also runs under a semaphore shared by every
 * instance of the class.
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
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// BankupScheduleBusiness
    /// </summary>
    public class BackupScheduleBusiness : Serializable<BackupScheduleBusiness>, IBackupSchedule, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {



        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Defaults to the moment the object is constructed; nothing in this class updates it
        /// afterwards.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// عنوان
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// ConnectionString
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// نوع پشتیبان گیری
        /// </summary>
        public BackupType BackupType { get; set; }


        /// <summary>
        /// در بازه های زمانی هر چند ساعت باشد
        /// </summary>
        public int Houre { get; set; }
        /// <summary>
        /// BackupPath
        /// </summary>
        public string BackupPath { get; set; }


        /// <summary>
        /// TimeBusiness     
        /// </summary>            
        [JsonIgnore]

        public List<BackupTimeBusiness> TimeBusiness { get; set; }

        /// <summary>
        /// مسیر فایل جدید
        /// </summary>
        [JsonIgnore]
        public string CreatePath
        {
            // A new name is built on every read from the current clock, so two reads a minute
            // apart give two different paths.
            get
            {
                string path = Title;
                // Slashes in the Shamsi date string become hyphens so the date stays inside one
                // file name instead of adding folder levels.
                path += "__" + Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "-");
                // Hour and minute are not zero-padded: at 9:05 this appends __9-5, and at 14:30 it
                // appends __14-30.
                path += "__" + DateTime.Now.Hour.ToString() + "-" + DateTime.Now.Minute.ToString();
                // The built name is placed under BackupPath; with an empty BackupPath the result
                // is the bare name, and a null BackupPath makes Path.Combine throw.
                return Path.Combine(BackupPath, path);
            }
        }

        /// <summary>
        /// تایپ فارسی شده
        /// </summary>
        [JsonIgnore]
        public string BackupTypeFr
        {
            get
            {
                // Only SpecialTime and TimeSpan have a display label; any other BackupType value
                // falls through to the empty string below.
                switch (BackupType)
                {
                    case BackupType.SpecialTime:
                        return "در زمان های مشخص";
                    case BackupType.TimeSpan:
                        return "بازه زمانی";

                }
                return "";
            }
        }




        /// <summary>
        /// New records start active, which matches the default status of true that GetAllAsync
        /// filters on.
        /// </summary>
        public bool Status { get; set; } = true;

        public string ContextGuid { get; set; }
        public DateTime CreateDate { get; set; } = DateTime.Now;

        public BackupScheduleBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Static, so this single-count semaphore serializes SaveAsync across all instances of this
        /// class in the process, not per object.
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
            // An empty tranName means this call owns the transaction: it names it with a fresh
            // Guid, begins it and ends it in finally. A caller that passes a name keeps control of
            // both begin and end.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();

            }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "BankupScheduleBusiness/SaveAsync", 60000, token);

                // On cancellation the method returns before any transaction exists; finally still
                // runs, but the flag is still false, so nothing is ended.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                        GlobalDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Compeleted);
                // Set only after BeginTransactionAsync returns, so if the begin call throws,
                // finally does not try to end a transaction that was never opened.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                    CacheRepository.IBackupSchedule.SaveAsync(this, tryCount, token, tranName), ReturnedState.Compeleted);
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; they are logged and stored in ret, which makes
                // HasError true so callers read the failure from the result.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError is passed so the outcome of the owned transaction follows whether
                // any earlier step recorded an error; the result of this call is merged into ret
                // too.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Compeleted);
            }
            return ret;
        }



        /// <summary>
        /// بدست آوردن تمام زمان بندی های پشتیبان گیری
        /// </summary>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static Task<IEnumerable<BackupScheduleBusiness>> GetAllAsync(string contextGuid,
            bool? status = true,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {

            // The status argument is passed through unchanged and defaults to true.
            return ClsCache.GetCache(contextGuid).CacheRepository.IBackupSchedule.GetAllAsync(status, token, tranName);
        }


        /// <summary>
        /// دریافت یک زمان بندی پشتیبان گیری با آی دی آن
        /// </summary>
        /// <param name="guid">آی دی زمان بندی</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static Task<BackupScheduleBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBackupSchedule.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// حذف      
        /// </summary>
        /// <param name="tryCount"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Same ownership rule as SaveAsync, but removal takes no semaphore and keeps no
            // created flag.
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
                // Deletes by this instance's Guid; the other fields of the object play no part.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).
                    CacheRepository.IBackupSchedule.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.Compeleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs whenever this call owns the transaction, including after the begin call
                // threw, in which case HasError is already true.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Compeleted);
            }
            return ret;
        }



    }


}
