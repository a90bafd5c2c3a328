/*
 * Persists, deletes and lists delivery-status records for one entity part in the cache repository
 * of a given context. Saves and removes are serialized through one process-wide semaphore. Each
 * opens its own transaction when the caller passes no transaction name, and then hands the outcome
 * to ClsCache.TransactionDestiny. Errors are collected in a ReturnedSaveFuncInfo rather than
 * thrown. Reads go straight to the repository, without the semaphore or a transaction.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class EntityDeliveryStatusBusiness : IEntityDeliveryStatus, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Key used with ClsCache.GetCache to find the cache, repository and database manager that
        /// SaveAsync works against.
        /// </summary>
        public string ContextGuid { get; set; }
        public EntityPart EntityPart { get; set; }
        public bool IsTemp { get; set; }
        public Guid EntityGuid { get; set; }

        #region Constructor
        public EntityDeliveryStatusBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Save/Update/Remove
        /// <summary>
        /// Supplying tranName joins a transaction the caller owns, so this method neither begins
        /// nor ends it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            // An empty or null name means this call owns the transaction and must close it in the
            // finally block.
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                // Waits on the shared semaphore with a 60000 timeout and the caller's token;
                // disposing the guard at the end of the using block releases it.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(EntityDeliveryStatusBusiness)}/{nameof(SaveAsync)}", 60000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    var cache = ClsCache.GetCache(ContextGuid);
                    // A missing cache returns a result carrying no error and no transaction, so
                    // nothing is ended in finally.
                    if (cache == null)
                        return res;

                    if (autoTran)
                        res.AddReturnedValue(await cache.GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false), ReturnedState.Successfull);

                    // Set even when the caller owns the transaction; the finally block also checks
                    // autoTran, so a caller's transaction is never ended here.
                    transactionHasBeenCreated = true;

                    // If beginning the transaction failed, the save is skipped, but finally still
                    // passes the error flag to TransactionDestiny.
                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await cache.CacheRepository.EntityDeliveryStatus.SaveAsync(this, token, tranName).ConfigureAwait(false), ReturnedState.Successfull);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception goes into the result instead of propagating, so callers must check
                // HasError.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after the guard is disposed, so the semaphore is already released when the
                // transaction is ended.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false), ReturnedState.Successfull);
            }

            return res;
        }
        /// <summary>
        /// Static counterpart of SaveAsync that deletes by entityGuid, part and temp flag, with the
        /// same guard and transaction steps.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid entityGuid, EntityPart entityPart, bool isTemp, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(EntityDeliveryStatusBusiness)}/{nameof(RemoveAsync)}", 60000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false), ReturnedState.Successfull);

                    transactionHasBeenCreated = true;

                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.EntityDeliveryStatus.RemoveAsync(entityGuid, entityPart, isTemp, token, tranName).ConfigureAwait(false), ReturnedState.Successfull);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false), ReturnedState.Successfull);
            }

            return res;
        }
        /// <summary>
        /// Reads directly from the repository without taking the semaphore, so it can run while a
        /// save or remove holds it.
        /// </summary>
        public static Task<IEnumerable<EntityDeliveryStatusBusiness>> GetAllAsync(string contextGuid, EntityPart entityPart, bool isTemp, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.EntityDeliveryStatus.GetAllAsync(entityPart, isTemp, token, tranName);
        }
        #endregion

        #region Singletone DataBase Semaphore
        /// <summary>
        /// Static with a count of 1, so one save or remove at a time runs across all instances and
        /// all contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion
    }
}
