/*
 * Holds one English-to-Persian name pair for a cache context and saves it through that context's
 * En2Fa repository. SaveRangeAsync passes items one by one to SaveAsync. SaveAsync runs its
 * database steps behind a semaphore shared by the whole class. When no transaction name is given,
 * SaveAsync opens its own transaction and settles it in a finally block. The static read methods
 * pass straight through to the same repository, chosen by the context key.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class En2FaBusiness : Serializable<En2FaBusiness>, IEn2Fa, PacketParser.Entities.Interfaces.IHasContext
    {
      
        /// <summary>
        /// کلید اصلی
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// نام انگلیسی
        /// </summary>
        public string LName { get; set; }
        /// <summary>
        /// نام فارسی
        /// </summary>
        public string FName { get; set; }
      
       public bool Status { get; set; }
        public string ContextGuid { get; set; }

        public En2FaBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }
        /// <summary>
        /// Static, so every instance in the process shares it. With a count of 1, only one
        /// SaveAsync of this class runs its database steps at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<En2FaBusiness> lst, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty input returns an empty result with no errors and touches no
                // database.
                if (lst == null || !lst.Any())
                    return ret;
                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // tranName is passed through unchanged. When it is empty, each item opens and
                    // settles its own transaction; when it is set, all items join the caller's
                    // transaction. Each item's result, errors included, is merged into ret and the
                    // loop keeps going.
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));

                }
                return ret;


            }
            catch (Exception ex)
            {
                // Exceptions are logged and recorded in the result instead of being thrown, so
                // callers must inspect ret.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(
CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction. It gets a fresh Guid name
            // here, begins the transaction inside the guard and decides its outcome in the finally
            // block.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(En2FaBusiness)}/{nameof(SaveAsync)}", PacketParser.Utilities.GlobalTimeout, token))
                {
                    // If the guard's token is already cancelled, the method returns before any
                    // transaction is begun, so the finally block has nothing to settle.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    // Set only after the begin call returns without throwing. A failure while
                    // entering the guard or beginning the transaction therefore skips
                    // TransactionDestiny.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IEn2FaRepositpry.SaveAsync(this, tryCount, token, tranName));

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                ret.AddReturnedValue(ex);

            }
            finally
            {
                // TransactionDestiny receives ret.HasError, so the transaction's outcome reflects
                // every error collected, including any from the begin call and the repository
                // save.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));



            }


            return ret;
        }
        public static Task<IEnumerable<En2FaBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
           => ClsCache.GetCache(contextGuid).CacheRepository.IEn2FaRepositpry.GetAllAsync(token, tranName: tranName);
      public static Task<string> ConvertFaAsync(string contextGuid, string en, CancellationToken token = default, string tranName = "")
           => ClsCache.GetCache(contextGuid).CacheRepository.IEn2FaRepositpry.ConvertFa(en, token, tranName: tranName);
    }
}
