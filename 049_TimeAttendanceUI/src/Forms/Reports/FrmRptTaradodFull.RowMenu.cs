/*
 * Handles the row-level interaction of a per-day attendance report grid: it tracks the current
 * row, formats time cells, opens an edit dialog when a time cell is double-clicked, and runs
 * context-menu actions that show audit history, delete a record, change its type, or open the
 * leave, contract, shift, person, overtime, shortfall and mission forms. Handlers read shared
 * selection state (SelectedRow, SelectedTaradod, SelectedCoupleTaradod). That state follows the
 * binding source's current item and the right-clicked cell. Actions that change data finish by
 * awaiting ReloadGridAsync(true) so the grid shows the saved state. Several handlers cancel and
 * replace a per-purpose CancellationTokenSource field before starting new async work. Errors are
 * caught and logged rather than allowed to escape the event handler.
 */
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendanceDevices;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Person;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Salary.Shift;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmRptTaradodFull : BaseForm
    {
        #region *** Exit Cliked Rows ***

        /// <summary>
        /// Keeps SelectedRow in step with the binding source's current item. A null current item
        /// sets SelectedRow to null. A failed cast is only logged, and SelectedRow keeps its
        /// previous value.
        /// </summary>
        private void TaradodFullDetViewbindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedRow = (TaradodFullDetView)TaradodFullDetViewbindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Shows the change history of the selected attendance record as one line per audit entry,
        /// each line being the entry's updated_atSh and Time separated by a space. No selected
        /// record means no dialog, and an empty history shows an empty message box.
        /// </summary>
        private async void ViewHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedTaradod == null)
                    return;

                var clsTaradod = await LogOnPersonel_audits.GetAllAsync(ContextGuid, SelectedTaradod.Id);

                var strBuilder = new StringBuilder();

                foreach (var log in clsTaradod)
                    strBuilder.AppendLine(log.updated_atSh + " " + log.Time);

                Utility.MessageBoxShow(strBuilder.ToString(), ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles the CellFormatting event of the DGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellFormattingEventArgs" /> instance containing the event data.</param>
        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // If another handler has already formatted the cell, it is left alone.
                if (e.FormattingApplied)
                    return;

                // Only cells whose FormatProvider also implements ICustomFormatter are handled
                // here; any other cell falls through to the grid's default formatting.
                if (!(e.CellStyle.FormatProvider is ICustomFormatter formatter))
                    return;

                // A null value or a zero time "00:00:00" is replaced by an empty string, so empty
                // slots appear blank; the empty string is still passed through the custom
                // formatter below.
                if (e.Value == null || e.Value.ToString() == "00:00:00")
                    e.Value = "";

                e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
                // Marking formatting as applied stops the grid from formatting the value a second
                // time.
                e.FormattingApplied = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles the CellDoubleClick event of the DGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private async void DGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Double-clicking the shift column first cancels any earlier shift request, so
                // only the most recent ViewShiftAsync call keeps a live token.
                if (e.ColumnIndex == DG_ShiftTime.Index)
                {
                    _tokenShift?.Cancel();
                    _tokenShift = new CancellationTokenSource();
                    var tokenShift = _tokenShift.Token;

                    await ViewShiftAsync(tokenShift);
                    return;

                }

                if (e.ColumnIndex >= DG_V1Time.Index || e.ColumnIndex <= DG_K8Time.Index)
                {
                    LogOnPersonel clsTaradod = null;

                    // The offset from the first entry-time column picks a slot: an even offset
                    // selects the entry (Vtaradod) and an odd offset selects the exit (Ktaradod)
                    // of pair offset/2. For example, offset 5 maps to pair 2's Ktaradod. This
                    // mapping depends on the grid columns from DG_V1Time onward alternating entry
                    // and exit in pair order. An offset outside 0–15 leaves clsTaradod null.
                    switch (e.ColumnIndex - DG_V1Time.Index)
                    {
                        case 0:
                            clsTaradod = ((TaradodFullDet) SelectedRow).CoupleTaradodCurrentDay[0].Vtaradod;
                            break;

                        case 1:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[0].Ktaradod;
                            break;

                        case 2:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[1].Vtaradod;
                            break;

                        case 3:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[1].Ktaradod;
                            break;

                        case 4:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[2].Vtaradod;
                            break;

                        case 5:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[2].Ktaradod;
                            break;

                        case 6:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[3].Vtaradod;
                            break;

                        case 7:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[3].Ktaradod;
                            break;

                        case 8:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[4].Vtaradod;
                            break;

                        case 9:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[4].Ktaradod;
                            break;

                        case 10:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[5].Vtaradod;
                            break;

                        case 11:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[5].Ktaradod;
                            break;

                        case 12:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[6].Vtaradod;
                            break;

                        case 13:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[6].Ktaradod;
                            break;

                        case 14:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[7].Vtaradod;
                            break;

                        case 15:
                            clsTaradod = ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[7].Ktaradod;
                            break;

                    }

                    // When no record is mapped, nothing opens and the handler returns.
                    if (clsTaradod != null)
                    {
                        // The row's person Id is copied onto the record before it is handed to the
                        // edit form, so the edit works against the person shown in the row.
                        clsTaradod.PersonId = ((TaradodFullDet) SelectedRow).PersonInfo.Id;
                        var frm = new FRMEditTaradod(ContextGuid, clsTaradod);
                        frm.ShowDialog(this);

                        if (frm.DialogResult == DialogResult.OK)
                        {
                            // The edited cell and row are recorded before the reload, so that
                            // position is available after the grid is rebuilt.
                            lastSelectedCellIndex = e.ColumnIndex;
                            lastSelectedrowIndex = e.RowIndex;
                            await ReloadGridAsync(true);
                        }
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the CellMouseDown event of the dataGridViewX1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void dataGridViewX1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Header clicks (index -1) and any button other than the right one are ignored.
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                if (e.Button != MouseButtons.Right) return;



                // Moving the current cell to the right-clicked cell makes the context menu act on
                // that cell, because the menu handlers read DGrid.CurrentCell and the Selected*
                // properties. For a bound grid this also moves the binding source and so updates
                // SelectedRow.
                DGrid.CurrentCell = DGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                DGrid.Rows[e.RowIndex].Selected = true;
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the Opened event of the CMS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CMS_Opened(object sender, EventArgs e)
        {
            try
            {
                // The leave-insertion item is enabled only with the vacation permission, and it is
                // shown only when the selected day's status is Gheybat.
                CMS_InsertMorakhasi.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                CMS_InsertMorakhasi.Visible = SelectedRow != null && ((TaradodFullDet)SelectedRow).TaradodStatus == StatuseTaradodEnumType.Gheybat;


                // Opening the menu cancels any pending status work that used the previous token.
                _tokenStatuseTaradod?.Cancel();
                _tokenStatuseTaradod = new CancellationTokenSource();
                var tokenStatuseTaradod = _tokenStatuseTaradod.Token;



                // With no selected record, the delete item's visibility is left as it was.
                if (SelectedTaradod == null) return;

                if (CMS_DeleteAttendance != null) CMS_DeleteAttendance.Visible = SelectedTaradod != null;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the Click event of the CMS_DeleteAttendance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void CMS_DeleteAttendance_Click(object sender, EventArgs e)
        {
            // The permission check runs before anything else. A user without TaradodDelete gets an
            // error box and nothing is touched.
            if (!UserAttendance.SelectedUser.AccessLevelSelf.Taradod.TaradodDelete)
            {
                FMessageBox.Show("متاسفانه شما مجوز حذف ندارید.", "حذف تردد",
                    FMessageBox.FMessageBoxButtons.OK, FMessageBox.FMessageBoxIcon.Error);
                return;
            }

            try
            {
                if (SelectedTaradod == null)
                    return;

                var clsTaradod = SelectedCoupleTaradod;
                var clsTaradod1 = SelectedTaradod;

                // Whether the record can be deleted is judged on the pair (SelectedCoupleTaradod).
                // If the pair is virtual, an error notification is shown and the delete is
                // refused.
                if (clsTaradod.IsTaradodVirtual)
                {
                    var strMessage = " [تردد مورد نظر از نوع] " + clsTaradod.TypeTaradod.GetDisplay() + " [می باشد. نمی توانید آنرا تغییر دهید]";
                    strMessage += "\n [تردد قبلی یا بعدی را بررسی نمائید]";
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, strMessage.GetTranslate());
                    return;
                }

                // A record with a non-positive Id is skipped without any message.
                if (clsTaradod1.Id <= 0) return;

                // The delete runs without cancellation. The grid is reloaded afterward, and only
                // then is the user-action log written. If the delete throws, neither the reload
                // nor the log happens.
                await clsTaradod1.DeleteAsync(CancellationToken.None);


                await ReloadGridAsync(true);

                // ReSharper disable once UseStringInterpolation
                var strDesc =
                        "[حذف یک تردد] : " + _clsPerson.FullName +
                        " [تاریخ] : " + clsTaradod1.DateTimeLogM.MiladiToCalture() +
                        " [ساعت] : " + clsTaradod1.DateTimeLogM.ToString("HH:mm") +
                        " [نوع تردد] : " + clsTaradod1.TypeTaradod.GetDisplay() +
                        " [شناسه دستگاه] : " + clsTaradod1.DeviceId_ +
                        " [کد سخت افزاری شخص] : " + clsTaradod1.PersonNo;

                // The log entry records the person name, date, time, type, device id and person
                // number, under the action key "Taradod.TaradodDelete".
                await LogUsers.RegisterNewLogAsync(ContextGuid, strDesc, "Taradod.TaradodDelete");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the Click event of the CMS_ChangeTypeTaradod control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void CMS_ChangeTypeTaradod_Click(object sender, EventArgs e)
        {
            // The status token is replaced before the permission check, so a click that is refused
            // still cancels earlier status work.
            _tokenStatuseTaradod?.Cancel();
            _tokenStatuseTaradod = new CancellationTokenSource();
            var token = _tokenStatuseTaradod.Token;

            // Changing a type is gated by the TaradodInsert permission, not by a separate update
            // permission.
            if (!UserAttendance.SelectedUser.AccessLevelSelf.Taradod.TaradodInsert)
            {
                FMessageBox.Show("متاسفانه شما مجوز ویرایش ندارید.", "ویرایش تردد",
                    FMessageBox.FMessageBoxButtons.OK, FMessageBox.FMessageBoxIcon.Error);
                return;
            }

            try
            {
                var selectedTaradod = SelectedTaradod;
                if (selectedTaradod == null) return;

                // A record whose IsVirtual is TaradodOmumi_Tardodinshift is refused here, before
                // any data is loaded.
                if (selectedTaradod.IsVirtual == SavedTaradodEnumType.TaradodOmumi_Tardodinshift)
                {
                    var strMessage = "[تردد مورد نظر از نوع] " + selectedTaradod.IsVirtual.GetDisplay() + " [می باشد. نمی توانید آنرا تغییر دهید]";
                    strMessage += "\n [تردد قبلی یا بعدی را بررسی نمائید]";
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, strMessage.GetTranslate());
                    return;
                }

                var selectedCoupleTaradod = SelectedCoupleTaradod;
                if (selectedCoupleTaradod == null) return;
                // The daily leave for this date and person is fetched. Its Id, or 0 when there is
                // none, is passed on to the shift lookups below.
                var clsMorakhasiDaily = await Morakhasidaily.GetAsync(ContextGuid, selectedTaradod.DateTimeLogM, _personId, token);

                if (selectedCoupleTaradod.IsTaradodVirtual)
                {
                    var strMessage = "[تردد مورد نظر از نوع] " + selectedTaradod.TypeTaradod.GetDisplay() + " [می باشد. نمی توانید آنرا تغییر دهید]";
                    strMessage += "\n [تردد قبلی یا بعدی را بررسی نمائید]";
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, strMessage.GetTranslate());
                    return;
                }

                // If the whole day's status is Morakhsi or Mission, the record's type cannot be
                // changed.
                if (((TaradodFullDet)SelectedRow).TaradodStatus == StatuseTaradodEnumType.Morakhsi ||
                    ((TaradodFullDet)SelectedRow).TaradodStatus == StatuseTaradodEnumType.Mission)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, ("[با توجه به اینکه وضعیت این روز مرخصی روزانه یا ماموریت روزانه می باشد امکان تغییر نوع تردد وجود ندارد]").GetTranslate());
                    return;
                }

                // Without a contract (_clsGharardad) no shift can be resolved, so the change is
                // refused.
                if (_clsGharardad == null)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error,
                        ("[با توجه به اینکه در این روز قرارداد ندارد امکان تغییر نوع تردد وجود ندارد]").GetTranslate());
                    return;
                }

                // The shift is resolved from the record's date, the contract and the person, using
                // the daily-leave Id found above.
                var clsShift = await TaradodFullDet.GetShiftAsync(ContextGuid, selectedTaradod.DateTimeLogM, _clsGharardad.ID, _personId, 
                           true, clsMorakhasiDaily?.Id ?? 0, null, token);

                if (clsShift == null)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, "[با توجه به اینکه در این روز شیفت تعریف نشده است امکان تغییر نوع تردد وجود ندارد]" + "\r\n" + ("بازه شیفت و بازه قرارداد را بررسی نمائید").GetTranslate());
                    return;
                }

                var clsShiftCoding = clsShift.ClsShiftCoding;

                // For TypeShift NightShift, the change is refused in two cases: when the record is
                // the day's first entry, or when the next column's text contains "00:00", meaning
                // the record has no partner.
                if (clsShiftCoding.TypeShift == TypeShiftEnumType.NightShift)
                {
                    if (selectedTaradod == ((TaradodFullDet) SelectedRow).CoupleTaradodCurrentDay[0].Vtaradod || DGrid[DGrid.CurrentCell.ColumnIndex + 1, DGrid.CurrentRow.Index].Value.ToString().Contains("00:00"))
                    {
                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, ("[با توجه به اینکه در شیفت شناور شروع و پایان شیفت مشخص نیست، امکان تغییر نوع تردد در شروع یا پایان ترددها را ندارید]").GetTranslate());
                        return;
                    }

                   
               }

                if (clsShiftCoding.TypeShift != TypeShiftEnumType.NightShift)
                {
                    // For other shift types, a record later than KhorojEnd or earlier than
                    // VorodEnd is refused, unless IsDayTatilInTaghvim is set on the shift.
                    if (selectedTaradod.DateTimeLogM > clsShiftCoding.KhorojEnd || selectedTaradod.DateTimeLogM < clsShiftCoding.VorodEnd)
                    {
                        if (!clsShift.IsDayTatilInTaghvim)
                        {
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, ("[این تردد خارج از بازه شیفت است و نمیتوانید نوع آنرا تغییر دهید ]").GetTranslate());
                            return;
                        }
                    }
                }

                // The start of the time range comes from the clicked cell's text and the end from
                // the next column. An empty value becomes "00:00" so the checks below always have
                // text.
                var strTimeSh = DGrid[DGrid.CurrentCell.ColumnIndex, DGrid.CurrentRow.Index].Value?.ToString();

                if (string.IsNullOrEmpty(strTimeSh))
                    strTimeSh = "00:00";

                var strTimeSh2 = DGrid[DGrid.CurrentCell.ColumnIndex + 1, DGrid.CurrentRow.Index].Value?.ToString();

                if (string.IsNullOrEmpty(strTimeSh2))
                    strTimeSh2 = "00:00";

                // Leave and mission options are offered only when the record is at or after the
                // shift's Vorod time.
                var showVacationMission = selectedTaradod.DateTimeLogM >= clsShiftCoding.Vorod;

                // For the day's first entry at or after Vorod, the range is reset to run from
                // Vorod to the record's time. For example, with Vorod 08:00 and the record at
                // 09:15, the range becomes "08:00" to "09:15".
                if (selectedTaradod == ((TaradodFullDet) SelectedRow).CoupleTaradodCurrentDay[0].Vtaradod && showVacationMission)
                {
                    strTimeSh2 = strTimeSh;
                    strTimeSh = clsShiftCoding.Vorod.ToString("HH:mm");
                }

                // A missing end time is replaced by the shift's Khoroj time.
                if (strTimeSh2.Contains("00:00"))
                    strTimeSh2 = clsShiftCoding.Khoroj.ToString("HH:mm");

                // Both values are cut to "HH:mm", which needs at least five characters of text.
                strTimeSh = strTimeSh.Substring(0, 5);
                strTimeSh2 = strTimeSh2.Substring(0, 5);

                // Because both strings are zero-padded "HH:mm", an ordinal string comparison
                // orders them as times. For example, "17:30" against "16:00" gives a positive
                // result, so the change is refused.
                var compareTime = string.CompareOrdinal(strTimeSh.Substring(0, 5), strTimeSh2.Substring(0, 5));

                if (compareTime > 0)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, ("احتمالا تردد مورد نظر بعد از پایان شیفت است. لذا امکان تغییر وضعیت وجود ندارد").GetTranslate());
                    return;
                }


                // The decision form receives the record's current calculate type and
                // vacation/mission type, the chosen time range and the shift. Its option flags are
                // then narrowed by the checks below.
                var frm = new FrmGetDecision(ContextGuid, selectedTaradod.TypeTaradod, selectedTaradod.TypeTaradodVacationOrMission,
                    strTimeSh, strTimeSh2, clsShift) { ShowVacation = showVacationMission, ShowMission = showVacationMission };

                // When the pair's entry is TaradodOmumi_Tardodinshift and the selected record is
                // that pair's exit, the night-work and shift-work options are hidden.
                if(selectedCoupleTaradod.Vtaradod.IsVirtual == SavedTaradodEnumType.TaradodOmumi_Tardodinshift && selectedCoupleTaradod.Ktaradod.DateTimeLogM == selectedTaradod.DateTimeLogM)
                    frm.ShowNightWork = frm.ShowShiftWork = false;

                // This check applies when the selected record is the entry of its pair but not the
                // day's first entry. The previous record's shift is then compared: if both shifts
                // start at the same time and the record's current types are none of the four
                // listed, leave and mission are hidden.
                if (selectedTaradod.DateTimeLogM == selectedCoupleTaradod.Vtaradod.DateTimeLogM && selectedTaradod != ((TaradodFullDet)SelectedRow).CoupleTaradodCurrentDay[0].Vtaradod)
                {
                    var oneBackLogOn = SelectedTaradodOneBack;

                    var clsBackShift = await TaradodFullDet.GetShiftAsync(ContextGuid, oneBackLogOn.DateTimeLogM, _clsGharardad.ID, _personId,
                        true, clsMorakhasiDaily?.Id ?? 0, null, token);

                    if (clsBackShift.ClsShiftCoding.StartShiftTime == clsShift.ClsShiftCoding.StartShiftTime && selectedTaradod.TypeTaradodVacationOrMission != TypeTaradodEnumType.EstefadeAzEzafeKari_Tashviqi && selectedTaradod.TypeTaradodVacationOrMission != TypeTaradodEnumType.EstefadeAzMorakhasi_Tashviqi && selectedTaradod.TypeTaradod != TypeTaradodEnumType.KarKardWithMorakhasi && selectedTaradod.TypeTaradod != TypeTaradodEnumType.LatKarDarGhasrEstehghaghi)
                    {
                        frm.ShowVacation = frm.ShowMission = false;
                    }
                }

             await frm.ShowAsync(this);

                // A cancelled dialog, or a record without a positive Id, ends the handler with no
                // save and no reload.
                if (frm.DialogResult != DialogResult.OK || selectedTaradod.Id <= 0) return;

                        // A pair whose entry is carried over is still blocked, but only when the
                        // chosen calculate type is one of the four Barkht_ types; any other choice
                        // on such a pair is allowed.
                        var isVirtual = selectedCoupleTaradod.Vtaradod.IsVirtual == SavedTaradodEnumType.TaradodOmumi_Tardodinshift;
                        if (isVirtual)
                        {
                            isVirtual = frm.TypeTaradodCalculateSelected == TypeTaradodEnumType.Barkht_Jaryan || frm.TypeTaradodCalculateSelected == TypeTaradodEnumType.Barkht_Mamoriat || frm.TypeTaradodCalculateSelected == TypeTaradodEnumType.Barkht_Mamoriat_KhareajEz_Shahr || frm.TypeTaradodCalculateSelected == TypeTaradodEnumType.Barkht_Mamoriat_Shahri;
                        }

                        if (isVirtual)
                        {
                            var strMessage = "[این جفت تردد از نوع انتقال از روز قبل می باشد]";
                            strMessage += "\n";
                            strMessage += "[جهت تغییر نوع این تردد (به جز مرخصی یا ماموریت) بایستی تردد ورود آخرین جفت تردد روز قبل را تغییر دهید]";
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, strMessage.GetTranslate());
                            return;
                        }

                
                        // The save and the log happen only when the person is loaded. Without a
                        // person the grid is reloaded but nothing is saved.
                        if (_clsPerson != null)
                        {
                            // The description is built before the new types are assigned, so it
                            // captures the old values; each changed type adds its own "from … to
                            // …" clause.
                            var xdesc = "[ویرایش نوع تردد : جناب ] " + _clsPerson.CodeTafsil + " : " + _clsPerson.FullName + " [InDate] : " + selectedTaradod.DateTimeLogM.MiladiToCalture() + "  [و در ساعت] : " + selectedTaradod.DateTimeLogM.ToString("HH:mm");


                            if (selectedTaradod.TypeTaradod != frm.TypeTaradodCalculateSelected)
                            {
                                xdesc += " از " + selectedTaradod.TypeTaradod + " به " + frm.TypeTaradodCalculateSelected + " تغییر کرد";
                            }

                            if (selectedTaradod.TypeTaradodVacationOrMission != frm.TypeTaradodVacationOrMissionSelected)
                            {
                                xdesc += " از " + selectedTaradod.TypeTaradodVacationOrMission + " به " + frm.TypeTaradodVacationOrMissionSelected + " تغییر کرد";
                            }

                            selectedTaradod.TypeTaradodVacationOrMission = frm.TypeTaradodVacationOrMissionSelected;
                            selectedTaradod.TypeTaradod = frm.TypeTaradodCalculateSelected;

                            // The record is saved with the tag "rptTaradodFullDet1" and then
                            // logged under "Taradod.TaradodUpdate".
                            await selectedTaradod.SaveAsync("rptTaradodFullDet1");

                            await LogUsers.RegisterNewLogAsync(ContextGuid, xdesc, "Taradod.TaradodUpdate");
                        }


                        await ReloadGridAsync(true);
                    }
            catch (Exception ex)
            {
                // Errors from this handler go to WebErrorLog, not to the Serilog logger the other
                // handlers use.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        ///     Handles the Click event of the CMS_Morakhasi_Daily control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private async void CMS_Morakhasi_Daily_Click(object sender, EventArgs e)
        {
            try
            {
                // Without the vacation permission, a message box is shown and no form opens.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
                {
                    FMessageBox.Show("این سطح از نرم افزار دسترسی لازم برای ثبت مرخصی را ندارد");
                    return;
                }

                if (SelectedRow == null) return;

                // The year is the first four characters of the row's date in the local calendar.
                // The leave form then covers that whole year, from month 01 day 01 to the last day
                // of month 12 as given by Calendar.EndDayOfMonth.
                var year = Int32.Parse(((TaradodFullDet)SelectedRow).DateM.MiladiToCalture().Substring(0, 4));
                var startDate = $"{year}/01/01".CalendarToMiladi();
                var endDate = $"{year}/12/{Calendar.EndDayOfMonth(12, year)}".CalendarToMiladi();

                // The leave form is limited to this one person. It is disposed after closing, and
                // the grid is reloaded whatever the dialog result.
                var frmMor = new FrmMorakhasiDailyMain(ContextGuid, _font, new List<int> { _clsPerson.Id }, startDate, endDate, "", false);
                await frmMor.ShowAsync(this);
                frmMor.Dispose();

                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



        }

        /// <summary>
        /// Handles the Click event of the CMS_GharadadList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void CMS_GharadadList_Click(object sender, EventArgs e)
        {
            try
            {
                // The contract list reloads the grid only when it closes with OK; it is disposed
                // afterward in either case.
                var frm = new FrmGharardadList(ContextGuid, _font);
                var result = await frm.ShowAsync(this);

                if (result == DialogResult.OK)
                    await ReloadGridAsync(true);

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Opens the shift list modally without an owner window, disposes it, then always reloads
        /// the grid, since shift definitions affect every row.
        /// </summary>
        private async void CMS_ShiftList_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmShiftMain(ContextGuid, _font, false);
                frm.ShowDialog();
                frm.Dispose();

                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the person form for the current person. On OK the person is reloaded first, so the
        /// grid reload that follows starts from the refreshed _clsPerson.
        /// </summary>
        private async void CMS_PersonInfo_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmPersonel(ContextGuid, _clsPerson, _font, false);

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    await LoadClsPersonAsync(_clsPerson.Id);
                    await ReloadGridAsync(true);
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region *** Event Buttons ***

        /// <summary>
        /// Opens the overtime entry form for the current row's date. The grid is reloaded only when
        /// the form returns OK and a current row still exists.
        /// </summary>
        private async void CMEK_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmATT_TaradodDet(ContextGuid, EN_TypeAtt.EzaferKar, _clsPerson,CurrentRowDate);


                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                if (DGrid.CurrentRow == null) return;

           
                // The update token is replaced before the reload, which cancels any earlier update
                // work still using the old token.
                _tokenUpdateTaradodFull?.Cancel();
                _tokenUpdateTaradodFull = new CancellationTokenSource();
                var tokenShift = _tokenUpdateTaradodFull.Token;


                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Works like the overtime handler but opens the shortfall (KasrKar) entry form, reloading
        /// only on OK with a current row.
        /// </summary>
        private async void CMKK_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmATT_TaradodDet(ContextGuid, EN_TypeAtt.KasrKar, _clsPerson, CurrentRowDate);


                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                if (DGrid.CurrentRow == null) return;


                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Works like the overtime handler but opens the mission entry form, reloading only on OK
        /// with a current row.
        /// </summary>
        private async void CMMission_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmATT_TaradodDet(ContextGuid, EN_TypeAtt.Mission, _clsPerson, CurrentRowDate);


                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                if (DGrid.CurrentRow == null) return;


                await ReloadGridAsync(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
