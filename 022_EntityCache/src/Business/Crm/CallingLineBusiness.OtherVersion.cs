/*
 * Represents a calling line and reads and writes it through the per-context cache repository
 * returned by ClsCache.GetCache. A line is found by computer name, device number and line number,
 * by its Guid, or by its Number. Instances come only from FactoryAsync, which stamps the context
 * and the current cashier. GetAsync by computer, device and line builds and saves a new line when
 * the cache has none. SaveAsync serialises writes on one static semaphore and, when no transaction
 * name is given, opens its own transaction and hands the outcome to ClsCache.TransactionDestiny.
 * The search overload of GetAllAsync loads every line of the context and filters it in memory.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using System;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Crm
{
    public class CallingLineBusiness : ICallingLine, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {

        #region implements

        public Guid Guid { get; set; }
        public string ComputerName { get; set; }
        public short DeviceNumber { get; set; }
        public short LineNumber { get; set; }
        public bool IsCo { get; set; }
        public Guid CashierGuid { get; set; }

        /// <summary>
        /// Looks up the cashier by CashierGuid in the same context; a missing cashier yields an
        /// empty string rather than null.
        /// </summary>
        public async Task<string> GetCashierNameAsync(CancellationToken token = default, string tranName = "")
        {
            var isItUsed = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);
            return isItUsed?.Name ?? "";
        }

        #endregion
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Number { get; set; } = "";
        public bool Status { get; set; } = true;

        /// <summary>
        /// The private constructor leaves FactoryAsync, and the static builders that call it, as
        /// the only way to create an instance, so ContextGuid and CashierGuid are always set;
        /// Modified, Number and Status keep their initializer defaults.
        /// </summary>
        private CallingLineBusiness() { }
        public static Task<CallingLineBusiness> FactoryAsync(string contextGuid)
        {
            return Task.FromResult(new CallingLineBusiness()
            {
                ContextGuid = contextGuid,
                CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),

            });
        }

        /// <summary>
        /// Static, so one single-slot SemaphoreSlim is shared by every instance in every context;
        /// SaveAsync takes it through GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async static Task<CallingLineBusiness> GetAsync(string contextGuid, string computerName, short deviceNumber, short lineNumber, CancellationToken token = default, string tranName = "")
        {

            // A line already in the cache is returned as it is; only a miss leads to creating one.
            var ret = await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAsync(computerName, deviceNumber, lineNumber, token, tranName);
            var backup = ret;
            try
            {
                if (backup != null)
                {
                    return backup;
                }

                if (deviceNumber == 0 && lineNumber == 0) throw new Exception($"☺\uFE0F☺\uFE0F☺\uFE0F☺\uFE0F \r\n LineNumber:{lineNumber}\r\n DeviceNumber:{deviceNumber}\r\n ☺\uFE0F☺\uFE0F☺\uFE0F☺\uFE0F");

                // The new line is marked IsCo and given a fresh Guid. It is saved in its own
                // transaction, since no tranName is passed to SaveAsync.
                ret = await CallingLineBusiness.FactoryAsync(contextGuid);

                ret.IsCo = true;
                ret.ComputerName = computerName;
                ret.DeviceNumber = deviceNumber;
                ret.LineNumber = lineNumber;
                ret.Guid = Guid.NewGuid();
                ret.Status = true;
                
                // The new object is returned only when the save reported no errors.
                var saveResult = await ret.SaveAsync(token);
                if (saveResult.HasError)
                    throw new Exception($"CallingLine could not be saved.\r\n LineNumber:{lineNumber}\r\n DeviceNumber:{deviceNumber}");
                
              
            }
            catch (Exception e)
            {
                // Every failure, including the rejected zero line and a failed save, is logged and
                // rethrown, so this overload never hands back null.
                Serilog.Log.Error(e, "");
                throw;
            }
            return ret;
        }

        public static Task<CallingLineBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // An empty Guid returns null without touching the cache.
                if (guid == Guid.Empty)
                {
                    return Task.FromResult<CallingLineBusiness>(null);
                }

                return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                // Only exceptions thrown while getting the task, such as from GetCache, land here;
                // a fault inside the returned task reaches the caller that awaits it.
                Serilog.Log.Error(e, "");
                return Task.FromResult<CallingLineBusiness>(null);
            }
        }

        /// <summary>
        /// Private helper that returns every cached line of the context; the search overload
        /// filters its result.
        /// </summary>
        static Task<IEnumerable<CallingLineBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Returns the lines matching every search term and the status.
        /// </summary>
        public async static Task<List<CallingLineBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            var perform = new JaegerMonitor();

            try
            {

                if (string.IsNullOrEmpty(search)) search = "";

                var all = await GetAllAsync(contextGuid, token);

                // The search is split on spaces, slashes, line breaks, tabs and the listed
                // punctuation, so each word is matched on its own.
                var searchSplit = search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                // Cancellation is checked once, after the load, and yields null rather than an
                // exception.
                if (token.IsCancellationRequested) return null;
                // A null status skips this filter, so lines of either status are kept.
                if (status != null) all = all.Where(x => x.Status == status.Value);
                foreach (var s in searchSplit)
                {
                    // Each term adds another Where, so a line must contain every term in at least
                    // one of its four fields. With search "PC1 12", a line on computer "PC1" with
                    // line number 12 passes, while one on "PC2" does not. Numbers are matched as
                    // text, so the term "1" matches device 10 or 21.
                    all = all.Where(x => (x.ComputerName ?? "").Contains(s) || (x.Number ?? "").Contains(s) ||
                                         x.DeviceNumber.ToString().Contains(s) || x.LineNumber.ToString().Contains(s));
                }
                // The chained filters run only here, when ToList enumerates them.
                return all.ToList();
                
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            finally
            {
                perform?.Dispose();
            }
        }

        /// <summary>
        /// An empty tranName means this call owns the transaction: it names one with a new Guid,
        /// begins it, saves, and then passes ret.HasError to ClsCache.TransactionDestiny in the
        /// finally block. tryCount goes to the repository save unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
               using(var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CallingLineBusiness/SaveAsync", tokens: token))
               {
                   // A cancelled token returns an error result before any transaction is begun;
                   // transactionHasBeenCreated is still false, so the finally block skips
                   // TransactionDestiny.
                   if (dis.Token.IsCancellationRequested)
                       return ret.AddErrorTokenIsCancelled();

                   if (autoTran)
                       ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                   // Set only after BeginTransactionAsync returns, so a throw while beginning the
                   // transaction also leaves TransactionDestiny uncalled.
                   transactionHasBeenCreated = true;
                   ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLine.SaveAsync(this, tryCount, token, tranName));
               }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Exceptions are folded into the returned result rather than thrown, so callers
                // must check HasError.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran&& transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            
            
            return ret;
        }

        /// <summary>
        /// Looks a line up by its Number in the context's cache repository.
        /// </summary>
        public static async Task<CallingLineBusiness> GetAsync(string contextGuid, string number, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAsync(number, token, tranName);
        }

        //کامپیوتر و شماره سوال باید به صورت پیشفرض خالی نقاشته شود
        public async static Task<CallingLineBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? guid = default,
            string description = "", string tranName = "")
        {
            CallingLineBusiness ret = null;
            try
            {
                ret = await CallingLineBusiness.FactoryAsync(contextGuid);
            
                // A null or empty guid argument gets a fresh Guid; any other value becomes the
                // line's Guid. The returned line is not saved here.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.Guid = guid.Value;
                }
                else
                {
                    ret.Guid = Guid.NewGuid();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }

            return ret;
        }
    }
}
