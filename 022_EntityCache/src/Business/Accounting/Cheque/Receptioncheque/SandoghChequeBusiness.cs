/*
 * Holds one cheque-to-cash-box record for a context and routes its reads and writes to the cache's
 * ISandoghCheque repository. Static GetAsync and GetAllAsync take the context string; RemoveAsync
 * and SaveAsync use the instance's ContextGuid and key the row by its Guid. A write with no
 * tranName begins its own transaction under a fresh Guid name and ends it through
 * ClsCache.TransactionDestiny with ret.HasError; a write given a tranName joins that transaction
 * instead. SaveAsync also waits on a class-wide semaphore, while RemoveAsync does not.
 */
using EntityCache.Core;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque.Receptioncheque
{
    public class SandoghChequeBusiness : Serializable<SandoghChequeBusiness>, ISandoghCheque, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid GuidCheque { get; set; }
        public int Id2 { get; set; }
        public Guid GuidSandogh { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime DateM { get; set; } = DateTime.Now;
        public int SanadNO { get; set; }
        public short SanadSt { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateSabt { get; set; } = DateTime.Now;
        public string ContextGuid { get; set; }
        public SandoghChequeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Passes default in the slot where SaveAsync passes its token.
        /// </summary>
        public static Task<SandoghChequeBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISandoghCheque.GetAsync(guid, default, tranName);
        }
        /// <summary>
        /// status is forwarded unchanged and defaults to true; a null is forwarded as well.
        /// </summary>
        public static Task<IEnumerable<SandoghChequeBusiness>> GetAllAsync(string contextGuid, bool? status = true, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISandoghCheque.GetAllAsync(status, default, tranName);
        }
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, string tranName = "")
        {
            // For tranName null or "", autoTran is true and the generated Guid string names the
            // transaction for begin, removal and TransactionDestiny.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISandoghCheque.RemoveAsync(Guid, tryCount, default, tranName));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // In finally, so whenever autoTran is set the transaction is handed to
                // TransactionDestiny, even after an exception has been caught and recorded.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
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
                // All saves of this class pass through GaurdAsync with the shared semaphore, the
                // awaitOnSemaphore flag, a literal label, 60000 and the token; the guard object is
                // disposed on leaving the block.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SandoghCHequeBusiness" + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Becomes true only after the begin step, so an early cancel return or a guard
                    // exception leaves no transaction for finally to close.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISandoghCheque.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        /// <summary>
        /// One static single-slot semaphore is shared by all instances across contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
