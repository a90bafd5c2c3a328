/*
 * Handles calling lines, each a computer name with a device number and a line number, through the
 * per-context cache returned by ClsCache.GetCache(contextGuid) and its ICallingLine repository.
 * Reads go straight to that repository. The lookup by computer, device and line creates and saves
 * a new line when none is found. FactoryAsync builds blank instances that carry the context and
 * the current cashier. SaveAsync is the only write path: saves from all instances in the process
 * queue on one static semaphore, and the method either runs inside a caller's transaction or opens
 * and closes its own.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;


namespace EntityCache.Business.Crm
{
    public class CallingLineBusiness : ICallingLine, IHasContext, IHasJustGuid
    {

        /// <summary>
        /// Static with a count of one, so one SaveAsync at a time holds it, across every instance
        /// and every context.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Returns the cached line for this computer, device and line; when none exists it creates,
        /// saves and returns a new active line, and any failure is logged and rethrown.
        /// </summary>
        public static async Task<CallingLineBusiness> GetAsync(string contextGuid, string computerName, short deviceNumber, short lineNumber, CancellationToken token = default, string tranName = "")
        {
            CallingLineBusiness item =
                (await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAsync(computerName, deviceNumber, lineNumber, token, tranName: tranName));
            try
            {
                if (item != null)
                {
                    return item;
                }

                // The cache lookup runs first, so an existing line with both numbers zero is still
                // returned; only creating such a line is refused.
                if (deviceNumber == 0 && lineNumber == 0)
                {
                    throw new Exception($"☺️☺️☺️☺️ \r\n LineNumber:{lineNumber}\r\n DeviceNumber:{deviceNumber}\r\n ☺️☺️☺️☺️");
                }

                item = await FactoryAsync(contextGuid);
                item.IsCo = true;
                item.ComputerName = computerName;
                item.DeviceNumber = deviceNumber;
                item.LineNumber = lineNumber;
                item.Guid = Guid.NewGuid();
                item.Status = true;

                // The new item is returned only when the save reported no errors.
                var saveResult = await item.SaveAsync(token);
                if (saveResult.HasError)
                    throw new Exception($"CallingLine could not be saved.\r\n LineNumber:{lineNumber}\r\n DeviceNumber:{deviceNumber}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }

        /// <summary>
        /// An empty guid gives null without touching the cache. The returned task is not awaited
        /// here, so the catch only covers errors thrown while the call is being started, such as
        /// from GetCache; a fault inside the task reaches the caller.
        /// </summary>
        public static Task<CallingLineBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (guid == Guid.Empty)
                {
                    return Task.FromResult<CallingLineBusiness>(null);
                }

                return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine
                    .GetAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult<CallingLineBusiness>(null);
            }
        }
        /// <summary>
        /// Private overload that returns every line of the context with no filtering.
        /// </summary>
        static Task<IEnumerable<CallingLineBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Returns the lines of the context matching every search term and the status, as a list.
        /// Returns null when the token is cancelled.
        /// </summary>
        public static async Task<List<CallingLineBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(search))
                {
                    search = "";
                }
                IEnumerable<CallingLineBusiness> list =await  GetAllAsync(contextGuid, token);
                // Splits the search text on whitespace and the listed punctuation; every resulting
                // term must match for a line to be kept.
                var searchStrs = Text.SplitString(search," /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                // Checked only after the full list has loaded and before any filtering.
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                // A null status keeps both active and inactive lines.
                if (status != null)
                {
                    list = list.Where(x => x.Status == status.Value);
                }
                // Each term adds another filter, so terms combine with AND. A term matches when it
                // is a case-sensitive substring of the computer name, the number, or the decimal
                // text of the device or line number; for example "PC 12" keeps a line named "PC-A"
                // with device number 12. Each filter captures its own s, because a foreach
                // variable is fresh on each pass.
                foreach (string s in searchStrs)
                {
                    list = list.Where(x => (x.ComputerName ?? "").Contains(s) || (x.Number ?? "").Contains(s) ||
                                           x.DeviceNumber.ToString().Contains(s) || x.LineNumber.ToString().Contains(s));
                }

                // The filters are deferred until this call, so they run here, inside the try.
                return list.ToList();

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



        #region Properties


        public Guid Guid { get; set; }

        public string ComputerName { get; set; }

        public short DeviceNumber { get; set; }

        public short LineNumber { get; set; }


        /// <summary>
        /// Set to true on lines created by the computer, device and line lookup.
        /// </summary>
        public bool IsCo { get; set; }

        public Guid CashierGuid { get; set; }

        public async Task<string> GetCashierNameAsync(CancellationToken token = default, string tranName = "")
        {
            // Gives an empty string when no cashier is found for CashierGuid.
            return (await Accounting.CashierBusiness.GetAsync(ContextGuid,CashierGuid, token, tranName: tranName))?.Name ?? "";
        }

        public string ContextGuid { get; set; }
        /// <summary>
        /// Starts as the local time at construction.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public string Number { get; set; } = "";

        public bool Status { get; set; } = true;

        /// <summary>
        /// Private, so code outside this class gets fresh instances from FactoryAsync rather than
        /// from new.
        /// </summary>
        private CallingLineBusiness()
        {
        }

        public static Task<CallingLineBusiness> FactoryAsync(string contextGuid)
        {
            // Returns an already completed task; the new line carries the context and the cashier
            // current for that context, and has no Guid until the caller sets one.
            return Task.FromResult(new CallingLineBusiness() { ContextGuid = contextGuid, CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid) });
        }
        /// <summary>
        /// Failures are collected in the returned result, not thrown. With an empty tranName the
        /// method opens its own transaction under a new guid name and ends it in finally through
        /// TransactionDestiny, passing whether errors occurred; with a given tranName the caller
        /// owns the transaction and must end it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using SemaphoreUtil dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CallingLineBusiness/SaveAsync", 60000, token);
                // Returns before any transaction is opened, so the finally block does nothing.
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("");
                }

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, memberName: "SaveAsync"));
                }
                // Set only after BeginTransactionAsync returns; if that call throws, finally skips
                // TransactionDestiny because no transaction exists.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLine.SaveAsync(this, tryCount, token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        public static async Task<CallingLineBusiness> GetAsync(string contextGuid, string number, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLine.GetAsync(number, token, tranName: tranName);
        }

        /// <summary>
        /// Builds an unsaved line with defaults; the caller must call SaveAsync to store it.
        /// </summary>
        public static async Task<CallingLineBusiness> GenerateNewWithDefaultsAsync(string contextGuid,EnSystem system, Guid? guid = null, string description = "", string tranName = "")
        {
            CallingLineBusiness item = null;
            try
            {
                item = await FactoryAsync(contextGuid);

                // A null guid and Guid.Empty are both replaced by a new guid.
                if ((guid == null? Guid.Empty : guid) != Guid.Empty)
                {
                    item.Guid = guid.Value;
                }
                else
                {
                    item.Guid = Guid.NewGuid();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return item;
        }


        #endregion




    }

}
