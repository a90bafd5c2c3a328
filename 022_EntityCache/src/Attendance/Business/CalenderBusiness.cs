/*
 * Represents one calendar day entry (a Gregorian date, its Shamsi date and day name computed on
 * read, occasion text, an official-day flag and SMS metadata) and reads and writes it through the
 * per-context cache repository. SaveRangeAsync marks any active rows on the same dates inactive,
 * copies the first one's SMS metadata onto the new item, then stores every item through SaveAsync.
 * SaveAsync runs its write under one static semaphore and manages its own transaction when no
 * transaction name is given. SendSmsAsync builds SMS records from today's entry, but only for
 * client-side caches.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Records.Calendar;
using PacketParser;
using EntityCache.Utilities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.Interfaces;
using System.ComponentModel;
using Serilog;
using PacketParser.Entities.MetaData.Calendar;
using PacketParser.Entities.MetaData.OtherSetting;

namespace EntityCache.Attendance.Business
{
    public class CalenderBusiness : Serializable<CalenderBusiness>, ICalender, IHasJustGuid, IHasStatus, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string Monasebat { get; set; }
        public string Day => PacketParser.LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateM);
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public CalendarSmsMetaData CalendarSmsMetaData { get; set; }

        /// <summary>
        /// Null metadata, a null list or an empty list all select the not-sent image.
        /// </summary>
        public byte[] IsSendSms => CalendarSmsMetaData?.CalendarSmsList?.Any() == true ? ImageResourceManager.IsSend : ImageResourceManager.IsNotSend;

        /// <summary>
        /// Only ContextGuid is set here, and Status starts true; Guid stays empty until the caller
        /// assigns it.
        /// </summary>
        public CalenderBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public static async Task<CalenderBusiness> GetAsync(string contextGuid, Guid guid, DateTime dateM, CancellationToken token = new CancellationToken(), string tranName = "") => await ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(guid, dateM, token, tranName);
        public static async Task<IEnumerable<CalenderBusiness>> GetAllAsync(string contextGuid, DateTime? d1, DateTime? d2, bool? status = true, CancellationToken token = new CancellationToken(), string tranName = "") => await ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAllAsync(d1, d2, status, token, tranName);
        /// <summary>
        /// Looks up by date alone, unlike the public overload that also takes a Guid.
        /// </summary>
        internal static async Task<CalenderBusiness> GetAsync(string contextGuid, DateTime dateM, CancellationToken token = new CancellationToken(), string tranName = "") => await ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(dateM, token, tranName);
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<CalenderBusiness> lstBussiness, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lstBussiness?.Any() != true)
                    return ret;

                // The lower bound is cut to midnight but the upper bound keeps its time: items at
                // 3 Jan 10:00 and 5 Jan 08:00 give the range 3 Jan 00:00 to 5 Jan 08:00.
                var from = lstBussiness.Min(q => q.DateM.Date);
                var to = lstBussiness.Max(q => q.DateM);
                // Loaded once before the loop, so items saved inside the loop never show up in
                // dbList.
                var dbList = await GetAllAsync(contextGuid, from, to, true, token, tranName);

                foreach (var item in lstBussiness)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Rows match by calendar day only, so an existing row at any time on that day
                    // counts.
                    var lst = dbList?.Where(q => q.DateM.Date == item.DateM.Date);
                    if (lst != null && lst.Any())
                    {
                        // The first existing row's SMS schedule replaces the incoming item's
                        // metadata, even if the item already had some.
                        var firstDbItemMetaData = lst.First().CalendarSmsMetaData;
                        foreach (var by in lst)
                        {
                            by.Status = false;
                            ret.AddReturnedValue(await by.SaveAsync(token, tranName));
                        }
                        item.CalendarSmsMetaData = firstDbItemMetaData;
                    }
                    ret.AddReturnedValue(await item.SaveAsync(token, tranName));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and recorded in ret, not rethrown; saves already done before
                // the failure are not undone here.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Static, so all instances in all contexts share it: only one SaveAsync body runs at a
        /// time per process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty tranName means this call owns the transaction, so it makes a unique name,
            // begins it and closes it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "CalenderBusiness/SaveAsync", 60000, new[] { token }))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                    // The flag is set only after BeginTransactionAsync returns, so if that call
                    // throws, finally does not call TransactionDestiny.
                    transactionHasBeenCreated = true;
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Calender.SaveAsync(this, 1, token, tranName));
                }

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result but not logged, unlike other exceptions.
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
            }
            return res;
        }
        public static async Task<List<CalenderSmsRecord>> SendSmsAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                // If a local setting keyed by today's Shamsi date parses as true, the method stops
                // and returns null.
                var calendarSmsSetting = await LocalSettingBusiness.GetAsync(contextGuid, $"CalndarSms_{Calendar.MiladiToShamsi(DateTime.Now)}", true);
                if (calendarSmsSetting != null && PacketParser.Utilities.ParseToBoolean(calendarSmsSetting, false))
                    return null;

                List<CalenderSmsRecord> lstSms = new List<CalenderSmsRecord>();

                var clsCache = ClsCache.GetCache(contextGuid);
                // Returns null when the cache is missing or its source is not a client. The method
                // also returns null for the other skip cases and returns an empty list when no
                // time window matches.
                if (clsCache == null || clsCache.Source != ENSource.Client)
                    return null;

                var calenderToday = await GetAsync(contextGuid, DateTime.Now, token);
                if (calenderToday?.CalendarSmsMetaData?.CalendarSmsList?.Any() != true)
                    return null;

                var lstAllSms = await TafsilNumberBusiness.GetAllReportAsync(contextGuid, token);
                if (lstAllSms?.Any() != true)
                    return null;

                foreach (var item in calenderToday.CalendarSmsMetaData.CalendarSmsList)
                {
                    // The window uses the entry's date with the item's hours and minutes and zero
                    // seconds. For TimeFrom 09:30 and TimeTo 12:00, records are built only when
                    // the clock reads between 09:30:00 and 12:00:00, both ends included. If TimeTo
                    // is earlier than TimeFrom, no moment fits and the item is skipped.
                    DateTime dtTimeFrom = new DateTime(calenderToday.DateM.Year, calenderToday.DateM.Month, calenderToday.DateM.Day, item.TimeFrom.Hour, item.TimeFrom.Minute, 0);
                    DateTime dtTimeTo = new DateTime(calenderToday.DateM.Year, calenderToday.DateM.Month, calenderToday.DateM.Day, item.TimeTo.Hour, item.TimeTo.Minute, 0);

                    if (DateTime.Now < dtTimeFrom || DateTime.Now > dtTimeTo)
                        continue;

                    List<long> lstCustomerNumber = new List<long>();
                    // A non-empty CustomerGuidList limits recipients to matching TafsilGuid
                    // values; otherwise every number in the report is used.
                    if (item.CustomerGuidList?.Any() == true)
                        lstCustomerNumber = lstAllSms.Where(q => item.CustomerGuidList.Contains(q.TafsilGuid))?.Select(q => q.OriginalNumber).ToList();
                    else
                        lstCustomerNumber = lstAllSms.Select(q => q.OriginalNumber).ToList();

                    // One record per number, all with the same text and the entry's Guid, so a
                    // repeated number yields repeated records.
                    if (lstCustomerNumber != null && lstCustomerNumber.Any())
                        foreach (var by in lstCustomerNumber)
                            lstSms.Add(new CalenderSmsRecord() { Reciever = by, SmsText = item.SmsPattern, RefrenceGuid = calenderToday.Guid });
                }
                return lstSms;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike the save methods, errors here are logged and rethrown to the caller.
                throw;
            }
        }
    }
}
