/*
 * Handles the interactive side of the all-personnel attendance report: keyboard shortcuts, day
 * stepping, filtering, printing, grid formatting and context-menu actions. Several handlers change
 * the shared _date or _statuseTaradod and then call LoadData or FillDataAsync to rebuild the grid.
 * Scrolling near the end of the bound rows appends more of _filteredItems to _bindedData. It then
 * starts a delayed background pass that recolours cells and recomputes the summary, and each new
 * pass cancels the previous one through _loadGridToken. SelectedRow follows the binding source's
 * current item, and the menu, Space and Enter handlers act on it; failures are logged, not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BehComponents;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.AttPersonLeave;

namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    ///     گزارش تردد همه کارکنان
    /// </summary>
    public partial class FrmRptTaradodFullAll
    {
        /// <summary>
        /// Fetches device records, waits for the window handle, then queues one pass over every
        /// grid row onto the UI thread to set status, time, deficit and index colours and tooltips.
        /// The returned task completes once the work is queued, not when it has run, because
        /// BeginInvoke does not wait; cancellation is checked per row inside the queued work.
        /// </summary>
        private async Task SetDgridCellColorsAsync(CancellationToken token)
        {
            try
            {
                // The device list is fetched once per pass, so each time cell's device lookup
                // below is an in-memory search. A null list skips device tooltips and device
                // colours.
                var devices = await DeviceInfo.GetAllAsync(ContextGuid, token);
                // BeginInvoke needs a created handle, so this polls every 100 ms until one exists.
                // It always waits at least once, because the check is at the bottom, and it gives
                // up if the form is disposed or the token is cancelled meanwhile.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                } while (!IsHandleCreated);

                BeginInvoke(new Action(() =>
               {
                   try
                   {
                       // Row i of the grid is paired with item i of the binding source's list, so
                       // the grid rows and the list must keep the same order and count.
                       for (var i = 0; i < DGrid.Rows.Count; i++)
                       {
                           if (token.IsCancellationRequested || IsDisposed) return;

                           var rTaradodFullDetView = (TaradodFullDetView)taradodFullDetViewBindingSource.List[i];
                           // The status text colour comes from _clsColor; a null status falls back
                           // to the enum's default value.
                           DGrid[DG_TaradodStatusName.Index, i].Style.ForeColor = _clsColor.GetColor(rTaradodFullDetView.TaradodStatus ?? default).ToColor();
                           if (rTaradodFullDetView.TaradodStatus != null && rTaradodFullDetView.TaradodStatus == StatuseTaradodEnumType.Selftaradod)
                               DGrid[DG_TaradodStatusName.Index, i].Style.ForeColor = _clsColor.GetColor(rTaradodFullDetView.TaradodStatus ?? default).ToColor();

                           // Leave-type statuses get a light green background.
                           if (rTaradodFullDetView.TaradodStatus != null &&
                               (rTaradodFullDetView.TaradodStatus == StatuseTaradodEnumType.Morakhsi ||
                                rTaradodFullDetView.TaradodStatus == StatuseTaradodEnumType.MorakhasiEstelaji ||
                                rTaradodFullDetView.TaradodStatus == StatuseTaradodEnumType.EstelajiMaghari)
                           )
                               DGrid[DG_TaradodStatusName.Index, i].Style.BackColor = Color.LightGreen;

                           // When leave records exist, the last one decides the background and
                           // overrides the previous step. Quiddity Leave gets ARGB
                           // (255,223,255,236); any other quiddity gets LightGreen.
                           if (rTaradodFullDetView.PersonLeaves != null && rTaradodFullDetView.PersonLeaves.Any())
                           {
                               DGrid[DG_TaradodStatusName.Index, i].Style.BackColor = rTaradodFullDetView.PersonLeaves.Last().Quiddity == EnPersonLeaveQuiddity.Leave
                                                                                          ? Color.FromArgb(255, 223, 255, 236)
                                                                                          : Color.LightGreen;
                           }

                           // Time columns run from DG_V1Time to GetLastTardodCellIndex and
                           // alternate entry and exit. j walks the columns, while k indexes
                           // CoupleTaradodCurrentDay and advances only after an exit column.
                           // Example: with DG_V1Time.Index 5 and lastIndex 8, columns 5 and 6 use
                           // pair 0, and columns 7 and 8 use pair 1.
                           if (DG_V1Time.Visible)
                           {
                               var       lastIndex = GetLastTardodCellIndex();
                               for (int j = DG_V1Time.Index, k = 0; j <= lastIndex; j++)
                               {
                                   // Both cells of a pair get that pair's background colour.
                                   DGrid[j, i].Style.BackColor = rTaradodFullDetView.CoupleTaradodCurrentDay[k].BackColorOfCell;
                                   // An even offset from the first time column marks the entry
                                   // side, which reads ColorV and Vtaradod.
                                   if ((j - DG_V1Time.Index) % 2 == 0)  // ورود
                                   {
                                       // Colours are compared through ToArgb, so only the colour
                                       // values count, not whether a Color is named. A match with
                                       // the edited or added colour from ColorDet adds a tooltip
                                       // line.
                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorV.ToArgb() == ColorTranslator.FromHtml(new ColorDet().EditTaradodColor).ToArgb())
                                           DGrid.Rows[i].Cells[j].ToolTipText += " تردد ویرایش شده دستی\r\n";
                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorV.ToArgb() == ColorTranslator.FromHtml(new ColorDet().AddTaradodColor).ToArgb())
                                           DGrid.Rows[i].Cells[j].ToolTipText += " تردد اضافه شده دستی\r\n";

                                       DeviceInfo device = null;
                                       if (devices != null)
                                       {
                                           device = devices.FirstOrDefault(p => p.Id == rTaradodFullDetView.CoupleTaradodCurrentDay[k].Vtaradod.DeviceId_);
                                           // The device name is appended only when the cell does
                                           // not show "00:00:00", the value treated as an empty
                                           // time.
                                           if (device != null && DGrid[j, i].Value.ToString() != "00:00:00")
                                               DGrid.Rows[i].Cells[j].ToolTipText += $"از {device.DeviceName}\r\n";
                                       }

                                       // Black counts as "no explicit colour". It is replaced by
                                       // the matched device's DeviceColor, or stays black when no
                                       // device matched. The result is written back into the pair,
                                       // so later passes see the device colour instead of black.
                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorV.ToArgb() == Color.Black.ToArgb())
                                       {
                                           var color = "Black";
                                           if (device != null) color = device.DeviceColor;
                                           rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorV = ColorTranslator.FromHtml(color);
                                       }
                                       DGrid[j, i].Style.ForeColor = rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorV;
                                   }
                                   else // خروج
                                   {
                                       // The exit side mirrors the entry side, using ColorKh and
                                       // Ktaradod.
                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorKh.ToArgb() == ColorTranslator.FromHtml(new ColorDet().EditTaradodColor).ToArgb())
                                           DGrid.Rows[i].Cells[j].ToolTipText += " تردد ویرایش شده دستی\r\n";
                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorKh.ToArgb() == ColorTranslator.FromHtml(new ColorDet().AddTaradodColor).ToArgb())
                                           DGrid.Rows[i].Cells[j].ToolTipText += " تردد اضافه شده دستی\r\n";

                                       DeviceInfo device = null;
                                       if (devices != null)
                                       {
                                           device = devices.FirstOrDefault(p => p.Id == rTaradodFullDetView.CoupleTaradodCurrentDay[k].Ktaradod.DeviceId_);
                                           if (device != null && DGrid[j, i].Value.ToString() != "00:00:00")
                                               DGrid.Rows[i].Cells[j].ToolTipText += $"از {device.DeviceName}\r\n";
                                       }

                                       if (rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorKh.ToArgb() == Color.Black.ToArgb())
                                       {
                                           var color = "Black";
                                           if (device != null) color = device.DeviceColor;
                                           rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorKh = ColorTranslator.FromHtml(color);
                                       }
                                       DGrid[j, i].Style.ForeColor = rTaradodFullDetView.CoupleTaradodCurrentDay[k].ColorKh;
                                       // Only the exit column advances k, so entry and exit of one
                                       // pair share the same k.
                                       k++;
                                   }
                               }
                           }

                           // The deficit column's text is Pink when JarimeRoz is positive and
                           // DarkRed otherwise, including zero.
                           DGrid[DG_KasreKar.Index, i].Style.ForeColor = rTaradodFullDetView.JarimeRoz > 0 ? Color.Pink : Color.DarkRed;
                           // The index text is black only when IsWorkday(Friday) holds and the
                           // date is not after today; every other row is dark grey.
                           DGrid[DG_Index.Index, i].Style.ForeColor    = rTaradodFullDetView.IsWorkday(EnWorkdayEnumType.Friday) && rTaradodFullDetView.DateM.Date <= DateTime.Now.Date ? Color.Black : Color.DarkGray;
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Form-level shortcuts. Setting e.Handled stops the key from being processed further.
        /// Minus and plus press btnBack and btnNext, so keyboard and buttons share the same
        /// day-stepping code.
        /// </summary>
        private async void RPTTaradod_Full_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape: // بستن فرم
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;

                    case Keys.F12:
                        e.Handled = true;
                        // The calculator form is awaited as a dialog and disposed once it closes.
                        var frm = new FrmCalc(ContextGuid);
                        await frm.ShowAsync(this);
                        frm.Dispose();
                        return;

                    case Keys.Space:
                        e.Handled = true;
                        // Space toggles the checked flag of the current row; with no current row
                        // it does nothing.
                        if (SelectedRow == null) return;
                        SelectedRow.IsChecked = !SelectedRow.IsChecked;
                        return;

                    case Keys.Subtract:
                    case Keys.OemMinus:
                        e.Handled = true;
                        btnBack.PerformClick();
                        return;

                    case Keys.Add:
                    case Keys.Oemplus:
                        e.Handled = true;
                        btnNext.PerformClick();
                        return;

                    case Keys.F:
                        // Plain F is left unhandled so it still reaches the focused control; only
                        // Ctrl+F moves focus to the search box.
                        if (!e.Control) return;
                        e.Handled = true;
                        TxtSearch.Focus();
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the filter form seeded with the current _date. Only an OK result replaces _date
        /// with the chosen DateM1 and reloads; any other result leaves state untouched.
        /// </summary>
        private async void LblYear_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var configModel = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                var frm         = new FrmFilter(ContextGuid, configModel, 0, _date, false, false, -2, false, -1, false, -3, false, -4, true, 0, false, -5, ReportFilterEnumType.Taradod);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;

                _date = frm.DateM1;
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Returns early when the button is disabled or hidden, so an invocation in those
                // states prints nothing.
                if (!BtnPrint.Enabled || !BtnPrint.Visible) return;

                DGrid.Focus();
                // The printable rows are built from _clsTaradodFullForDisplay and boxed as
                // objects, because FrmPrint takes a generic list.
                var list = (await ForReportTaradodFull.FillListAsync(ContextGuid, _clsTaradodFullForDisplay)).Cast<object>().ToList();
                var frm  = new FrmPrint(ContextGuid, EnumPrintShow.TaradodFullReport, list);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Steps one day forward and rebuilds; for example, a _date on the 10th becomes the
                // 11th. btnBack_Click mirrors this with -1.
                _date = _date.AddDays(1);
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                _date = _date.AddDays(-1);
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter form starts from the current status selection. On OK the new
                // selection is stored and the data refilled through FillDataAsync; on cancel
                // _statuseTaradod is unchanged.
                var frm = new FrmFilterTaradod(ContextGuid, _statuseTaradod);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _statuseTaradod = frm.GetStatuseTaradodSelected();
                    await FillDataAsync();
                }
                frm.Dispose();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid2_CellEndEdit(object sender, DataGridViewCellEventArgs e) { }

        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Skips cells that an earlier handler has already formatted.
                if (e.FormattingApplied) return;

                // Runs only when the column's FormatProvider is an ICustomFormatter. A null value
                // or "00:00:00" becomes an empty string before formatting, so empty times show
                // blank. Setting FormattingApplied stops the grid applying its default formatting
                // on top.
                if (e.CellStyle.FormatProvider is ICustomFormatter formatter)
                {
                    if (e.Value == null || e.Value.ToString() == "00:00:00")
                        e.Value = "";
                    e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
                    e.FormattingApplied = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // The batch loads when the new scroll value passes 70 rows before the end of the
                // bound data and filtered items remain. Example: with 100 bound and 300 filtered,
                // scrolling past row 30 appends the next 50.
                if (e.NewValue > _bindedData.Count - 70 && _bindedData.Count < _filteredItems.Count)
                {
                    // Except yields distinct filtered items not already bound, and Take limits the
                    // batch to 50.
                    var list = _filteredItems.Except(_bindedData).Take(50).ToList();
                    var index = e.NewValue;
                    _bindedData.AddRange(list);
                    // After the append, the first displayed row is set back to the position the
                    // user scrolled to.
                    DGrid.FirstDisplayedScrollingRowIndex = index;
                    // Cancels any pending colour pass and creates a new token, so only the latest
                    // scroll's pass runs.
                    _loadGridToken?.Cancel();
                    _loadGridToken = new CancellationTokenSource();
                    var token = _loadGridToken.Token;

                    Task.Run(async () =>
                    {
                        // The one-second delay debounces scrolling: a further scroll within that
                        // second cancels this pass before it starts. Colours are set before the
                        // summary is recalculated, and both use the same token.
                        await Task.Delay(1000);
                        if (token.IsCancellationRequested) return;

                        await SetDgridCellColorsAsync(token);
                        await _clsTaradodFull.CalcSummeryTaradodFullDataAsync(token);
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // _enableEvents gates the grid handlers, so these actions are ignored while it is
                // false.
                if (!_enableEvents) return;

                // Acts only on a right-click over a real cell, not a header. Making that cell
                // current moves the grid's current row, so the checked row is the one the context
                // menu then acts on.
                if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0) return;
                DGrid.CurrentCell = DGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                SelectedRow.IsChecked = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter opens the detailed single-person report with this form's DateM1, DateM2,
                // PersonId and current _date, and is marked handled so the grid does not also move
                // to the next row.
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;

                    if (!_enableEvents) return;
                    if (SelectedRow == null) return;

                    var frm = new FrmRptTaradodFull(ContextGuid, _font, DateM1, DateM2, PersonId, _date);
                    await frm.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void DGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Entering a row opens the same detailed report as Enter, under the same
                // _enableEvents and SelectedRow guards.
                if (!_enableEvents) return;
                if (SelectedRow == null) return;

                var frm = new FrmRptTaradodFull(ContextGuid, _font, DateM1, DateM2, PersonId, _date);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid_RowLeave(object sender, DataGridViewCellEventArgs e) { }

        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (!_enableEvents) return;

                // Reacts only to clicks in the check column below the header. Convert.ToBoolean
                // turns a null value into false, so an unset box becomes true.
                if (e.RowIndex < 0 || e.ColumnIndex != DG_Check.Index) return;
                if (DGrid.CurrentCell is DataGridViewCheckBoxCell chk) chk.Value = !Convert.ToBoolean(chk.Value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// SelectedRow mirrors the binding source's current item and is null when there is none.
        /// </summary>
        private void taradodFullDetViewBindingSource_CurrentChanged(object sender, EventArgs e) { SelectedRow = (TaradodFullDetView)taradodFullDetViewBindingSource.Current; }

        private void CmsSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Sets every row's check cell to true, skipping any cell that is not a checkbox
                // cell.
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    if (DGrid.Rows[i].Cells[DG_Check.Index] is DataGridViewCheckBoxCell chk) chk.Value = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CmsReverseSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Inverts each row: a null or false value becomes true and is skipped past by
                // continue; a true value becomes false.
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    var chk = DGrid.Rows[i].Cells[DG_Check.Index] as DataGridViewCheckBoxCell;
                    if (chk != null)
                    {
                        if (chk.Value == null || (bool)chk.Value == false)
                        {
                            chk.Value = true;
                            continue;
                        }
                    }
                    if (chk != null) chk.Value = false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void CmsUnSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    if (DGrid.Rows[i].Cells[DG_Check.Index] is DataGridViewCheckBoxCell chk) chk.Value = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CmsGroupEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Group editing is applied to the column of the current cell.
                GroupEdit(DGrid.CurrentCell.ColumnIndex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CmsRequestedVacation_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedRow == null) return;
                // Each leave record of the row opens in its own form, one after another, each
                // awaited before the next. A row with no leaves shows a message instead.
                if (SelectedRow.PersonLeaves != null && SelectedRow.PersonLeaves.Any())
                {
                    foreach (var leave in SelectedRow.PersonLeaves)
                    {
                        var            frm = new frmAttPersonLeave(ContextGuid, leave);
                        await frm.ShowAsync(this);
                    }
                }
                else
                {
                    MessageBoxFarsi.Show("در این روز درخواست مرخصی ساعتی ثبت نشده است");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, "");
            }
        }

        private async void CMS_Opened(object sender, EventArgs e)
        {
            try
            {
                // Menu items are recomputed on each opening from the current user's access.
                // Inserting leave needs vacation access and an absence (Gheybat) status; group
                // insert needs insert access.
                if (SelectedRow == null) return;
                CMS_InsertMorakhasi.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain
                    && await SelectedRow.GetStatuseTaradodAsync() == StatuseTaradodEnumType.Gheybat;
                CmsGroupEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodInsert;
                CmsGroupEdit.Text    = "افزودن تردد گروهی";
                CmsGroupEdit.Visible = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMS_DeleteAttendance_Click(object sender, EventArgs e)
        {
            try
            {
                // The delete permission is checked before anything else, so users without it get a
                // message and no deletion.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete)
                {
                    FMessageBox.Show("شما مجوز این عملیات را ندارید");
                    return;
                }

                if (SelectedTaradod == null) return;

                // Records saved as Auto cannot be deleted; the message shows the record's type and
                // points the user to the neighbouring records.
                if (SelectedTaradod.IsVirtual == SavedTaradodEnumType.Auto)
                {
                    FMessageBox.Show("[تردد مورد نظر از نوع]" + SelectedTaradod.TypeTaradod.GetDisplay() + "[ می باشد و نمی توانید آنرا تغییر دهید]" + "\n [تردد قبلی یا بعدی را بررسی نمائید]");
                    return;
                }

                // The record is deleted and the grid reloaded before the audit entry is written.
                await SelectedTaradod?.DeleteAsync();
                LoadData();
                // The audit text carries the person's name, the record's date and time, its type,
                // its device id and the person number, and is stored under the report's log key
                // with SelectedRow attached.
                var message = "[حذف یک تردد] : " + SelectedRow.FullName + " [تاریخ] : " + SelectedTaradod.DateTimeLogM.MiladiToCalture() + " [ساعت] : " +
                              SelectedTaradod.DateTimeLogM.ToString("HH:mm") + " [نوع تردد] : " + SelectedTaradod.TypeTaradod.GetDisplay() +
                              " [شناسه دستگاه] : " + SelectedTaradod.DeviceId_ + " [کد سخت افزاری شخص] : " + SelectedTaradod.PersonNo;

                await LogUsers.RegisterNewLogAsync<TaradodFullDetView>(ContextGuid, message, "Taradod.TaradodReportTaradodPersonnelOnADay", SelectedRow);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
