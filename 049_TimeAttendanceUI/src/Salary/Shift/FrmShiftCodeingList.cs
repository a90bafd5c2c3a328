/*
 * Lists shift codes in a read-only grid: the full list is fetched once, filtered in memory by the
 * words typed in the search box, and bound through a binding source. The constructors start
 * LoadDataAsync under a Waiter; it fills _listData and then runs SearchAsync, which builds
 * _listForDisplay and binds it on the UI thread. One cancellation source for loading and one for
 * searching is replaced on every new request, so an older run sees its own token cancelled and
 * stops. After an add or edit confirmed with OK, or after a delete, _listData is cleared and
 * Search is called, so the next SearchAsync fetches fresh data. When a default list is passed, a
 * checkbox column lets the user tick several shifts, which ListShiftCodeingsSelected reads back.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;
using static TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox;

using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    public partial class FrmShiftCodeingList : FormCustom.FrmExtList
    {
        #region Define

        /// <summary>
        /// Decides which editor form Add and Edit open; only the second constructor sets it, so the
        /// first constructor leaves the enum's default value.
        /// </summary>
        private TypeShiftEnumType _typeShift;
        /// <summary>
        /// Non-null switches the form into multi-select mode; the Ids in this list are ticked again
        /// after every bind in SearchAsync.
        /// </summary>
        private List<ShiftCodeing> DefaultShiftCoding;
        /// <summary>
        /// Cached full list for all shift types; null means the next SearchAsync fetches it again
        /// from the data layer.
        /// </summary>
        private List<ShiftCodeing> _listData;
        /// <summary>
        /// Filtered rows currently bound to the grid; with an empty search it is the same list
        /// object as _listData.
        /// </summary>
        private List<ShiftCodeing> _listForDisplay;
        /// <summary>
        /// Cancelled and replaced before each load or delete so only the newest request keeps
        /// running.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Cancelled and replaced before each search; the queued UI update checks it so a
        /// superseded search never rebinds the grid.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private System.Drawing.Font _font;

        #endregion

        /// <summary>
        /// Browse-mode constructor: it does not touch BtnSelect or _typeShift, and it starts the
        /// first load at once.
        /// </summary>
        public FrmShiftCodeingList(string contextGuid, System.Drawing.Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                this.InitializeComponent();
                DGrid.Focus();
                DGrid.Font = font;

                LabelX1.Location = new System.Drawing.Point(681, 2);
                TxtSearch.Size = new System.Drawing.Size(672, 21);
                Text = ("لیست انواع ترددها");
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;
                // The load task starts here, before the form has a window handle, which is why
                // SearchAsync waits for IsHandleCreated before it binds.
                new Waiter(("بارگذاری داده"), this, LoadDataAsync(token));
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }

        /// <summary>
        /// Normalized, trimmed search text; empty means every row is shown. Search and
        /// BtnEdit_Click write it, and SearchAsync reads it.
        /// </summary>
        private string _searchString = "";

        /// <summary>
        /// Selection constructor: isSelect shows BtnSelect, ptype picks the editor forms, and a
        /// non-null pDefaultShiftCoding enables the checkbox column.
        /// </summary>
        public FrmShiftCodeingList(string contextGuid, System.Drawing.Font font, bool isSelect, TypeShiftEnumType ptype, List<ShiftCodeing> pDefaultShiftCoding = null) : base(contextGuid)
        {
            var errorStr = "";
            try
            {
                _font = font;
                InitializeComponent();
                DefaultShiftCoding = pDefaultShiftCoding;
                // Even an empty list shows the check column and hint label, but SearchAsync ticks
                // rows only when the list has items.
                if (DefaultShiftCoding != null)
                {
                    DGCheck.Visible = true;
                    lblDescForShiftProg.Visible = true;
                }

                _typeShift = ptype;
                DGrid.Focus();
                BtnSelect.Visible = isSelect;
                DGrid.Font = font;

                LabelX1.Location = new System.Drawing.Point(681, 2);
                TxtSearch.Size = new System.Drawing.Size(672, 21);
                Text = ("لیست انواع ترددها" + errorStr);
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;
                new Waiter(("بارگذاری داده"), this, LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Walks the grid rows by index and takes item i of the bound list for each ticked row, so
        /// it relies on row i showing item i. Before the first bind the grid has no rows, so it
        /// returns an empty list early.
        /// </summary>
        public List<ShiftCodeing> ListShiftCodeingsSelected
        {
            get
            {
                var list = new List<ShiftCodeing>();
                try
                {
                    if (DGrid.RowCount <= 0)
                        return list;
                    for (int i = 0; i < DGrid.RowCount; i++)
                    {
                        // Convert.ToBoolean(null) is false, so a cell that was never ticked counts
                        // as unticked.
                        if (Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid[DGCheck.Index, i]).Value))
                        {
                            // The cast holds once SearchAsync has assigned a List<ShiftCodeing> as
                            // the DataSource.
                            list.Add(((List<ShiftCodeing>)shiftCodeingBindingSource.DataSource)[i]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return list;
            }
        }

        /// <summary>
        /// Kept in sync with the binding source's current item by
        /// shiftCodeingBindingSource_CurrentChanged; it is null until a row becomes current.
        /// </summary>
        public ShiftCodeing SelectedRow { get; private set; }

        /// <summary>
        /// Always fetches every shift type, whatever _typeShift is; the type only affects which
        /// editor is opened.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await ShiftCodeing.GetAllAsync(ContextGuid, TypeShiftEnumType.All, token);
                // A load superseded by a delete or by disposal skips the search, so it does not
                // rebind the grid.
                if (token.IsCancellationRequested)
                    return;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var searchToken = _searchToken.Token;
                await SearchAsync(searchToken);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }


        /// <summary>
        /// Reads the search box and starts a fresh filtered search, cancelling any search still
        /// running. The add, edit and delete handlers also call it after clearing _listData.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();

                var searchToken = _searchToken.Token;
                new Waiter(("جستجو در لیست"), this, SearchAsync(searchToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private bool _isDisposed;
        /// <summary>
        /// Becomes true as soon as Dispose starts, so pending async continuations stop before the
        /// base form finishes disposing.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The flag makes repeated calls no-ops. Both tokens are cancelled first so that running
        /// loads and searches stop before the controls go away.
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
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Filters _listData into _listForDisplay, then queues the bind on the UI thread. Each word
        /// of the search text must appear in Description (case-sensitive), so "night 2" keeps only
        /// rows whose description contains both "night" and "2".
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // A null cache, left by add, edit or delete, causes a refetch here.
                if (_listData == null)
                    _listData = await ShiftCodeing.GetAllAsync(ContextGuid, TypeShiftEnumType.All, token);
                _listForDisplay = null;
                if (string.IsNullOrEmpty(_searchString))
                    _listForDisplay = _listData;
                else
                {
                    IEnumerable<ShiftCodeing> query = _listData;

                    // Splits on spaces and on the listed punctuation, so those characters never
                    // count as part of a search word.
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested)
                            return;
                        // The foreach variable is fresh on each pass, so every Where keeps its own
                        // word; the chained filters run only when ToList is called.
                        query = query.Where(p => p.Description.Contains(word));
                    }
                    _listForDisplay = query.ToList();
                }

                string countRecordTr = "تعداد ردیف";

                // The count is taken here, before the switch to the UI thread, and is captured by
                // the queued lambda.
                int count = _listForDisplay.Count;
                countRecordTr = Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists and gives up if the form is disposed or the search is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The bind is queued on the UI thread; the token is checked again inside because a
                // newer search may have started in the meantime.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // Binding resets the current item and raises CurrentChanged, which updates
                        // SelectedRow.
                        shiftCodeingBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                        //شیفت های از قبل انتخاب شده را تیک میزند
                        if (DefaultShiftCoding?.Any() == true)
                        {
                            // Each row's hidden Id cell is parsed as a short and matched against
                            // the default Ids to restore the ticks after the rebind.
                            var DefaultShiftCodingId = DefaultShiftCoding.Select(p => p.Id).ToList();
                            foreach (DataGridViewRow dr in DGrid.Rows)
                            {
                                if (DefaultShiftCodingId.Contains(short.Parse(dr.Cells[DGID.Index].Value.ToString())))
                                    dr.Cells[DGCheck.Index].Value = true;

                            }
                        }
                    }

                    catch (OperationCanceledException) { }
                    catch (Exception ex) { Serilog.Log.Error(ex, ""); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// The grid is assigned to the base class's objDGrid before base.OnLoad runs; after that,
        /// the Add, Edit and Delete events are wired to this form's handlers.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.objDGrid = this.DGrid;
                base.OnLoad(e);
                this.Add_Click += new CRMEventHandler(BtnAdd_Click);
                this.Edit_Click += new CRMEventHandler(BtnEdit_Click);
                this.Delete_Click += new CRMEventHandler(BtnDelete_Click);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Space is always marked handled. When the grid has focus it flips the tick of the
        /// selected row; every other key goes to the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    if (!DGrid.Focused)
                        return;
                    // Rows with a negative Id cannot be ticked. Nothing happens either when the
                    // current cell is the check column itself.
                    if (SelectedRow.Id < 0 || (DGrid.CurrentCell.ColumnIndex == DGCheck.Index))
                        return;
                    ((DataGridViewCheckBoxCell)DGrid.SelectedRows[0].Cells[DGCheck.Index]).Value = !Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid.SelectedRows[0].Cells[DGCheck.Index]).Value);

                }
                else
                    base.OnKeyDown(e);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The check column is read-only, so the grid never toggles it on its own; a click on that
        /// column flips the value here instead.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                    return;
                if (e.ColumnIndex != DGCheck.Index)
                    return;
                if (SelectedRow.Id < 0)
                    return;
                ((DataGridViewCheckBoxCell)DGrid.CurrentCell).Value = !Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid.CurrentCell).Value);



            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Colors each ShiftColor cell from its own text through ColorTranslator.FromHtml; for
        /// example "#FF0000" gives a red background. Empty values are skipped, and text that cannot
        /// be parsed throws and is logged.
        /// </summary>
        private void DGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == DGShiftColor.Index && e.RowIndex >= 0)
                {
                    if (Convert.ToString(DGrid[DGShiftColor.Index, e.RowIndex].Value) != "")
                        DGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = ColorTranslator.FromHtml(DGrid[DGShiftColor.Index, e.RowIndex].Value.ToString());
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Also reached through the Add_Click event, so it checks that the button is visible and
        /// enabled first. It opens the editor that matches _typeShift and refreshes only when the
        /// dialog returns OK.
        /// </summary>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled)
                    return;
                DGrid.Focus();
                switch (_typeShift)
                {
                    case TypeShiftEnumType.All:
                        var frmShiftCodeingAll = new FrmShiftCodeing(this.ContextGuid);
                        if (frmShiftCodeingAll.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;
                    case TypeShiftEnumType.Normal:
                        var frmShiftCodeingNormal = new FrmShiftCodeingNormal(this.ContextGuid);
                        if (frmShiftCodeingNormal.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;
                    case TypeShiftEnumType.Shenavar:
                        var frmShiftCodeingShenavar = new FrmShiftCodeing(this.ContextGuid, TypeShiftEnumType.Shenavar);
                        if (frmShiftCodeingShenavar.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;
                    case TypeShiftEnumType.TwoShiftTreeExit:
                    case TypeShiftEnumType.TwoShiftFourExit:
                    case TypeShiftEnumType.NewOne:
                    case TypeShiftEnumType.HaftehKar:
                    case TypeShiftEnumType.GroupShift:
                        var frmShiftCodeing = new FrmShiftCodeing(this.ContextGuid, _typeShift);

                        if (frmShiftCodeing.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;
                    // These shift types have no add editor here; the click does nothing.
                    case TypeShiftEnumType.SignInOut:
                        break;
                    case TypeShiftEnumType.Auto:
                        break;
                    case TypeShiftEnumType.StandingShort:
                        break;
                    case TypeShiftEnumType.StandingShortHours:
                        break;
                    case TypeShiftEnumType.BasedOnChart:
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Rejects rows with an Id of 0 or less. Normal shifts open their editor by Id; every other
        /// type first loads the full record and hands that object to FrmShiftCodeing.
        /// </summary>
        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled)
                return;
            DGrid.Focus();
            try
            {
                if (SelectedRow.Id <= 0)
                    return;
                // Mirrors the start of Search so the token created here covers the record fetch;
                // the Search call after OK replaces it.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();

                var searchToken = _searchToken.Token;
                switch (_typeShift)
                {
                    case TypeShiftEnumType.Normal:
                        var frmShiftCodeingNormal = new FrmShiftCodeingNormal(ContextGuid, SelectedRow.Id);
                        if (frmShiftCodeingNormal.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;

                    case TypeShiftEnumType.Shenavar:
                        var shiftCoding = await ShiftCodeing.GetAsync(ContextGuid, SelectedRow.Id, searchToken);
                        var frmShiftCodeingShenavar = new FrmShiftCodeing(ContextGuid, shiftCoding);
                        if (frmShiftCodeingShenavar.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }
                        break;

                    default:
                        var shiftCodeing = await ShiftCodeing.GetAsync(ContextGuid, SelectedRow.Id);
                        var frmShiftCodeing = new FrmShiftCodeing(ContextGuid, shiftCodeing);

                        if (frmShiftCodeing.ShowDialog() == DialogResult.OK)
                        {
                            _listData = null;
                            Search();
                        }


                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Deletes softly: the record is reloaded, St is set to false, and it is saved. It reuses
        /// the load token, so any load still pending is cancelled.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled)
                return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null)
                    return;

                // Button2 is the default button, so pressing Enter does not confirm the delete.
                if (TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.Show(Utilities.GetTranslate("[برای حذف کردن مطمئن هستید؟]"), Utilities.GetTranslate("[هشدار]"), TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxButtons.YesNo, TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxIcon.Question, TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;
                var o = await ShiftCodeing.GetAsync(ContextGuid, (SelectedRow).Id, token);
                o.St = false;

                await o.SaveAsync(token);
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Keeps SelectedRow equal to the binding source's current item, which is what the edit,
        /// delete and check handlers read.
        /// </summary>
        private void shiftCodeingBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            SelectedRow = (ShiftCodeing)shiftCodeingBindingSource.Current;
        }




    }

}
