/*
 * Holds one phone call log entry in memory and moves it between the local cache repository and a
 * remote server. Property setters guard the call's identity: the number setters and IsIncoming
 * refuse to change a known number or flip direction, and the Version setter refuses to go
 * backwards and cancels any pending send. SaveAsync checks the stored version inside a
 * transaction, writes through the repository, raises OnSavePersistence and then passes the entry
 * to Send2ServerAsync, which maps it to a WebCallingLog packet and waits for the server's save
 * response. Static helpers save lists of web entries, resend pending entries in batches of 100 and
 * map channel state strings to a call status. Cache and repository access goes through
 * ClsCache.GetCache keyed by the context guid, which the constructor sets.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Crm.Report;
using EntityCache.Core;
using EntityCache.Enums;
using EntityCache.EventArguments;
using EntityCache.Filters.Crm;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Extensions;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.EventArgs;
using PacketParser.Filters.Crm;
using PacketParser.TransferLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace EntityCache.Business.Crm
{
    /// <summary>
    /// One call entry whose state is read and written through the ICallingLog repository of the
    /// cache selected by ContextGuid.
    /// </summary>
    public class CallingLogBusiness : BaseBusiness<CallingLogBusiness>, ICallingLog, ISyncFromClient2Server<CallingLogBusiness>
    {
        private DateTime? deliveryDate;
        private string callerIdNumber;
        private string dialedNumber;
        private int version;
        private DateTime? _pickUpDateM;
        private DateTime? _hangUpDateM;
        private bool isIncoming;
        /// <summary>
        /// Token source for the latest background send; replacing or cancelling it stops a send
        /// started by an earlier save or version.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Starts at the construction time, so an entry never assigned a date still reports a
        /// current DateM.
        /// </summary>
        private DateTime dateM = DateTime.Now;

        /// <summary>
        /// SaveAsync raises this on the instance held by the cache's BusinessAggregator, not on the
        /// saved entry, so handlers must subscribe there.
        /// </summary>
        public event Action<object, CallingLogEventArgs> OnSavePersistence;

        public Guid Guid { get; set; }
        /// <summary>
        /// The interface reports true only when Status is Persisted; every other notification value
        /// reads as false.
        /// </summary>
        bool IHasStatus.Status => Status == EnumNotification.Persisted;
        /// <summary>
        /// Resolved on each access from the cache for ContextGuid, so ContextGuid must be set
        /// before any database work.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Caller ID of an incoming call, kept to at most 15 characters and guarded against being
        /// replaced by a different number once known.
        /// </summary>
        public string CallerIdNumber
        {
            get => callerIdNumber;
            set
            {
                try
                {
                    // Over-long raw input is first reduced through WebTafsilNumbers and its
                    // CalcedNumber; only if the result is still over 15 characters is it rejected.
                    if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    {
                        var number = new WebTafsilNumbers(value);
                        value = number.CalcedNumber.ToString();
                    }
                    if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    {
                        throw new ArgumentOutOfRangeException("value(" + value + ") is not valid for callerIdNumber max len is 15 characters");
                    }
                    // Empty, non-numeric or zero input is ignored and the stored value stays as it
                    // was.
                    if (PacketParser.Utilities.ParseToLong(value, 0) <= 0)
                    {
                        return;
                    }
                    // A longer string replaces the stored one without further checks; for example
                    // "9123456" stored and "09123456" given is accepted because 8 is more than 7.
                    if (string.IsNullOrEmpty(callerIdNumber) || callerIdNumber.Length < value.Length)
                    {
                        callerIdNumber = value;
                        return;
                    }
                    // With equal or shorter length the numeric values must match; "9123456" stored
                    // and "9123457" given throws here.
                    if (PacketParser.Utilities.ParseToLong(callerIdNumber, 0) != PacketParser.Utilities.ParseToLong(value, 0) && PacketParser.Utilities.ParseToLong(callerIdNumber, 0) > 0)
                    {
                        throw new Exception("Number changed from(" + callerIdNumber + ") to (" + value + ")");
                    }
                    // Reached only when the number is unchanged; a positive DialedNumber marks the
                    // call as outgoing, so setting a caller ID on it throws.
                    if (PacketParser.Utilities.ParseToLong(DialedNumber, 0) > 0 && PacketParser.Utilities.ParseToLong(value, 0) > 0)
                    {
                        throw new Exception("outgoing call in changing to incomming! dialedNumber is (" + DialedNumber + ") to (" + value + ")");
                    }
                    callerIdNumber = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // The exception is logged and then rethrown to the assigner.
                    throw;
                }
            }
        }
        public short Rings { get; set; }
        [JsonIgnore]
        [XmlIgnore]
        public string NumberForDisplay => !string.IsNullOrEmpty(DialedNumber) ? DialedNumber : CallerIdNumber ?? "";
        /// <summary>
        /// Dialed number of an outgoing call, following the same length, zero and change rules as
        /// CallerIdNumber.
        /// </summary>
        public string DialedNumber
        {
            get => dialedNumber;
            set
            {
                try
                {
                    if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    {
                        var number = new WebTafsilNumbers(value);
                        value = number.CalcedNumber.ToString();
                    }
                    if (!string.IsNullOrEmpty(value) && value.Length > 15)
                    {
                        throw new ArgumentOutOfRangeException("value(" + value + ") is not valid for callerIdNumber max len is 15 characters");
                    }
                    if (PacketParser.Utilities.ParseToLong(value, 0) <= 0)
                    {
                        return;
                    }
                    // A longer value replaces the stored one; equal or shorter values must match
                    // it numerically.
                    if (string.IsNullOrEmpty(dialedNumber) || value.Length > dialedNumber.Length)
                    {
                        dialedNumber = value;
                        return;
                    }
                    if (PacketParser.Utilities.ParseToLong(dialedNumber, 0) != PacketParser.Utilities.ParseToLong(value, 0) && PacketParser.Utilities.ParseToLong(dialedNumber, 0) > 0)
                    {
                        throw new Exception("dialedNumber changed from(" + dialedNumber + ") to (" + value + ")");
                    }
                    // A positive caller ID marks the call as incoming, so giving it a dialed
                    // number is refused.
                    if (PacketParser.Utilities.ParseToLong(callerIdNumber, 0) > 0 && PacketParser.Utilities.ParseToLong(value, 0) > 0)
                    {
                        throw new Exception("Incomming call in changing to Outgoing! CallerIdNumber is (" + callerIdNumber + ") to (" + value + ")");
                    }
                    dialedNumber = value;
                }
                catch (Exception ex)
                {
                    // This setter logs the exception and does not rethrow it, so a refused value
                    // leaves the old number in place silently.
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Reads as null when unset or when its year lies more than ten years before or after the
        /// current year; the stored value itself is left untouched.
        /// </summary>
        public DateTime? PickUpDateM
        {
            get
            {
                if (!_pickUpDateM.HasValue)
                {
                    return null;
                }
                if (_pickUpDateM.Value.Year > DateTime.Now.Year + 10)
                {
                    return null;
                }
                if (_pickUpDateM.Value.Year < DateTime.Now.Year - 10)
                {
                    return null;
                }
                return _pickUpDateM;
            }
            set => _pickUpDateM = value;
        }
        /// <summary>
        /// Same ten-year window as PickUpDateM: with current year Y, a stored year above Y+10 or
        /// below Y-10 reads as null.
        /// </summary>
        public DateTime? HangUpDateM
        {
            get
            {
                if (!_hangUpDateM.HasValue)
                {
                    return null;
                }
                if (_hangUpDateM.Value.Year > DateTime.Now.Year + 10)
                {
                    return null;
                }
                if (_hangUpDateM.Value.Year < DateTime.Now.Year - 10)
                {
                    return null;
                }
                return _hangUpDateM;
            }
            set => _hangUpDateM = value;
        }
        /// <summary>
        /// Returns the stored date only when its year is from 2000 to ten years ahead; otherwise
        /// the current time is returned on each read.
        /// </summary>
        public DateTime DateM
        {
            get
            {
                if (dateM.Year >= 2000 && dateM.Year <= DateTime.Now.AddYears(10).Year)
                {
                    return dateM;
                }
                return DateTime.Now;
            }
            set => dateM = value;
        }
        public string Time => DateM.ToShortTimeString();
        /// <summary>
        /// Seconds from pick-up to hang-up, using the current time for a missing end; a call picked
        /// up at 10:00:00 and hung up at 10:02:30 gives 150, and one never picked up gives about
        /// zero.
        /// </summary>
        public double Duration => (HangUpDateM ?? DateTime.Now).Subtract(PickUpDateM ?? DateTime.Now).TotalSeconds;
        public Guid? CoGuid { get; set; }
        public Guid? ExGuid { get; set; }
        public EnumNotification Status { get; set; }
        /// <summary>
        /// Once a call is marked incoming it cannot be set back to outgoing; that assignment
        /// throws, while setting true again or setting false on an outgoing call is allowed.
        /// </summary>
        public bool IsIncoming
        {
            get => isIncoming;
            set
            {
                if (isIncoming && !value)
                {
                    throw new InvalidOperationException("چرا داری تماس ورودی رو نوع اش رو به خروجی تغییر میدی؟");
                }
                isIncoming = value;
            }
        }
        public bool IsCompleteCall { get; set; }
        public string Description { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string PickUpDateSh => Calendar.MiladiToShamsi(PickUpDateM);
        public string PickUpTime => PickUpDateM?.ToLongTimeString();
        public string PickUpDateByTimeSh => PickUpTime + " " + PickUpDateSh;
        public string HangUpDateSh => Calendar.MiladiToCalture(HangUpDateM);
        public string HangUpTime => HangUpDateM?.ToLongTimeString();
        public string HangUpDateByTimeSh => HangUpTime + " " + HangUpDateSh;
        /// <summary>
        /// Versions may only rise or stay equal; a lower value throws.
        /// </summary>
        public int Version
        {
            get => version;
            set
            {
                if (version > value)
                {
                    throw new Exception($"old version({version})=>new version({value})");
                }
                // A higher version cancels the pending background send, since it was carrying
                // older data.
                if (value > version)
                {
                    _sendToken?.Cancel();
                }
                version = value;
            }
        }
        /// <summary>
        /// The number used for lookups: the caller ID when it parses to a positive value, otherwise
        /// the dialed number.
        /// </summary>
        public long CalcedNumber => PacketParser.Utilities.ParseToLong(CallerIdNumber, 0) <= 0 ? PacketParser.Utilities.ParseToLong(DialedNumber, 0) : PacketParser.Utilities.ParseToLong(CallerIdNumber, 0);
        /// <summary>
        /// Empty until the call is hung up, all zeros when pick-up and hang-up are equal or pick-up
        /// is missing only if the two read alike, otherwise Duration formatted through IntToTime
        /// with the H:mm:ss pattern.
        /// </summary>
        public string str_Duration
        {
            get
            {
                if (HangUpDateM.HasValue)
                {
                    if (HangUpDateM != PickUpDateM)
                    {
                        return PacketParser.Time.IntToTime(Duration, "H:mm:ss");
                    }
                    return "00:00:00";
                }
                return "";
            }
        }
        public string StatusName => PacketParser.Utilities.GetDisplay(Status);
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Returns the stored value only when its year is 2000 or later; an unset value stays null
        /// because the current date passes the check and deliveryDate itself is returned.
        /// </summary>
        public DateTime? DeliveryDate
        {
            get
            {
                var date = deliveryDate?.Date ?? DateTime.Now;
                return date.Year >= 2000 ? deliveryDate : null;
            }
            set => deliveryDate = value;
        }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string Uuid { get; set; }
        public DateTime? DateUtc { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public CallingLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Behaviors
        /// <summary>
        /// A missing CoGuid is looked up as Guid.Empty.
        /// </summary>
        public Task<CallingLineBusiness> GetCoAsync(string tranName = "", CancellationToken token = default) => CallingLineBusiness.GetAsync(ContextGuid, CoGuid ?? Guid.Empty, token, tranName);
        public Task<CallingLineBusiness> GetExtentionAsync(CancellationToken token = default) => CallingLineBusiness.GetAsync(ContextGuid, ExGuid ?? Guid.Empty, token);
        /// <summary>
        /// Finds the records matching CalcedNumber and loads one compact customer for each, one
        /// after another.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetTafsilNumberAsync(EnSystem system, string tranName = "", CancellationToken token = default)
        {
            try
            {
                var tafsils = await TafsilNumberBusiness.GetInfoAsync(ContextGuid, CalcedNumber, true, "", token);
                List<CusCompactBusiness> customers = new List<CusCompactBusiness>();
                // A null or empty lookup result gives an empty list rather than null.
                if (tafsils != null && tafsils.Any())
                {
                    foreach (var tafsil in tafsils)
                    {
                        customers.Add(await CusCompactBusiness.GetAsync(ContextGuid, system, tafsil.TafsilGuid, null, tranName, token));
                    }
                }
                return customers;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
        #region Fetch
        public static async Task<CallingLogBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token, string tranName)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Both semaphores start with one free slot, so only one caller passes at a time unless
        /// more releases are made than waits.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphoreTotalConcurrent = new SemaphoreSlim(initialCount: 1, maxCount: 50);
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 10);
        /// <summary>
        /// Saves the entry locally and, when asked, sends it to the server. With no tranName a
        /// transaction is opened here and closed in finally; a given tranName means the caller owns
        /// the transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, bool isFromSync, Priority priority = Priority.Normal, bool await4Send = false, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("SaveAsync");
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            #region Check Version
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard throws on timeout, so a caller that never enters also never begins a
                // transaction, and finally then skips closing one.
                using (await _databaseSemaphoreTotalConcurrent.GaurdAsync(throwExceptionOnTimeOut: true, "CallingLogBusiness/SaveAsync"))
                {
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // Marks that the guard was passed; finally uses it together with autoTran to
                    // decide whether to close a transaction.
                    transactionHasBeenCreated = true;
                    var databaseCallingLog = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);
                    // A stored copy with a higher version means this entry is stale, so it returns
                    // a warning without writing; finally still runs.
                    if (databaseCallingLog != null && databaseCallingLog.Version > Version)
                    {
                        return ret.AddWarning("نسخه لاگ دریافتی قدیمی میباشد");
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLog.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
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
                    // Commits or rolls back according to whether any step recorded an error.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // The event runs on a separate task and only after a save with neither errors nor
                // warnings.
                if (!ret.HasError && !ret.HasWarning)
                {
                    _ = Task.Run(() =>
                    {
                        ClsCache.GetCache(ContextGuid).BusinessAggregator.CallingLogBusiness.OnSavePersistence?.Invoke(this, new CallingLogEventArgs() { Call = this, System = system, IsFromSync = isFromSync });
                    });
                }
                // Only errors block the send step, so a send starts even when a warning was
                // returned above.
                if (!ret.HasError && sendToServer)
                {
                    // Cancels the send of any earlier save of this entry before starting a new
                    // one, so at most one send per instance stays live.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var tokenSend2Server = _sendToken.Token;
                    // With await4Send the server result is merged into the returned info;
                    // otherwise the send runs in the background and its result is discarded.
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(tokenSend2Server, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(tokenSend2Server, system, priority));
                    }
                }
            }
            #endregion
            return ret;
        }
        /// <summary>
        /// Returns the last call on the line found by computer name, device and line number, but
        /// only while that call is not complete; a finished call or an unknown line gives null.
        /// </summary>
        public static async Task<CallingLogBusiness> GetLast(string contextGuid, string computerName,
            short deviceNumber, short lineNumber, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var coLine = await CallingLineBusiness.GetAsync(contextGuid, computerName, deviceNumber, lineNumber, token, "");
                var lastCall = coLine != null ? await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetLast(coLine.Guid, token, tranName) : null;
                return lastCall != null && !lastCall.IsCompleteCall ? lastCall : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static Task<IEnumerable<CallingLogBusiness>> GetAllAsync(string contextGuid, short maxCount, bool? status = true, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetAllAsync(status, token, tranName);
        public static Task<IEnumerable<CallingLogBusiness>> GetAllAsync(string contextGuid, long number, string tafsilName, CancellationToken token, DateTime startDate, DateTime endDate, short maxCount, EnumNotification? type, string tranName = "", Guid? tafsilGuid = null) => ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetAllAsync(number, tafsilName, token, startDate, endDate, maxCount, type, tranName, tafsilGuid);

        public static Task<CallingLogBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetAsync(guid, token, tranName);
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default) => await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.DeleteRangeAsync(eConnectionData, 3, token);
        #endregion
        #region Save
        /// <summary>
        /// Saves a list of web call entries. The lines they reference are made to exist first, then
        /// each call is mapped and saved in order within the given transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, string contextGuid,
            List<WebCallingLog> lst, bool isFromSync, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() ?? false)
                {
                    #region SaveCulps
                    // Collects both the trunk lines and the extensions that carry a non-empty
                    // guid.
                    var lines = lst.Select(x => x.Co).Where(p => p != null && p.Guid != Guid.Empty).ToList();
                    lines.AddRange(lst.Select(p => p.Extension).Where(p => p != null && p.Guid != Guid.Empty));
                    foreach (var lineGuid in lines.Where(p => p != null).Select(p => p.Guid).Distinct())
                    {
                        // Line lookup by guid first; if that fails the same physical line is
                        // searched by computer name, device and line number.
                        var existsLine = await CallingLineBusiness.GetAsync(contextGuid, lineGuid, token); ;
                        if (existsLine == null)
                        {
                            var line = lines.FirstOrDefault(p => p.Guid == lineGuid);
                            existsLine = await CallingLineBusiness.GetAsync(contextGuid, line.ComputerName, line.DeviceNumber, line.LineNumber, token, tranName);
                            if (existsLine != null)
                            {
                                var webExistingLine = await CallingLineMapper.Instance.MapAsync(contextGuid, existsLine, new WebCallingLine(), token: token);
                                // A matching line found under another guid is written back into
                                // the entries so they refer to the stored line; an entry whose
                                // CoGuid matched skips the ExGuid check through continue.
                                foreach (var item in lst)
                                {
                                    if (item.CoGuid != null && item.CoGuid == lineGuid)
                                    {
                                        item.Co = webExistingLine;
                                        item.CoGuid = webExistingLine.Guid;
                                        continue;
                                    }
                                    if (item.ExGuid != null && item.ExGuid == lineGuid)
                                    {
                                        item.Extension = webExistingLine;
                                        item.ExGuid = webExistingLine.Guid;
                                    }
                                }
                            }
                        }
                        // A line still not found is mapped from the first web line with that guid
                        // and saved as a new line.
                        if (existsLine == null)
                        {
                            existsLine = await CallingLineMapper.Instance.MapAsync(contextGuid, lines.FirstOrDefault(p => p.Guid == lineGuid), token: token);
                            ret.AddReturnedValue(await existsLine.SaveAsync(token, true));
                        }
                    }
                    #endregion
                    #region Save calls
                    foreach (var callingLog in lst)
                    {

                        // Entries saved for the Entity system are not sent to the server; every
                        // other system sends each one.
                        bool send2Server = system != EnSystem.Entity;
                        ret.AddReturnedValue(await (await CallingLogMapper.Instance.MapAsync(contextGuid, callingLog, token: token)).SaveAsync(system, send2Server, isFromSync, tryCount: 0, token: token, tranName: tranName));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Saves a list of entries in parallel after removing repeated guids from the list passed
        /// in.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, List<CallingLogBusiness> lst, Priority priority, bool isFromSync, bool sendToServer = true, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Groups by guid to find entries that occur more than once.
                var duplicates = lst?.GroupBy(p => p.Guid).Select(group => new { Key = group.Key, Count = group.Count() }).Where(p => p.Count > 1);
                if (duplicates != null && duplicates.Any())
                {
                    foreach (var item in duplicates)
                    {
                        // Removes the first occurrence Count-1 times, so the last one remains;
                        // three entries with one guid lose the first two.
                        for (int i = 0; i < item.Count - 1; i++)
                        {
                            lst.Remove(lst.FirstOrDefault(p => p.Guid == item.Key));
                        }
                    }
                }
                if (lst?.Any() ?? false)
                {
                    // All saves run at once and their results are merged into one returned info.
                    ret.AddReturnedValue(await Task.WhenAll(lst.Select(p => p.SaveAsync(system, sendToServer, isFromSync, priority, tryCount: tryCount, token: token, tranName: tranName))));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLog;
        /// <summary>
        /// Records a server save response for this entry through the repository, inside its own
        /// transaction when no tranName is given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (item == null)
            {
                throw new NullReferenceException("item");
            }
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // The single starting slot lets one response be recorded at a time; the flag makes
                // finally release only a slot that was actually taken.
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // A failed transaction start is turned into an exception so the repository call is
                // skipped and finally rolls back.
                ret.throwExceptionIfError();
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLog.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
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
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                if (semaphoreHasBeenTaken)
                {
                    _connectionPoolSemaphore.Release();
                }
            }
            return ret;
        }
        /// <summary>
        /// Sends this entry to the server and waits for the matching save response, unless the
        /// stored copy is already delivered or marked undeliverable until expiry.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("Send2ServerAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The stored copy decides whether to send, but the packet is built from this
                // in-memory instance.
                var curCaplog = await GetAsync(ContextGuid, Guid, token);
                if (curCaplog.ServerStatus == ServerStatusForClient.Delivered || curCaplog.ServerStatus == ServerStatusForClient.CantBeDeliveredUntilExpire)
                    return ret.AddInformation("current status on database is delivered!");
                using var semaphore = new SemaphoreUtil(token);
                if (semaphore.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                var callingLogWebs = new List<WebCallingLog>();
                callingLogWebs.Add(await CallingLogMapper.Instance.MapAsync(ContextGuid, this, new WebCallingLog(), token: token));
                var paks = WebCallingLog.GenerateSaveRequest(callingLogWebs);
                if (semaphore.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // The waiter is created before the send task starts so the response for this Guid
                // can be matched; it is given a timeout value of 300000.
                using var responseWaiter = new CallingLogWaiter(WebContextHolder.GetWebContextHolder(ContextGuid).WebCallingLog, semaphore.Token, 300000);
                // The send itself is not awaited; only the response wait decides the result.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                ret.AddReturnedValue(await responseWaiter.WaitForSaveResponse(Guid, WebContextHolder.GetWebContextHolder(ContextGuid)));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
        /// <summary>
        /// A null repository result is turned into an empty list.
        /// </summary>
        public static async Task<List<CallingLogBusiness>> SearchAsync(string contextGuid, Expression<Func<ICallingLog, bool>> predicate, Expression<Func<ICallingLog, object>> orderby = null, int count = 0, bool descending = false, CancellationToken token = default, string tranName = "")
        {
            var ret = await ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.SearchAsync(predicate, orderby, count, descending, token, tranName);
            return ret ?? new List<CallingLogBusiness>();
        }
        public Task<WebCallingLog> ToWebItemAsync(CancellationToken token) => CallingLogMapper.Instance.MapAsync(ContextGuid, this, new WebCallingLog(), token: token);

        /// <summary>
        /// Instance entry point that only forwards to the static ResendNotSentsAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Resends entries the sync store reports as pending, in batches of 100, and reports
        /// progress and a final status through the sync object.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("ResendNotSentsAsync");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Progress marker written before each stage and logged with any exception to show
            // where it failed.
            int line = 0;
            EntityCache.Interfaces.Sync.ISendData2Server sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CallingLog;
            try
            {
                var lst = await ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CallingLog.GetAllAsync();
                if (sendData2Server != null)
                {
                    // TotalCount is set to the pending count, or zero when the store returns
                    // nothing.
                    sendData2Server.TotalCount = lst?.Count ?? 0;
                }
                line = 3;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // Nothing pending returns an information message with the count instead of
                // sending.
                if (lst is null || !lst.Any())
                {
                    return ret.AddInformation("تماس ها سینک هستند" + " تعداد تماس سینک شده:" + (lst?.Count ?? 0));
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // count is the pass number shown as progress; sent is the number of entries
                // already handed to SendRange.
                int count = 0;
                int sent = 0;
                do
                {
                    count++;
                    if (sendData2Server != null)
                    {
                        sendData2Server.ShortMessage = $"";
                        sendData2Server.Count = count;
                    }
                    line = 6;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    line = 7;
                    if ((lst?.Count ?? 0) > sent)
                    {
                        // Each pass takes the next 100 items, so the loop ends once every item
                        // has been sent once, or earlier through cancellation or an exception.
                        ret.AddReturnedValue(await SendRange(contextGuid, lst.ToList().Skip(sent).Take(100), 240000, token));
                        // sent grows by 100 even for a short last batch; 250 pending entries give
                        // passes over 0-99, 100-199 and 200-249, leaving sent at 300 and count at
                        // 3.
                        sent += 100;
                    }
                    line = 10;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    line = 11;
                } while (lst != null && lst.Count > sent);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Line:" + line);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (sendData2Server != null)
                {
                    // The final status follows whether any batch or exception recorded an error,
                    // including on the early returns above.
                    if (ret.HasError)
                    {
                        sendData2Server.ShortMessage = "با شکست مواجه شد";
                        sendData2Server.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sendData2Server.ShortMessage = $"با موفقیت انجام شد.";
                        sendData2Server.Status = SyncStatus.Success;
                    }
                }
            }
            return ret;

        }
        /// <summary>
        /// Maps a batch of entries to one save request, waits for the save range answer for their
        /// guids, and sends the request only when that answer holds a value with no guids.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<List<Guid>>> SendRange(string contextGuid, IEnumerable<CallingLogBusiness> callingLogBusinesses, int timeout, CancellationToken token)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("SendRange");
            ReturnedSaveFuncInfoWithValue<List<Guid>> ret = new ReturnedSaveFuncInfoWithValue<List<Guid>>();
            try
            {
                // Mapping of all entries runs concurrently before the request is built.
                var paktList = WebCallingLog.GenerateSaveRequest((await Task.WhenAll(callingLogBusinesses.Select(p => p.MapAsync(contextGuid, new WebCallingLog(), token: token)))).ToList(), wcDataHolderI: 0);
                using var responseWaiter = new CallingLogWaiter(WebContextHolder.GetWebContextHolder(contextGuid).WebCallingLog, token, timeout);
                var answer = await responseWaiter.WaitForSaveRange(callingLogBusinesses.Select(p => p.Guid), WebContextHolder.GetWebContextHolder(contextGuid).WebCallingLog, true, wcDataHolderI: 0);
                ret.AddReturnedValue(answer);
                if (answer.HasValue && !answer.Value.Any())
                {
                    // The send is started without awaiting it, so its outcome is not in the
                    // returned info.
                    _ = ClsCache.GetCache(contextGuid).SendAndWaitForResponse(paktList, token: token);
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public static Task<CallingLogBusiness> GetAsync(string contextGuid, string uuid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ICallingLog.GetAsync(uuid, token, tranName);

        #region AMI
        /// <summary>
        /// Maps a channel state string, case-insensitively, to a call status using the known
        /// pick-up and hang-up times.
        /// </summary>
        internal static EnumNotification GetStatus(string issabelChanelState, EnumNotification currentState, DateTime? pickupDate, DateTime? hangUpDate)
        {
            try
            {
                switch (issabelChanelState.ToLower())
                {
                    case "up":
                        // An up channel on a call that is already hung up is reported as Missed;
                        // otherwise the call is Talking.
                        if (hangUpDate != null)
                        {
                            return EnumNotification.Missed;
                        }
                        return EnumNotification.Talking;
                    case "ring":
                        // A ring after both pick-up and hang-up keeps the current status instead
                        // of going back to Ring.
                        return hangUpDate != null && pickupDate != null ? currentState : EnumNotification.Ring;
                    case "busy":
                        return EnumNotification.Busy;
                    case "down":
                        // Down after a pick-up or while Talking means Missed; down on a call never
                        // answered is still Ring.
                        return pickupDate != null || currentState == EnumNotification.Talking ? EnumNotification.Missed : EnumNotification.Ring;
                    default:
                        // Unknown states keep the current status, except NoStat, which becomes
                        // Ring.
                        return currentState == EnumNotification.NoStat ? EnumNotification.Ring : currentState;

                }
            }
            catch (Exception ex)
            {
                // A null state string fails at ToLower and lands here, giving NoStat.
                Log.Error(ex, "");
                return EnumNotification.NoStat;
            }
        }
        #endregion
        /// <summary>
        /// Filtered query that returns report objects rather than business entries.
        /// </summary>
        public static Task<IEnumerable<CallingLogReportBusiness>> GetAllAsync(string ContextGuid, CallingLogFilter filter, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(ContextGuid).CacheRepository.ICallingLog.GetAllAsync(filter, token, tranName);
    }
}
