/*
 * Reads and saves state records held in a per-context cache, using the repository that
 * ClsCache.GetCache(contextGuid) returns. Reads go straight to that repository. SaveAsync wraps
 * the write in a named transaction on the context's advertising database manager, and opens its
 * own transaction when the caller gives no name. The search overload loads all rows for the
 * status, narrows them in memory by each word of the search text and sorts them by StateName.
 */
using EntityCache.Core;
using Serilog;
using PacketParser;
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
    public class StateBusiness : IState, IHasContext, IHasJustGuid
    {
        #region Constructor
        /// <summary>
        /// The context key chooses which ClsCache instance SaveAsync writes through.
        /// </summary>
        public StateBusiness(string contextGuid) => ContextGuid = contextGuid;
        #endregion

        #region Properties
        public Guid Guid { get; set; }
        public string StateName { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Modified takes the local time when the object is built, and Status starts true.
        /// </summary>
        public System.DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public bool isChecked { get; set; }
       #endregion

        #region Method

        public static async Task<IEnumerable<StateBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.IState.GetAllAsync(status, token, tranName);
        public static async Task<StateBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.IState.GetAsync(guid, token, tranName);
        /// <summary>
        /// An empty tranName means this call owns the transaction: it makes a unique name, opens
        /// the transaction and ends it in finally. A given name joins the caller's transaction, and
        /// the caller must end it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // A failed begin returns here before transactionHasBeenCreated is set, so finally
                // skips TransactionDestiny.
                if (ret.HasError) return ret;
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IState.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception exp)
            {
                // Exceptions are logged and added to ret, not thrown, so callers must check
                // ret.HasError.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Runs on both the normal path and the exception path, and passes ret.HasError so
                // that a failed save reaches TransactionDestiny flagged as an error.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Returns null, not a list, when the token is set after filtering or when an
        /// OperationCanceledException is thrown.
        /// </summary>
        public static async Task<List<StateBusiness>> GetAllAsync(string contextGuid,string search, CancellationToken token, bool? status = true)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";
                var result = await GetAllAsync(contextGuid, status, token: token);
                List<string> listWords = Text.SplitString(search);
                if (listWords?.Count > 0)
                {
                    // Each non-blank word adds another Where, so a row must contain every word.
                    // With the words "ab" and "cd", "abcd" stays and "ab" drops out.
                    // string.Contains compares case-sensitively.
                    foreach (var item in listWords)
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            result = result.Where(x => ((string)x.StateName).Contains(item));
                }
                result = result?.OrderBy(o=>o.StateName)?.ToList();
                return token.IsCancellationRequested ? null : result?.ToList();
            }
            catch (OperationCanceledException)//Task cancel not have problem so I ignor Error
            {
                return null;
            }
            catch (Exception exp)//Real Error and must report
            {
                // Other failures are logged and rethrown with their original stack.
                Log.Error(exp, "");
                throw;
            }

        }
        #endregion





    }
}
