/*
 * Paints the per-day attendance grid, fills the summary labels, moves the report period by month,
 * and maps keyboard shortcuts onto the form's buttons and menu items. Work begins off the UI
 * thread: device data is fetched and the summary is calculated, each method polls until the window
 * handle exists, and the grid and labels are then written through BeginInvoke. The fields _date1
 * and _date2 hold the shown period. Every navigation path rewrites both fields and then calls
 * ReloadGridAsync(true), so the grid always follows the new range. Cancellation tokens for the
 * status lookup and the shift view are replaced on every key press, so only the newest request
 * stays live.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.Salary.Forms;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using Serilog;
using Utilities = FormCustom.Utilities;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmRptTaradodFull : BaseForm
    {
        #region Method

        /// <summary>
        /// Gets its result in three stages: it loads the device list once, waits until the form has
        /// a handle, and then queues the painting of every row onto the UI thread. The returned
        /// task completes as soon as the callback is queued, not when the painting ends, so a
        /// caller awaiting it cannot assume the colors are already applied.
        /// </summary>
        private async Task SetDgridCellColorsAsync(CancellationToken token)
        {
            try
            {
                // The device list is loaded once and reused for every punch cell of every row. It
                // may be null, and the lookups below check for that before use.
                List<DeviceInfo> devices = await DeviceInfo.GetAllAsync(ContextGuid, token);

                // This is a do-while loop, so it always waits at least 100 ms, even when the
                // handle already exists. BeginInvoke needs a created handle, and returning early
                // here avoids queuing work onto a form that is closing or whose token was
                // cancelled.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                } while (!this.IsHandleCreated);

                // Errors raised inside this callback do not reach the outer try, because it runs
                // later on the UI thread. The callback therefore has its own catch blocks.
                BeginInvoke((Action) (() =>
                {
                    try
                    {
                        // Grid row i1 is read together with item i1 of
                        // TaradodFullDetViewbindingSource.List, so the colors are correct only
                        // while the grid row order matches the binding list order.
                        for (int i1 = 0; i1 < DGrid.Rows.Count; i1++)
                        {
                            // The check runs once per row. A cancel in the middle of the loop
                            // leaves the earlier rows painted and the later rows untouched.
                            if (token.IsCancellationRequested || IsDisposed)
                            {
                                return;
                            }

                            TaradodFullDetView taradodFullDetView =
                                (TaradodFullDetView) TaradodFullDetViewbindingSource.List[i1];

                            // The four Friday-related statuses give the day-of-week cell
                            // FridayColor. Any other day whose IsWorkday(Wednesday) check is false
                            // is grayed instead.
                            if (taradodFullDetView.TaradodStatus == StatuseTaradodEnumType.FridayWorkday ||
                                taradodFullDetView.TaradodStatus == StatuseTaradodEnumType.FridayHoliday ||
                                taradodFullDetView.TaradodStatus == StatuseTaradodEnumType.FridayTatil ||
                                taradodFullDetView.TaradodStatus == StatuseTaradodEnumType.WorkdayInFriday)
                            {
                                DGrid[DG_Dayofweek.Index, i1].Style.ForeColor =
                                    _clsColor.FridayColor.ToColor(default);
                            }
                            else if (!taradodFullDetView.IsWorkday(EnWorkdayEnumType.Wednesday))
                            {
                                DGrid[DG_Dayofweek.Index, i1].Style.ForeColor = Color.DarkGray;
                            }

                            // A null status falls back to the enum's default value through
                            // GetValueOrDefault, so every row receives some status color.
                            DGrid[DG_TaradodStatusName.Index, i1].Style.ForeColor = _clsColor
                                .GetColor(taradodFullDetView.TaradodStatus.GetValueOrDefault()).ToColor(
                                    default);

                            // For FridayWorkday this replaces the FridayColor set just above with
                            // the status color. These two steps must stay in this order.
                            if (taradodFullDetView.TaradodStatus == StatuseTaradodEnumType.FridayWorkday)
                            {
                                DGrid[DG_Dayofweek.Index, i1].Style.ForeColor = _clsColor
                                    .GetColor(taradodFullDetView.TaradodStatus.GetValueOrDefault()).ToColor(
                                        default);
                            }


                            // Mission, daily leave (Morakhsi) and Bestankar days get a green status background.
                            // A later leave check below can still replace it.
                            if (taradodFullDetView.TaradodStatus is StatuseTaradodEnumType.Mission
                                or StatuseTaradodEnumType.Morakhsi
                                or StatuseTaradodEnumType.Bestankar
                               )
                            {
                                DGrid[DG_TaradodStatusName.Index, i1].Style.BackColor =
                                    Color.LightGreen;
                            }


                            // This check runs after the green status background above, so any
                            // leave on the day replaces it. Only the last leave in PersonLeaves
                            // decides the color: PaymentLeave gets the fixed pale RGB color, and
                            // every other quiddity gets LightGreen.
                            if (taradodFullDetView.PersonLeaves?.Any() == true)
                            {
                                if (taradodFullDetView.PersonLeaves.Last().Quiddity ==
                                    EnPersonLeaveQuiddity.PaymentLeave)
                                {
                                    DGrid[DG_TaradodStatusName.Index, i1].Style.BackColor =
                                        Color.FromArgb(255, 223, 255, 236);
                                }
                                else
                                {
                                    DGrid[DG_TaradodStatusName.Index, i1].Style.BackColor =
                                        Color.LightGreen;
                                }
                            }


                            if (DG_V1Time.Visible)
                            {
                                // The punch columns run from DG_V1Time to
                                // GetLastTardodCellIndex(). An even offset is an entry cell that
                                // reads the V side, and an odd offset is an exit cell that reads
                                // the Kh side. For example, start 5 and end 10 map columns 5–6 to
                                // pair 0, 7–8 to pair 1 and 9–10 to pair 2.
                                // CoupleTaradodCurrentDay must hold one element per column pair.
                                // An index past its end throws, and the inner catch logs it, which
                                // stops the painting of the remaining rows.
                                int endIndex = GetLastTardodCellIndex();
                                int tarCount = 0;
                                for (int j = DG_V1Time.Index; j <= endIndex; j++)
                                {
                                    // Both cells of a pair take their background from the same
                                    // pair element, because tarCount is advanced only after the
                                    // exit cell.
                                    DGrid[j, i1].Style.BackColor = taradodFullDetView
                                        .CoupleTaradodCurrentDay[tarCount]
                                        .BackColorOfCell;

                                    if ((j - DG_V1Time.Index) % 2 == 0)
                                    {
                                        // The colors are compared with ToArgb because Color
                                        // equality also compares how the color was created, such
                                        // as by name or by value. ToArgb matches on the pixel
                                        // value alone. The marker colors come from the HTML
                                        // strings of a fresh ColorDet.
                                        if (taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount]
                                                .ColorV.ToArgb() ==
                                            ColorTranslator.FromHtml(new ColorDet().EditTaradodColor)
                                                .ToArgb())
                                        {
                                            DGrid[j, i1].ToolTipText += " تردد ویرایش شده دستی\r\n";
                                        }

                                        if (taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount]
                                                .ColorV.ToArgb() ==
                                            ColorTranslator.FromHtml(new ColorDet().AddTaradodColor)
                                                .ToArgb())
                                        {
                                            DGrid[j, i1].ToolTipText += " تردد اضافه شده دستی\r\n";
                                        }

                                        DeviceInfo device = null;
                                        if (devices != null)
                                        {
                                            // The entry punch is matched to a device by
                                            // Vtaradod.DeviceId_. The device name is added to the
                                            // tooltip only when the cell does not show "00:00:00",
                                            // so empty slots get no source note.
                                            device = devices.FirstOrDefault(p =>
                                                p.Id == taradodFullDetView
                                                    .CoupleTaradodCurrentDay[tarCount].Vtaradod.DeviceId_);
                                            if (device != null && DGrid[j, i1].Value.ToString() != "00:00:00")
                                            {
                                                DGrid[j, i1].ToolTipText += "از " + device.DeviceName + "\r\n";
                                            }
                                        }


                                        // A black entry color is resolved to the device's color,
                                        // or stays "Black" when no device matched. The result is
                                        // written back into the pair object, so the model keeps
                                        // the resolved color after this call. DeviceColor must be
                                        // a string that ColorTranslator.FromHtml can parse.
                                        if (taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount].ColorV.ToArgb() ==
                                            Color.Black.ToArgb())
                                        {
                                            string ColorV = "Black";
                                            if (device != null)
                                            {
                                                ColorV = device.DeviceColor;
                                            }

                                            taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount].ColorV = ColorTranslator
                                                .FromHtml(ColorV);
                                        }


                                        // The foreground uses the color just resolved, so a
                                        // device-colored punch shows in its device's color.
                                        DGrid[j, i1].Style.ForeColor = taradodFullDetView
                                            .CoupleTaradodCurrentDay[tarCount]
                                            .ColorV;
                                    }
                                    else
                                    {
                                        // The exit cell mirrors the entry logic, using ColorKh for
                                        // the edit and add markers.
                                        if (taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount]
                                                .ColorKh.ToArgb() ==
                                            ColorTranslator.FromHtml(new ColorDet().EditTaradodColor)
                                                .ToArgb())
                                        {
                                            DGrid[j, i1].ToolTipText += " تردد ویرایش شده دستی\r\n";
                                        }

                                        if (taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount]
                                                .ColorKh.ToArgb() ==
                                            ColorTranslator.FromHtml(new ColorDet().AddTaradodColor)
                                                .ToArgb())
                                        {
                                            DGrid[j, i1].ToolTipText += " تردد اضافه شده دستی\r\n";
                                        }


                                        DeviceInfo device = null;
                                        if (devices != null)
                                        {
                                            // The exit punch is matched to a device by
                                            // Ktaradod.DeviceId_, not by the entry's device, so
                                            // the two cells of a pair can name different devices.
                                            device = devices.FirstOrDefault(p =>
                                                p.Id == taradodFullDetView
                                                    .CoupleTaradodCurrentDay[tarCount].Ktaradod.DeviceId_);
                                            if (device != null && DGrid[j, i1].Value.ToString() != "00:00:00")
                                            {
                                                DGrid[j, i1].ToolTipText += "از " + device.DeviceName + "\r\n";
                                            }
                                        }


                                        // A black exit color is resolved in the same way and
                                        // stored back into ColorKh.
                                        if (taradodFullDetView.CoupleTaradodCurrentDay[tarCount]
                                                .ColorKh.ToArgb() ==
                                            Color.Black.ToArgb())
                                        {
                                            string colorKh = "Black";
                                            if (device != null)
                                            {
                                                colorKh = device.DeviceColor;
                                            }

                                            taradodFullDetView
                                                .CoupleTaradodCurrentDay[tarCount].ColorKh = ColorTranslator
                                                .FromHtml(colorKh);
                                        }


                                        DGrid[j, i1].Style.ForeColor = taradodFullDetView
                                            .CoupleTaradodCurrentDay[tarCount]
                                            .ColorKh;

                                        // The pair index moves on only here, after the exit cell,
                                        // which keeps each entry and exit column on the same pair.
                                        tarCount++;
                                    }
                                }
                            }

                            // The deduction column is pink when JarimeRoz is above zero and dark
                            // red otherwise.
                            DGrid[DG_KasreKar.Index, i1].Style.ForeColor = taradodFullDetView.JarimeRoz > 0
                                ? Color.Pink
                                : Color.DarkRed;

                            // The row number is black only for days that pass IsWorkday(Wednesday)
                            // and fall on or before today's date. Days later than today are always
                            // gray.
                            DGrid[DG_Index.Index, i1].Style.ForeColor = taradodFullDetView.IsWorkday(
                                EnWorkdayEnumType.Wednesday) && taradodFullDetView.DateM.Date <=
                                                                            DateTime.Now.Date
                                ? Color.Black
                                : Color.DarkGray;
                        }
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception e)
                    {
                        // A TaskCanceledException is dropped silently. Any other error is logged,
                        // and it ends the painting of the remaining rows.
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                // This catch covers the device fetch and the handle wait. Task.Delay is not given
                // the token, so a cancel is noticed only at the check after each 100 ms delay.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// There are three possible results. It returns the formatted cell text, or "00:00" when
        /// Utilities.GetTimeFormat returns null, or an empty string after logging an exception. A
        /// null cell value skips Trim through ?. and passes null to the formatter.
        /// </summary>
        private string GetTimeFormat(int row, int col)
        {
            try
            {
                return Utilities.GetTimeFormat(DGrid[col, row].Value?.ToString().Trim()) ?? "00:00";
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return "";
        }

        /// <summary>
        /// The summary on ClsTaradodFull is calculated before the handle wait and outside the try,
        /// so a failure in CalcSummeryTaradodFullDataAsync reaches the caller instead of being
        /// logged here. Every label is then read from the fields that call filled.
        /// </summary>
        private async Task RefreshLblAsync(CancellationToken token)
        {
            await ClsTaradodFull.CalcSummeryTaradodFullDataAsync(token);
            do
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }
            } while (!this.IsHandleCreated);


            try
            {
                // The mission and total-work counts are put into their caption text here, off the
                // UI thread. The callback then only assigns the finished strings.
                string missionDaily = string.Format("ماموریت({0}):",
                    ClsTaradodFull.MissionDaily);
                string countWorkdayHoghogh = string.Format("کارکرد کل({0}):",
                    ClsTaradodFull
                        .CountWorkdayHoghogh);

                // Checking again before queuing avoids BeginInvoke on a form that was disposed
                // while the captions were being built.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                BeginInvoke((Action) (() =>
                {
                    try
                    {
                        // The form can close between queuing and running, so the state is checked
                        // once more on the UI thread.
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        LblName.Text = ClsTaradodFull.FullName;
                        // A null _clsGharardad sets the label text to null, which clears it
                        // instead of throwing.
                        LblGharardadId.Text = _clsGharardad?.No;
                        LblCodeTafsil.Text = ClsTaradodFull.CodeTafsil.ToString();
                        LblYear.Text = ClsTaradodFull.Year;
                        LblMonth.Text = ClsTaradodFull.Month;

                        LblEzafe.Text = ClsTaradodFull.SumEzafekarTime;
                        Lblkasr.Text = ClsTaradodFull.SumKasrkarTime;
                        LblGheybat.Text = ClsTaradodFull.CountGheybat.ToString();
                        // The row count is read when the callback runs, so it reflects the grid at
                        // that moment.
                        LblRows.Text = DGrid.Rows.Count.ToString();
                        LblHozor.Text = ClsTaradodFull.SumKarkerdTime;
                        LblMoazzafi.Text = ClsTaradodFull.SumMoazzafiTime;
                        LblMoazzafiMonth.Text = ClsTaradodFull.SumShiftTime;
                        LblhozorSum.Text = countWorkdayHoghogh;
                        LblLeaveValueDay.Text = ClsTaradodFull.CountMorakhasi.ToString();
                        LblLeaveValueHour.Text = ClsTaradodFull.SumWorkVacationTime;
                        LblMissionName.Text = missionDaily;
                        LblMissionValue.Text = ClsTaradodFull.SumWorkMissionTime;
                        LblNightWorkValue.Text = ClsTaradodFull.SumWorkNightWorkTime;
                        LblHolidayValue.Text = ClsTaradodFull.SumWorkHalioDayWorkTime;
                        LblTatilValue.Text = ClsTaradodFull.SumWorkTatilWorkTime;
                        lblJarime.Text = ClsTaradodFull.JarimeRoz.ToString();
                        LblShiftValue1.Text = ClsTaradodFull.SumNobatKari1Time;
                        LblShiftValue2.Text = ClsTaradodFull.SumNobatKari2Time;
                        LblShiftValue3.Text = ClsTaradodFull.SumNobatKari3Time;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// This keeps the year of _date1 and replaces the month. The Shamsi string keeps its first
        /// five characters, then takes the two-digit month and "/01". For example, "1402/07/15"
        /// with month 3 becomes "1402/03/01". The range end is moved to one second before the
        /// following day, which is 23:59:59 when the end day is at midnight.
        /// </summary>
        private async Task GotoMonth(int monthNumber)
        {
            try
            {
                var start = Calendar.MiladiToShamsi(_date1);
                start = start.Substring(0, 5) + monthNumber.ToString("00") + "/01";

                _date1 = Calendar.StartDayOfPersianMonth(start);
                _date2 = Calendar.EndDayOfPersianMonth(start);
                _date2 = _date2.AddDays(1).AddSeconds(-1);


                await ReloadGridAsync(true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// A ShiftId of -1 opens the programmable-shift form over 360 days ending at
        /// Utilities.GotoEndYear(_date2). Any other id loads that shift and opens the plain shift
        /// form. After the dialog closes, the form is disposed and the grid is reloaded, so shift
        /// changes show at once.
        /// </summary>
        private async Task ViewShiftAsync(CancellationToken token)
        {
            try
            {
                CacheBaseForm frm;
                if (_clsGharardad.ShiftId == -1)
                {
                    DateTime date2 = Utilities.GotoEndYear(_date2);
                    DateTime date1 = date2.AddDays(-360);
                    frm = new Salary.Shift.FrmShiftProgrammable(ContextGuid, _font, _clsGharardad.ID, date1,
                        date2);
                }
                else
                {
                    frm = new Salary.Shift.FrmShift(ContextGuid,
                        await Shifts.GetAsync(ContextGuid, (int) _clsGharardad.ShiftId!,
                            CancellationToken.None), _font, false);
                }


                await frm.ShowAsync(this);
                frm.Dispose();
                await ReloadGridAsync(true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Because this is async void, every awaited call inside the switch sits under this try,
        /// and any error is logged instead of escaping to the message loop. The keys with empty
        /// cases and the default branch leave Handled false, so those keys pass on to other
        /// handlers.
        /// </summary>
        private async void RPTTaradod_Full_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.Return:
                        e.Handled = true;
                        CMS.Show();
                        break;
                    case Keys.F:
                        e.Handled = true;
                        Btnfish.PerformClick();
                        break;
                    case Keys.M:
                        e.Handled = true;
                        // Each press of M cancels the previous status lookup and starts a new
                        // token. The status comes from ListTaradodDets at the current grid row
                        // index, and the insert-leave item is triggered only when that status is
                        // Extra.
                        _tokenStatuseTaradod?.Cancel();
                        _tokenStatuseTaradod = new CancellationTokenSource();
                        var token = _tokenStatuseTaradod.Token;
                        if (DGrid.CurrentRow != null &&
                            await ((TaradodFullDet) ClsTaradodFull.ListTaradodDets[DGrid.CurrentRow.Index])
                                .GetStatuseTaradodAsync(token) ==
                            StatuseTaradodEnumType.Extra)
                        {
                            CMS_InsertMorakhasi.PerformClick();
                        }


                        break;
                    case Keys.S:
                        e.Handled = true;

                        // Pressing S replaces the shift token in the same way before the shift
                        // view opens.
                        _tokenShift?.Cancel();
                        _tokenShift = new CancellationTokenSource();
                        var token2 = _tokenShift.Token;
                        await ViewShiftAsync(token2);
                        break;
                    case Keys.G:
                        e.Handled = true;
                        linkLabel1_LinkClicked(null, null);
                        break;

                    case Keys.P:
                        // Ctrl+P prints without marking the key as handled. A plain P opens the
                        // person-info item through the name link handler.
                        if (e.Control)
                        {
                            BtnPrint.PerformClick();
                        }
                        else
                        {
                            e.Handled = true;
                            LblName_LinkClicked(null, null);
                        }

                        break;
                    case Keys.T:
                        e.Handled = true;
                        // T and Y both open the period and person filter.
                        LblYear_LinkClicked(null, null);
                        break;

                    case Keys.Add:
                        e.Handled = true;
                        btnNext.PerformClick();
                        break;
                    case Keys.Subtract:
                        e.Handled = true;
                        btnBack.PerformClick();
                        break;

                    //ماه ها
                    case Keys.F1:
                        // F1 to F11 jump to months 1 to 11 of the current year. F12 opens the
                        // calculator instead, so month 12 has no direct key.
                        e.Handled = true;
                        await GotoMonth(1);
                        break;
                    case Keys.F2:
                        e.Handled = true;
                        await GotoMonth(2);
                        break;
                    case Keys.F3:
                        e.Handled = true;
                        await GotoMonth(3);
                        break;
                    case Keys.F4:
                        e.Handled = true;
                        await GotoMonth(4);
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        await GotoMonth(5);
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        await GotoMonth(6);
                        break;
                    case Keys.F7:
                        e.Handled = true;
                        await GotoMonth(7);
                        break;
                    case Keys.F8:
                        e.Handled = true;
                        await GotoMonth(8);
                        break;
                    case Keys.F9:
                        e.Handled = true;
                        await GotoMonth(9);
                        break;
                    case Keys.F10:
                        e.Handled = true;
                        await GotoMonth(10);
                        break;
                    case Keys.F11:
                        e.Handled = true;
                        await GotoMonth(11);
                        break;
                    case Keys.F12:
                        e.Handled = true;

                        FrmCalc frm = new FrmCalc(ContextGuid);
                        await frm.ShowAsync(this);
                        frm.Dispose();
                        break;
                    case Keys.Q:
                        break;
                    case Keys.Y:
                        e.Handled = true;
                        LblYear_LinkClicked(null, null);
                        break;
                    case Keys.Divide:
                        break;
                    case Keys.Decimal:
                        break;
                    case Keys.Separator:
                        break;
                    case Keys.R:
                        break;
                    default:
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // The current start date is converted to a Shamsi string, one month is added, and
                // both range ends are rebuilt from that month. The end is then moved to the last
                // second of its day.
                var start = Calendar.MiladiToShamsi(_date1);
                start = Calendar.AddMonth(start, 1);
                _date1 = Calendar.StartDayOfPersianMonth(start);
                _date2 = Calendar.EndDayOfPersianMonth(start);
                _date2 = _date2.AddDays(1).AddSeconds(-1);


                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // Stepping back converts through the culture calendar of LanguageAndCalendar. Both
                // month ends are built at "00:00:00", and the end is then moved to one second
                // before the next day.
                var start = Calendar.MiladiToCalture(_date1);
                start = Calendar.AddMonth(start, -1);
                _date1 = LanguageAndCalendar.Instance.CaltureCalender.StartDayOfMonth(start, "00:00:00");
                _date2 = LanguageAndCalendar.Instance.CaltureCalender.EndDayOfMonth(start, "00:00:00");
                _date2 = _date2.AddDays(1).AddSeconds(-1);


                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private async void Btnfish_Click(object sender, EventArgs e)
        {
            // The F shortcut calls PerformClick, so this guard makes the shortcut do nothing while
            // the button is disabled or hidden.
            if (!Btnfish.Enabled || !Btnfish.Visible)
            {
                return;
            }

            try
            {
                if (ClsTaradodFull == null)
                {
                    return;
                }

                // The pay slip is built from ClsTaradodFull as currently loaded. Errors here go to
                // WebErrorLog and not to the Serilog logger that the other handlers use.
                Fish clsFish = await Fish.FactoryAsync(ContextGuid, ClsTaradodFull, CancellationToken.None);
                FrmFishHoghogh frm = new FrmFishHoghogh(ContextGuid, clsFish, _font, false);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // The same guard applies, because Ctrl+P reaches this handler through
                // PerformClick.
                if (!BtnPrint.Enabled || !BtnPrint.Visible)
                {
                    return;
                }

                DGrid.Focus();
                if (ClsTaradodFull == null)
                {
                    return;
                }

                // A null list ends the print with no log entry. The rows are cast to object
                // because FrmPrint takes them as a list of object.
                List<ForReportTaradodFull> lstForReports =
                    await ForReportTaradodFull.FillListAsync(ContextGuid, ClsTaradodFull,
                        CancellationToken.None);
                if (lstForReports == null)
                {
                    return;
                }

                var res = lstForReports.Cast<object>().ToList();

                FrmPrint frm = new FrmPrint(ContextGuid, EnumPrintShow.CrystalReport, res, null, 0,
                    _clsPerson.PicPath, null);
                await frm.ShowAsync(this);
                frm.Dispose();
                // The print is recorded only after the preview closes. The entry holds the
                // person's name, the covered date range and the printed rows.
                string msg = "[چاپ گزارش کامل تردد] " +
                             ClsTaradodFull.FullName;
                msg += " [از تاریخ] : " + Calendar.MiladiToCalture(ClsTaradodFull.DateMin) +
                       " [ToDate] : " + Calendar.MiladiToCalture(ClsTaradodFull.DateMax);
                await LogUsers.RegisterNewLogAsync(ContextGuid, msg,
                    "Taradod.TaradodReportTaradodPersonnel",
                    lstForReports);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private async void LblYear_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The filter opens on the current person and _date1. Only an OK result continues.
                TimeAttendanceSettings clsSettings =
                    await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid,
                        CancellationToken.None);

                FrmFilter frm = new FrmFilter(ContextGuid, clsSettings, _clsPerson.Id, _date1, false, false,
                    -2,
                    false, -1, true, 1, true, 0, false, -4,
                    false, -5);
                if (await frm.ShowAsync(this) != DialogResult.OK)
                {
                    return;
                }

                // The chosen person is loaded before the dates change and the grid reloads, so the
                // reload and the log message use the new person.
                await LoadClsPersonAsync(frm.PersonId, CancellationToken.None);
                _date1 = frm.DateM1;
                _date2 = frm.DateM2;
                await ReloadGridAsync(true);
                string msg = "[تهیه گزارش کامل تردد جناب ] " +
                             ClsTaradodFull.FullName;
                msg += " [از تاریخ] : " + Calendar.MiladiToCalture(ClsTaradodFull.DateMin) +
                       " [ToDate] : " + Calendar.MiladiToCalture(ClsTaradodFull.DateMax);
                await LogUsers.RegisterNewLogAsync(ContextGuid, msg, "Taradod.TaradodReportTaradodPersonnel");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// G key and link: shows the contracts of this person by clicking the matching menu item.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CmsViewGharardadOfThisPerson.PerformClick();
        }

        /// <summary>
        /// P key and name link: opens the person-info menu item.
        /// </summary>
        private void LblName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CMS_PersonInfo.PerformClick();
        }

        #endregion
    }
}
