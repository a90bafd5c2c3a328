/*
 * Shows the records returned by Per_KhedmatPlace.SelectAllAsync in a read-only grid and lets the
 * user filter, add, edit, delete and pick one. SearchAsync loads the full list into _listData
 * once, filters it by the words typed in TxtSearch, and hands the result to the binding source on
 * the UI thread. The add, edit and delete handlers each null _listData and call Search when they
 * succeed, so the next search reloads from the data layer. Selection flows from the binding
 * source's CurrentChanged into SelectedRow, which edit and delete read and which a caller can read
 * after a double-click closes the form with OK.
 */
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Waiting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceUI.Forms.Person.KhedmatPlace
{
    public partial class FRMKhedmatPMain : FrmExtList
    {
        /// <summary>
        /// Holds the record fetched again by ID just before it is deleted; no other method uses it.
        /// </summary>
        private Per_KhedmatPlace? _cls;
        /// <summary>
        /// Cache of every row from the data layer; null means the next SearchAsync call loads it
        /// again.
        /// </summary>
        private List<Per_KhedmatPlace> _listData = null;
        /// <summary>
        /// The filtered rows currently bound to the grid, rebuilt on each search.
        /// </summary>
        private SortableBindingList<Per_KhedmatPlace>? _listForDisplay = null;
        private string _searchString = "";
        /// <summary>
        /// One token source per kind of work; starting a new operation cancels the previous one of
        /// the same kind.
        /// </summary>
        CancellationTokenSource? _loadDataToken;
        CancellationTokenSource? _searchToken;
        private bool _isDisposed = false;
        /// <summary>
        /// Combines the form's own flag with the base flag so background code stops as soon as
        /// Dispose begins, not only after the base class has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || 
                base.IsDisposed;

        #region Constructor & OnLoad
        /// <summary>
        /// A repeated call returns at once because of the flag. Both token sources are cancelled so
        /// a pending SearchAsync exits at its next check, and any exception is logged rather than
        /// thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // Set before anything else so a callback already queued by BeginInvoke sees the
                // form as disposed.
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
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Stores the given font in FontFrm and applies it to the grid; BtnSelect keeps its
        /// designer visibility.
        /// </summary>
        public FRMKhedmatPMain(string contexGuid, Font font)
            : base(contexGuid)
        {
            FontFrm = font;
            InitializeComponent();
            try
            {
                DGrid.Focus();
                DGrid.Font = font;
                Text = "محل های خدمت";
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Shows BtnSelect only when pIsSelect is true; the grid takes the form's own font and
        /// FontFrm stays unset.
        /// </summary>
        public FRMKhedmatPMain(string contextGuid, bool pIsSelect)
            : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                DGrid.Focus();
                DGrid.Font = this.Font;
                BtnSelect.Visible = pIsSelect;
                Text = "محل های خدمت";
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        public Font FontFrm { get; private set; }
        public TimeAttendanceDAL.Dal.DALNENORPerson.Per_KhedmatPlace? SelectedRow { get; private set; }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The grid reference is assigned before base.OnLoad, and the handlers are attached
                // after it.
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += new CRMEventHandler(BtnAdd_Click);
                Edit_Click += new CRMEventHandler(BtnEdit_Click);
                Delete_Click += new CRMEventHandler(BtnDelete_Click_1);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion
        #region Search
        protected override void Search()
        {
            try
            {
                // The text is normalised and trimmed once here, so SearchAsync reads a stable
                // string instead of the live text box.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                // Cancelling the older token makes an earlier search that is still running drop
                // its result instead of overwriting this one.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                var waiter = new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Runs off the UI thread inside the waiter. The full list is loaded only on the first
        /// call, and every later search filters that same cached list. After an add, edit or
        /// delete, the cache is cleared before Search is called, so the list is reloaded.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                if (_listData == null)
                {
                    _listData = await TimeAttendanceDAL.Dal.DALNENORPerson.Per_KhedmatPlace.SelectAllAsync(this.ContextGuid, "", token);
                }
                _listForDisplay = null;
                // An empty search string shows the whole cached list.
                if (string.IsNullOrEmpty(_searchString))
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                else
                {
                    var tempList = _listData!.AsEnumerable();
                    // Each word adds another Where, so a row stays only if its Name contains every
                    // word. For the input "a b", a name must contain both "a" and "b". The filters
                    // are deferred and only run when ToSortableBindingList enumerates them.
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested)
                            return;
                        // Each iteration's word is its own variable, so each lambda filters by its
                        // own word and not by the last one.
                        tempList = tempList.Where(p =>
                            {
                                return
                                p.Name!.Contains(word);
                            });
                    }
                    _listForDisplay = tempList.ToSortableBindingList(token);
                }
                var countRecordTr = "تعداد ردیف";
                // The count is read here so the UI callback only assigns values that are already
                // computed.
                var count = _listForDisplay!.Count;
                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke needs a window handle, so the method polls every 100 ms until the
                // handle exists. It gives up if the form is disposed or the search is cancelled
                // first.
                while (this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Marshals the binding to the UI thread. The disposal and cancellation checks are
                // repeated inside because either can change between queuing the callback and
                // running it.
                BeginInvoke(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        perKhedmatPlaceBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = $"{countRecordTr} : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Button Events
        /// <summary>
        /// Nothing happens when the button is hidden or disabled. After the detail form returns OK,
        /// the cache is cleared so Search loads the new row.
        /// </summary>
        private async void BtnAdd_Click(object? sender, EventArgs e)
        {
            try
            {
                if (BtnAdd.Visible == false || BtnAdd.Enabled == false)
                    return;
                DGrid.Focus();
                var frm = new FrmKhedmatP(ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Returns early when no row is current, for example when the grid is empty.
        /// </summary>
        private async void BtnEdit_Click(object? sender, EventArgs e)
        {
            if (BtnEdit.Visible == false || BtnEdit.Enabled == false)
                return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null)
                    return;
                var frm = new FrmKhedmatP(ContextGuid, SelectedRow);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Closes with OK whatever row is current, leaving SelectedRow for the caller to read.
        /// </summary>
        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// The confirmation defaults to its second button, so pressing Enter does not delete. The
        /// record is fetched again by ID before ST is set and DeleteAsync runs, and then the list
        /// is reloaded.
        /// </summary>
        private async void BtnDelete_Click_1(object? sender, EventArgs e)
        {
            if (BtnDelete.Visible == false || BtnDelete.Enabled == false)
                return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null)
                    return;
                if (FMessageBox.Show("براي حذف کردن مطمئن هستيد؟",
                                        "هشدار",
                                        FMessageBox.FMessageBoxButtons.YesNo,
                                        FMessageBox.FMessageBoxIcon.Warning,
                                        FMessageBox.FMessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                    return;
                // Replaces the load token, which cancels the token of any earlier delete that is
                // still pending.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                _cls = await TimeAttendanceDAL.Dal.DALNENORPerson.Per_KhedmatPlace.GetAsync(this.ContextGuid, SelectedRow.ID);
                _cls.ST = false;
                await _cls.DeleteAsync(token);
                _listData = null;
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion
        #region BindingSource
        private void perKhedmatPlaceBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // BindingSource.Current is null when the list is empty, so SelectedRow becomes
                // null and edit and delete return early.
                SelectedRow = (TimeAttendanceDAL.Dal.DALNENORPerson.Per_KhedmatPlace)perKhedmatPlaceBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
