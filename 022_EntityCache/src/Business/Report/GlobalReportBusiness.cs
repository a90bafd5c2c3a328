/*
 * Static report entry points that look up the per-context cache by contextGuid and forward each
 * query to its Reports repository, sometimes adding a value from local settings or reworking the
 * result. The occasion-calendar path keeps records whose Shamsi month and day match today. It
 * drops those already recorded as sent today, then FillOccasionCalendarListAsync turns each
 * remaining record into one SMS record per mobile number of the related party. The server-status
 * path can wait once for the cache buffer, then numbers the returned rows. The methods that catch
 * exceptions log them through Serilog and rethrow.
 */
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.Records;
using PacketParser.Records.OccasionCalendar;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting;

namespace EntityCache.Business.Report
{
    public class GlobalReportBusiness
    {
        public static Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetAllAccountTreeAsync(token, tranName);
        }

        /// <summary>
        /// The kardex rows whose total differs from the account of the goods, the Moein the
        /// perpetual inventory posts to (data check 51).
        /// </summary>
        public static async Task<IEnumerable<PacketParser.Records.Kardex.KardexAndAccountConflictRecord>> GetAllKardexAndAccountConflictAsync(string contextGuid,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // The settings read must finish first because the conflict query needs the goods Moein
            // guid from the permanent code settings.
            var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, "");
            return await ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetAllKardexAndAccountConflictAsync(setting.CodeSetting.Permanent.ProductMoeinGuid, token, tranName);
        }

        /// <summary>
        /// The documents whose amounts disagree once rounded to the configured decimals (data check 53).
        /// </summary>
        public static Task<IEnumerable<PacketParser.Records.DocumentRoundMismatchRecord>> GetAllDocumentRoundMismatchAsync(string contextGuid,
            CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetAllDocumentRoundMismatchAsync(token, tranName);

        /// <summary>
        /// دریافت آمار پیامک
        /// </summary>
        public static Task<PayamakManage> GetPayamakManageAsync(string contextGuid, DateTime d1, DateTime d2, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetPayamakManageAsync(d1, d2, token, tranName);
        }

        public static Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // If CacheRepository or Reports is null, the caller gets a completed task holding null
            // instead of an exception; a null result from GetCache itself is not covered.
            return ClsCache.GetCache(contextGuid).CacheRepository?.Reports?.GetDepartmentEntitySummeryAsync(token, tranName)
                   ?? Task.FromResult<WebDepartmentEntitySummery>(null);
        }

        public static async Task<List<OccasionCalendarSmsRecord>> GetOccasionCalendarListAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // Only month and day of today's Shamsi date are kept, so a record matches on the
                // same day every year regardless of its year.
                var mount = PacketParser.Calendar.GetMonthOfDate(Calendar.MiladiToShamsi(DateTime.Now));
                var day = PacketParser.Calendar.GetDayOfDateSh(Calendar.MiladiToShamsi(DateTime.Now));

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                // Without configured occasions nothing can be sent, and the method returns null
                // rather than an empty list.
                if (!(setting?.Payamak?.OccasionCalendar?.Any() == true))
                    return null;

                var dbRecord = (await ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetOccasionCalendarListAsync(token, tranName));
                if (!(dbRecord?.Any() == true))
                    return null;

                // Records with an empty date value are skipped before the date helpers are called
                // on them.
                var todaysRecord = dbRecord.Where(q => !string.IsNullOrEmpty(q.Model?.Value) && Calendar.GetMonthOfDate(q.Model.Value) == mount && Calendar.GetDayOfDateSh(q.Model.Value) == day)?.ToList();
                if (!(todaysRecord?.Any() == true))
                    return null;

                // Entries already saved for today act as a sent log, so a party and occasion pair
                // is not sent twice on one day.
                var allSavedCalendarSms = await LocalSettingBusiness.GetOccasionCalendarSmsAsync(contextGuid, DateTime.Now);
                if (allSavedCalendarSms?.Any() == true)
                {
                    foreach (var item in allSavedCalendarSms)
                    {
                        // For example, a saved entry with ParentGuid G and Title "Birthday"
                        // removes every one of today's records with that same guid and title.
                        List<OccasionCalendarRecord> dbRecordToDelete =             // حذف موارد ذخیره شده از دایره لیست های ارسال
                            (from q in todaysRecord
                             where q.ParentGuid == item.ParentGuid && q.Model.Title == item.Title
                             select q)?.ToList();

                        if (dbRecordToDelete?.Any() == true)
                            foreach (var selectedDelete in dbRecordToDelete)
                                todaysRecord.Remove(selectedDelete);

                    }
                    // When every record for today was already sent, the result is null.
                    if (!todaysRecord.Any())
                        return null;
                }


                // Records that yield null or no numbers add nothing, so this can return an empty
                // list, which differs from the null returns above.
                var ret = new List<OccasionCalendarSmsRecord>();
                foreach (var occasionCalendarRecord in todaysRecord)
                {
                    var res = await FillOccasionCalendarListAsync(contextGuid, setting, occasionCalendarRecord, token, tranName);
                    if (res?.Any() == true)
                        ret.AddRange(res);
                }
                return ret;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }


        }

        /// <summary>
        /// Returns null at the first check that fails: missing setting or model, no occasion with
        /// this title, outside the send window, unknown customer, empty text, or no mobile number.
        /// </summary>
        private static async Task<List<OccasionCalendarSmsRecord>> FillOccasionCalendarListAsync(string contextGuid, AccGlobalSettings setting,OccasionCalendarRecord dbRecord, CancellationToken token, string tranName)
        {
            try
            {
                if (setting == null || dbRecord?.Model == null)
                    return null;

                // SingleOrDefault throws if two configured occasions share this title, and the
                // catch below logs and rethrows it.
                var settingOccasion=setting.Payamak.OccasionCalendar.SingleOrDefault(q => q.Title == dbRecord.Model.Title);
                if (settingOccasion == null)
                    return null;

                // The window applies only when both start and end are set, and only their hour and
                // minute are used against today's date. With 09:00 to 21:30, a call at 21:31
                // returns null.
                if (settingOccasion.StartSendTime.HasValue)
                {
                    if (settingOccasion.EndSendTime.HasValue)
                    {
                        if (DateTime.Now < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, settingOccasion.StartSendTime.Value.Hour, settingOccasion.StartSendTime.Value.Minute, 0) || 
                            DateTime.Now > new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, settingOccasion.EndSendTime.Value.Hour, settingOccasion.EndSendTime.Value.Minute, 0))
                            return null;
                    }
                }

                // The customer is looked up by the record's ParentGuid under the Sadaf system, and
                // the SMS pattern is filled from its name, family and full name.
                var cusCompact = await CusCompactBusiness.GetAsync(contextGuid, EnSystem.Sadaf, dbRecord.ParentGuid, (List<Guid>)null, tranName, token);
                if (cusCompact == null)
                    return null;

                string text = OccasionCalendarModel.FillSmsText(settingOccasion.SmsPattern, cusCompact.Name, cusCompact.Family, cusCompact.FullName);
                if (string.IsNullOrEmpty(text))
                    return null;

                var tafsilNumber = await TafsilNumberBusiness.GetAsync(contextGuid, dbRecord.ParentGuid, token, tranName);
                // Only numbers flagged as mobile are kept; each gets its own record sharing the
                // same text and title.
                tafsilNumber = tafsilNumber?.Where(q => q.Mobile)?.ToList();
                if (tafsilNumber?.Any() != true)
                    return null;

                var ret = new List<OccasionCalendarSmsRecord>();
                ret.AddRange(tafsilNumber.Select(q => new OccasionCalendarSmsRecord()
                {
                    Number = q.CalcedNumber,
                    ParentGuid = dbRecord.ParentGuid,
                    Text = text,
                    Title = dbRecord.Model.Title
                }));
                return ret;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }


        }

        /// <summary>
        /// With waitForCache false, a cache whose buffer is not enabled gives null at once; with
        /// true, it is checked once more after one wait.
        /// </summary>
        public static async Task<List<ServerStatusReportModel>> GetServerStatusAsync(string contextGuid, bool waitForCache, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                var cache = ClsCache.GetCache(contextGuid);
                if (cache?.BufferEnable != true)
                {
                    if (!waitForCache)
                        return null;

                    // The five-second delay is not given the token, so cancellation is only seen
                    // after the full wait.
                    await Task.Delay(5000);
                    if (token.IsCancellationRequested)
                        return null;

                    cache = ClsCache.GetCache(contextGuid);
                    if (cache?.BufferEnable != true)
                        return null;
                }

                // Rows in these three client statuses are requested from the cache's Source.
                var searchSource = new List<ServerStatusForClient>
                {ServerStatusForClient.Green, ServerStatusForClient.Red, ServerStatusForClient.Unknown};
                var ret = await ClsCache.GetCache(contextGuid).CacheRepository.Reports
                    .GetServerStatusAsync(cache.Source, searchSource, token, tranName);
                if (ret?.Any() != true)
                    return null;

                // Ordinals start at 1 in the order the repository returned, and checked makes an
                // overflow throw instead of wrapping.
                var ordinal = 1;
                foreach (var serverStatusReportModel in ret)
                    serverStatusReportModel.Ordinal = checked(ordinal++);

                return ret;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }
    }
}
