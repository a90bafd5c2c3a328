/*
 * Holds one technical record tied to a product, and saves, reads and removes such records through
 * the repository that ClsCache.GetCache returns for a context guid. Writes follow one pattern.
 * With no transaction name, the method makes a new Guid name, begins a transaction on that
 * context's AccDatabaseManager, runs the repository call, then passes the name and the error flag
 * to ClsCache.TransactionDestiny in a finally block. With a name given, the caller's transaction
 * is used and left to the caller. Results and caught exceptions are gathered into a
 * ReturnedSaveFuncInfo rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using Newtonsoft.Json;
using PacketParser;

namespace EntityCache.Business.Accounting
{
    public class PrdTechnicalBusiness : Serializable<PrdTechnicalBusiness>, PacketParser.Entities.Interfaces.IPrdTechnical, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Semaphore
        /// <summary>
        /// Static with a count of 1, so at most one SaveAsync across all instances and all contexts
        /// holds it at a time.
        /// </summary>
        private static System.Threading.SemaphoreSlim _databaseSemaphore = new System.Threading.SemaphoreSlim(1, 1);
        #endregion
        

        public System.Guid Guid { get; set; }
        public System.Guid ProductGuid { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Key { get; set; } // Available for wherever the business want to put additional information that can be reached by the key
        public short TechnicalType { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Set to the local time when the object is built, and new instances start with Status
        /// true.
        /// </summary>
        public System.DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        /// <summary>
        /// </summary>
        /// <param name="contextGuid">It is used as a guid of accounting db. It is used in cache repository service to save cache with contextguid.</param>
        public PrdTechnicalBusiness(string contextGuid)
        {
            // Every repository and transaction call in SaveAsync looks up its cache by this value.
            ContextGuid = contextGuid;
        }
        #region ISave Members

        #region SaveRangeAsync
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveRangeAsync(System.Threading.CancellationToken token, System.Collections.Generic.List<PrdTechnicalBusiness> Lst, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no error.
                if (Lst == null || !Lst.Any())
                    return ret;
                foreach (PrdTechnicalBusiness d in Lst)
                {
                    // Checked before each item, so items saved before cancellation stay saved and
                    // the rest are skipped.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Each item opens its own transaction when tranName is empty; with a name, all
                    // items share the caller's transaction.
                    ret.AddReturnedValue(await d.SaveAsync(token, true, tryCount, tranName));
                }
            }
            catch (Exception err)
            {
                Serilog.Log.Error(err, ""); ret.AddReturnedValue(err);
            }
            return ret;
        }
        #endregion
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, System.Guid productGuid, System.Threading.CancellationToken token, string tranName)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                
                // Stops before removing if beginning the transaction failed; the finally block
                // still runs and reports HasError true.
                if (res.HasError)
                    return res;

                // Removes every record of the given product in the context's repository, not just
                // one record.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.RemoveByProductGuidAsync(prdGuid:productGuid, token:token, tranName));
            }
            catch (Exception err)
            {
                Serilog.Log.Error(err, ""); res.AddReturnedValue(err);
            }
            finally
            {
                // The finally block also runs on the early return, so an auto-created transaction
                // is always handed on with the final error state.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(System.Threading.CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
                tranName = System.Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;
            try
            {
                // Waits on the shared semaphore when awaitOnSemaphore is true; the guard is
                // released when the using block ends.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(PrdTechnicalBusiness) + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoCommit)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // The flag is set only after the guard is acquired, so if acquiring it throws,
                    // the finally block does not call TransactionDestiny for a transaction never
                    // begun.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdTechnical.SaveAsync(this, tryCount, token: token, tranName));
                }
            }
            catch (Exception err)
            {
                Serilog.Log.Error(err, ""); ret.AddReturnedValue(err);
            }
            finally
            {
                // A caller-supplied transaction is never passed on here; the caller must finish
                // it.
                if (autoCommit && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region Get
        /// <summary>
        /// Filters by technicalType, and status defaults to true.
        /// </summary>
        public static Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(string contextGuid, short technicalType, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAllAsync(technicalType, status, token, tranName);
        }
        /// <summary>
        /// Filters by product guid; status has no default here.
        /// </summary>
        public static Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(string contextGuid, Guid prdGuid,bool? status, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAllAsync(prdGuid,status, token, tranName);
        }
        public static async Task<PrdTechnicalBusiness> GetAsync(string contextGuid, System.Guid guid, short technicalType, System.Threading.CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAsync(guid, technicalType, token, tranName);
        }
        #endregion

        #region Remove
        /// <summary>
        /// Uses the contextGuid argument, not this instance's ContextGuid, and removes the record
        /// whose key is this instance's Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, short tryCount = 10, System.Threading.CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception err)
            {
                Serilog.Log.Error(err, ""); ret.AddReturnedValue(err);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion


    }
}
