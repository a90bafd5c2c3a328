/*
 * Links a visitor to an advertisement and reads, saves or deletes such links through the cache of
 * one context. Each write joins the transaction named by tranName, or opens one under a fresh GUID
 * name and finishes it when none is given. SaveRangeAsync passes its tranName to SaveAsync for
 * each item. RemoveByVisitorGuidAsync deletes every link of one visitor at once.
 */
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Advertise
{
    public class VisitorAdvBusiness : IVisitorAdv, IHasContext, IHasJustGuid
    {
        #region Properties
        public Guid Guid { get; set; }
        public Guid VisitorGuid { get; set; }
        public Guid AdvGuid { get; set; }
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        #endregion

        #region Setters
        public VisitorAdvBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Methods
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<VisitorAdvBusiness> Lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result without opening any transaction.
                if (Lst is null || !Lst.Any()) return ret;
                foreach (var x in Lst)
                    ret.AddReturnedValue(await x.SaveAsync(tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The first exception that escapes ends the loop; it is recorded rather than
                // thrown, so the items after it are not saved.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            // Stays false if BeginTransactionAsync throws, which keeps the finally block from
            // finishing a transaction that was never opened.
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, 60000));
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisitorAdv.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny gets the name and whether any error was recorded; a
                // transaction supplied by the caller is left for the caller to finish.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        public static async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(string contextGuid, Guid visitorGuid, short tryCount = 10, string tranName = null)
        {
            // tranName defaults to null here, and IsNullOrEmpty treats it the same as an empty
            // string, so a transaction is opened automatically.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisitorAdv.RemoveByVisitorGuidAsync(visitorGuid, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // There is no creation flag, so this call also runs after a failed
                // BeginTransactionAsync; HasError is true in that case.
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region Getters
        public static Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IVisitorAdv.GetAllAsync(status, token, tranName);
        /// <summary>
        /// Filters links by visitor. GetNextRandomCityAsync uses VisitorCityBusiness, not this
        /// class, for its city lookup.
        /// </summary>
        public static Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(string contextGuid, Guid visitorGuid, string tranName = "")
           => ClsCache.GetCache(contextGuid).CacheRepository.IVisitorAdv.GetAllAsync(visitorGuid, tranName);
        #endregion
    }
}
