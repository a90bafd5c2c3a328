/*
 * Works out a person's daily shortfall minutes (kasr kar), the display name of the day's
 * attendance status, and the shift lists used by those calculations. GetKasrKarAsync depends on
 * GetStatuseTaradodAsync and caches its total in _kasreKar. It also spreads that total across the
 * KasreKarBeginShift, KasreKarMidShift and KasreKarEndShift fields. The status is cached in
 * TaradodStatus, and a semaphore lets only one calculation run at a time. Shift lists are loaded
 * per date and contract, then passed through FixShiftCodingIfHasVacationAsync so that leave on
 * that day is taken into account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.View.Taradod;
using System.Threading;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TaradodFullDet
    {
        #region KasrKar
        /// <summary>
        /// محاسبه دقیقه ایی کسر کار روزانه 
        /// </summary>
        /// <returns>int </returns>
        public async Task<int> GetKasrKarAsync(CancellationToken token = default)
        {
            try
            {
                // Once _kasreKar is set, including to zero, later calls return it without
                // recalculating, so anything that changes its inputs must clear this field first.
                if (_kasreKar != null)
                    return (int)_kasreKar.Value.TotalMinutes;

                // Because of the short-circuit, the status is only fetched when a contract exists.
                // Absence, mission, the listed leave types, holidays and Friday all give zero
                // shortfall, and all three shares are reset.
                if (Contract == null || await GetStatuseTaradodAsync(token) is StatuseTaradodEnumType.Gheybat
                        or StatuseTaradodEnumType.Mission
                        or StatuseTaradodEnumType.MorakhasiEstelaji
                        or StatuseTaradodEnumType.MorakhasiBedoonHoghogh
                        or StatuseTaradodEnumType.MorakhasiTashvighi
                        or StatuseTaradodEnumType.Tatil
                        or StatuseTaradodEnumType.Jomee
                        or StatuseTaradodEnumType.TatilHafteghi)
                {
                    _kasreKar = TimeSpan.FromMinutes(0);
                    KasreKarMidShift = KasreKarEndShift = KasreKarBeginShift = 0;
                    return (int)_kasreKar.Value.TotalMinutes;
                }

                var karMin = await GetKarkardAsync(token);
                int karMinutes = karMin;
                var shiftLst = ShiftDetViews;
                // With no shifts, no worked minutes or a contract without a shift, there is
                // nothing to measure against, so the result is zero.
                if (!(shiftLst != null && shiftLst.Count > 0
                                       && karMinutes > 0) || Contract.ShiftId == 0)
                {
                    _kasreKar = new TimeSpan();
                    KasreKarMidShift = KasreKarEndShift = KasreKarBeginShift = 0;
                    return (int)_kasreKar.Value.TotalMinutes;
                }

                // When there is no detail record, a fresh one is used so that its KKTime
                // adjustment can still be read.
                var attTaradodDet = AttTaradodDet ?? new ATT_TaradodDet(ContextGuid);
                // Only the first shift's coding decides whether the day is treated as a split
                // shift.
                var shift = ShiftDetViews[0].ClsShiftCoding;
                var sumShiftMinuts = SumShiftMinuts;
                if (shift.TypeShift == TypeShiftEnumType.Split)
                {
                    var lunch = LunchTime;
                    var shiftLunch = shift.LunchTime;
                    // Compares required minutes, less the shift's lunch and plus the KKTime
                    // adjustment, with worked minutes less the lunch actually taken. Example: sum
                    // 480, shift lunch 30, KKTime 0, worked 420, lunch 30 gives 450 > 390, so the
                    // shortfall is 480-420=60, plus (30-30)=0, plus 0, which is 60.
                    if (sumShiftMinuts - shiftLunch + attTaradodDet.KKTime > karMinutes - lunch)
                    {
                        _kasreKar =
                            TimeSpan.FromMinutes((sumShiftMinuts - karMinutes));
                        if (lunch > 0)
                            _kasreKar = _kasreKar.Value.Add(TimeSpan.FromMinutes((lunch - shiftLunch)));
                        _kasreKar = _kasreKar.Value.Add(TimeSpan.FromMinutes(attTaradodDet.KKTime));
                        // For split shifts the whole shortfall is booked as begin-of-shift.
                        KasreKarBeginShift = (int)_kasreKar.Value.TotalMinutes;
                        KasreKarEndShift =
                        KasreKarMidShift = 0;
                    }
                    else
                    {
                        // When the worked time covers the requirement, the shortfall and all its
                        // shares are zero.
                        _kasreKar = new TimeSpan();
                        KasreKarBeginShift = KasreKarEndShift = KasreKarMidShift = 0;
                    }

                    return (int)_kasreKar.Value.TotalMinutes;
                }

                // For non-split shifts the base value comes from CalKasrKarAsync, and KKTime is
                // then added, so a negative KKTime lowers the total.
                var kk = await CalKasrKarAsync(token);
                _kasreKar = TimeSpan.FromMinutes(kk);
                _kasreKar = _kasreKar.Value.Add(TimeSpan.FromMinutes(attTaradodDet.KKTime));
                // A negative KKTime larger in size than the begin share only raises a notification
                // and leaves that share unchanged, yet the total has already been reduced.
                // Example: KKTime -20 with a begin share of 10 shows the message and still takes
                // 20 off the total.
                if ((-attTaradodDet.KKTime) > KasreKarBeginShift)
                    Utility.Utility.MessageBoxShowByNotif(false, NotificationEnum.question,
                        $"مورخ {DateSh} \r\nمدت زمان ارفاق کسر کار مدیریتی نبایستی بیشتر از میزان کسر کار اول وقت باشد ", $"کسر کار {PersonInfo.FullName} ", 7);
                else
                    KasreKarBeginShift += attTaradodDet.KKTime;
                // Only shifts that have a lunch break and different entry and exit times are
                // adjusted for lunch.
                var shiftTemp = ShiftDetViews.Where(q =>
                    q.ClsShiftCoding.LunchTime > 0 &&
                    q.ClsShiftCoding.Vorod.TimeOfDay != q.ClsShiftCoding.Khoroj.TimeOfDay);
                foreach (var ss in shiftTemp)
                {
                    // extrMinutes is the scheduled lunch minus the lunch taken from the couples,
                    // and it is subtracted from the total. It is also taken from the first share,
                    // mid then end then begin, that can absorb it whole. If no share can, only the
                    // total changes. A negative value, meaning a longer lunch, passes the first
                    // test whenever the mid share is not below it, so the mid share grows.
                    int extrMinutes = ss.GetShiftLunchMinutes - ss.GetLunchMinutes(CoupleTaradodReadOnly);
                    _kasreKar = _kasreKar.Value.Add(-TimeSpan.FromMinutes(extrMinutes));
                    if (extrMinutes <= KasreKarMidShift) KasreKarMidShift -= extrMinutes;
                    else if (extrMinutes <= KasreKarEndShift) KasreKarEndShift -= extrMinutes;
                    else if (extrMinutes <= KasreKarBeginShift) KasreKarBeginShift -= extrMinutes;
                }

                // Lunch deductions can push the total below zero, so it is clamped to zero and the
                // shares are cleared.
                if (_kasreKar.Value < TimeSpan.FromMinutes(0))
                {
                    _kasreKar = TimeSpan.FromMinutes(0);
                    KasreKarMidShift = KasreKarEndShift = KasreKarBeginShift = 0;
                }

                return _kasreKar != null ? (int)_kasreKar.Value.TotalMinutes : 0;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed up without logging.
                throw;
            }
            catch (Exception ex)
            {
                // Other errors are logged and then rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// محاسبه دقیقه ایی کسر کار روزانه برای نمایش
        /// </summary>
        /// <returns>string </returns>
        public async Task<string> GetKasrKarDisplayAsync(CancellationToken token = default)
            => PacketParser.Time.IntToTime(await GetKasrKarAsync(token));

        /// <summary>
        /// بازگرداندن نام وضعیت حضور و غیاب
        /// </summary>
        /// <returns>string </returns>
        public async Task<string> GetStatuseTaradodNameAsync(CancellationToken token = default)
        {
            try
            {
                var status = await GetStatuseTaradodAsync(token);
                // By default the name is the localized display text of the status enum.
                var tmpStatus =
                    PacketParser.LanguageAndCalendar.Instance.GetValue(
                        PacketParser.Utilities.GetDisplay(status));
                switch (status)
                {
                    case StatuseTaradodEnumType.Morakhsi:
                    case StatuseTaradodEnumType.MorakhasiSaati:
                        {
                            // For daily or hourly leave, the leave type name replaces the default,
                            // with the trimmed description appended after a colon when one exists.
                            if (Morakhasi != null)
                            {
                                tmpStatus = Morakhasi.TypeMorakhasiName;
                                if (Morakhasi.Desc.Trim().Length > 0)
                                    tmpStatus += ":" + Morakhasi.Desc.Trim();
                            }

                            break;
                        }
                    case StatuseTaradodEnumType.TatilRasmi:
                        // An official holiday shows its tooltip text, or an empty string when
                        // there is none.
                        tmpStatus = TatilRasmiToolTip ?? "";
                        break;
                }

                return tmpStatus;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown to the caller.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// shift marboot be couple ro barmigardone
        /// </summary>
        /// <param name="couple"></param>
        /// <param name="shiftLst"></param>
        /// <returns>ShiftDetView</returns>
        public async Task<ShiftDetView> GetShiftAsync(CoupleTaradod couple,
            List<ShiftDetView> shiftLst, CancellationToken token = default)
        {
            try
            {
                // The shift list is loaded and leave-adjusted only when the caller passes none. A
                // list that is passed in is used as it is, with no adjustment.
                if (shiftLst == null)
                {
                    shiftLst = await ShiftDetView.GetShiftDetViewListAsync(ContextGuid, couple.Vtaradod.DateTimeLogM,
                        Contract.ID,
                        Contract.PersonId, token);
                    await FixShiftCodingIfHasVacationAsync(ContextGuid, "GetShiftAsync", DateM, PersonInfo.Id,
                        Setting.CalcEkWhenHasVacationOrMission, Morakhasi?.Id ?? 0, shiftLst,token);
                }

                // The shift for the given couple is picked from the loaded or supplied list.
                return Shifts.GetShiftOfCouple(shiftLst, couple);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// shift haye roz baad ro barmigardone
        /// </summary>
        /// <returns>List<ShiftDetView> </returns>
        public async Task<List<ShiftDetView>> GetShiftDetViewsNextDayAsync(CancellationToken token = default)
        {
            try
            {
                // Without a contract there are no next-day shifts, and null is returned.
                if (Contract == null)
                    return null;

                // The next-day list is fetched once, for 23:59:59 of the following day, and kept
                // in _shiftDetViewsNextDay.
                var shiftTmp = _shiftDetViewsNextDay;
                if (shiftTmp == null)
                {
                    shiftTmp = _shiftDetViewsNextDay = await ShiftDetView.GetShiftDetViewListAsync(ContextGuid,
                        DateM.Date.AddDays(1).Add(new TimeSpan(23, 59, 59)),
                        Contract.ID, Contract.PersonId, token);
                }

               // The leave adjustment runs on every call, including when the list came from the
               // cache, and it uses the next day's leave id or 0.
               await FixShiftCodingIfHasVacationAsync(ContextGuid, "GetShiftDetViewsNextDayAsync",
                    DateM.Date.AddDays(1).Add(new TimeSpan(23, 59, 59)), PersonInfo.Id,
                    Setting.CalcEkWhenHasVacationOrMission, MorakhasiNextDay?.Id ?? 0, _shiftDetViewsNextDay,token);
                return _shiftDetViewsNextDay;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// این تابع برای دریافت آخرین وضعیت حضور و غیاب استفاده می شود
        /// </summary>
        /// <returns>StatuseTaradodEnumType </returns>
        public async Task<StatuseTaradodEnumType> GetStatuseTaradodAsync(CancellationToken token = default)
        {
            bool semaphoreEntered = false;
            try
            {
                // Each call cancels the previous call's linked source, so an earlier call still
                // waiting or calculating is abandoned in favour of this one. The new source also
                // follows the caller's token.
                _calcStatusTaradodToken?.Cancel();
                _calcStatusTaradodToken =
                    CancellationTokenSource.CreateLinkedTokenSource(token);
                var localToken = _calcStatusTaradodToken.Token;
                localToken.ThrowIfCancellationRequested();

                // The semaphore lets only one status calculation run at a time.
                await _calcStatusTaradodsemaphore.WaitAsync(localToken);
                semaphoreEntered = true;

                // The status is calculated only while the stored value, with null read as the enum
                // default, equals NotCalculate. Otherwise the cached value is returned.
                if (TaradodStatus.GetValueOrDefault() == StatuseTaradodEnumType.NotCalculate)
                {
                    var status = await CalcStatuseTaradodAsync(localToken);
                    
                    // A call that was superseded during the calculation throws here, so its result
                    // is never stored.
                    localToken.ThrowIfCancellationRequested();
                    TaradodStatus = status;
                }

                return (StatuseTaradodEnumType)TaradodStatus;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The semaphore is released only if it was actually acquired, so a wait that was
                // cancelled does not release a slot it never held.
                if (semaphoreEntered)
                    _calcStatusTaradodsemaphore.Release();
            }
        }       
        #endregion

    }
}
