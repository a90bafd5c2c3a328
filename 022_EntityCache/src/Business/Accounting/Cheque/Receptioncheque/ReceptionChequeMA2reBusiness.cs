/*
 * Holds the transfer-state record of a received cheque for one context and works through the
 * cache's IViewCheckMRepository. Two static reads take a context string: one answers a yes/no
 * check for a guid, the other loads the record by cheque guid. SaveAsync writes the instance
 * through SaveA2reAsync inside the class semaphore guard, opening and closing its own transaction
 * only when no tranName is given. Exceptions are logged and collected in the returned
 * ReturnedSaveFuncInfo, whose HasError decides what TransactionDestiny is told.
 */
using EntityCache.Core;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque.Receptioncheque
{
    public class ReceptionChequeMA2reBusiness : Serializable<ReceptionChequeMA2reBusiness>, IReceptionChequeMA2re, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// No initializer, unlike Modified, so it stays DateTime.MinValue until set.
        /// </summary>
        public DateTime ReceptionDate { get; set; }
        public bool Is_Enteghali { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        public ReceptionChequeMA2reBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// این متد جهت بررسی چک وارده باز نشده یا برگشت خورده جهت انتقالی شده زدن وضعیت چک وارده در گزارش ذیل موره استفاده قرار می گیرد
        /// تکمیل شد
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="Guid"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<bool> CheckMA2re_ISEnteghaliAsync(string contextGuid, Guid guid, string tranName = "")
        {
            // Returns only a bool from the view repository, passing default where a token would
            // go.
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.CheckMA2re_ISEnteghaliAsync(guid, default, tranName);
        }
        /// <summary>
        /// این متد جهت دریافت اطلاعات وضعیت چک دریافتی برای پر کردن صفحه فرم انتقالی شده استفاده می گردد
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="GuidCheque"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(string contextGuid, Guid GuidCheque, string tranName = "")
        {
            // Looks up by the cheque's guid, not by this record's own Guid.
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetByGuidChequeAsync(GuidCheque, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits through GaurdAsync on the class-wide semaphore with a label naming this
                // method; a cancelled token returns an error before any transaction starts.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(ReceptionChequeMA2reBusiness) + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    // The token is used only at the guard and is not forwarded to SaveA2reAsync,
                    // so a cancel after this point does not reach the repository.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.SaveA2reAsync(this, tryCount, tranName));
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Both conditions are needed: autoTran limits closing to transactions this call
                // began, and the flag skips the close when the early cancel return or a guard
                // exception came before the begin.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Static, so one single-slot semaphore serves every instance in every context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
