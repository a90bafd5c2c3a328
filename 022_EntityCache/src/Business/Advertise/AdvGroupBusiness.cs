/*
 * Represents an advertising group tied to one cache context. Every read and write goes through the
 * repository that ClsCache.GetCache returns for that context. Instance methods use the stored
 * ContextGuid and static methods take it as an argument, so an object must be built with the
 * context it belongs to. Writes either join a caller's named transaction or open and settle their
 * own. A text search filters groups word by word against each group's name and its parent's name.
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
using static PacketParser.Utilities;

namespace EntityCache.Business.Advertise
{
    public class AdvGroupBusiness : IAdvGroup, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public String GroupName { get; set; }

        public Boolean Status { get; set; }

        /// <summary>
        /// Guid.Empty means no parent; GetParentNameAsync then returns an empty string without a
        /// repository call.
        /// </summary>
        public Guid ParentGuid { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// Empty when there is no parent or when GetByParentAsync finds nothing, otherwise that
        /// group's GroupName. The search awaits this once per group and word, so each call is a
        /// repository call.
        /// </summary>
        public async Task<string> GetParentNameAsync()
        {
            if (ParentGuid == Guid.Empty)
                return "";
            AdvGroupBusiness parent = await GetByParentAsync(ContextGuid, ParentGuid);
            return parent == null ? "" : parent.GroupName;
        }

        public string ContextGuid { get; set; }

        public AdvGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Static
        public static Task<IEnumerable<AdvGroupBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.GetAllAsync(status, token, tranName);
        }

        public static async Task<List<AdvGroupBusiness>> GetAllAsync(string contextGuid, Guid parentGuid, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.GetAllAsync(parentGuid, tranName);
        }

        /// <summary>
        /// An empty tranName makes this call own the transaction: it creates a fresh name, begins
        /// it, saves, and in finally hands the name and ret.HasError to TransactionDestiny. With a
        /// caller's name, the save joins that transaction and leaves opening and closing it to the
        /// caller. Exceptions are logged and folded into ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                    // This is set only after BeginTransactionAsync returns, so a begin that throws
                    // never reaches TransactionDestiny.
                    transactionHasBeenCreated = true;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAdvGroupRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        public static async Task<AdvGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.GetAsync(guid, token, tranName);
        }

        public static async Task<AdvGroupBusiness> GetByParentAsync(string contextGuid, Guid parentGuid, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.GetAsyncByParent(parentGuid, tranName);
        }
        public static async Task<AdvGroupBusiness> GetAsync(string contextGuid, string name, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.GetAsync(name, tranName);
        }


        public static Task<bool> CheckNameAsync(string contextGuid, string name, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.CheckNameAsync(name, guid, tranName);
        }

        /// <summary>
        /// Loads the group, sets Status and saves it, following the same own-or-join transaction
        /// rule as SaveAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, Guid guid, bool status, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));

                AdvGroupBusiness obj = await GetAsync(contextGuid, guid, token);
                // A missing group adds an error and returns early. Finally still runs, so an owned
                // transaction is still passed to TransactionDestiny with the current ret.HasError.
                if (obj == null)
                {
                    ret.AddError(system, "Object is Null", nameof(obj));
                    return ret;
                }
                obj.Status = status;

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IAdvGroupRepository.SaveAsync(obj, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }



        /// <summary>
        /// Returns the groups that match every search word, sorted by GroupName, or null on
        /// cancellation or on any error.
        /// </summary>
        public static async Task<List<AdvGroupBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (string.IsNullOrEmpty(search))
                        search = "";


                    IEnumerable<AdvGroupBusiness> ret = await GetAllAsync(contextGuid, true, token);
                    // The text is cleaned by RemoveCharactersForLinkSearch, split by
                    // Text.SplitString and de-duplicated. A null result becomes an empty list,
                    // which leaves the loaded set unfiltered.
                    foreach (var searchString in Text.SplitString(search.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,"))?.Distinct()?.ToList() ?? new List<string>())
                    {
                        // Each non-empty word narrows the current set, so words combine with AND.
                        // For the words "red" and "sale", a group named "red" whose parent is
                        // named "sale" survives both passes, while a group named "red" with no
                        // parent is dropped on the second.
                        if (!string.IsNullOrEmpty(searchString))
                        {
                            // All groups are tested concurrently with Task.WhenAll; non-matches
                            // come back as null and are filtered out.
                            ret = (await Task.WhenAll(ret.Select(item =>
                            {
                                return MacheSearchedWordAsync(searchString, item);
                            })))?.Where(p => p != null);

                        }
                    }
                    ret = ret?.OrderBy(o => o.GroupName)?.ToList();
                    // Cancellation seen only at this point still discards the result, the same as
                    // an OperationCanceledException.
                    return token.IsCancellationRequested ? null : ret.ToList();
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }

        }

        /// <summary>
        /// Returns item when searchString occurs in its GroupName or its parent's name, otherwise
        /// null; string.Contains here is ordinal and case-sensitive. Any exception, such as one
        /// from a null GroupName, is logged and treated as no match.
        /// </summary>
        private static async Task<AdvGroupBusiness> MacheSearchedWordAsync(string searchString, AdvGroupBusiness item)
        {
            try
            {
                if (item.GroupName.Contains(searchString) || (await item.GetParentNameAsync()).Contains(searchString))
                    return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

            return null;
        }

        #endregion
    }
}
