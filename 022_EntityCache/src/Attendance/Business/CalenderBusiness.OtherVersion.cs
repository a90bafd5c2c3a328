/*
 * CalenderBusiness holds one calendar day's record and sends every read and write to the calendar
 * repository of the cache resolved from its context guid. SaveRangeAsync loads the active records
 * that span the incoming dates. For each incoming item it marks the active records on the same day
 * inactive, saves them, copies their SMS metadata onto the item and then saves the item. SaveAsync
 * runs all saves one at a time through a static semaphore. When no transaction name is given it
 * opens its own transaction and hands the error state to ClsCache.TransactionDestiny. SendSmsAsync
 * builds SMS records for today's scheduled messages whose time window contains the current time.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.MetaData.Calendar;
using PacketParser.Records.Calendar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using WebErrorLog = PacketParser.Entities.WebErrorLog;

namespace EntityCache.Attendance.Business
{
    public class CalenderBusiness: Serializable<CalenderBusiness>, ICalender, IHasContext, IHasJustGuid
    {
        /// <summary>
        /// Static, so it is shared by every instance and every context: only one SaveAsync at a
        /// time reaches the repository save.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);
        public CalenderBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }

        public DateTime DateM { get; set; }


        /// <summary>
        /// Computed from DateM on each read, so it never goes stale.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);


        public string Monasebat { get; set; }

        public string Day => LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateM);
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }

        public string ContextGuid { get; set; }

        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        public CalendarSmsMetaData CalendarSmsMetaData { get; set; }

        public byte[] IsSendSms
        {
            get
            {
                // A null metadata object, a null list and an empty list all count as not sent,
                // because `?.Any() != true` is true for null.
                if (CalendarSmsMetaData?.CalendarSmsList?.Any() != true)
                {
                    return ImageResourceManager.IsNotSend;
                }

                return ImageResourceManager.IsSend;
            }
        }

        public static Task<CalenderBusiness> GetAsync(string contextGuid, Guid guid, DateTime dateM, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(guid, dateM, token, tranName);
        }

        public static Task<IEnumerable<CalenderBusiness>> GetAllAsync(string contextGuid, DateTime? d1, DateTime? d2, bool? status = true, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAllAsync(d1, d2, status, token, tranName);
        }


        /// <summary>
        /// Looks up by date alone; SendSmsAsync uses it with DateTime.Now to find today's record.
        /// </summary>
        internal static Task<CalenderBusiness> GetAsync(string contextGuid, DateTime dateM, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(dateM, token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<CalenderBusiness> lstBussiness, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (lstBussiness?.Any() != true) return ret;

                // Min is cut to midnight while max keeps its time. Items at day 2 10:00 and day 5
                // 08:00 therefore query from day 2 00:00 to day 5 08:00, so earlier records on day
                // 2 are still found. Only active records are fetched (status true).
                var min = lstBussiness.Min(q => q.DateM.Date);
                var max = lstBussiness.Max(q => q.DateM);

                var dbList =
                    await GetAllAsync(contextGuid, min, max, true, token, tranName).ConfigureAwait(false);


                foreach (var item in lstBussiness)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // Both dates are compared by day only, so an incoming time part is ignored.
                    var oldItems = dbList?.Where(q => q.DateM.Date == item.DateM.Date);

                    if (oldItems != null && oldItems.Any())
                    {
                        // The first old record's SMS schedule replaces the incoming item's own
                        // metadata, so the schedule survives the replacement even when the item
                        // carries none.
                        var firstDbItemMetaData = oldItems.First().CalendarSmsMetaData;

                        foreach (CalenderBusiness calenderBusiness in oldItems)
                        {
                            // Old records are deactivated rather than deleted, and each one goes
                            // through SaveAsync with the same transaction name.
                            calenderBusiness.Status = false;
                            ret.AddReturnedValue(await calenderBusiness.SaveAsync(token, tranName).ConfigureAwait(false));
                        }

                        item.CalendarSmsMetaData = firstDbItemMetaData;
                    }

                    // The item is saved whether or not it replaced anything.
                    ret.AddReturnedValue(await item.SaveAsync(token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and recorded in the result, not rethrown, and saves done
                // before the failure are not undone here.
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }


        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty name means this call owns the transaction. A caller's name joins the
            // caller's transaction, and that transaction is not finalized here.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var res = new ReturnedSaveFuncInfo();
            // Stays false if acquiring the guard throws or is cancelled, so the finally block then
            // finalizes nothing.
            var transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,"CalenderBusiness/SaveAsync", 60000, token).ConfigureAwait(false))
                {
                    // A cancelled wait returns before any transaction is begun.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        res.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager
                                .BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }

                    transactionHasBeenCreated = true;

                    res.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.Calender
                            .SaveAsync(this, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ce)
            {
                res.AddReturnedValue(ce);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // res.HasError carries every error gathered above, so TransactionDestiny
                    // decides the outcome from the whole save.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }

            return res;
        }
        
        public static async Task<List<CalenderSmsRecord>> SendSmsAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                // The key holds the culture-formatted current date. A stored value that parses to
                // true makes the method return null, while a missing setting counts as false and
                // processing continues.
                if ((await LocalSettingBusiness
                        .GetAsync(contextGuid, $"CalndarSms_{Calendar.MiladiToCalture(DateTime.Now)}")
                        .ConfigureAwait(false))?.ParseToBoolean() ?? false) return null;

                var lst = new List<CalenderSmsRecord>();

                var cache = ClsCache.GetCache(contextGuid);
                CalenderBusiness calander;

                // Only a cache whose source is Signal looks up today's record; every other source,
                // including a null cache, returns null.
                if (cache?.Source == ENSource.Signal)
                {
                    calander = await GetAsync(contextGuid, DateTime.Now, token).ConfigureAwait(false);
                }

                else
                {
                    return null;
                }



                if (calander?.CalendarSmsMetaData?.CalendarSmsList?.Any() != true) return null;

                var cdaReportBusinesses = await TafsilNumberBusiness.GetAllReportAsync(contextGuid, token).ConfigureAwait(false);

                if (cdaReportBusinesses == null || !cdaReportBusinesses.Any())
                {
                    return null;
                }

                foreach (var item in calander.CalendarSmsMetaData.CalendarSmsList)
                {
                    // The window is the record's day combined with the item's hour and minute,
                    // with seconds at zero. With 08:30 to 09:00, a current time of 08:45 is
                    // inside, while 09:00:30 is after timeTo and is skipped.
                    var timeFrom = new DateTime(calander.DateM.Year, calander.DateM.Month, calander.DateM.Day, item.TimeFrom.Hour, item.TimeFrom.Minute, 0);

                    var timeTo = new DateTime(calander.DateM.Year, calander.DateM.Month, calander.DateM.Day, item.TimeTo.Hour, item.TimeTo.Minute, 0);

                    if (DateTime.Now < timeFrom || DateTime.Now > timeTo) continue;


                    List<long> recievers;

                    // A null or empty customer list sends to every report entry, not to none.
                    if (item.CustomerGuidList?.Any() == true)
                    {
                        recievers = cdaReportBusinesses.Where(q => item.CustomerGuidList.Contains(q.TafsilGuid))
                            ?.Select(q => q.OriginalNumber)?.ToList();
                    }
                    else
                    {
                        recievers = cdaReportBusinesses.Select(q => q.OriginalNumber)?.ToList();
                    }

                    if(recievers?.Any() != true) continue;

                    // Each SMS item adds one record per receiver, and a number repeated across
                    // entries or items is not deduplicated.
                    foreach (var reciever in recievers)
                    {
                        lst.Add(new CalenderSmsRecord()
                        {
                            Reciever = reciever, SmsText = item.SmsPattern, RefrenceGuid = calander.Guid
                        });
                    }
                }

                return lst;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // Unlike the save methods, this one rethrows after logging.
                throw;
            }
        }
    }
}
