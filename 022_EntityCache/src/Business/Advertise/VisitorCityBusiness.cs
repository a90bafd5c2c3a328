/*
 * Links a visitor to a city in a per-context cache. It reads by row, by visitor or by city, and
 * writes through the repository that ClsCache.GetCache returns. Single saves and removals run
 * inside a transaction that is either named by the caller or opened here and ended in finally with
 * the collected error flag. SaveRangeAsync hands each item to that item's own SaveAsync, so
 * without a transaction name every item gets a separate transaction.
 */
using EntityCache.Core;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;

namespace EntityCache.Business.Advertise
{
    public class VisitorCityBusiness : IVisitorCity, IHasContext, IHasJustGuid
    {
        #region Constructor
        /// <summary>
        /// The context key chooses the cache that SaveAsync writes through.
        /// </summary>
        public VisitorCityBusiness(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>
        /// An empty tranName opens a transaction under a new unique name and ends it in finally. A
        /// given name joins the caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // The flag is set right after the begin call, even when it reported an error, so
                // finally still ends an owned transaction.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisitorCity.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception exp)
            {
                // The error is logged and kept in ret, so TransactionDestiny receives HasError
                // true.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region Properties
        public Guid Guid { get; set; }
        public Guid VisitorGuid { get; set; }
        public Guid CityGuid { get; set; }
        public string VisitorName { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Modified is the local time at construction, and Status starts true.
        /// </summary>
        public System.DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public bool IsChecked { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// Returns an empty result for a null or empty list. Each item saves into its own
        /// ContextGuid's cache, all items share tranName, and the loop keeps going after a failed
        /// item.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<VisitorCityBusiness> Lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Lst == null || !Lst.Any())
                    return ret;
                foreach (var item in Lst)
                    ret.AddReturnedValue(await item.SaveAsync(tryCount, token, tranName));

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;

        }
        /// <summary>
        /// status is passed to the repository unchanged, and true is the default when the caller
        /// gives none.
        /// </summary>
        public static async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.GetAllAsync(status, token,  tranName);
        /// <summary>
        /// Looks rows up by visitor. This overload takes no cancellation token.
        /// </summary>
        public static async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(string contextGuid, Guid visitorGuid, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.GetAllAsync(visitorGuid,  tranName);
        public static async Task<IEnumerable<VisitorCityBusiness>> GetAllCityAsync(string contextGuid, Guid cityGuid, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.GetAllCityAsync(cityGuid, tranName);

        /// <summary>
        /// Here the token comes before guid in the parameter list.
        /// </summary>
        public static async Task<VisitorCityBusiness> GetAsync(string contextGuid, CancellationToken token, Guid guid)
        => await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.GetAsync(guid,token);


        /// <summary>
        /// tranName defaults to null, which string.IsNullOrEmpty treats like an empty name, so a
        /// call without it opens and ends its own transaction. All links of the visitor go in one
        /// repository call.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(string contextGuid, Guid visitorGuid, short tryCount = 10, string tranName = null)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.RemoveByVisitorGuidAsync(visitorGuid, tryCount, tranName));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Removes each Guid in order and stops at the first failure. Returning from inside try
        /// still runs finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveListAsync(string contextGuid, List<Guid> lst, short tryCount = 10, CancellationToken token = default, string tranName = null)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorCity.RemoveAsync(item, tryCount, token, tranName));
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // An owned transaction is ended with the collected error flag, even after an early
                // return or a failed begin.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

    }
}
