/*
 * Holds a region record, tied to a city and an AdvertiseType, and sends its queries and changes to
 * the IRegion repository of the cache that ClsCache.GetCache returns for a context key. SaveAsync
 * replaces the regions of one type inside one transaction: it first removes every region of that
 * type through RemoveByTypeAsync and then saves each given item, stopping at the first error. When
 * no transaction name is given, a Guid string is made, the transaction is begun, and at the end
 * ClsCache.TransactionDestiny receives the name and the error state.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Advertise
{
    #region RegionBusiness
    public class RegionBusiness : IRegion, IHasContext, IHasJustGuid
    {
        #region IRegion

        public Guid Guid { get; set; }

        /// <summary>
        /// Together with Type, used as a filter by the GetAllAsync overload that takes cityGuid.
        /// </summary>
        public Guid CityGuid { get; set; }
        public string Name { get; set; }
        public AdvertiseType Type { get; set; }
        /// <summary>UpdateDatetime</summary>
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>Defines whether item is active or not</summary>
        public bool Status { get; set; } = true;

        #endregion

        public RegionBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        ///  Get
        /// </summary>
        public static async Task<RegionBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IRegion.GetAsync(guid, token, tranName);
        }
        /// <summary>
        ///  Get All
        /// </summary>
        public static async Task<IEnumerable<RegionBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            // The cast selects the generic repository GetAllAsync that takes status, token and
            // transaction name, rather than the IRegion overload used below.
            return await ((IRepository<RegionBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IRegion).GetAllAsync(status, token, tranName);
        }
        /// <summary>
        ///  Get All
        /// </summary>
        public static async Task<IEnumerable<RegionBusiness>> GetAllAsync(string contextGuid, Guid cityGuid, AdvertiseType type, bool? status, string tranName = "")
        {
            // Filters by city and type; this overload has no default status and no cancellation
            // token.
            return await ClsCache.GetCache(contextGuid).CacheRepository.IRegion.GetAllAsync(cityGuid, type, status, tranName);
        }
        /// <summary>
        ///  Save
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, List<RegionBusiness> lst, AdvertiseType type, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty or null tranName makes this call begin and end its own transaction;
            // otherwise it works inside the caller's.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);
                // Set only once BeginTransactionAsync has returned, so a throw there makes the
                // finally block skip TransactionDestiny.
                transactionHasBeenCreated = true;

                // tranName is non-empty by now, so the removal joins this transaction. For
                // example, with five regions of the type stored and three items in lst, the stored
                // regions of that type end up as those three items, assuming the saves succeed.
                // Each item's own Type is not compared with type.
                ret.AddReturnedValue(await RemoveByTypeAsync(contextGuid, type, tryCount, tranName), ReturnedState.Save);
                // A failed removal returns before any item is saved; for an owned transaction the
                // finally block still passes HasError true to TransactionDestiny.
                if (ret.HasError)
                    return ret;

                foreach (var item in lst)
                {
                    // Saves each item through the contextGuid argument and stops at the first
                    // recorded error.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IRegion.SaveAsync(item, tryCount, token, tranName), ReturnedState.Save);
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                // Logged and added to ret instead of rethrown, so failure shows only in
                // ret.HasError.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true), ReturnedState.Save);
            }
            return ret;
        }
        /// <summary>
        ///  Del
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(string contextGuid, AdvertiseType type, short tryCount = 10, string tranName = null)
        {
            // Called from SaveAsync with the outer tranName, so it does not end that transaction;
            // called alone it begins and ends its own.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Save);
                transactionHasBeenCreated = true;

                // The repository removal gets tryCount and the transaction name, but no
                // cancellation token.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IRegion.RemoveByTypeAsync(type, tryCount, tranName), ReturnedState.Save);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // A caller-supplied transaction is left for its owner to end.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true), ReturnedState.Save);
            }
            return ret;
        }
    }
    #endregion
}
