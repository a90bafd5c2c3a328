/*
 * Wraps chat number records for one context and sends every read and write to the
 * ChatNumberRepository of the cache that ClsCache.GetCache returns for the context Guid. When the
 * caller passes no tranName, the save methods open their own named transaction. They then hand it
 * to ClsCache.TransactionDestiny along with whether any error was recorded. When a tranName is
 * supplied, the caller owns the transaction and it is left open here. The filtered GetAllAsync
 * overload loads the status-filtered set once, then narrows it in memory by used flag, category,
 * city and search words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;

namespace EntityCache.Business.Advertise
{
    public class ChatNumberBusiness : Serializable<ChatNumberBusiness>, IChatNumber, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Number { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateSh is derived on each read from DateM through Calendar.MiladiToShamsi. Both
        /// Newtonsoft and System.Text.Json ignore it, so it is never written out or read back;
        /// change DateM to change it.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string City { get; set; }
        public string Category { get; set; }
        public bool IsUsed { get; set; }

        /// <summary>
        /// New instances start with Status true, which matches the status = true default of the
        /// GetAllAsync overloads.
        /// </summary>
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }

        public ChatNumberBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction, so a fresh Guid string is
            // used as its unique name.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            var transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid)).AdvDatabaseManager.BeginTransactionAsync(tranName));
                    // Set only after BeginTransactionAsync returns, so if beginning throws, the
                    // finally block does not try to finish a transaction that was never opened.
                    transactionHasBeenCreated = true;
                }

                ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid)).CacheRepository.ChatNumberRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. They are recorded in ret so HasError turns true,
                // and the finally block then passes an error outcome to TransactionDestiny.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs after both success and failure. The result of finishing the transaction is
                // merged into ret, so a failure here also shows in the returned info.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)));
            }

            return ret;
        }

        public static async Task<bool> CheckNumber(string contextGuid, string number, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.CheckNumber(number, tranName);
        }

        public static async Task<IEnumerable<ChatNumberBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.GetAllAsync(status, token, tranName);
        }
        public static async Task<List<string>> GetAllCategories(string contextGuid, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.GetAllCategories( tranName);
        }
        public static async Task<List<string>> GetAllCities(string contextGuid, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.GetAllCities( tranName);
        }
        public static async Task<ChatNumberBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// When isUnUsed is true, only rows with IsUsed false are kept. A null or empty cat or city
        /// skips that filter, and a null search is treated as empty.
        /// </summary>
        public static async Task<List<ChatNumberBusiness>> GetAllAsync(string contextGuid, string search, string? cat, string? city, bool isUnUsed, bool? status = true, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor($"{nameof(GetAllAsync)}");
            try
            {
                search ??= "";
                var lst = await GetAllAsync(contextGuid, status, token);
                // An empty or missing source returns null rather than an empty list, so callers
                // must handle both null and the empty list returned on unexpected exceptions.
                if (lst == null || lst.Any() == false)
                    return null;
                if (isUnUsed)
                    lst = lst?.Where(q => !q.IsUsed);
                // A cat containing the catch-all label disables this filter. Otherwise Category
                // must equal cat after both are trimmed, compared case-sensitively, and rows with
                // no Category are dropped.
                if (!string.IsNullOrEmpty(cat) && !cat.Contains("همه دسته بندی ها"))
                    lst = lst?.Where(q => !string.IsNullOrEmpty(q.Category) && q.Category.Trim() == cat.Trim());
                if (!string.IsNullOrEmpty(city) && !city.Contains("همه شهرها"))
                    lst = lst?.Where(q => !string.IsNullOrEmpty(q.City) && q.City.Trim() == city.Trim());
                // Splits the search text into words on spaces, slashes, brackets, line breaks,
                // tabs and the listed punctuation marks.
                var words = Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                if (words?.Count > 0)
                    foreach (var item in words)
                    {
                        // Each non-blank word adds another Where, so a row must match every word
                        // in Number, Category or City. For example, the search "Tehran 0912" keeps
                        // only rows whose fields contain "Tehran" and also contain "0912".
                        // Matching is ordinal and case-sensitive. The foreach variable is captured
                        // per iteration, so each filter keeps its own word.
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            lst = lst?.Where(x => x.Number.ToString().Contains(item)
                                                  || (x.Category?.Contains(item) ?? false)
                                                  || (x.City?.Contains(item) ?? false)
                            );
                    }

                // Every filter so far is deferred; ordering newest DateM first and the ToList
                // below run them all at once.
                lst = lst?.OrderByDescending(o => o.DateM);
                
                return lst?.ToList();
            }
            catch (OperationCanceledException)
            {
                // Cancellation yields null, while any other exception is logged and yields an
                // empty list.
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new List<ChatNumberBusiness>();
            }
        }
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<ChatNumberBusiness> lstNumbers, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // Same ownership rule as SaveAsync: the transaction is named, begun and finished here
            // only when tranName is empty.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.GetCache(contextGuid)).AdvDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await (ClsCache.GetCache(contextGuid)).CacheRepository.ChatNumberRepository.SaveRangeAsync(lstNumbers, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // No begin flag is kept here, so TransactionDestiny runs whenever this call owns
                // the transaction, even if BeginTransactionAsync threw.
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError)));
            }
            return ret;
        }
    }
}
