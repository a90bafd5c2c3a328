/*
 * Wraps an owner record (name, family, linked visitor and status) and sends its reads, saves,
 * counts and name checks to the owner repository of the cache chosen by a context guid. Saves and
 * status changes open their own transaction when no transaction name is given, then settle it
 * through ClsCache.TransactionDestiny with the collected error flag. When a name is given, they
 * join the caller's transaction and leave ending it to the caller. The search overload loads every
 * owner, filters them by status and by each search word, and sorts them by full name.
 */
using EntityCache.Core;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;

namespace EntityCache.Business.Advertise
{
    public class OwnerBusiness : IOwner, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public Guid VisitorGuid { get; set; }
        public bool Status { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Joins the two parts with one space, so Name "Ali" and Family "Rezaei" give "Ali Rezaei";
        /// this is the text that search and sorting use.
        /// </summary>
        public string FullName => Name + " " + Family;
        public string VisitorName { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Every instance call picks its cache by this guid, so it must name a cache that ClsCache
        /// can resolve.
        /// </summary>
        public OwnerBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<int> DeleteCountAsync(string contextGuid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IOwner.DeleteCountAsync(tranName);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(Int16 tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            try
            {

                // An empty or null transaction name means this call owns the transaction and must
                // end it itself.
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran) tranName = Guid.NewGuid().ToString();
                var ret = new ReturnedSaveFuncInfo();
                bool transactionHasBeenCreated = false;
                try
                {
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName: tranName));
                    // The flag is set only after BeginTransactionAsync returns, so if opening the
                    // transaction throws, the finally block does not try to settle a transaction
                    // that was never opened.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IOwner.SaveAsync(this, tryCount, token, tranName));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // Passing ret.HasError lets the outcome of the transaction follow whether any
                    // step recorded an error, including an exception caught above.
                    if (autoTran && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
                return ret;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
        public static Task<IEnumerable<OwnerBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // The cast reaches the GetAllAsync overload that takes only a token and a transaction
            // name.
            return ((INoGuidRepository<OwnerBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IOwner).GetAllAsync(token, tranName);
        }
        public static Task<OwnerBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IOwner.GetAsync(guid, token, tranName);
        }
        public static Task<bool> CheckNameAsync(string contextGuid, string name, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IOwner.CheckNameAsync(name, guid, tranName);
        }
        public async static Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, PacketParser.Entities.EnSystem system, Guid guid, bool status, Int16 tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName: tranName));
                // The lookup is not given tranName, so the read happens outside the named
                // transaction.
                var obj = await GetAsync(contextGuid, guid, token);
                if (obj == null)
                {
                    // A missing record is reported as an error rather than an exception; the
                    // finally block still runs and settles an auto-created transaction.
                    ret.AddError(system, "Object is Null", "obj");
                    return ret;
                }
                obj.Status = status;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IOwner.SaveAsync(obj, tryCount, token, tranName));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This settles the transaction whenever it was auto-created, including when
                // BeginTransactionAsync itself failed.
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        public async static Task<List<OwnerBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // A null search becomes empty, so only the status filter and sorting apply.
                if (string.IsNullOrEmpty(search)) search = "";
                var lstSearch = await GetAllAsync(contextGuid, token);
                // Passing null for status keeps owners of both statuses.
                if (status != null) lstSearch = lstSearch.Where(x => x.Status == status.Value);
                var items = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (items?.Count > 0)
                    foreach (var item in items)
                    {
                        if (string.IsNullOrEmpty(item) || item.Trim() == "") continue;
                        // Each word narrows the previous result, so "Ali Reza" keeps only owners
                        // whose full name or visitor name contains both words. The Contains check
                        // is case-sensitive.
                        lstSearch = lstSearch.Where(x => x.FullName.Contains(item) || (x.VisitorName?.Contains(item) ?? false));
                    }
                // ToList runs the deferred filters once, before cancellation is checked.
                lstSearch = lstSearch?.OrderBy(o => o.FullName)?.ToList();
                // Cancellation returns null instead of throwing, so callers must handle a null
                // list.
                if (token.IsCancellationRequested) return null;

                return lstSearch.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
