/*
 * Represents one calendar day, kept per context in ClsCache and reached through
 * ClsCache.GetCache(contextGuid).CacheRepository.Calender for single-day, by-date and date-range
 * reads. SaveAsync writes one day while holding a process-wide semaphore, opening and closing its
 * own transaction when the caller passes no transaction name. SaveRangeAsync builds on SaveAsync:
 * for each incoming day it sets the day's stored rows to inactive, carries their SMS metadata
 * over, then saves the new row. SendSmsAsync reads today's row and turns each SMS window that is
 * open now into one CalendarSmsRecord per customer number.
 */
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
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Attendance.Business
{
    public class CalendarBusiness : Serializable<CalendarBusiness>, ICalendar, IHasJustGuid, IHasStatus, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Derived from DateM on every read, so changing DateM changes this value too.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(this.DateM);

        public string Monasebat { get; set; }

        public string Day => LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateM);
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }

        public CalendarSmsMetaData CalendarSmsMetaData { get; set; }

        /// <summary>
        /// Returns image bytes rather than a flag: IsSend when the metadata holds at least one SMS
        /// entry, otherwise IsNotSend, including when the metadata or its list is null.
        /// </summary>
        public byte[] IsSendSms => (CalendarSmsMetaData?.CalendarSmsList?.Any() == true) ? ImageResourceManager.IsSend : ImageResourceManager.IsNotSend;

        /// <summary>
        /// Static with a count of 1, so only one SaveAsync across all instances and contexts in the
        /// process runs its transaction-start and repository save at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// SaveRangeAsync sets this to false on stored rows it replaces; new instances start as
        /// true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// SaveAsync uses this value to find the cache and database manager, so it must name a
        /// loaded context.
        /// </summary>
        public CalendarBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public static Task<CalendarBusiness> GetAsync(string contextGuid, Guid guid, DateTime dateM, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(guid, dateM, token, tranName);
        }
        public static Task<IEnumerable<CalendarBusiness>> GetAllAsync(string contextGuid, DateTime? d1, DateTime? d2, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAllAsync(d1, d2, status, token, tranName);
        }

        /// <summary>
        /// The stored days between the dates; with onlyHolidays only the official holidays (STRasmi).
        /// </summary>
        public static async Task<IEnumerable<CalendarBusiness>> GetAllAsync(string contextGuid, DateTime? d1, DateTime? d2, bool onlyHolidays, CancellationToken token = default, string tranName = "")
        {
            // Always asks for status true, so onlyHolidays false gives the same list as the other
            // overload with its default status; a null list stays null.
            var list = await GetAllAsync(contextGuid, d1, d2, status: true, token, tranName).ConfigureAwait(false);
            return onlyHolidays ? list?.Where(q => q.STRasmi).ToList() : list;
        }

        internal static Task<CalendarBusiness> GetAsync(string contextGuid, DateTime dateM, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Calender.GetAsync(dateM, token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<CalendarBusiness> lstBussiness, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lstBussiness?.Any() != true)
                {
                    return ret;
                }

                // The lower bound uses .Date but the upper bound keeps the time, e.g. items at
                // 10:00 on one day and 15:30 on a later day query from midnight of the first day
                // to 15:30 of the last.
                var min = lstBussiness.Min(q => q.DateM.Date);
                var max = lstBussiness.Max(q => q.DateM);

                var dbList = await GetAllAsync(contextGuid, min, max, status: true, token, tranName).ConfigureAwait(false);

                foreach (var item in lstBussiness)
                {
                    // Checked once per item, so items saved before cancellation stay saved and the
                    // result only reports the cancel.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Stored rows and the item are compared by date only, so an item carrying a
                    // time of day still matches the stored rows of its day.
                    var find = dbList?.Where(q => q.DateM.Date == item.DateM.Date);
                    if (find != null && find.Any())
                    {
                        // Taken before the loop so the SMS settings of the first stored row move
                        // onto the new item, replacing whatever metadata the item carried.
                        var firstDbItemMetaData = find.First().CalendarSmsMetaData;
                        foreach (var findItem in find)
                        {
                            findItem.Status = false;
                            // Each replaced row and the new item go through SaveAsync with the
                            // same tranName; with an empty name each save opens and closes its own
                            // transaction.
                            var findDelete = await findItem.SaveAsync(token, tranName).ConfigureAwait(false);
                            ret.AddReturnedValue(findDelete);
                        }
                        item.CalendarSmsMetaData = firstDbItemMetaData;
                    }
                    var cloneSave = await item.SaveAsync(token, tranName).ConfigureAwait(false);
                    ret.AddReturnedValue(cloneSave);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and folded into the result instead of thrown, so callers must
                // inspect the returned info.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, string tranName = "")
        {
            // An empty name means this call owns the transaction: it begins one under a new Guid
            // and settles it in the finally block.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {

                // The guard spans both the transaction start and the repository save; the finally
                // block runs after the using block ends.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "CalenderBusiness/SaveAsync", 60000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled("", "", "SaveAsync");
                    }

                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }
                    // Set for caller-supplied names as well, but the finally block only acts on it
                    // when autoTran is true.
                    transactionHasBeenCreated = true;
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Calender.SaveAsync(this, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // res.HasError covers every value added so far, including the
                    // begin-transaction result, so any earlier error decides how the transaction
                    // ends.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
            }
            return res;
        }

        public static async Task<List<CalendarSmsRecord>> SendSmsAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                // The key is "CalndarSms_" plus today's converted date, so a true setting turns
                // sending off for that one day only.
                var disableSetting = await EntityCache.Business.LocalSettingBusiness.GetAsync(contextGuid, "CalndarSms_" + PacketParser.Calendar.MiladiToCalture(DateTime.Now)).ConfigureAwait(false);
                var isDisable = disableSetting != null && PacketParser.Utilities.ParseToBoolean(disableSetting, false);
                if (isDisable)
                {
                    return null;
                }
                List<CalendarSmsRecord> retList = new List<CalendarSmsRecord>();
                var cache = ClsCache.GetCache(contextGuid);
                // Only a Server-source cache sends; a missing cache also returns null.
                if (cache?.Source != ENSource.Server)
                {
                    return null;
                }
                var obj = await CalendarBusiness.GetAsync(contextGuid, DateTime.Now, token).ConfigureAwait(false);
                // Null is returned when there is nothing to do, while an empty list means SMS
                // entries exist but no window is open now.
                if (obj?.CalendarSmsMetaData?.CalendarSmsList?.Any() != true)
                {
                    return null;
                }


                var allCustomr = await EntityCache.Business.Accounting.TafsilNumberBusiness.GetAllReportAsync(contextGuid, token).ConfigureAwait(false);

                if (allCustomr?.Any() != true)
                {
                    return null;
                }


                foreach (var item in obj.CalendarSmsMetaData.CalendarSmsList)
                {
                    // The window is built on the stored day's date with seconds set to 0, e.g.
                    // TimeFrom 9:00 and TimeTo 12:30 accept any moment from 9:00:00 through
                    // 12:30:00 inclusive.
                    var timeFrom = new DateTime(obj.DateM.Year, obj.DateM.Month, obj.DateM.Day, item.TimeFrom.Hour, item.TimeFrom.Minute, 0);
                    var timeTo = new DateTime(obj.DateM.Year, obj.DateM.Month, obj.DateM.Day, item.TimeTo.Hour, item.TimeTo.Minute, 0);

                    if (DateTime.Now < timeFrom || DateTime.Now > timeTo)
                    {
                        continue;
                    }


                    List<long> customerNumber;
                    // A null or empty guid list means every customer returned by the report gets
                    // the SMS.
                    if (item.CustomerGuidList?.Any() == true)
                    {
                        customerNumber = allCustomr.Where(q => item.CustomerGuidList.Contains(q.TafsilGuid))?.Select(q => q.OriginalNumber)?.ToList();
                    }
                    else
                    {
                        customerNumber = allCustomr.Select(q => q.OriginalNumber)?.ToList();
                    }
                    if (customerNumber?.Any() == true)
                    {
                        foreach (var cus in customerNumber)
                        {
                            // One record per number per open window, so a customer matched by two
                            // open windows, or a number appearing twice, yields duplicate records.
                            retList.Add(new CalendarSmsRecord()
                            {
                                Reciever = cus,
                                SmsText = item.SmsPattern,
                                RefrenceGuid = obj.Guid
                            });
                        }
                    }
                }
                return retList;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Logged and rethrown, unlike SaveAsync, which reports errors through its result.
                throw;
            }
        }
    }
}
