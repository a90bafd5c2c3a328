/*
 * Holds the fields of one sim card record and sends every read and write to the ISimCard
 * repository of the cache that ClsCache.GetCache selects by a context guid string. The write
 * methods share one transaction pattern. With no transaction name they make one from a new Guid,
 * begin it on AdvDatabaseManager, run the repository call, and collect results and caught
 * exceptions in a ReturnedSaveFuncInfo. In finally they pass the name and ret.HasError to
 * ClsCache.TransactionDestiny. When a caller supplies a name, the caller owns beginning and ending
 * that transaction. The filtering GetAllAsync loads records and then narrows them in memory.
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
using System.Threading.Tasks;

namespace EntityCache.Business.Advertise
{
    public class SimCardBusiness : ISimCard, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DivarModified { get; set; }
        public DateTime SheypoorModified { get; set; }
        public DateTime NextUseDivar { get; set; }
        public DateTime NextUseSheypoor { get; set; }
        public bool isSheypoorBlocked { get; set; } = false;
        public bool isSendDivarAdv { get; set; } = false;
        public bool isSendSheypoorAdv { get; set; } = false;
        public long Number { get; set; }
        public Guid OwnerGuid { get; set; }
        public int UseCount { get; set; }
        public bool Status { get; set; }
        public string Operator { get; set; }
        public string UserName { get; set; }
        public string OwnerName { get; set; }
        public bool IsChecked { get; set; }
        public bool HasDivarToken { get; set; }
        public bool HasDivarChatToken { get; set; }
        public bool HasSheypoorToken { get; set; }
        /// <summary>
        /// Cache key used by the instance SaveAsync overloads. The constructor sets it, so an
        /// instance built elsewhere needs it assigned before saving.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Thin pass-through to the repository of the given context. An empty tranName is forwarded
        /// unchanged.
        /// </summary>
        public static Task<int> DeleteCountAsync(string contextGuid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                          .DeleteCountAsync(tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, System.Threading.CancellationToken token = default, string tranName = "")
        {
            // A null or empty name means this call owns the transaction and must end it in
            // finally. A non-empty name joins a transaction the caller began and will end.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            // Stays false if BeginTransactionAsync throws, so finally skips TransactionDestiny for
            // a transaction that was never opened.
            bool transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                {
                    // The begin result is merged into ret, so its outcome counts toward
                    // ret.HasError when the transaction is ended.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                                       .CacheRepository.ISimCard.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in ret rather than rethrown, so callers must inspect
                // the returned info. It also makes ret.HasError reflect the failure in finally.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // Runs after success or a caught exception alike. It passes the accumulated
                    // error flag and merges the ending result into what is returned.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }

        /// <summary>
        /// Only ContextGuid is set. The three send flags and isSheypoorBlocked start false from
        /// their initializers, and the other properties keep default values.
        /// </summary>
        public SimCardBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves the whole list in one repository call under a single transaction name. Unlike the
        /// single-item overload, it has no creation flag, so finally calls TransactionDestiny
        /// whenever this method chose the name, even if beginning threw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst
                                                        , short tryCount = 10
                                                        , string tranName = null)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISimCard.SaveAsync(lst, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Forwards number and guid together to the repository check with no local logic.
        /// </summary>
        public static Task<bool> CheckNumberAsync(string contextGuid, long number, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                        .CheckNumberAsync(number, guid, tranName);
        }

        public static Task<bool> CheckUserNameAsync(string contextGuid, string username, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                        .CheckUserNameAsync(username, guid, tranName);
        }


        /// <summary>
        /// Loads the record by guid, sets only Status, and saves it back under the same transaction
        /// pattern. The system value is used only to tag the not-found error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, Guid guid, bool status
                                                                     , short tryCount = 10
                                                                     , System.Threading.CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                }

                // GetAsync is called without tranName, so the read uses its default empty name
                // rather than the transaction opened above.
                var panel = await GetAsync(contextGuid, guid, token);
                if (panel is null)
                {
                    ret.AddError(system, "Object is Null", nameof(guid));
                    // This return is inside try, so the finally block still runs and ends an owned
                    // transaction after the error is added.
                    return ret;
                }

                panel.Status = status;
                // All other fields of the loaded record are saved as they were read. Only Status
                // differs.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISimCard.SaveAsync(panel, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;

        }

        /// <summary>
        /// The expression is handed to the repository untouched. This method applies no filtering
        /// itself.
        /// </summary>
        public static Task<List<SimCardBusiness>> GetSpecialAsync(string contextGuid, System.Linq.Expressions.Expression<Func<ISimCard, bool>> where, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                          .GetAllSpecialAsync(where, tranName);
        }

        /// <summary>
        /// All daily, monthly and per-IP limits are passed straight through. Choosing the number
        /// happens entirely in the repository.
        /// </summary>
        public static Task<long> GetNextSimCardNumberAsync(string contextGuid, short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP, short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                          .GetNextNumberAsync(advType, maxDailyCountDivar, maxDailyCountSheypoor, IP, maxMountlyCountDivar, maxMountlyCountSheypoor, maxAdvCountInIpInDayDivar, maxAdvCountInIpInDaySheypoor, tranName);
        }

        public static Task<List<long>> GetSimCardsForSendAdvAsync(string contextGuid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                          .GetSimCardsForSendAdvAsync(tranName);
        }

        public static Task<string> GetOwnerNameAsync(string contextGuid, long simCardNumber, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard
                          .GetOwnerNameAsync(simCardNumber, tranName);
        }

        /// <summary>
        /// A null ownerGuid is forwarded as is. The filtering overload below passes null when given
        /// Guid.Empty.
        /// </summary>
        public static Task<IEnumerable<SimCardBusiness>> GetAllAsync(string contextGuid, Guid? ownerGuid = null, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard.GetAllAsync(ownerGuid, tranName);
        }

        public static Task<SimCardBusiness> GetAsync(string contextGuid, Guid guid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard.GetAsync(guid, token, tranName);
        }

        public static Task<SimCardBusiness> GetAsync(string contextGuid, long number, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISimCard.GetAsync(number, tranName);
        }

        /// <summary>
        /// Loads cards and narrows them by three tri-state token filters, word search and Status,
        /// ordered by OwnerName. For a token filter, 2 means no filter, 0 keeps cards that have the
        /// token and 1 keeps cards without it. Any other value leaves the query unchanged, since
        /// the switches have no default. Cancellation yields null instead of an exception. For
        /// example, divarToken 0 and sheypoorToken 1 keep cards with a Divar token and no Sheypoor
        /// token.
        /// </summary>
        public static async Task<List<SimCardBusiness>> GetAllAsync(string contextGuid, string search, Guid ownerGuid, System.Threading.CancellationToken token, short divarToken = 2, short divarChatToken = 2, short sheypoorToken = 2, bool status = true)
        {
            // The using block disposes the monitor on every exit, including the early null
            // returns.
            using (var mon = new JaegerMonitor())
            {
                IEnumerable<SimCardBusiness> query = default;
                try
                {
                    // Replaces a null search so the split below always receives a string.
                    if (string.IsNullOrEmpty(search))
                    {
                        search = "";
                    }

                    if (token.IsCancellationRequested) { return null; }
                    // Guid.Empty selects the overload with no owner, which forwards ownerGuid as
                    // null.
                    if (ownerGuid == Guid.Empty)
                    {
                        query = await SimCardBusiness.GetAllAsync(contextGuid);
                    }
                    else
                    {
                        query = await SimCardBusiness.GetAllAsync(contextGuid, ownerGuid);
                    }

                    if (token.IsCancellationRequested) { return null; }
                    if (divarToken != 2)
                    {
                        switch (divarToken)
                        {
                            case 0:
                                if (token.IsCancellationRequested) { return null; }
                                // Where is lazy. These predicates run only when ToList enumerates
                                // the query. The null-conditional keeps a null repository result
                                // null through every step.
                                query = query?.Where(q => q.HasDivarToken);
                                break;
                            case 1:
                                if (token.IsCancellationRequested) { return null; }
                                query = query?.Where(q => !q.HasDivarToken);
                                break;
                        }
                    }
                    if (token.IsCancellationRequested) { return null; }
                    if (divarChatToken != 2)
                    {
                        switch (divarChatToken)
                        {
                            case 0:
                                if (token.IsCancellationRequested) { return null; }
                                query = query?.Where(q => q.HasDivarChatToken);
                                break;
                            case 1:
                                if (token.IsCancellationRequested) { return null; }
                                query = query?.Where(q => !q.HasDivarChatToken);
                                break;
                        }
                    }
                    if (token.IsCancellationRequested) { return null; }
                    if (sheypoorToken != 2)
                    {
                        switch (sheypoorToken)
                        {
                            case 0:
                                if (token.IsCancellationRequested) { return null; }
                                query = query?.Where(q => q.HasSheypoorToken);
                                break;
                            case 1:
                                if (token.IsCancellationRequested) { return null; }
                                query = query?.Where(q => !q.HasSheypoorToken);
                                break;
                        }
                    }

                    if (token.IsCancellationRequested) { return null; }
                    // Splits search on spaces, slashes, punctuation and symbols, including the
                    // Arabic-script question mark and comma. Each non-empty piece adds its own
                    // Where, so every piece must match. A piece matches if it appears in the
                    // number, owner name or operator.
                    var result = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    if (result?.Count > 0)
                    {
                        foreach (var item in result)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                if (token.IsCancellationRequested) { return null; }
                                // The number gets a leading "0" because a long drops it. Number
                                // 9121234567 becomes "09121234567", so the piece "0912" matches.
                                // Contains here is case-sensitive.
                                query = query?.Where(x =>
                                                       ("0" + x.Number.ToString()).Contains(item)
                                                       || x.OwnerName.Contains(item)
                                                       || x.Operator.Contains(item)
                                                       );
                            }
                        }
                    }

                    if (token.IsCancellationRequested) { return null; }
                    // Applied on every call. With the default true, only cards whose Status is
                    // true are returned.
                    query = query?.Where(q => q.Status == status);
                    // Materializing inside try makes exceptions thrown by the deferred predicates
                    // reach the catch blocks below. The final ToList then returns another list.
                    query = query?.OrderBy(o => o.OwnerName)?.ToList();
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (Exception ex)
                {
                    // Unlike the save methods, which fold exceptions into their result, this read
                    // logs and rethrows.
                    Log.Error(ex, "");
                    throw;
                }
                return query?.ToList();
            }
        }

        /// <summary>
        /// Applies one blocked state to Sheypoor blocks through a single repository call. It uses
        /// the same own-or-join transaction pattern as ChangeStatusAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAllSheypoorBlocks(string contextGuid,
                                                                               bool state,
                                                                               short tryCount = 10,
                                                                               string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISimCard.UpdateAllSheypoorBlocks(state, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }
    }
}
