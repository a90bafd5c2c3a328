/*
 * Builds a per-person attendance summary grid for a date range and prints it in two layouts.
 * OnLoad checks the user's report permission, then starts LoadDataAsync on the thread pool.
 * LoadDataAsync creates one TaradodFull per person with bounded concurrency, while
 * UpdateProgressAsync advances the progress bar as each person's completion source finishes.
 * Binding the sorted list to the grid raises CurrentChanged, which starts BindFishAsync to show
 * the latest fish for the selected row. Printing reads each row from both _listTaradodFulls and
 * the grid cells, so the two must stay index-aligned. Every background step checks IsDisposed and
 * its token before touching controls and marshals UI work through Invoke or BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.View.Taradod;
using static PacketParser.Time;
using static PacketParser.Calendar;
using PacketParser.Attendance.Entities;
using TimeAttendanceDAL.Dal.Reports;
using FormCustom.Cache;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    public partial class FrmRptManage : BaseForm
    {
        /// <summary>
        /// Set at the very start of Dispose, so background loops that poll IsDisposed stop before
        /// the base form is torn down.
        /// </summary>
        private bool _isDisposed;
        private Font? _font;
        private DateTime _dateM1;
        private DateTime _dateM2;
        /// <summary>
        /// Null or empty means every person returned by Person.GetAllAsync; LoadDataAsync then
        /// replaces it with those ids.
        /// </summary>
        private List<int> _personIDs;
        /// <summary>
        /// The sorted result of LoadDataAsync and the grid's data source; the print builders index
        /// it by grid row number.
        /// </summary>
        public SortableBindingList<TaradodFull>? _listTaradodFulls { get; set; }
        /// <summary>
        /// Reads the hidden personIDDG cell of the current row; returns 0 when the grid is empty or
        /// has no current row, so Enter opens the daily report with id 0 in that case.
        /// </summary>
        public int PersonId
        {
            get
            {
                return DGrid.RowCount > 0 && DGrid.CurrentRow != null
                    ? PacketParser.Utilities.ParseToInt(DGrid[personIDDG.Index, DGrid.CurrentRow.Index].Value.ToString())
                    : 0;
            }
        }
        /// <summary>
        /// Combines the local flag with the base state, so a dispose that is still in progress
        /// already counts as disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// One source shared by loading and printing; OnLoad and BtnPrint_Click each cancel and
        /// replace it, and Dispose cancels and disposes it.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new();
        private CancellationTokenSource TokenLoad = new();

        /// <summary>
        /// Only stores its inputs; no data is read until OnLoad. Exceptions are logged, not
        /// rethrown, so a failure here still yields a form object.
        /// </summary>
        public FrmRptManage(string contextGuid, Font font, List<int> personIDs, DateTime date1, DateTime date2)
            : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                // The grid font is applied after InitializeComponent so it replaces the designer's
                // cell fonts.
                DGrid.Font = font;
                _dateM1 = date1;
                _dateM2 = date2;
                _personIDs = personIDs;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Drives progressBar1 from a list of completion sources, one per person, which
        /// LoadDataAsync hands to TaradodFull.CreateAsync.
        /// </summary>
        private async Task UpdateProgressAsync(List<TaskCompletionSource<bool>> tasks, CancellationToken token)
        {
            try
            {
                // Polls every 100 ms until the window handle exists, because Invoke would throw
                // before that; it gives up early on cancel or dispose.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                // Invoke is synchronous, so Maximum is set before any BeginInvoke increment below
                // can push Value past it.
                Invoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        progressBar1.Visible = true;
                        progressBar1.Maximum = tasks.Count;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

                // The loop ends only once every source has completed; each pass removes the
                // finished one, so with 3 persons it runs 3 times and Value reaches 3. The list is
                // a copy made in LoadDataAsync, so removing items leaves progressTasks untouched.
                while (tasks.Any())
                {
                    var t = await Task.WhenAny(tasks.Select(p => p.Task));
                    tasks.Remove(tasks.Single(t1 => t1.Task == t));

                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            progressBar1.Value += 1;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads every selected person's TaradodFull, fills its derived properties, sorts the
        /// results and binds them to the grid on the UI thread.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // The check below is Count > 20, so up to 21 creations are pending before one is
                // drained. With 50 persons, every add from the 21st onward waits for one to
                // finish, and the last 20 are collected by WhenAll.
                var maxParalelTasks = 20;
                var listTaskTaradodFulls = new List<Task<TaradodFull?>>();
                var listTaradodFulls = new List<TaradodFull>();

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var persons = await Person.GetAllAsync(ContextGuid, new List<int>(), true, token);
                if (_personIDs == null || !_personIDs.Any())
                    _personIDs = persons?.Select(x => x.Id).ToList();
                // Keeps only the requested ids; when _personIDs was empty it now holds all fetched
                // ids, so nothing is dropped.
                persons = persons.Where(p => _personIDs.Contains(p.Id)).ToList();
                // Pairs each person id with its own completion source; Single below requires each
                // id to appear only once in persons.
                var progressTasks = persons
                    .Select(p => new Tuple<int, TaskCompletionSource<bool>>(p.Id, new TaskCompletionSource<bool>()))
                    .ToList();
                // Started without being awaited; it runs alongside the loading loop and stops on
                // its own when all sources complete or the token is cancelled.
                var t1 = Task.Run(() => UpdateProgressAsync(progressTasks.Select(p => p.Item2).ToList(), token));

                foreach (var person in persons)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    var progressTask = progressTasks.Single(p => p.Item1 == person.Id).Item2;
                    listTaskTaradodFulls.Add(TaradodFull.CreateAsync(ContextGuid, _dateM1, _dateM2, person, progressTask, false, token));
                    if (listTaskTaradodFulls.Count() > maxParalelTasks)
                    {
                        // Drains whichever creation finishes first, fills its properties and
                        // removes it, keeping the number pending bounded.
                        var t = await Task.WhenAny(listTaskTaradodFulls);
                        var result = await t;
                        await result.FillTaradodFullPropertysAsync(token);
                        listTaradodFulls.Add(result);
                        listTaskTaradodFulls.Remove(t);
                    }
                }
                var remainTask = await Task.WhenAll(listTaskTaradodFulls);
                foreach (var item in remainTask)
                {
                    await item.FillTaradodFullPropertysAsync(token);
                }
                listTaradodFulls.AddRange(remainTask);
                // Orders by family name, then by given name; the grid and both print lists follow
                // this order.
                _listTaradodFulls = listTaradodFulls
                  .OrderBy(p => p.ClsPerson.Family)
                  .ThenBy(n => n.ClsPerson.Name).ToSortableBindingList(token);

                // Binding requires a window handle; the wait also ends on cancel or dispose, and
                // the delegate below checks those again.
                while (!IsHandleCreated && !token.IsCancellationRequested && !IsDisposed)
                {
                    await Task.Delay(100);
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Setting the data source raises taradodFullBindingSource_CurrentChanged,
                        // which starts the fish lookup for the first row.
                        taradodFullBindingSource.DataSource = _listTaradodFulls;
                        progressBar1.Visible = false;

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException )
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The permission check comes before base.OnLoad, so a user without
        /// TaradodReportAmarPersonnel gets the form closed before anything loads.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            try
            {
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportAmarPersonnel)
                {
                    Close();
                    return;
                }

                base.OnLoad(e);
                DGrid.Focus();
                // Turning off the grid-wide mode leaves the per-column Fill and
                // AllCellsExceptHeader modes from the designer in effect.
                DGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                // Cancels any earlier load before starting a new one, so two loads never bind to
                // the grid at once.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                var t = Task.Run(() => LoadDataAsync(token));

                // The waiter is given the load task along with the form and the message text.
                new FormCustom.Waiting.Waiter("در حال پردازش ...", this, t);


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Keyboard shortcuts: Esc closes with Cancel, Enter opens the daily report for the current
        /// row, Ctrl+P prints, and F12 opens the calculator.
        /// </summary>
        private async void RPTManage_KeyDown(object? sender, KeyEventArgs e)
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
                        // Uses the same font and date range as this report and the PersonId of the
                        // current row.
                        var frmDaily = new FrmRptTaradodFull(ContextGuid, _font, _dateM1, _dateM2, PersonId);
                        await frmDaily.ShowAsync(this);
                        frmDaily.Dispose();
                        break;

                    case Keys.P:
                        if (e.Control)
                            BtnPrint.PerformClick();
                        break;

                    case Keys.F12:
                        e.Handled = true;
                        var frm = new FormCustom.Forms.FrmCalc(ContextGuid);
                        await frm.ShowAsync(this);
                        frm.Dispose();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Ctrl+P also reaches this handler through PerformClick, so the enabled and visible check
        /// applies on both paths.
        /// </summary>
        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnPrint.Enabled || !BtnPrint.Visible)
                    return;

                DGrid.Focus();
                // Replacing the shared source also cancels a LoadDataAsync that is still running.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                var list1 = new List<object>();
                var list2 = new List<object>();
                // Builds two row-aligned lists, one entry per grid row, awaiting each row in turn;
                // the print form receives both.
                for (var i = 0; i < DGrid.RowCount; i++)
                {
                    list1.Add(await FillClsForRptManageAsync(i, token));
                    list2.Add(await FillList2ForAsaAsync(i, token));
                }
                var frm = new TimeAttendancePrint.UI.FrmPrint(ContextGuid, EnumPrintShow.RptManageTaradodPrints, list1, null, 0, "", list2);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Produces the fixed-width text record for one row, taken from _listTaradodFulls at the
        /// same index. On an exception it logs the error and returns the object with whatever
        /// fields were set so far.
        /// </summary>
        private async Task<ClsRptAsa> FillList2ForAsaAsync(int idx, CancellationToken token)
        {
            var xcls = new ClsRptAsa();

            try
            {
                if (DGrid != null)
                {
                    // D8 pads with leading zeros, so 1234 becomes 00001234.
                    xcls.CodePersoneli = _listTaradodFulls[idx].CodeTafsil.ToString("D8");

                    var ezafeKari = _listTaradodFulls[idx].SumEzafekarTime;
                    // Time strings are left-padded to six characters, and an empty value becomes
                    // 000:00; for example 12:30 becomes 012:30.
                    xcls.EzafeKari = string.IsNullOrEmpty(ezafeKari) ? "000:00" : ezafeKari.PadLeft(6, '0');
                    var tatilKari = IntToTime(_listTaradodFulls[idx].SumFriDayWork + _listTaradodFulls[idx].SumTatilDayWork);
                    xcls.TatilKari = string.IsNullOrEmpty(tatilKari) ? "000:00" : tatilKari.PadLeft(6, '0');
                    // The null-conditional applies to the division result, so with no contract the
                    // value falls back to 0. With 1320 night minutes and 440 LeaveMinutes, integer
                    // division gives 3, printed as 03.
                    xcls.ShabKari = (_listTaradodFulls[idx].SumWorkNightWork / (await _listTaradodFulls[idx].GetClsGharardadAsync(token))?.LeaveMinutes ?? 0).ToString("D2");
                    xcls.MorakhasiBiHoghogh = _listTaradodFulls[idx].CountMorakhasiNotSalary.ToString("D2");
                    xcls.GheybatRuzane = _listTaradodFulls[idx].CountGheybat.ToString("D2");
                    var ghaybatSaati = IntToTime(_listTaradodFulls[idx].GheybatMin);
                    xcls.GheybatSaati = string.IsNullOrEmpty(ghaybatSaati) ? "000:00" : ghaybatSaati.PadLeft(6, '0');
                    var morHaBiHog = IntToTime(_listTaradodFulls[idx].SumWorkVacation);
                    xcls.MorakhasiBaHoghogh = string.IsNullOrEmpty(morHaBiHog) ? "000:00" : morHaBiHog.PadLeft(6, '0');
                    xcls.Estelagi = _listTaradodFulls[idx].CountMorakhasiEstelaji.ToString("D2");
                    xcls.MamuriatRuzane = _listTaradodFulls[idx].MissionDaily.ToString("D2");
                    xcls.KarkardRuzane = _listTaradodFulls[idx].CountKarkerd.ToString("D2");
                    var takhir = _listTaradodFulls[idx].SumKasrkarBeginTime;
                    xcls.TakhirVorood = string.IsNullOrEmpty(takhir) ? "000:00" : takhir.PadLeft(6, '0');
                    var tajilKhorooj = _listTaradodFulls[idx].SumKasrkarEndTime;
                    xcls.TajilKhorooj = string.IsNullOrEmpty(tajilKhorooj) ? "000:00" : tajilKhorooj.PadLeft(6, '0');
                    // This sums raw minute counts, not time strings: 30, 45 and 0 give 75, printed
                    // as 000075.
                    xcls.NobatKariKol = (
                        _listTaradodFulls[idx].SumNobatKari1 + _listTaradodFulls[idx].SumNobatKari2 + _listTaradodFulls[idx].SumNobatKari3)
                    .ToString("D6");
                    xcls.NobatKari1 = "000:00";
                    xcls.NobatKari2 = "000:00";
                    xcls.NobatKari3 = "000:00";
                    // Unpaid leave days times the contract's LeaveMinutes, for example 2 × 440 =
                    // 880, or 0 when there is no contract; the result is converted with IntToTime
                    // and padded like the other times.
                    var mlaJ = _listTaradodFulls[idx].CountMorakhasiNotSalary * (await _listTaradodFulls[idx].GetClsGharardadAsync(token))?.LeaveMinutes ?? 0;
                    var morHaByLj = IntToTime(mlaJ);
                    xcls.MorakhasiBiHoghoghSaati = string.IsNullOrEmpty(morHaByLj) ? "000:00" : morHaByLj.PadLeft(6, '0');
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return xcls;
        }

        /// <summary>
        /// Builds the summary record for one row. It takes raw minutes and the contract from
        /// _listTaradodFulls and the displayed values from the grid cells bound to the same
        /// properties. A cell that fails to parse or is null stops filling and leaves later fields
        /// at their defaults.
        /// </summary>
        private async Task<ClsForRptManage> FillClsForRptManageAsync(int idx, CancellationToken token)
        {
            var xcls = new ClsForRptManage();


            try
            {
                if (DGrid != null)
                {

                    xcls.SumKarkardMin = _listTaradodFulls[idx].SumKarkerd;
                    xcls.GharardadLeaveMinutes = (await _listTaradodFulls[idx].GetClsGharardadAsync(token))?.LeaveMinutes ?? 0;
                    xcls.SumFriDayWork = _listTaradodFulls[idx].SumFriDayWork;
                    xcls.SumTatilDayWork = _listTaradodFulls[idx].SumTatilDayWork;
                    xcls.SumWorkNightWork = _listTaradodFulls[idx].SumWorkNightWork;
                    xcls.SumNobatKari1 = _listTaradodFulls[idx].SumNobatKari1;
                    xcls.SumNobatKari2 = _listTaradodFulls[idx].SumNobatKari2;
                    xcls.SumNobatKari3 = _listTaradodFulls[idx].SumNobatKari3;
                    xcls.CountMorakhasiEstelaji = _listTaradodFulls[idx].CountMorakhasiEstelaji;
                    xcls.CountMorakhasiEstehghaghi = _listTaradodFulls[idx].CountMorakhasiEstehghaghi;

                    xcls.SumClocklyVacation = DGrid[SumVacationClockly.Index, idx].Value.ToString();
                    xcls.CountJarimeDays = Int16.Parse(DGrid[JarimeRoz.Index, idx].Value.ToString());
                    xcls.CountDelayBeginShift = Int16.Parse(DGrid[CountDelayBeginShift.Index, idx].Value.ToString());
                    xcls.StartDate = MiladiToCalture(_dateM1);
                    xcls.EndDate = MiladiToCalture(_dateM2);
                    xcls.DateReport = MiladiToCalture(DateTime.Now);
                    // Of all the cell reads, only the code is null-tolerant: a missing or
                    // non-numeric value gives 0.
                    if (long.TryParse(DGrid[CodeTafsilDG.Index, idx].Value?.ToString(), out var xcodetafsil))
                        xcls.CodeTafsil = xcodetafsil;
                    else
                        xcls.CodeTafsil = 0;
                    xcls.FullName = _listTaradodFulls[idx].ClsPerson.Family + " - " + _listTaradodFulls[idx].ClsPerson.Name;
                    xcls.CountDays = Convert.ToInt32(DGrid[CountAllDG.Index, idx].Value.ToString());
                    xcls.CountShifts = Convert.ToInt32(DGrid[CountshiftDG.Index, idx].Value.ToString());
                    xcls.CountHozor = Convert.ToInt32(DGrid[CountKarkerdDG.Index, idx].Value.ToString());
                    xcls.CountGheybat = Convert.ToInt32(DGrid[countGheybatDG.Index, idx].Value.ToString());
                    xcls.DayGetSalary = Convert.ToInt32(DGrid[DayGetSalaryDG.Index, idx].Value.ToString());

                    xcls.CountVacationWithSalary = Convert.ToInt32(DGrid[countMorakhasiWithSalaryDG.Index, idx].Value.ToString());
                    xcls.CountVacationWithoutSalary = Convert.ToInt32(DGrid[countMorakhasiNotSalaryDG.Index, idx].Value.ToString());
                    xcls.CountMission = Convert.ToInt32(DGrid[SumWorkMissionDG.Index, idx].Value.ToString());
                    xcls.SumWorkMissionTime = DGrid[SumWorkMissionTimeDG.Index, idx].Value.ToString();
                    xcls.TaradodNaghes = Convert.ToInt32(DGrid[countNaghesDG.Index, idx].Value.ToString());
                    xcls.KarkerdTime = DGrid[sumKarkerdTimeDG.Index, idx].Value.ToString();
                    xcls.OverTime = DGrid[sumEzafekarTimeDG.Index, idx].Value.ToString();
                    xcls.LeaveTime = DGrid[sumKasrkarTimeDG.Index, idx].Value.ToString();
                    xcls.SumKasrkarBegin = DGrid[SumKasrkarBegin.Index, idx].Value.ToString();
                    xcls.SumKasrkarMid = DGrid[SumKasrkarMid.Index, idx].Value.ToString();
                    xcls.SumKasrkarEnd = DGrid[SumKasrkarEnd.Index, idx].Value.ToString();
                    xcls.SumEzafekarBegin = DGrid[SumEzafekarBeginTime.Index, idx].Value.ToString();
                    xcls.SumEzafekarMid = DGrid[SumEzafekarMidTime.Index, idx].Value.ToString();
                    xcls.SumEzafekarEnd = DGrid[SumEzafekarEndTime.Index, idx].Value.ToString();
                    xcls.KarkardMozafiTime = DGrid[SumMoazzafi.Index, idx].Value.ToString();
                    xcls.MozafiMonthTime = DGrid[SumShiftTime.Index, idx].Value.ToString();

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return xcls;
        }

        /// <summary>
        /// Shows the count and the highest-numbered fish of the given person within the report's
        /// date range.
        /// </summary>
        private async Task BindFishAsync(TaradodFull taradod, CancellationToken token)
        {
            try
            {
                // Waits for the handle, as in UpdateProgressAsync, so BeginInvoke can be used
                // below.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                var fishes = await Fish.GetAllAsync(ContextGuid, new List<int> { taradod.PersonId }, _dateM1, _dateM2, new List<short>(), false, token);
                // Sorted by descending FishNo, so FirstOrDefault below returns the highest number.
                var listFishes = fishes
                    ?.OrderByDescending(p => p.FishNo);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The count is written before the token check, so a superseded lookup can
                        // still update this label.
                        Lbl_CountFish.Text = listFishes?.Count().ToString();
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        var fish = listFishes?.FirstOrDefault();
                        if (fish != null)
                        {
                            Lbl_name.Text = fish.ClsPerson.FullName ?? "";
                            ucLable_DateSh.Value = MiladiToCalture(fish.DateM) ?? "";
                            ucLable_FishNo.Value = fish.FishNo.ToString() ?? "";
                            ucLable_FishMonthYear.Value = fish.FishMonthYear ?? "";
                            ucLable_IdSanad.Value = fish.IdSanad.ToString() ?? "";
                        }
                        else
                        {
                            Lbl_name.Text = "";
                            ucLable_DateSh.Value = "";
                            ucLable_FishNo.Value = "";
                            ucLable_FishMonthYear.Value = "";
                            ucLable_IdSanad.Value = "";
                        }
                    }
                    catch (OperationCanceledException )
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Runs only once because of the flag; it cancels both the load and the fish lookup before
        /// disposing the components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _tokenBindFish?.Cancel();
                _tokenBindFish?.Dispose();
                _tokenBindFish = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The TaradodFull whose fish details are shown; it is compared by reference to skip
        /// repeated lookups.
        /// </summary>
        public TaradodFull? SelectedTaraddod { get; private set; }
        /// <summary>
        /// Replaced on each selection change, so only the latest row's lookup may write to the
        /// labels.
        /// </summary>
        CancellationTokenSource _tokenBindFish = new CancellationTokenSource();
        private void taradodFullBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                var a = (TaradodFull)taradodFullBindingSource.Current;
                // CurrentChanged can fire without the current object changing; this guard avoids
                // starting a new query in that case.
                if (!ReferenceEquals(a, SelectedTaraddod))
                {
                    SelectedTaraddod = a;
                    _tokenBindFish?.Cancel();
                    _tokenBindFish = new CancellationTokenSource();
                    var tokenBindFish = _tokenBindFish.Token;
                    // Not awaited; BindFishAsync catches its own exceptions, and cancelling the
                    // previous source stops stale lookups.
                    BindFishAsync(SelectedTaraddod, tokenBindFish);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

    }
}
