/*
 * Shows one person's daily attendance over a date range in a grid, with up to eight entry/exit
 * pairs per day, and lets the user edit or delete single punches. The first constructor starts a
 * background load of the person, and LoadDataAfterAsync waits for it before LoadDataAsync fetches
 * the report. LoadDataAsync fills the rows on the UI thread through SetRowinfoAsync and then fills
 * the labels through RefreshLblAsync. Each reload cancels the previous _loadDataToken and creates
 * a new one, so that field is shared by the constructor, the edit, the delete and the menu
 * handlers. The hidden DGDateM column holds each row's DateM as yyyy/MM/dd, and row selection,
 * edit lookups and fallback objects all parse it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using Utilities = FormCustom.Utilities;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.View.Shift;
using TimeAttendanceDAL.View.SportClub;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendanceUI.Salary.Shift;
using static TimeAttendanceDAL.Utility.Utility;

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable LocalizableElement

namespace TimeAttendanceUI.SportClub
{
    public partial class RptTaradodSportClub : BaseForm
    {
        /// <summary>
        /// The loaded report, set by LoadDataAsync or by the second constructor. Rows are added in
        /// ListSportClubDets order, so a grid row index is also an index into that list
        /// (CurrentRowDate and the lookup helpers rely on this).
        /// </summary>
        private TaradodSportClub _clsSportClub;
        private ColorDet _clsColor;
        private Font _font;
        /// <summary>
        /// The date whose row should become current. When it is null, OnLoad falls back to _date1.
        /// </summary>
        private DateTime? _rowSelected;
        /// <summary>
        /// Slot i (0 to 7) maps to the i-th entry column here and to the i-th exit column in
        /// _lstDgkh. InitilizeGrid fills both arrays, and every per-pair loop indexes through them,
        /// so they must be filled before any row is drawn.
        /// </summary>
        private DataGridViewTextBoxColumn[] _lstDgv = new DataGridViewTextBoxColumn[8];
        private DataGridViewTextBoxColumn[] _lstDgkh = new DataGridViewTextBoxColumn[8];
        private readonly DateTime _date1, _date2;
        private Person _clsPerson;
        private bool _isDisposed;
        /// <summary>
        /// Declared with new, so this hides the base property only for callers that hold a
        /// RptTaradodSportClub reference.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        private List<TaradodSportClub> _listData;
        private SortableBindingList<TaradodSportClub> _listForDisplay;
        /// <summary>
        /// Token of the one load that should currently run. Code that starts a load cancels the old
        /// source first, so a stale load stops at its next token check.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private string _searchString = "";

        /// <summary>
        /// Returns before any data exists: loading the person and the report runs in the
        /// background, with two Waiter objects tracking the work.
        /// </summary>
        public RptTaradodSportClub(string contextGuid, DateTime date1, DateTime date2, int personId,
            Font font, DateTime? rowSelected = null) : base(contextGuid)
        {

            try
            {
                InitializeComponent();
                if (rowSelected != null)
                {
                    _rowSelected = rowSelected;
                }


                _date1 = date1;
                _date2 = date2;
                _font = font;
                InitilizeGrid();

                // The field is still null inside the constructor, so this cancel does nothing
                // here. It keeps the same pattern as the other reload sites.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // _clsPerson is written on a thread-pool thread. It is read only after
                // LoadDataAfterAsync has awaited this task.
                Task waitTask = Task.Run(async () =>
                {
                    var re = await Person.GetByPersonIdAsync(contextGuid, personId, token);
                    _clsPerson = re;

                });
                const string msg = "بارگذاری اطلاعات شخص";
                var waitDataLoad = new Waiter(msg, this, waitTask);
                // LoadDataAfterAsync is called right away, but its first step awaits waitTask, so
                // the report query starts only after the person is loaded. If the person load
                // throws, the await rethrows and LoadDataAsync never runs.
                var waitDataLoadfori = new Waiter("بارگذاری داده", this, LoadDataAfterAsync(waitTask, token));


            }
            catch (Exception exception)
            {

                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Chains the two loads so that TaradodSportClub.GetAsync receives the loaded _clsPerson.
        /// </summary>
        private async Task LoadDataAfterAsync(Task personTask, CancellationToken token)
        {
            await personTask;
            await LoadDataAsync(token);
        }

        /// <summary>
        /// SelectRowOfDate builds its key with the same "yyyy/MM/dd" format that SetRowinfoAsync
        /// writes into DGDateM. Both use the current culture's date separator, so the strings
        /// compare equal. The first match wins, and with no match the current cell stays as it was.
        /// </summary>
        private void SelectRowOfDate()
        {
            if (_rowSelected == null)
                return;
            var key = _rowSelected.Value.ToString("yyyy/MM/dd");
            foreach (DataGridViewRow row in DGrid.Rows)
            {
                if (row.Cells[DGDateM.Index].Value?.ToString() == key)
                {
                    // Moving the current cell to column 0 of the row also scrolls that row into
                    // view.
                    DGrid.CurrentCell = row.Cells[0];
                    return;
                }
            }
        }

        /// <summary>
        /// Uses a report that is already built. This path calls neither the person load nor
        /// LoadDataAsync.
        /// </summary>
        public RptTaradodSportClub(string contextGuid, TaradodSportClub pTaradodFull) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                InitilizeGrid();
                this._clsSportClub = pTaradodFull;
                var x = _clsSportClub.ClsPerson.Id;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);

            }

        }

        /// <summary>
        /// Only builds the colour helper and the slot-to-column arrays. It is called before any
        /// load so that SetRowinfoAsync can index _lstDgv and _lstDgkh.
        /// </summary>
        private void InitilizeGrid()
        {
            try
            {
                _clsColor = new ColorDet();

                _lstDgv[0] = DGV1;
                _lstDgv[1] = DGV2;
                _lstDgv[2] = DGV3;
                _lstDgv[3] = DGV4;
                _lstDgv[4] = DGV5;
                _lstDgv[5] = DGV6;
                _lstDgv[6] = DGV7;
                _lstDgv[7] = DGV8;

                _lstDgkh[0] = DGKH1;
                _lstDgkh[1] = DGKH2;
                _lstDgkh[2] = DGKH3;
                _lstDgkh[3] = DGKH4;
                _lstDgkh[4] = DGKH5;
                _lstDgkh[5] = DGKH6;
                _lstDgkh[6] = DGKH7;
                _lstDgkh[7] = DGKH8;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// Polls every 100 ms until the window handle exists, because BeginInvoke below needs a
        /// handle. If the token is cancelled during the delay, Task.Delay throws, and the catch
        /// below logs the exception.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                while (!IsHandleCreated && !token.IsCancellationRequested)
                {
                    await Task.Delay(100, token);
                }
                if (token.IsCancellationRequested)
                    return;
                // Fetches the whole range for the person. _clsSportClub is replaced before the
                // grid is rebuilt.
                _clsSportClub = await TaradodSportClub.GetAsync(ContextGuid, _date1, _date2, _clsPerson, token);

                // BeginInvoke queues the row fill on the UI thread and returns without waiting for
                // it. RefreshLblAsync below therefore runs on its own schedule, not after the
                // fill.
                this.BeginInvoke(new Func<Task>(async () =>
                {

                    // Hides pair slots 2 to 8 before the rebuild. SetRowinfoAsync shows them again
                    // only when some row needs them, while slot 1 stays visible.
                    DGV2.Visible = DGV3.Visible = DGV4.Visible = DGV5.Visible =
                    DGV6.Visible = DGV7.Visible = DGV8.Visible =
                    DGKH2.Visible = DGKH3.Visible = DGKH4.Visible = DGKH5.Visible =
                    DGKH6.Visible = DGKH7.Visible = DGKH8.Visible = false;
                    int i = 0;
                    // Clearing first keeps a reload from appending a second copy of every day.
                    DGrid.Rows.Clear();
                    foreach (var item in _clsSportClub.ListSportClubDets)
                    {
                        // A newer load cancels this loop part-way, leaving a partial grid that the
                        // newer load then clears.
                        if (token.IsCancellationRequested)
                            return;
                        // Adds an empty row and fills it by index i. Because the grid was just
                        // cleared and users cannot add rows, i equals the new row's index.
                        DGrid.Rows.Add();

                        await SetRowinfoAsync(i, item, token);
                        i += 1;
                    }
                    SelectRowOfDate();

                }));


                await RefreshLblAsync(token);

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }

        /// <summary>
        /// Closes the form without showing data when the user lacks report access. Otherwise it
        /// enables each context menu action according to its own permission.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnel)
                {
                    Close();
                    return;
                }

                CMS_DeleteAttendance.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete;
                CMS_GharadadList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain;
                CMS_ShiftList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftMain;
                if (_rowSelected == null)
                    _rowSelected = _date1;
                // The row is picked by matching its hidden DGDateM cell with the selected date.
                SelectRowOfDate();
                DGrid.Focus();


                // This text is built from _clsSportClub, so the report must already be set when
                // OnLoad runs.
                var title = "تهیه گزارش کامل تردد  " + _clsSportClub.ClsPerson.FullName + " از تاریخ : " + _clsSportClub.DateStartSh + " تا تاریخ : " +
                        _clsSportClub.DateEndSh;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }


        }

        /// <summary>
        /// Saves the edited cell through GetRowInfoAsync and redraws that one row with the freshly
        /// read day. If GetRowInfoAsync returns null, SetRowinfoAsync throws inside its own try and
        /// only logs.
        /// </summary>
        private async void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                var index = e.RowIndex;

                var det = await GetRowInfoAsync(e.RowIndex, e.ColumnIndex, token);
                await SetRowinfoAsync(index, det, token);
                // Processes pending window messages so the redrawn row is painted at once.
                Application.DoEvents();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }


        }

        /// <summary>
        /// The edit target is found from the row's DGDateM text: Substring(0,4) is the year, (5,2)
        /// the month and (8,2) the day. Time 23:59:59 makes the query cover the whole day.
        /// </summary>
        private async Task<TaradodSportClubDet> GetRowInfoAsync(int rowindex, int columnIndex, CancellationToken token)
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"line 217 in {DateTime.Now}" + $" method " + @"GetRowInfo");
            try
            {
                var year = Convert.ToInt32(DGrid[DGDateM.Index, rowindex].Value.ToString().Substring(0, 4));
                var month = Convert.ToInt32(DGrid[DGDateM.Index, rowindex].Value.ToString().Substring(5, 2));
                var day = Convert.ToInt32(DGrid[DGDateM.Index, rowindex].Value.ToString().Substring(8, 2));
                var xdate = new DateTime(year, month, day, 23, 59, 59);
                var clsDet = await TaradodSportClubDet.GetAsync(ContextGuid, xdate, _clsSportClub.ClsPerson, false, token);
                var xdesc = "اصلاح اطلاعات تردد  " + _clsSportClub.ClsPerson.FullName + " در روز " + clsDet.DateSh + "\n";
                var xdescbefor = "";
                var xdescAfter = "";
                // DGV1 is at column index 5, after date, day, status, presence and shift, and the
                // columns then alternate entry, exit. For column 8 (DGKH2): 8-5=3, so idx=1 and 3
                // is odd, which makes it the exit of pair 2. For column 9 (DGV3): 9-5=4, so idx=2
                // and 4 is even, which makes it an entry. Hidden columns still count in Index.
                var idx = ((columnIndex - _lstDgv[0].Index) / 2);

                if ((columnIndex - _lstDgv[0].Index) % 2 == 0)
                {
                    // A time of 00:00:00 is treated as no punch, so only real times go into the
                    // before/after text of the log.
                    if (clsDet.CoupleTaradod(idx).Vtaradod.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        xdescbefor += clsDet.CoupleTaradod(idx).VTime + "-";
                    // Saves the cell text after GetTimeFormat normalises it. An empty or
                    // unparsable cell is sent as "00:00".
                    await clsDet.CoupleTaradod(idx).SetVorodAsync(sb, GetTimeFormat(rowindex, _lstDgv[idx].Index), token);
                    if (clsDet.CoupleTaradod(idx).Vtaradod.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        xdescAfter += clsDet.CoupleTaradod(idx).VTime + "-";
                }
                else
                {
                    if (clsDet.CoupleTaradod(idx).Ktaradod.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        xdescbefor += clsDet.CoupleTaradod(idx).KTime + "-";
                    await clsDet.CoupleTaradod(idx).SetKhorojAsync(sb, GetTimeFormat(rowindex, _lstDgkh[idx].Index), token);
                    if (clsDet.CoupleTaradod(idx).Ktaradod.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        xdescAfter += clsDet.CoupleTaradod(idx).KTime + "-";
                }

                if (xdescbefor != "")
                    xdesc += "\n اطلاعات تردد قبل از ویرایش : " + xdescbefor.TrimEnd('-');
                if (xdescAfter != "")
                    xdesc += "\n اطلاعات تردد بعد از ویرایش  : " + xdescAfter.TrimEnd('-');



                // Records who changed what, with the before and after times when they exist.
                await LogUsers.RegisterNewLogAsync(ContextGuid, xdesc, @"Taradod.TaradodSaveNewTaradod");
                // Re-reads the day so the returned object shows the saved state, including any
                // pairing the save recomputed.
                clsDet = await TaradodSportClubDet.GetAsync(ContextGuid, xdate, _clsSportClub.ClsPerson, false, token);
                return clsDet;


            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            // Reached only after an exception has been logged.
            return null;
        }



        /// <summary>
        /// Draws one day into an existing row: column visibility, the 22 cell values in column
        /// order, then per-cell colour, read-only flag and tooltip.
        /// </summary>
        private async Task SetRowinfoAsync(int rowindex, TaradodSportClubDet cls, CancellationToken token)
        {
            try
            {
                var day = cls.DayofShMonth;


                // Slot i becomes visible when pair i-1 has an entry or exit Id other than 0. A day
                // with punches only in pair 1 therefore shows slot 2 as an empty pair for a new
                // entry. This loop only turns columns on; LoadDataAsync turns them off.
                for (int i = 1; i < 8; i++)
                {
                    if (!_lstDgkh[i].Visible && (cls.CoupleTaradod(i - 1).Vtaradod.Id != 0 || cls.CoupleTaradod(i - 1).Ktaradod.Id != 0))
                    {
                        _lstDgkh[i].Visible = _lstDgv[i].Visible = true;
                    }
                }


                // The shift column is shown once any day has shift minutes. It is never hidden
                // here.
                if (await cls.GetSumShiftMinutsAsync(token) != 0)
                    DGShift.Visible = true;
                // The order must match the designer's column order: five leading columns, then 16
                // entry/exit values, then DGDateM. 5+16+1 = 22 values for 22 columns, and
                // SetValues assigns them by position.
                var r = new List<object>
                {
                    cls.DateSh,
                    cls.Dayofweek,
                    await cls.GetNameStatuseTaradodAsync(token),
                    await cls.GetHozorTimeAsync(token),
                    await cls.GetShiftTimeAsync(token)
                };



                for (int i = 0; i < 8; i++)
                {
                    r.Add(cls.CoupleTaradod(i).VTime);
                    r.Add(cls.CoupleTaradod(i).KTime);
                }



                // Same format that SelectRowOfDate and GetRowInfoAsync parse back.
                r.Add(cls.DateM.ToString("yyyy/MM/dd"));

                DGrid.Rows[rowindex].SetValues(r.ToArray());


                for (int i = 0; i < 8; i++)
                {
                    DGrid[_lstDgv[i].Index, rowindex].Style.ForeColor =
                        cls.CoupleTaradod(i).ColorV;
                    DGrid[_lstDgkh[i].Index, rowindex].Style.ForeColor =
                        cls.CoupleTaradod(i).ColorKh;

                    // Read-only is set per cell from the day's CanEditV/CanEditK, so one row can
                    // allow edits on entries but not exits.
                    DGrid[_lstDgv[i].Index, rowindex].ReadOnly = !cls.CanEditV;
                    DGrid[_lstDgkh[i].Index, rowindex].ReadOnly = !cls.CanEditK;

                    // Both cells of a pair show the same tooltip from CoupleTaradod(i).
                    DGrid[_lstDgv[i].Index, rowindex].ToolTipText =
                        cls.CoupleTaradod(i).GetToolTip();
                    DGrid[_lstDgkh[i].Index, rowindex].ToolTipText =
                        cls.CoupleTaradod(i).GetToolTip();
                }
                DGrid[DGStatus.Index, rowindex].Style.ForeColor =
                    _clsColor.GetColor(await cls.GetStatuseTaradodAsync(token)).ToColor();
                DGrid[DGShift.Index, rowindex].ToolTipText =
                    await cls.GetShiftToolTipAsync(token);
                // Only a MorkhsAz status also colours the date cell, using the same colour as the
                // status cell.
                if (await cls.GetStatuseTaradodAsync(token) == StatuseTaradodEnumType.MorkhsAz)
                    DGrid[DGDate.Index, rowindex].Style.ForeColor =
                        _clsColor.GetColor(await cls.GetStatuseTaradodAsync(token))
                            .ToColor();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
        }

        /// <summary>
        /// DateTime.MinValue stands for no current row. Otherwise the grid row index is used
        /// directly as the list index.
        /// </summary>
        public DateTime CurrentRowDate => DGrid.CurrentRow == null
            ? DateTime.MinValue
            : _clsSportClub.ListSportClubDets[DGrid.CurrentRow.Index].DateM;

        /// <summary>
        /// Returns "00:00" when the cell is null or blank, when the formatter returns null, or when
        /// it throws.
        /// </summary>
        private string GetTimeFormat(int row, int col)
        {
            try
            {
                return Utilities.GetTimeFormat(DGrid[col, row].Value?.ToString().Trim()) ??
                       "00:00";
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
            return "00:00";
        }

        /// <summary>
        /// Maps a column to its pair slot. For a column outside the 16 pair columns, it returns a
        /// new CoupleTaradod built for the row's DGDateM date.
        /// </summary>
        private CoupleTaradod GetCurentCoupleTaradod(int row, int col)
        {
            try
            {
                for (int i = 0; i < 8; i++)
                {
                    if (col == _lstDgv[i].Index || col == _lstDgkh[i].Index)
                    {
                        return _clsSportClub.ListSportClubDets[row].CoupleTaradod(i);
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
            return new CoupleTaradod(ContextGuid, DateTime.Parse(DGrid.Rows[row].Cells[DGDateM.Index].Value.ToString()));
        }
        /// <summary>
        /// Returns the entry log for an entry column and the exit log for an exit column. Any other
        /// column falls back to a new LogOnPersonel for the row's date.
        /// </summary>
        private LogOnPersonel GetCurentAttendance(int row, int col)
        {
            try
            {
                for (int i = 0; i < 8; i++)
                {
                    if (col == _lstDgv[i].Index)
                    {
                        return _clsSportClub.ListSportClubDets[row].CoupleTaradod(i).Vtaradod;
                    }
                    if (col == _lstDgkh[i].Index)
                    {
                        return _clsSportClub.ListSportClubDets[row].CoupleTaradod(i).Ktaradod;
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
            return new LogOnPersonel(ContextGuid, DateTime.Parse(DGrid.Rows[row].Cells[DGDateM.Index].Value.ToString())); ;
        }

        /// <summary>
        /// Fills the header and footer labels from the loaded report. The contract is fetched three
        /// times, once per label that needs it.
        /// </summary>
        private async Task RefreshLblAsync(CancellationToken token)
        {
            try
            {
                LblName.Text = _clsSportClub.ClsPerson.FullName;
                LblCodeTafsil.Text = _clsSportClub.ClsPerson.CodeTafsil.ToString();
                LblAzTar.Text = _clsSportClub.DateStartSh;
                LblTaTar.Text = _clsSportClub.DateEndSh;
                LblStartGharardad.Text = (await _clsSportClub.GetGharardadAsync(token)).DateStartM.MiladiToCalture();
                LblEndGharardad.Text = (await _clsSportClub.GetGharardadAsync(token)).DateFinishM.MiladiToCalture();
                LblGheybat.Text = _clsSportClub.CountGheybat.ToString();
                LblRows.Text = DGrid.Rows.Count.ToString();
                LblHozor.Text = _clsSportClub.SumKarkerdTime;
                // The count goes inside the presence caption, and the summed time goes into
                // LblHozor.
                LblhozorSum.Text = "حضور (" + _clsSportClub.CountKarkerd + "):";
                LblPeriodic.Text = (await (await _clsSportClub.GetGharardadAsync(token)).GetShiftViewModelAsync(token)).Periodic.ToString();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }

        }


        /// <summary>
        /// Escape closes the form with Cancel, F12 opens the calculator dialog, and Enter shows the
        /// context menu. e.Handled keeps the key from reaching other controls.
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

                    case Keys.F12:
                        e.Handled = true;
                        using (var frm = new FrmCalc(ContextGuid))
                        {
                            await frm.ShowAsync(this);

                        }
                        break;
                    case Keys.Return:
                        e.Handled = true;
                        CMS.Show();
                        break;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }


        }

        private void Btnfish_Click(object sender, EventArgs e)
        {



        }

        private void BtnPrint_Click(object sender, EventArgs e)
        {
        }



        private void LblYear_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// A right-click makes the clicked cell current, so the context menu actions work on the
        /// cell under the pointer. A click on a header gives index -1, which throws and is logged.
        /// </summary>
        private void dataGridViewX1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                DGrid.CurrentCell = DGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                DGrid.Rows[e.RowIndex].Selected = true;
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
        }

        private void dataGridViewX1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Re-checks the delete permission at click time, not only the menu's Enabled state.
        /// </summary>
        private async void CMS_DeleteAttendance_Click(object sender, EventArgs e)
        {
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete) return;
            try
            {
                if (DGrid.CurrentRow == null)
                    return;
                var cles = GetCurentCoupleTaradod(DGrid.CurrentRow.Index, DGrid.CurrentCell.ColumnIndex);
                var item = GetCurentAttendance(DGrid.CurrentRow.Index, DGrid.CurrentCell.ColumnIndex);
                // Pairs flagged IsTaradodVirtual are refused with a message. Only stored punches
                // reach the delete.
                if (cles.IsTaradodVirtual)
                {

                    MessageBoxShowError(" تردد مورد نظر از نوع " + cles.TypeTaradod.GetDisplay() + " میباشد. نمیتوانید آنرا حذف نمائید"
                        + "\n و همچنین میتوانید نوع تردد دوم از بازه قبلی یا تردد اول از بازه بعدی را تغییر دهید", ContextGuid);
                    return;
                }

                // Stops when the chosen log has no positive Id, for example the fallback object
                // for a non-pair column or an empty slot.
                if (item.Id <= 0) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                await item.DeleteAsync(token);
                // The reload starts without being awaited. The user log below is written while the
                // grid refreshes.
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));

                // The text reads the deleted item's fields, which are still in memory after
                // DeleteAsync.
                var logg = @"حذف یک تردد : " + _clsPerson.FullName + " تاریخ : " + item.DateTimeLogM.MiladiToCalture() +
                           " ساعت : " + item.DateTimeLogM.ToString("HH:mm")
                             + " نوع تردد : " + item.TypeTaradod.GetDisplay() +
                             " شناسه دستگاه : " + item.DeviceId_ + " کد سخت افزاری شخص : " + item.PersonNo;
                await LogUsers.RegisterNewLogAsync(ContextGuid, logg, @"Taradod.TaradodDelete");






            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }


        }

        /// <summary>
        /// Opens the contract list and waits for it to close, then reloads so the report reflects
        /// anything saved there.
        /// </summary>
        private async void CMS_GharadadList_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new TimeAttendanceUI.Forms.Gharardads.FrmGharardadList(ContextGuid, _font))
                {
                    await frm.ShowAsync(this);
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                var waitDataLoadfori = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
        }

        /// <summary>
        /// Same pattern as the contract list: wait for the package dialog, then cancel any running
        /// load and reload.
        /// </summary>
        private async void CMS_ShiftList_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new FrmShiftMain(ContextGuid, _font, false))
                {
                    await frm.ShowAsync(this);
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                var waitDataLoadfori = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
        }

        /// <summary>
        /// Opens the person form editable for _clsPerson, then reloads. _clsPerson itself is not
        /// re-fetched here.
        /// </summary>
        private async void CMS_PersonInfo_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new TimeAttendanceUI.Forms.Person.FrmPersonel(ContextGuid, _clsPerson, _font, isReadOnly: false))
                {
                    await frm.ShowAsync(this);
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                var waitDataLoadfori = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }
        }

    }
}
