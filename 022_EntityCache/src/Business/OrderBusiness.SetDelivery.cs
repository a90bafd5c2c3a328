/*
 * Sets the order's daily factor number, records delivery details on a stored order, and links
 * receipts to the order's linked document. SetDailyFactorNoAsync reads the reset times from the
 * local settings and a stored last-reset timestamp. It then either restarts numbering at the
 * configured start index or continues from the last reset. SetDeliveryAsync loads the order by the
 * delivery's guid, copies the delivery fields onto it, and may roll back its balance. It then
 * saves the delivery through the repository, inside a transaction it opens and finishes itself
 * when the caller passes no name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        /// <summary>
        /// Sets DailyFactorNo. Errors are logged and rethrown, so callers see every failure.
        /// </summary>
        public async Task SetDailyFactorNoAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var now = GetDate();
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName);
                    // A null setting, null factor settings or an empty reset list means there is
                    // no reset schedule, so numbering simply continues from now.
                    if (!(setting?.Factors?.FishNoResetTimeList?.Any() ?? false))
                    {
                        DailyFactorNo = await GetNextDailyFactorNoAsync(ContextGuid, now, token, tranName);
                        return;
                    }

                    // Each reset time of day adds three candidates: yesterday, today and tomorrow
                    // at that time. With a 06:00 reset and now at 02:00, yesterday 06:00 and today
                    // 06:00 bracket now.
                    var resetTimes = new List<DateTime>();
                    foreach (var time in setting.Factors.FishNoResetTimeList)
                    {
                        var yesterday = now.AddDays(-1d);
                        var tomorrow = now.AddDays(1d);
                        resetTimes.Add(new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, time.Hours, time.Minutes, time.Seconds));
                        resetTimes.Add(new DateTime(now.Year, now.Month, now.Day, time.Hours, time.Minutes, time.Seconds));
                        resetTimes.Add(new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, time.Hours, time.Minutes, time.Seconds));
                    }

                    var lastReset = await LocalSettingBusiness.GetAsync(ContextGuid,
                        FactorSettings.FishNumberLastResetTimeKey, false, token);
                    // If no reset was ever stored, now is saved as the first reset and numbering
                    // starts at FishNoStartIndex.
                    if (string.IsNullOrEmpty(lastReset))
                    {
                        lastReset = now.ToString();
                        await LocalSettingBusiness.SaveAsync(ContextGuid, FactorSettings.FishNumberLastResetTimeKey,
                            lastReset, true, 10, token);
                        DailyFactorNo = (short)setting.Factors.FishNoStartIndex;
                        return;
                    }

                    var lastResetDate = PacketParser.Utilities.ParseToDate(lastReset, null);
                    // Sorting lets each consecutive pair form one interval between reset moments.
                    resetTimes = resetTimes.OrderBy(q => q).ToList();
                    for (var index = 0; index < resetTimes.Count - 1; index++)
                    {
                        var start = resetTimes[index];
                        var end = resetTimes[index + 1];
                        // The interval is [start, end), so the loop only acts on the interval that
                        // contains now.
                        if (!(now < end) || !(now >= start))
                            continue;

                        // A last reset outside the current interval means a reset moment has
                        // passed since then. For example, with a 06:00 reset and now at 10:00, the
                        // interval runs from today 06:00 to tomorrow 06:00. A last reset at 20:00
                        // yesterday is before start, so numbering restarts and now is stored.
                        if (lastResetDate < start || lastResetDate > end)
                        {
                            lastResetDate = now;
                            await LocalSettingBusiness.SaveAsync(ContextGuid, FactorSettings.FishNumberLastResetTimeKey,
                                lastResetDate.ToString(), true, 10, token);
                            DailyFactorNo = (short)setting.Factors.FishNoStartIndex;
                            return;
                        }

                        // Still within the same interval, the next number is computed relative to
                        // the last reset time.
                        DailyFactorNo = await GetNextDailyFactorNoAsync(ContextGuid, lastResetDate, token, tranName);
                        return;
                    }

                    // Reached only when no interval contains now.
                    throw new Exception();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        #region

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo holding any errors; exceptions inside the main body are
        /// collected rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, Document factorType = Document.Factor1402, CancellationToken token = default(CancellationToken),
            short tryCount = (short)5, string tranName = "")
        {
            var retVal = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor())
            {
                // An empty tranName means this call owns the transaction, named with a fresh guid.
                var startNew = string.IsNullOrEmpty(tranName);
                if (startNew)
                {
                    var tranGuid = Guid.NewGuid();
                    tranName = tranGuid.ToString();
                }

                // This check runs before the try block, so the finally that finishes an owned
                // transaction does not run when it throws.
                if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.IOrder == null)
                    throw new NullReferenceException(
                        "ClsCache.GetCache(contextGuid).CacheRepository.IOrder");
                // i records the last step reached and is written into the error log.
                var i = 0;
                try
                {
                    try
                    {
                        #region جستجوی فاکتور توسط گوید


                        #endregion

                        i = 2;
                        var result1 = await GetAsync(ContextGuid, del.Guid, factorType, token: token);
                        i = 3;
                        // A missing order, or one whose Sum is zero or negative, returns without
                        // saving. The finally block still runs with no errors recorded.
                        if (result1 == null || result1.Sum <= 0)
                            return retVal;

                        i = 4;
                        #region مقدار دهی اطلاعات ارسال فاکتور
                        result1.DeliveryDate = del.DeliveryDate;
                        result1.DeliveryId = del.DeliveryId;
                        result1.DeliveryMessage = del.Message;
                        result1.DeliveryShortMessage = del.ShortMessage;
                        #endregion

                        i = 10;
                        #region فنکشن بازگشت ایتم زمانی که نشان دهنده موفقیت در ارسال میباشد

                        // A balance rollback happens only when DeliveryStatus is false and the
                        // order is not temporary. It uses the same transaction and the Acc system.
                        if (!del.DeliveryStatus && !result1.GetIsTemp())
                            await result1.RollBackBalance(tryCount: tryCount, tranName: tranName, system: EnSystem.Acc, token: token);

                        #endregion

                        i = 15;
                        await GetRepository().SetDeliveryAsync(del, token, tryCount, tranName);

                        i = 16;
                        if (retVal.HasError)
                            return retVal;
                    }
                    catch (OperationCanceledException e)
                    {
                        // Cancellation is added to the result instead of being rethrown.
                        retVal.AddReturnedValue(e);
                    }
                    catch (Exception v)
                    {
                        // Errors whose message contains "task was canceled" are not logged, but
                        // they are still added to the result.
                        if (!v.Message.ToLower().Contains("task was canceled".ToLower()))
                            Log.Error(v,
                                $"Line:{i}//ClsCache.GetCache(contextGuid).CacheRepository.IOrder is null:{ClsCache.GetCache(ContextGuid)?.CacheRepository?.IOrder == null}");
                        retVal.AddReturnedValue(v);
                    }
                }
                finally
                {
                    if (startNew)
                    {
                        // Only an owned transaction is finished here, passing whether errors were
                        // recorded. The outcome is merged into retVal.
                        var trans = await ClsCache.TransactionDestiny(ContextGuid, tranName, retVal.HasError, true);
                        retVal.AddReturnedValue(trans);
                    }
                }

                return retVal;
            }
        }
        #endregion

        public async Task SetReceiptLinksAsync(EnSystem system, CancellationToken token, List<Guid> value)
        {
            try
            {
                // The cached link count is cleared before any early return, so it is reset even
                // when nothing is linked.
                _linkCount = null;
                // Rest and Paraclinic systems get no receipt links.
                if (system == EnSystem.Rest || system == EnSystem.Paraclinic)
                    return;

                var linkJson = await GetLinkedSanadAsync(system, token);
                if (linkJson == null || value == null)
                    return;

                // Each receipt guid is added in its own call, as a one-item list of type Receipt.
                foreach (var guid in value)
                {
                    await linkJson.AddChildListAsync(new List<TableRelationShipBusiness>
                    {
                        new TableRelationShipBusiness(ContextGuid)
                        {
                            SanadGuid = guid,
                            SanadType = Document.Receipt
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller is not told about a failed link.
                Log.Error(ex, "");
            }
        }
    }
}
