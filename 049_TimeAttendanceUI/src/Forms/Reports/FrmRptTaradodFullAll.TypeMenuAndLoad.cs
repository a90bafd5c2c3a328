/*
 * Context-menu handlers on a report form that lists one day of records per person, plus the
 * loading pipeline that fills its grid. Most handlers check an access level, open a dialog for the
 * selected person or row, and then call LoadData, either on OK or unconditionally once the dialog
 * closes. LoadData cancels any load still running and starts LoadDataAsync_ on the thread pool
 * behind a Waiter. That load fetches the persons, builds _clsTaradodFull and hooks its events. It
 * then runs FillDataAsync, which filters by the search box, numbers the rows, binds up to 1000 of
 * them on the UI thread and sets up the grid, and then calculates the summary. The fields
 * _listData, _filteredItems and _bindedData hold each stage of that pipeline, and _enableEvents is
 * false while they are being replaced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.EventArgs.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Person;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Properties;
using TimeAttendanceUI.Salary.Shift;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

    public partial class FrmRptTaradodFullAll : BaseForm
    {
        #region events
        /// <summary>
        /// Changes the type of the selected record. It needs the TaradodDelete permission, a record
        /// that is not Normal1, a shift on that date, and a record time no later than the shift's
        /// KhorojEnd. FrmGetDecision then picks the new types, and the record is saved, the grid
        /// reloaded and the change logged. Because the method is async void, every failure is
        /// caught and logged here instead of reaching the caller.
        /// </summary>
        private async void CMS_ChangeTypeTaradod_Click(object sender, EventArgs e)
        {
            try
            {
                //تغییر نوع تردد
                if (UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete == false)
                {
                    FMessageBox.Show("شما مجوز این عملیات را ندارید");
                    return;
                }
                if (SelectedTaradod == null)
                    return;
                // Normal1 records only get an error message, and nothing is changed.
                if (SelectedTaradod.IsVirtual == SavedTaradodEnumType.Normal1)
                    Utility.MessageBoxShowError("[تردد مورد نظر از نوع] " + SelectedTaradod.TypeTaradod.GetDisplay() + " [ می باشد و نمی توانید آنرا تغییر دهید]" + "\n [تردد قبلی یا بعدی را بررسی نمائید]",
                        ContextGuid);
                else
                {
                    // The shift lookup uses the row's contract, person and
                    // CalcEkWhenHasVacationOrMission setting, and passes 0 when the row has no
                    // Morakhasi.
                    var shift = await TaradodFullDet.GetShiftAsync(ContextGuid, SelectedTaradod.DateTimeLogM,
                        SelectedRow.Contract.ID, SelectedRow.PersonInfo.Id,
                        SelectedRow.Setting.CalcEkWhenHasVacationOrMission, SelectedRow.Morakhasi?.Id ?? 0, null);

                    if (shift == null)
                    {
                        FMessageBox.Show("با توجه به اینکه شیفت ندارد تغییر نوع تردد بی مفهوم است");
                        return;
                    }

                    // The only bound checked is the shift's KhorojEnd; an earlier record passes on
                    // to the dialog.
                    if (SelectedTaradod.DateTimeLogM > shift.ClsShiftCoding.KhorojEnd)
                        FMessageBox.Show("این تردد خارج از بازه شیفت است و نمی توانید نوع آنرا تغییر دهید");
                    else
                    {
                        // نوع فعالیت تردد
                        {
                            var fromTime = SelectedTaradod.DateTimeLogM.ToString("HH:mm");
                            // The end of the offered range is the text of the cell one column to
                            // the right of the current cell, cut to five characters, so "14:30:00"
                            // becomes "14:30".
                            var toTime = DGrid[DGrid.CurrentCell.ColumnIndex + 1, DGrid.CurrentRow.Index].Value
                                      .ToString()
                                      .Substring(0, 5);

                            // For the first record of the day, arriving after VorodEnd, the range
                            // becomes the shift's Vorod up to the record time. For example, Vorod
                            // 08:00, VorodEnd 08:15 and a record at 09:10 give 08:00–09:10.
                            if (SelectedTaradod == SelectedRow.CoupleTaradodCurrentDay[0].Vtaradod &&
                                SelectedTaradod.DateTimeLogM > shift.ClsShiftCoding.VorodEnd)
                            {
                                toTime = fromTime;
                                fromTime = shift.ClsShiftCoding.Vorod.ToString("HH:mm");
                            }

                            // The vacation option is shown only when the record falls after
                            // VorodEnd, the same test used for the late-first-record case.
                            var frm = new FrmGetDecision(ContextGuid, SelectedTaradod.TypeTaradod,
                                SelectedTaradod.TypeTaradodVacationOrMission,
                                fromTime, toTime, shift)
                            {
                                ShowVacation = SelectedTaradod.DateTimeLogM > shift.ClsShiftCoding.VorodEnd
                            };

                            await frm.ShowAsync(this);
                            if (frm.DialogResult != DialogResult.OK) return;
                            // The log text is built before the new values are assigned, so it
                            // still reads the old types; each "from … to …" part is added only
                            // when that type actually changed.
                            var xdesc = "[ویرایش نوع تردد : جناب ]" +
                                        SelectedRow.CodeTafsil + " : " + SelectedRow.FullName +
                                        " [InDate] : " + PacketParser.Calendar.MiladiToCalture(SelectedTaradod.DateTimeLogM) +
                                        "  [و در ساعت] : " +
                                        SelectedTaradod.DateTimeLogM.ToString("HH:mm");
                            if (SelectedTaradod.TypeTaradod != frm.TypeTaradodCalculateSelected)
                            {
                                xdesc += " از " + SelectedTaradod.TypeTaradod + " به " +
                                         frm.TypeTaradodCalculateSelected + " تغییر کرد";
                            }

                            if (SelectedTaradod.TypeTaradodVacationOrMission !=
                                frm.TypeTaradodVacationOrMissionSelected)
                            {
                                xdesc += " از " +
                                         SelectedTaradod.TypeTaradodVacationOrMission.ToString() +
                                         " به " +
                                         frm.TypeTaradodVacationOrMissionSelected.ToString() + " تغییر کرد";
                            }

                            {
                                // Both selected types are written back even when unchanged.
                                SelectedTaradod.TypeTaradodVacationOrMission =
                                    frm.TypeTaradodVacationOrMissionSelected;
                                SelectedTaradod.TypeTaradod = frm.TypeTaradodCalculateSelected;
                            }

                            // Passing a new CancellationToken() means the save cannot be
                            // cancelled.
                            await SelectedTaradod.SaveAsync("rptTaradodFullDet2", new CancellationToken());

                            // LoadData only starts a background reload and returns, so the log
                            // entry below is written while the grid may still be loading.
                            LoadData();

                            await LogUsers.RegisterNewLogAsync(ContextGuid, xdesc,
                                "تغییر نوع تردد در فرم گزارش تردد یک روز خاص", SelectedRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Adds a daily Morakhasi for the selected row's date. It is allowed only with the
        /// VacationMain access level and only when the row's computed status is Gheybat. The grid
        /// is reloaded only when the dialog returns OK.
        /// </summary>
        private async void CMS_InsertMorakhasi_Click(object sender, EventArgs e)
        {
            try
            {
                //ثبت مرخصی
                if (UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain == false)
                {
                    FMessageBox.Show("این سطح از نرم افزار دسترسی لازم برای ثبت مرخصی را ندارد");
                    return;
                }

                if (SelectedRow == null)
                    return;

                // The status is computed asynchronously for the row, so any other status ends here
                // with a message.
                if (await SelectedRow.GetStatuseTaradodAsync(new CancellationToken()) !=
                    StatuseTaradodEnumType.Gheybat)
                {
                    FMessageBox.Show("درج مرخصی روزانه صرفا روی روزهایی که وضعیت تردد آنها، غیبت می باشد امکان پذیر است");
                    return;
                }

                var frmMorakhasi = new FrmMorakhasiDaily(ContextGuid,
                    SelectedRow.DateM,
                    PersonId);


                DialogResult result = await frmMorakhasi.ShowAsync(this);
                if (result == DialogResult.OK)
                {

                    LoadData();
                }

                // The dialog is disposed after the reload has been started, whatever the dialog
                // result was.
                frmMorakhasi.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the daily Morakhasi list for the current person, covering the whole current year
        /// of the calendar used by MiladiToCalture. The grid is reloaded after the dialog closes,
        /// whatever its result.
        /// </summary>
        private async void CMS_Morakhasi_Daily_Click(object sender, EventArgs e)
        {
            try
            {
                if (UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain == false)
                {
                    FMessageBox.Show("این سطح از نرم افزار دسترسی لازم برای ثبت مرخصی را ندارد");
                    return;
                }

                // The year is the first four characters of today's date converted with
                // MiladiToCalture, so a converted string shaped "YYYY/MM/DD" yields YYYY.
                var shortDate = int.Parse(PacketParser.Calendar.MiladiToCalture(DateTime.Now).Substring(0, 4));
                var dateFrom = ($"{shortDate}/01/01").CalendarToMiladi();
                // The range runs from day 1 of month 1 to the last day of month 12, with that last
                // day taken from EndDayOfMonth for the same year.
                var dateTo =
                    ($@"{shortDate}/12/{PacketParser.Calendar.EndDayOfMonth(
                        (short)12, shortDate)}").CalendarToMiladi();
                // The person list holds only PersonId, so the dialog is limited to the person
                // shown on this form.
                var frmMor = new FrmMorakhasiDailyMain(ContextGuid, _font, new List<int>() { PersonId }, dateFrom, dateTo, "", false);
                await frmMor.ShowAsync(this);
                frmMor.Dispose();
                LoadData();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the contract list and reloads unconditionally once it closes, because the dialog
        /// result is not checked.
        /// </summary>
        private async void CMS_GharadadList_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmGharardadList(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the shift list and, like the contract list, reloads unconditionally after it
        /// closes.
        /// </summary>
        private async void CMS_ShiftList_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmShiftMain(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Loads the person by PersonId, opens the person form, and reloads only when that form
        /// returns OK.
        /// </summary>
        private async void CMS_PersonInfo_Click(object sender, EventArgs e)
        {
            try
            {
                var inUser = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmPersonel(ContextGuid, inUser, _font, false);
                DialogResult result = await frm.ShowAsync(this);
                if (result == DialogResult.OK)
                {
                    LoadData();
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the detail form in EzaferKar mode for the current person and CurrentRowDate, and
        /// reloads only when it returns OK. The handlers below follow the same steps and differ
        /// only in the EN_TypeAtt value they pass.
        /// </summary>
        private async void CMEK_Click(object sender, EventArgs e)
        {
            try
            {


                // The local copy holds the same value that is passed to GetByPersonIdAsync
                // straight from ContextGuid.
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.EzaferKar, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using KasrKar.
        /// </summary>
        private async void CMKK_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.KasrKar, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using Mission.
        /// </summary>
        private async void CMMission_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.Mission, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using Vacation.
        /// </summary>
        private async void CMVacation_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.Vacation, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using Friday.
        /// </summary>
        private async void CMFriday_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.Friday, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using NobatKari1.
        /// </summary>
        private async void CMSNobatkari1_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.NobatKari1, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using NobatKari2.
        /// </summary>
        private async void CMSNobatkari2_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.NobatKari2, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using NobatKari3.
        /// </summary>
        private async void CMSNobatkari3_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.NobatKari3, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using Absent.
        /// </summary>
        private async void CMAbsent_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.Absent, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as CMEK_Click, using Night.
        /// </summary>
        private async void CMNight_Click(object sender, EventArgs e)
        {
            try
            {
                var contextGuid = ContextGuid;
                var person = await Person.GetByPersonIdAsync(ContextGuid, PersonId, new CancellationToken());
                var frm = new FrmATT_TaradodDet(contextGuid, EN_TypeAtt.Night, person, CurrentRowDate);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Metods

        /// <summary>
        /// Starts a reload without waiting for it. Cancelling the previous source makes an earlier
        /// load stop at its next token check, so only the newest call fills the grid. Task.Run
        /// moves the work off the UI thread, and the Waiter shows a message while that task runs.
        /// </summary>
        void LoadData()
        {
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                _ = new Waiter("بارگذاری داده...", this, Task.Run(() => LoadDataAsync_(token)));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Runs the load off the UI thread. After every await, the form may have been closed or a
        /// newer LoadData may have cancelled this token, so each stage checks both and returns
        /// quietly. Cancellation exceptions are swallowed, and other errors are logged.
        /// </summary>
        private async Task LoadDataAsync_(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // A null result ends the load early and leaves the previous grid contents in
                // place.
                var persons = await Person.GetAllAsync(ContextGuid, _personIDs, true, token);

                if (persons == null)
                    return;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The instance is built for _date with the summary calculation turned on; it
                // replaces the shared field before the grid is filled.
                _clsTaradodFull = await TaradodFull.CreateAsync(ContextGuid, false,
                    persons, _date, calcSummeryTaradod: true, token: token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The two handlers are attached to each newly created instance, before the grid is
                // filled.
                _clsTaradodFull.OnProcced += _cls_OnProcced;
                _clsTaradodFull.OnSummeryUpdate += _cls_OnSummeryUpdate;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                await FillDataAsync(token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The summary is calculated only after the grid has been filled, so the rows can
                // appear before the summary totals do.
                await _clsTaradodFull.CalcSummeryTaradodFullDataAsync(token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Builds the display list and binds it. _enableEvents is false while the data is replaced
        /// and becomes true only at the end of a full run, so an early return or an exception
        /// leaves it false. Cancellation is rethrown as is; other errors are logged and rethrown to
        /// LoadDataAsync_, which logs them again.
        /// </summary>
        private async Task FillDataAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _enableEvents = false;

                // SetConditionAsync reduces the full result to the rows that match the chosen
                // _statuseTaradod.
                _clsTaradodFullForDisplay = await _clsTaradodFull.SetConditionAsync(_statuseTaradod, token);

                _listData = _clsTaradodFullForDisplay.ListTaradodDets;

                // The filter below works on a copy, so _listData keeps every displayed row, and
                // GroupEdit reads from that list.
                _filteredItems = _listData.ToList();

                // Each space-separated word must match the name or the code, so the words combine
                // with AND. For example, "ali 12" keeps rows whose name contains "ali" and whose
                // name or code contains "12".
                if (!string.IsNullOrEmpty(TxtSearch.Text.Trim()))
                {
                    var fixString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                    if (fixString != "")
                    {
                        var splitString = fixString.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        foreach (var item in splitString)
                        {
                            _filteredItems = _filteredItems.Where(p => p.FullName.Contains(item) || p.CodeTafsil.ToString().Contains(item)).ToList();
                        }
                    }
                }

                // Only the first 1000 filtered rows are bound to the grid.
                _bindedData = _filteredItems.Take(1000).ToSortableBindingList();

                // Numbering runs from 1 over all filtered rows in filter order, not only the 1000
                // that are bound.
                var i = 1;
                foreach (var detView in _filteredItems)
                {
                    detView.Index = i++;
                }

                // Waits in 100 ms steps until the window handle exists, because BeginInvoke needs
                // it. The loop always waits at least once, and it exits if the form is disposed or
                // the load is cancelled.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                } while (IsHandleCreated == false);

                // BeginInvoke posts the assignment to the UI thread without waiting for it, so
                // grid setup below can begin before the new DataSource is in place.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        taradodFullDetViewBindingSource.DataSource = _bindedData;
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                await InitGridAsync();

                // The summary handler is called once directly, with the same token, so the summary
                // view refreshes for the new data.
                _cls_OnSummeryUpdate(this, new AttendanceReportSummeryEventArgs(token));

                _enableEvents = true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Sets up the grid columns, then the cell colors, then the tooltips, in that order. A
        /// newer call cancels the token of the previous setup, and errors are logged through
        /// StartLog instead of being rethrown.
        /// </summary>
        private async Task InitGridAsync()
        {
            try
            {
                _loadGridToken?.Cancel();
                _loadGridToken = new CancellationTokenSource();
                var token = _loadGridToken.Token;

                await SetDgridCollumnsAsync(token);
                await SetDgridCellColorsAsync(token);
                await SetDgridToolTipsAsync(token);
            }
            catch (Exception ex)
            {
                ex.StartLog("");
            }
        }

        /// <summary>
        /// Shows the default Resources.Person image first, so a missing file leaves that
        /// placeholder in place. StretchImage is applied only when a file is found. Image.FromFile
        /// keeps the file open for as long as the image is in use.
        /// </summary>
        void LoadPicture(string fileName)
        {
            try
            {
                PicPerson.Image = Resources.Person;
                if (!File.Exists(fileName))
                    return;

                PicPerson.SizeMode = PictureBoxSizeMode.StretchImage;
                PicPerson.Image = Image.FromFile(fileName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Adds one hand-entered record at a chosen time for each selected person. The checked rows
        /// come from _listData, not from the search-filtered list. With no checked rows, a
        /// notification is shown and nothing opens. The dialog returns the codes to act on and the
        /// new time, and the grid reloads once after all saves.
        /// </summary>
        private async void GroupEdit(int colIndex, CancellationToken token = default)
        {
            List<EditGrouply> list = new List<EditGrouply>();
            try
            {
                foreach (var item in _listData.Where(p => p.IsChecked))
                {
                    list.Add(new EditGrouply
                    {
                        CodeTafsil = item.CodeTafsil,
                        FullName = item.FullName,
                        DateSh = item.DateSh
                    });
                }

                if (list.Count <= 0)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.DidNotSelectAnyOne,
                        "[اشخاص مورد نظر را انتخاب نمائید]");
                    return;
                }

                FRMEditTaradodGrouply frmEditTaradodGrouply = new FRMEditTaradodGrouply(ContextGuid, list, Lbldate.Text);
                await frmEditTaradodGrouply.ShowAsync(this);
                if (frmEditTaradodGrouply.DialogResult == DialogResult.OK && frmEditTaradodGrouply.SelectedCodeTafsil.Count > 0)
                {
                    foreach (var codeTafsil in frmEditTaradodGrouply.SelectedCodeTafsil)
                    {
                        // Each returned code maps to its first matching row in _listData; codes
                        // with no match are skipped.
                        var f = _listData.FirstOrDefault(p => p.CodeTafsil == codeTafsil);
                        if (f != null)
                        {
                            // The new record is a hand-entered Regular entry on the report date at
                            // the chosen time. Device and traffic fields are copied from the row's
                            // first entry of the day, and left at their defaults when the day has
                            // no entry.
                            var first = f.CoupleTaradodCurrentDay.FirstOrDefault()?.Vtaradod;
                            // The time text is parsed onto the report date, so "07:45" gives 07:45
                            // on _date. A text that cannot be parsed throws, which stops the
                            // remaining saves, and the error is logged. PersonId falls back to 0
                            // when the row has no PersonInfo.
                            var logon = new LogOnPersonel(ContextGuid)
                            {
                                DateTimeLogM = _date.Date.Add(TimeSpan.Parse(frmEditTaradodGrouply.NewTime)),
                                DeviceId_ = first?.DeviceId_ ?? default,
                                PersonId = f.PersonInfo?.Id ?? 0,
                                IsVirtual = SavedTaradodEnumType.HandEnter,
                                TypeTaradodVacationOrMission = TypeTaradodEnumType.Regular,
                                TypeTaradod = TypeTaradodEnumType.Regular,
                                DeviceSerial_ = first?.DeviceSerial_,
                                DeviceNo = first?.DeviceNo ?? default,
                                TrafficId = first?.TrafficId ?? default,
                                PersonNo = first?.PersonNo ?? default
                            };
                            // The records are saved one at a time, in the order of the returned
                            // codes.
                            await logon.SaveAsync(ContextGuid, token);
                        }
                    }
                    // The reload happens only when the dialog returned OK with at least one code.
                    LoadData();
                }
                // Close runs after the dialog on every path that does not throw, whatever its
                // result.
                frmEditTaradodGrouply.Close();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion
       

    }
}
