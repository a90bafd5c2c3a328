/*
 * Holds one Divar city record tied to a context key and sends its reads, saves and deletes to the
 * city repository of the cache that ClsCache.GetCache returns for that key. Save and remove go
 * through a list inside one named transaction. When no name is given, a new Guid string becomes
 * the name, the transaction is begun first, and ClsCache.TransactionDestiny is finally passed that
 * name and whether any error was recorded. The search overload loads the records, keeps those
 * whose CityName contains every search token, and sorts them by name.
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
    #region DivarCityBusiness
    public class DivarCityBusiness : IDivarCities, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region IDivarCities
        /// <summary>Pk</summary>
        public Guid Guid { get; set; }
        /// <summary>UpdateDatetime</summary>
        public DateTime Modified { get; set; }
        /// <summary>Defines whether item is active or not</summary>
        public bool Status { get; set; } = true;
        /// <summary>City Name</summary>
        public string CityName { get; set; }
        /// <summary>
        /// Key handed to ClsCache.GetCache; the instance SaveAsync uses this, while the static
        /// methods take their own contextGuid argument.
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion
        public DivarCityBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        ///  Get All
        /// </summary>
        public static async Task<IEnumerable<DivarCityBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ((IRepository<DivarCityBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IDivarCityRepository).GetAllAsync(status, token, tranName);
        }
        /// <summary>
        ///  Save
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<DivarCityBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // A null or empty tranName means this call owns the transaction; with a caller's name
            // the items join that transaction, which is neither begun nor ended here.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);
                // Reached only if BeginTransactionAsync did not throw; if it throws, the flag
                // stays false and the finally block skips TransactionDestiny.
                transactionHasBeenCreated = true;

                // Stops at the first item whose save records an error; the early return still runs
                // finally, so an owned transaction gets HasError true. An empty list only begins
                // and ends the transaction.
                foreach (var item in lst)
                {
                    // Every item is saved through this object's ContextGuid, not through the
                    // item's own ContextGuid.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDivarCityRepository.SaveAsync(item, tryCount, token, tranName), ReturnedState.Save);
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and folded into ret instead of rethrown, so callers see
                // it only through ret.HasError.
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
        public static async Task<ReturnedSaveFuncInfo> RemoveAllAsync(string contextGuid, IEnumerable<DivarCityBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Unlike SaveAsync there is no creation flag, so the finally block calls
                // TransactionDestiny whenever autoTran is set, even if BeginTransactionAsync
                // threw.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);

                foreach (var item in lst)
                {
                    // Deletes by item.Guid alone; the other fields of each item are not used.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IDivarCityRepository.RemoveAsync(item.Guid, tryCount, token, tranName), ReturnedState.Save);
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
        public static async Task<List<DivarCityBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            // The using declaration disposes the monitor when the method leaves, whether it
            // returns or throws.
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";
                var lst = await GetAllAsync(contextGuid, status, token);
                // The result may be null, which the null-conditional Count check allows for.
                var srch = Text.SplitString(search);

                if (srch?.Count > 0)
                    foreach (var item in srch)
                    {
                        if (string.IsNullOrEmpty(item) || item.Trim() == "")
                            continue;

                        // Each token adds one more Where, so a record must contain all tokens,
                        // case-sensitively. With tokens "an" and "ra", "Tehran" stays and
                        // "Isfahan" is dropped. A null CityName throws and is logged and rethrown
                        // below.
                        lst = lst.Where(x => x.CityName.ToString().Contains(item));
                    }

                // The stacked filters run only here, when ToList executes them; sorting uses the
                // default string comparer.
                lst = lst?.OrderBy(o => o.CityName)?.ToList();

                // Cancellation is checked only after the work is done and yields null instead of
                // an exception; an OperationCanceledException thrown earlier also yields null.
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
