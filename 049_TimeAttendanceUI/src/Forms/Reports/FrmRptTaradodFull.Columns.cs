/*
 * Decides which columns of the attendance grid to show from the loaded detail rows, loads the
 * person and contract records for a person id, and finds the last visible entry/exit column.
 * SetDgridCollumnsAsync computes totals and flags first, waits until the form handle exists, then
 * applies visibility on the UI thread through BeginInvoke. GetLastTardodCellIndex reads that
 * visibility, so its answer reflects the last completed column pass. The load methods store their
 * results in _clsPerson and _clsGharardad, and they log errors instead of throwing them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser.Attendance.Entities;
using Serilog;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendancePrint;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmRptTaradodFull : BaseForm
    {
        /// <summary>
        /// Every failure here is logged rather than thrown, and cancellation or disposal at any
        /// checkpoint just returns, leaving column visibility as it was.
        /// </summary>
        private async Task SetDgridCollumnsAsync(CancellationToken token)
        {
            try
            {
                // بررسی اولیه لغو عملیات
                if (token.IsCancellationRequested || IsDisposed) return;
                // Reads the shared static detail list. If it is null, the Sum below throws, the
                // outer catch logs it, and no column changes.
                var lst = ClsTaradodFull.ListTaradodDets;

                // بررسی مجدد لغو قبل از عملیات سنگین
                if (token.IsCancellationRequested || IsDisposed) return;
                var sumshiftMinutes = lst.Sum(p => p.SumShiftMinuts);
                // EzafeKar and KasreKar are read through .Value. A row holding null there throws,
                // and the outer catch logs it, so the whole visibility update is skipped.
                var sumEzafeKar = lst.Sum(p => p.EzafeKar.Value.TotalMinutes);
                var sumKasreKar = lst.Sum(p => p.KasreKar.Value.TotalMinutes);
                var hasManualEzafeKar = lst.Any(p => !String.IsNullOrEmpty(p.ManulaEzafeKarTime));
                var hasManualKasreKar = lst.Any(p => !String.IsNullOrEmpty(p.ManulaKasreKarTime));
                var hasManualVacation = lst.Any(p => !String.IsNullOrEmpty(p.ManulaVacationTime));
                var hasManualMission = lst.Any(p => !String.IsNullOrEmpty(p.ManulaMissionTime));
                var hasManualAbsent = lst.Any(p => !String.IsNullOrEmpty(p.ManulaAbsentTime));
                var hasManualFriday = lst.Any(p => !String.IsNullOrEmpty(p.ManulaFridayTime));
                var hasManualNight = lst.Any(p => !String.IsNullOrEmpty(p.ManulaNightTime));
                var hasManualShift1 = lst.Any(p => !String.IsNullOrEmpty(p.ManulaShiftTime1));
                var hasManualShift2 = lst.Any(p => !String.IsNullOrEmpty(p.ManulaShiftTime2));
                var hasManualShift3 = lst.Any(p => !String.IsNullOrEmpty(p.ManulaShiftTime3));
                var haskhoroj1 = false;
                var haskhoroj2 = false;
                var haskhoroj3 = false;
                var haskhoroj4 = false;
                var haskhoroj5 = false;
                var haskhoroj6 = false;
                var haskhoroj7 = false;
                // The K time checks cascade: each pair is tested only if the previous one had
                // time. For example, if K1 totals 30 minutes and K2 totals 0, haskhoroj1 is true
                // and haskhoroj2 is false. Every later flag then stays false without being summed,
                // so pair 2 is shown and pairs 3 to 8 are hidden.
                haskhoroj1 = lst.Sum(p => p.K1Time.TotalMinutes) > 0;
                if (haskhoroj1)
                    haskhoroj2 = lst.Sum(p => p.K2Time.TotalMinutes) > 0;
                if (haskhoroj2)
                    haskhoroj3 = lst.Sum(p => p.K3Time.TotalMinutes) > 0;
                if (haskhoroj3)
                    haskhoroj4 = lst.Sum(p => p.K4Time.TotalMinutes) > 0;
                if (haskhoroj4)
                    haskhoroj5 = lst.Sum(p => p.K5Time.TotalMinutes) > 0;
                if (haskhoroj5)
                    haskhoroj6 = lst.Sum(p => p.K6Time.TotalMinutes) > 0;
                if (haskhoroj6)
                    haskhoroj7 = lst.Sum(p => p.K7Time.TotalMinutes) > 0;
                if (haskhoroj7)
                    lst.Sum(p => p.K8Time.TotalMinutes);

                // صبر برای بارگذاری کامل فرم
                do
                {
                    // The delay always runs at least once, even when the handle already exists. It
                    // is not given the token, so cancellation is noticed only at the check after
                    // each 100 ms step.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                } while (!IsHandleCreated);

                // تنظیم نمایش ستون‌ها در UI Thread
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The delegate runs later on the UI thread, so cancellation and disposal
                        // are checked again at that point.
                        if (token.IsCancellationRequested || IsDisposed) return;
                        // A total of zero or less hides the column, so a column whose values
                        // cancel out to zero also disappears.
                        DG_ShiftTime.Visible = sumshiftMinutes > 0;
                        DG_EzafeKar.Visible = sumEzafeKar > 0;
                        DG_KasreKar.Visible = sumKasreKar > 0;

                        DG_ManulaEzafeKarTime.Visible = hasManualEzafeKar;
                        DG_ManulaKasreKarTime.Visible = hasManualKasreKar;
                        DG_ManulaVacationTime.Visible = hasManualVacation;
                        DG_ManulaMissionTime.Visible = hasManualMission;
                        DG_ManulaAbsentTime.Visible = hasManualAbsent;
                        DG_ManulaFridayTime.Visible = hasManualFriday;
                        DG_ManulaNightTime.Visible = hasManualNight;
                        DG_ManulaShiftTime1.Visible = hasManualShift1;
                        DG_ManulaShiftTime2.Visible = hasManualShift2;
                        DG_ManulaShiftTime3.Visible = hasManualShift3;
                        // The chained assignment shows or hides the V and K columns of pair n+1
                        // together, based on whether pair n's K column had any time. Pair 1 is
                        // never touched here.
                        DGrid.Columns[DG_V2Time.Index].Visible =
                        DGrid.Columns[DG_K2Time.Index].Visible = haskhoroj1;
                        DGrid.Columns[DG_V3Time.Index].Visible =
                        DGrid.Columns[DG_K3Time.Index].Visible = haskhoroj2;
                        DGrid.Columns[DG_V4Time.Index].Visible =
                        DGrid.Columns[DG_K4Time.Index].Visible = haskhoroj3;
                        DGrid.Columns[DG_V5Time.Index].Visible =
                        DGrid.Columns[DG_K5Time.Index].Visible = haskhoroj4;
                        DGrid.Columns[DG_V6Time.Index].Visible =
                        DGrid.Columns[DG_K6Time.Index].Visible = haskhoroj5;
                        DGrid.Columns[DG_V7Time.Index].Visible =
                        DGrid.Columns[DG_K7Time.Index].Visible = haskhoroj6;
                        DGrid.Columns[DG_V8Time.Index].Visible =
                        DGrid.Columns[DG_K8Time.Index].Visible = haskhoroj7;
                    }
                    catch (TaskCanceledException)
                    {
                        // ignore
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task LoadClsPersonAsync(int personId, CancellationToken token = default)
        {
            try
            {
                // If the lookup returns null, reading PicPath throws, the exception is logged, and
                // _clsPerson stays null for later code.
                _clsPerson = await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetByPersonIdAsync(ContextGuid, personId, token);
                // مسیر عکس پرسنل
                if (_clsPerson.PicPath != null)
                {
                    // The picture load is started and not awaited. This method can return before
                    // the picture arrives, and errors from that task are not caught or logged
                    // here.
                    Task.Run(async () => await LoadPictureAsync(_clsPerson.PicPath));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private async Task LoadClsGharardadAsync(int personId,CancellationToken token)
        {
            try
            {
                // Uses the _date1 and _date2 fields as the range, so they must be set before this
                // runs. On failure, _clsGharardad keeps its previous value.
                _clsGharardad = await GharardadNew.GetAsync(ContextGuid, personId, _date1, _date2, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Checks columns from K8 down to V1 and returns the grid index of the first visible one,
        /// which is the rightmost used entry/exit column. For example, with pairs up to 3 shown, it
        /// returns DG_K3Time.Index.
        /// </summary>
        private int GetLastTardodCellIndex()
        {
            try
            {
                if (DG_K8Time.Visible)
                    return DG_K8Time.Index;
                if (DG_V8Time.Visible)
                    return DG_V8Time.Index;
                if (DG_K7Time.Visible)
                    return DG_K7Time.Index;
                if (DG_V7Time.Visible)
                    return DG_V7Time.Index;
                if (DG_K6Time.Visible)
                    return DG_K6Time.Index;
                if (DG_V6Time.Visible)
                    return DG_V6Time.Index;
                if (DG_K5Time.Visible)
                    return DG_K5Time.Index;
                if (DG_V5Time.Visible)
                    return DG_V5Time.Index;
                if (DG_K4Time.Visible)
                    return DG_K4Time.Index;
                if (DG_V4Time.Visible)
                    return DG_V4Time.Index;
                if (DG_K3Time.Visible)
                    return DG_K3Time.Index;
                if (DG_V3Time.Visible)
                    return DG_V3Time.Index;
                if (DG_K2Time.Visible)
                    return DG_K2Time.Index;
                if (DG_V2Time.Visible)
                    return DG_V2Time.Index;
                if (DG_K1Time.Visible)
                    return DG_K1Time.Index;
                if (DG_V1Time.Visible)
                    return DG_V1Time.Index;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // Reached when no entry/exit column is visible or when an exception was logged.
            // Callers must treat -1 as "no column".
            return -1;
        }
    }
}
