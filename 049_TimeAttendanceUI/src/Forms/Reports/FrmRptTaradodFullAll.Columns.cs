/*
 * Sets up the columns and tooltips of the attendance detail grid from the loaded report rows. One
 * method hides columns that hold no data anywhere in _listData, and the other appends tooltip text
 * to cells row by row. Each method first polls until the form's window handle exists, then moves
 * its grid work onto the UI thread with BeginInvoke. They stop early on cancellation or disposal,
 * and they log exceptions with Serilog instead of rethrowing them. The tooltip method checks
 * DG_V1Time.Visible, so whether it writes the per-punch tooltips depends on the column visibility
 * at the time it runs.
 */
using EntityCache.Business.Attendance;
using FormCustom;
using PacketParser;
using PacketParser.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceUI.Forms.Reports
{
    using Utilities = PacketParser.Utilities;
    public partial class FrmRptTaradodFullAll : BaseForm
    {
        /// <summary>
        /// Appends tooltip text to the current grid cells. Because every assignment uses +=, each
        /// call adds to the text already there, so calling it again repeats the lines.
        /// </summary>
        private async Task SetDgridToolTipsAsync(CancellationToken token)
        {
            try
            {
                // A one-second pause comes first, before polling. The cancellation token is not
                // passed to Task.Delay, so cancellation is only seen by the checks that come after
                // each delay.
                await Task.Delay(1000);
                // BeginInvoke needs a window handle, so the loop polls every 100 ms until one
                // exists. It returns without doing anything if the form is disposed or the token
                // is cancelled first.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                // The lambda runs later on the UI thread. Exceptions thrown inside it are caught
                // by its own handlers, not by the outer try around this call.
                this.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        // The cancellation and disposal check is repeated for every row, because
                        // the loop can run long on a large grid.
                        for (var i = 0; i < DGrid.Rows.Count; i++)
                        {
                            if (token.IsCancellationRequested || IsDisposed)
                                return;

                            // Row i is assumed to match binding-source item i. This holds only
                            // while the grid shows the list in its bound order.
                            var x = (TaradodFullDetView) taradodFullDetViewBindingSource.List[i];

                            DGrid[DG_ShiftTime.Index, i].ToolTipText += x.GetShiftToolTip();

                            // Only the Esthelajikari and Bimeh statuses add the status name.
                            // TatilRasmi adds its own tooltip instead, and every other status adds
                            // nothing in this branch.
                            if (x.TaradodStatus == StatuseTaradodEnumType.Esthelajikari ||
                                x.TaradodStatus == StatuseTaradodEnumType.Bimeh)
                                DGrid[DG_TaradodStatusName.Index, i].ToolTipText += "\r\n" + x.TaradodStatusName;
                            else if (x.TaradodStatus == StatuseTaradodEnumType.TatilRasmi)
                            {
                                DGrid[DG_TaradodStatusName.Index, i].ToolTipText += "\r\n" + x.TatilRasmiToolTip;
                            }

                            // If the row has any leaves, only the last one in the list is
                            // described, with its display kind and its start and end times as
                            // HH:mm. Otherwise the attendance tooltip from GetHozorToolTip is
                            // used.
                            DGrid[DG_TaradodStatusName.Index, i].ToolTipText += "\r\n" +
                                                                               (x.PersonLeaves?.Any() == true
                                                                                   ? $"درخواست {x.PersonLeaves.Last().QuiddityForDisplay} از {x.PersonLeaves.Last().DateFrom:HH:mm} تا {x.PersonLeaves.Last().DateTo:HH:mm}"
                                                                                   : x.GetHozorToolTip());

                            // The punch tooltips are written only when the first entry column is
                            // visible.
                            if (DG_V1Time.Visible)
                            {
                                int IndexLast = GetLastTardodCellIndex();
                                int j = DG_V1Time.Index;
                                int k = 0;
                                int l = 0;
                                // Walks each column from DG_V1Time up to the index
                                // GetLastTardodCellIndex returns, including that last column.
                                // Every two adjacent columns share one CoupleTaradodCurrentDay
                                // entry. For example, with four columns, l runs from 0 to 3 and k
                                // reads 0, 0, 1, 1. The list therefore needs an entry for every
                                // column pair in range. If it does not, the index exception is
                                // caught and logged below.
                                while (j <= IndexLast)
                                {
                                    DGrid[j, i].ToolTipText += "\r\n" + x.CoupleTaradodCurrentDay[k]
                                        .GetToolTip(token);
                                    // k moves on after the second column of each pair, which is
                                    // when l is odd.
                                    if (l % 2 == 1)
                                        k++;
                                    j++;
                                    l++;
                                }
                            }

                            // The note is added only when JarimeRoz is positive. Otherwise an
                            // empty string is appended, which leaves the text unchanged.
                            DGrid[DG_KasreKar.Index, i].ToolTipText +=
                                x.JarimeRoz > 0 ? Utilities.GetTranslate("[در این ستون، سلولهایی که رنگ صورتی اند شامل جریمه نیز هستند]") : "";

                            // Each manual column gets its tooltip only in rows where that manual
                            // value is non-empty.
                            if (!string.IsNullOrEmpty(x.ManulaEzafeKarTime))
                            {
                                DGrid[DG_ManulaEzafeKarTime.Index, i].ToolTipText += x.ManualEzafeKarToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaKasreKarTime))
                            {
                                DGrid[DG_ManulaKasreKarTime.Index, i].ToolTipText += x.ManualKasreKarToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaVacationTime))
                            {
                                DGrid[DG_ManulaVacationTime.Index, i].ToolTipText += x.ManualVacationToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaMissionTime))
                            {
                                DGrid[DG_ManulaMissionTime.Index, i].ToolTipText += x.ManualMissinToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaShiftTime1))
                            {
                                DGrid[DG_ManulaShiftTime1.Index, i].ToolTipText += x.ManualShift1ToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaShiftTime2))
                            {
                                DGrid[DG_ManulaShiftTime2.Index, i].ToolTipText += x.ManualShift2ToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaShiftTime3))
                            {
                                DGrid[DG_ManulaShiftTime3.Index, i].ToolTipText += x.ManualShift3ToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaNightTime))
                            {
                                DGrid[DG_ManulaNightTime.Index, i].ToolTipText += x.ManualNightToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaFridayTime))
                            {
                                DGrid[DG_ManulaFridayTime.Index, i].ToolTipText += x.ManualFriDayToolTip;
                            }

                            if (!string.IsNullOrEmpty(x.ManulaAbsentTime))
                            {
                                DGrid[DG_ManulaAbsentTime.Index, i].ToolTipText += x.ManualAbsentToolTip;
                            }
                        }
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                // This catches failures that happen before the UI work is queued, such as a
                // failure in BeginInvoke itself.
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Decides which optional columns to show from totals over the whole of _listData. It then
        /// applies those choices on the UI thread.
        /// </summary>
        private async Task SetDgridCollumnsAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // The totals are computed on the calling thread before the handle wait. The UI
                // lambda only captures the results. An empty _listData gives zero sums and false
                // flags, so the columns it controls are hidden.
                int sumshiftMinutes = _listData.Sum(p => p.SumShiftMinuts);

                // EzafeKar and KasreKar are read through .Value, so every row is expected to have
                // a value for them.
                double sumEzafeKar = _listData.Sum(p => p.EzafeKar.Value.TotalMinutes);

                double sumKasreKar = _listData.Sum(p => p.KasreKar.Value.TotalMinutes);

                // A manual column is shown when at least one row has a non-empty value for it.
                bool hasManualEzafeKar = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaEzafeKarTime));

                bool hasManualKasreKar = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaKasreKarTime));

                bool hasManualVacation = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaVacationTime));

                bool hasManualMission = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaMissionTime));

                bool hasManualAbsent = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaAbsentTime));

                bool hasManualFriday = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaFridayTime));

                bool hasManualNight = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaNightTime));

                bool hasManualShift1 = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaShiftTime1));

                bool hasManualShift2 = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaShiftTime2));

                bool hasManualShift3 = _listData.Any(p => !string.IsNullOrEmpty(p.ManulaShiftTime3));

                bool haskhoroj1 = false;

                bool haskhoroj2 = false;

                bool haskhoroj3 = false;

                bool haskhoroj4 = false;

                bool haskhoroj5 = false;

                bool haskhoroj6 = false;

                bool haskhoroj7 = false;

                // The exit checks form a chain. A later flag is computed only if the one before it
                // is true. For example, if K1 minutes add up to more than 0 but K2 minutes total
                // 0, haskhoroj2 stays false, and every later flag stays false whatever the K3 to
                // K7 data holds.
                haskhoroj1 = _listData.Sum(p => p.K1Time.TotalMinutes) > 0;
                if (haskhoroj1)
                    haskhoroj2 = _listData.Sum(p => p.K2Time.TotalMinutes) > 0;

                if (haskhoroj2)
                    haskhoroj3 = _listData.Sum(p => p.K3Time.TotalMinutes) > 0;

                if (haskhoroj3)
                    haskhoroj4 = _listData.Sum(p => p.K4Time.TotalMinutes) > 0;

                if (haskhoroj4)
                    haskhoroj5 = _listData.Sum(p => p.K5Time.TotalMinutes) > 0;

                if (haskhoroj5)
                    haskhoroj6 = _listData.Sum(p => p.K6Time.TotalMinutes) > 0;

                if (haskhoroj6)
                    haskhoroj7 = _listData.Sum(p => p.K7Time.TotalMinutes) > 0;

                if (haskhoroj7)
                    _ = _listData.Sum(p => p.K8Time.TotalMinutes) > 0;

                // Same handle wait as in the tooltip method, but without the leading one-second
                // delay.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                // Column visibility must be set on the UI thread, so the computed flags are
                // applied inside BeginInvoke.
                this.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        // The shift, overtime and shortfall columns each show only when their
                        // total over all rows is positive.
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

                        // Each flag controls the next pair of columns. When haskhoroj1 is true,
                        // some exit 1 time exists, so the second entry/exit pair, V2 and K2, is
                        // shown. The same pattern continues up to haskhoroj7, which controls V8
                        // and K8.
                        DGrid.Columns[DG_V2Time.Index].Visible = DGrid.Columns[DG_K2Time.Index].Visible = haskhoroj1;

                        DGrid.Columns[DG_V3Time.Index].Visible = DGrid.Columns[DG_K3Time.Index].Visible = haskhoroj2;

                        DGrid.Columns[DG_V4Time.Index].Visible = DGrid.Columns[DG_K4Time.Index].Visible = haskhoroj3;

                        DGrid.Columns[DG_V5Time.Index].Visible = DGrid.Columns[DG_K5Time.Index].Visible = haskhoroj4;

                        DGrid.Columns[DG_V6Time.Index].Visible = DGrid.Columns[DG_K6Time.Index].Visible = haskhoroj5;

                        DGrid.Columns[DG_V7Time.Index].Visible = DGrid.Columns[DG_K7Time.Index].Visible = haskhoroj6;

                        DGrid.Columns[DG_V8Time.Index].Visible = DGrid.Columns[DG_K8Time.Index].Visible = haskhoroj7;
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
