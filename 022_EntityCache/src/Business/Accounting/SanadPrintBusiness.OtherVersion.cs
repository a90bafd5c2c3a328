/*
 * Stores the contact details (name, phone, address, mobile) of a print record tied to a source
 * document through AsGuid and AsType, and saves, removes and looks it up through the context's
 * ISanaDPrint repository. SaveAsync and RemoveAsync either join the caller's transaction or open
 * their own and settle it in finally, based on whether errors were collected in the returned info.
 * Only SaveAsync runs under the static single-slot semaphore, so saves from every instance in the
 * process run one at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.DataAccess.Interface;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Accounting;

namespace EntityCache.Business.Accounting
{
    public class SanadPrintBusiness : PacketParser.Entities.Interfaces.Accounting.ISanadPrint
    {
        /// <summary>
        /// سمافور تک نفره برای انجام عملیات بانکی
        /// <para>در برخی موارد همچون پرینت و ذخیره ثبت سند یک عملیات بانکی در حال حاضز وجود دارد نمی تواند عملیاتی جدید راه اندازی شود</para>
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore=new SemaphoreSlim(1 ,1);
        public string Name { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string Mob { get; set; }
        public string ContextGuid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }

        /// <summary>
        /// New records get a fresh random id, the creation time in Modified and DateM, and Status
        /// true, unless the caller overwrites them.
        /// </summary>
        public  Guid Guid { get; set; } = Guid.NewGuid();

        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public DateTime DateM { get; set; } = DateTime.Now;

        public SanadPrintBusiness(string contextGuid)
        {
           
            ContextGuid=contextGuid;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            // An empty or null tranName means this call owns the transaction: it makes a new name,
            // begins it, and settles it in finally; a caller-given name is used as is and left for
            // the caller to settle.
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SandPrintBusiness/SaveAsync", 60000, token))
                {
                    // Returning here happens before any transaction is begun, so
                    // transactionHasBeenCreated stays false and finally settles nothing.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();


                    if (autoTran)
                        ret.AddReturnedValue((await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)));

                    // Set only after the begin step, so a failure in the guard or a cancelled
                    // token never leads finally to settle a transaction that was not started.
                    transactionHasBeenCreated = true;
                    // ReSharper disable once AccessToDisposedClosure
                    ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).CacheRepository.ISanaDPrint.SaveAsync(this, tryCount, token, tranName)
                    );
                }
            }
            catch (Exception e)
            {
                // Errors are logged and recorded in ret rather than thrown, which makes
                // ret.HasError true so the transaction is settled as failed and the caller reads
                // the error from the result.
                Serilog.Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;

        }

        /// <summary>
        /// Follows the same owned-transaction pattern as SaveAsync but does not take the semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid,Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, ret.HasError));
            }

            return ret;

        }

        /// <summary>
        /// Plain lookup by record id, passed straight to the repository with no semaphore or
        /// transaction of its own.
        /// </summary>
        public static Task<SanadPrintBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// Finds the print record by the id and type of the document it belongs to, rather than by
        /// its own id.
        /// </summary>
        public static Task<SanadPrintBusiness> GetAsync(string contextGuid, Guid asGuid,Document asType,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.GetAsync(asGuid, asType, token, tranName);
        }
    }
}
