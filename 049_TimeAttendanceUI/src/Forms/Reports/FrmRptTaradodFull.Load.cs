/*
 * Sets up the full attendance report form when it loads. It closes at once for a user without the
 * personnel attendance report permission. Otherwise it enables context-menu items and buttons from
 * that user's merged access levels and applies one shared time format to the time grids. It then
 * defaults the selected row to the first date, loads the person record if only an id is known, and
 * reloads the grid before building the menu strip. Any exception from these steps, including ones
 * raised after an await, is logged rather than thrown.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Assistance.Formatters;
using PacketParser;
using Serilog;
using TimeAttendanceDAL.Dal.User;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmRptTaradodFull : BaseForm
    {
        private async void FrmRptTaradodFull_Load(object sender, EventArgs e)
        {
            try
            {
                // Permission gate: without this flag nothing else runs, so the key handler, grid
                // styles and data load are never set up on a form that is closing.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnel)
                {
                    Close();
                    return;
                }
                // The handler is attached only after the permission check, so a rejected form
                // never subscribes.
                KeyDown += RPTTaradod_Full_KeyDown;
                _clsColor = new ColorDet();
                CMS_DeleteAttendance.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete;
                CMS_Morakhasi_Daily.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                CMS_GharadadList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain;
                CMS_ShiftList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftMain;
                CMFriday.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkHoliday;
                CMSNobatkari1.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMSNobatkari2.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMSNobatkari3.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMNight.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkNight;
                CMS_ChangeTypeTaradod.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodEditManagement;
                // Both conditions must hold, so the bill price button also follows whatever
                // enabled state btnBack already has at this point.
                Btnfish.Enabled = btnBack.Enabled && UserAttendance.SelectedUser.AccessLevelMerg.BillPrice.BillPriceMain;
                EditManagementToolStripMenuItem.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodEditManagement;
                // One style instance is built and assigned to every time grid below, so they all
                // format values through TimeSpanFormatter with the "hhmm" pattern, centred.
                var dataGridViewCellStyle = new DataGridViewCellStyle
                {
                    FormatProvider = new TimeSpanFormatter(),
                    Format = "hhmm",
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                };
                DG_ShiftTime.DefaultCellStyle = dataGridViewCellStyle;
                DG_Hozor.DefaultCellStyle = dataGridViewCellStyle;
                DG_EzafeKar.DefaultCellStyle = dataGridViewCellStyle;
                DG_KasreKar.DefaultCellStyle = dataGridViewCellStyle;
                DG_V1Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V2Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V3Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V4Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V5Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V6Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V7Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_V8Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K1Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K2Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K3Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K4Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K5Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K6Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K7Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_K8Time.DefaultCellStyle = dataGridViewCellStyle;
                DG_EzafeKar.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_KasreKar.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaEzafeKarTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaKasreKarTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaMissionTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaVacationTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaFridayTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaNightTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // A row chosen before loading is kept; only an unset value falls back to _date1.
                if (!_rowSelected.HasValue)
                    _rowSelected = _date1;
                // The person is fetched only when no record was supplied and the id is positive;
                // with an id of zero or less, _clsPerson stays null.
                if (_clsPerson == null && _personId > 0)
                    await LoadClsPersonAsync(_personId);
                // ReloadGridAsync gets true only when no report data exists yet, and false when
                // ClsTaradodFull was already set.
                if (ClsTaradodFull == null)
                    await ReloadGridAsync(true);
                else
                    await ReloadGridAsync(false);
                // Runs only after the awaited reload has finished, so the menu strip is built once
                // the grid data is in place.
                InitMenuStripItems();
            }
            catch (Exception ex)
            {
                // Serilog records the exception with an empty message template; the form stays
                // open with whatever setup had completed before the failure.
                Log.Error(ex, "");
            }
        }
    }
}
