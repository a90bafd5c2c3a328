/*
 * Holds one Sheypoor city record bound to a context key and routes reads, saves and deletes to the
 * city repository of the cache that ClsCache.GetCache returns for that key. Saving and removing
 * take a list and work inside one named transaction. If no name is given, a Guid string becomes
 * the name, the transaction is begun, and ClsCache.TransactionDestiny is finally given that name
 * and whether ret holds an error. The search overload loads the records, narrows them to those
 * whose CityName contains every search token, and orders them by name.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Advertise
{
    #region SheypoorCityBusiness
    public class SheypoorCityBusiness : ISheypoorCity, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region ISheypoorCity
        /// <summary>Pk</summary>
        public Guid Guid { get; set; }
        /// <summary>UpdateDatetime</summary>
        public DateTime Modified { get; set; }
        /// <summary>Defines whether item is active or not</summary>
        public bool Status { get; set; } = true;
        /// <summary>City Name</summary>
        public string CityName { get; set; }
        /// <summary>
        /// Key passed to ClsCache.GetCache by the instance SaveAsync; the static methods use their
        /// contextGuid parameter instead.
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion
        public SheypoorCityBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        ///  Get All
        /// </summary>
        public static async Task<IEnumerable<SheypoorCityBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            // The cast picks the generic repository GetAllAsync that takes status, token and
            // transaction name.
            return await ((IRepository<SheypoorCityBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.ISheypoorCityRepository).GetAllAsync(status, token, tranName);
        }
        /// <summary>
        ///  Save
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<SheypoorCityBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // A null or empty tranName makes this call own the transaction; a given name saves
            // into the caller's transaction, which stays open for the caller to end.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);
                // Not reached if BeginTransactionAsync throws, so TransactionDestiny is then
                // skipped in finally.
                transactionHasBeenCreated = true;

                // The loop stops on the first recorded error; the return still runs finally, which
                // hands HasError true to an owned transaction. With an empty list, the transaction
                // is only begun and ended.
                foreach (var item in lst)
                {
                    // Items are saved through this instance's ContextGuid whatever their own
                    // ContextGuid holds.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISheypoorCityRepository.SaveAsync(item, tryCount, token, tranName), ReturnedState.Save);
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and stored in ret rather than rethrown, so callers must
                // check ret.HasError.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.Save);
            }
            return ret;
        }
        /// <summary>
        /// del
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAllAsync(string contextGuid, IEnumerable<SheypoorCityBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // There is no creation flag here, so the finally block ends an owned transaction
                // even when BeginTransactionAsync threw.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);

                foreach (var item in lst)
                {
                    // Only item.Guid is used to pick the record to delete.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISheypoorCityRepository.RemoveAsync(item.Guid, tryCount, token, tranName), ReturnedState.Save);
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true), ReturnedState.Save);
            }
            return ret;
        }
        /// <summary>
        /// Get All
        /// </summary>
        public static async Task<List<SheypoorCityBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            // The monitor is disposed on every exit from the method by the using declaration.
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";
                var lst = await GetAllAsync(contextGuid, status, token);
                // May return null; the null-conditional Count check below allows for that.
                var srch = Text.SplitString(search);

                if (srch?.Count > 0)
                    foreach (var item in srch)
                    {
                        if (string.IsNullOrEmpty(item) || item.Trim() == "")
                            continue;

                        // Each token stacks another Where, so all tokens must appear, compared
                        // case-sensitively. For tokens "ab" and "ad", "Abadan" is dropped because
                        // "ab" is lower case, while "Mahabad" stays. A null CityName throws, and
                        // the exception is logged and rethrown.
                        lst = lst.Where(x => x.CityName.ToString().Contains(item));
                    }

                // ToList runs the stacked filters and sorts with the default string comparer.
                lst = lst?.OrderBy(o => o.CityName)?.ToList();

                // Cancellation is tested only after loading and filtering, and gives null rather
                // than an exception, as a caught OperationCanceledException also does.
                if (token.IsCancellationRequested)
                    return null;
                return lst?.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
    #endregion
}
