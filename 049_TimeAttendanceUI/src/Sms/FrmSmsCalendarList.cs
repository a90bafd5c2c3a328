/*
 * Shows a list of SmsCalendar records in a grid, filters it by search text, and offers add, edit
 * and delete. The constructor starts the first load. LoadDataAsync keeps the full result in
 * _lstSmsCalendar, and SearchAsync filters that cache into _dGridListsForDisplay, rebinding the
 * grid each time. The binding source's CurrentChanged handler keeps SelectedItem in step with the
 * grid's current row, and edit and delete act on that item. After a successful add, edit or
 * delete, every load restarts through a fresh _loadDataToken, and Dispose cancels both token
 * sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormCustom;

using System.Threading.Tasks;
using System.Threading;

namespace TimeAttendanceUI.Sms
{
    public partial class FrmSmsCalendarList : FormCustom.BaseForm
    {
        public FrmSmsCalendarList(string contextGuid, System.Drawing.Font font) : base(contextGuid, null)
        {
            try
            {
                // The font must be stored before loading starts, because LoadDataAsync applies it
                // to the grid once data arrives.
                _font = font;
                InitializeComponent();

                // _loadDataToken is still null here, so nothing is cancelled; the same
                // cancel-and-replace steps recur at every reload.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // Calling LoadDataAsync starts the load at once, and it runs until its first
                // await; the resulting task is handed to the Waiter together with this form.
                var waiter = new FormCustom.Waiting.Waiter("در حال دریافت لیست...", this, LoadDataAsync(token));
            TxtSearch.Focus();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Replaces the cache with a fresh query and binds that raw list, not a sortable wrapper as
        /// SearchAsync does. Any search text currently typed is not reapplied, so every record
        /// shows until the text changes again. Failures, cancellation included, are logged and not
        /// rethrown, so awaiting callers carry on.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _lstSmsCalendar = await TimeAttendanceDAL.Dal.Sms.SmsCalendar.SelectAllAsync(this.ContextGuid, token);
                
                this.SmsCalendarBindingSource.DataSource = _lstSmsCalendar;
                this.DGrid.Focus();
                this.DGrid.Font = _font;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Holds the full set of records; searches filter from it and never change it.
        /// </summary>
        private List<TimeAttendanceDAL.Dal.Sms.SmsCalendar> _lstSmsCalendar = new List<TimeAttendanceDAL.Dal.Sms.SmsCalendar>();

        /// <summary>
        /// Holds the filtered rows; for an empty search it is the same list instance as the cache.
        /// </summary>
        private List<TimeAttendanceDAL.Dal.Sms.SmsCalendar> _dGridListsForDisplay = new List<TimeAttendanceDAL.Dal.Sms.SmsCalendar>();

        private System.Drawing.Font _font;

        /// <summary>
        /// Reports true once this class's Dispose has run, even if the base form does not yet
        /// report disposal.
        /// </summary>
        public bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }
        private bool _isDisposed;

        /// <summary>
        /// Each keystroke cancels the search token of the previous keystroke.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;

        public TimeAttendanceDAL.Dal.Sms.SmsCalendar SelectedItem { get; private set; }


        /// <summary>
        /// Runs on every text change; a newer call cancels the token of the one before it.
        /// </summary>
        private async void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                await SearchAsync(token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // An empty cache is queried again, so an empty table is fetched afresh on each
                // search. This is the only step that receives the token.
                if (_lstSmsCalendar == null || _lstSmsCalendar.Count <= 0)
                {
                    _lstSmsCalendar = await TimeAttendanceDAL.Dal.Sms.SmsCalendar.SelectAllAsync(this.ContextGuid, token);
                }

                var stringSearched = PacketParser.Text.FixString(this.TxtSearch.Text).Trim();
                if (stringSearched == "")
                {
                    // Blank or whitespace-only input shows every cached record.
                    _dGridListsForDisplay = _lstSmsCalendar;
                    SmsCalendarBindingSource.DataSource = _dGridListsForDisplay.ToSortableBindingList();
                    return;
                }

                // Words are combined with AND, and each one narrows the list further. For example,
                // "ab cd" keeps a row only if some field contains "ab" and some field, possibly a
                // different one, contains "cd".
                var aa = stringSearched.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Starts from a new list holding the same items.
                _dGridListsForDisplay = _lstSmsCalendar.Select(e1 => e1).ToList();
                foreach (var item in aa)
                {
                    // The match is case-sensitive. DateM is compared through the text that
                    // MiladiToCalture returns. A null Description or GroupName makes Contains
                    // throw, and the catch logs it, leaving the grid as it was.
                    _dGridListsForDisplay = _dGridListsForDisplay.Where(e1 =>
                        PacketParser.Calendar.MiladiToCalture(e1.DateM).Contains(item) ||
                        e1.Description.Contains(item) ||
                        e1.GroupName.Contains(item)).ToList();
                }
                SmsCalendarBindingSource.DataSource = _dGridListsForDisplay.ToSortableBindingList();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

        }

        /// <summary>
        /// Only reads the row index; selection itself is tracked through CurrentChanged.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int num = e.RowIndex;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "DGrid_CellClick");
            }
        }

        /// <summary>
        /// Delete, F7 and Insert go through PerformClick, so each button's own Visible and Enabled
        /// checks still apply. Space and Return leave the key unhandled.
        /// </summary>
        private void FRMHesabList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        e.Handled = true;
                        this.BTNDelete.PerformClick();
                        return;
                    case Keys.Escape:
                        e.Handled = true;
                        // Escape closes the form with a Cancel result.
                        base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        base.Close();
                        return;
                    case Keys.Space:
                        return;
                    case Keys.Down:
                        // Down moves focus from the search box into the grid; otherwise the grid
                        // handles the key normally.
                        if (this.TxtSearch.Focused)
                        {
                            this.DGrid.Focus();
                        }
                        return;
                    case Keys.Return:
                        return;
                    case Keys.F7:
                        e.Handled = true;
                        this.BTNEdit.PerformClick();
                        return;
                    case Keys.Insert:
                        e.Handled = true;
                        this.BTNADD.PerformClick();
                        return;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the detail form with no record; the list reloads only when that form returns OK.
        /// </summary>
        private async void BTNADD_Click(object sender, EventArgs e)
        {
            try
            {
                this.DGrid.Focus();
                if (this.BTNADD.Visible && this.BTNADD.Enabled)
                {
                    var addForm = new FrmSmsCalendarDet(ContextGuid);
                    var result = await addForm.ShowAsync(this);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource();
                        var token = _loadDataToken.Token;
                        await LoadDataAsync(token);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNADD_Click");
            }
        }

        private async void BTNEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.BTNEdit.Visible && this.BTNEdit.Enabled)
                {
                    this.DGrid.Focus();
                    // With no current row there is nothing to edit.
                    if (SelectedItem == null)
                    {
                        return;
                    }

                    // The selected record is passed to the detail form for editing.
                    var addForm = new FrmSmsCalendarDet(ContextGuid, SelectedItem);
                    var result = await addForm.ShowAsync(this);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource();
                        var token = _loadDataToken.Token;
                        await LoadDataAsync(token);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNEdit_Click");
            }
        }


        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.BTNDelete.Visible && this.BTNDelete.Enabled)
                {
                    this.DGrid.Focus();
                    if (SelectedItem == null)
                    {
                        return;
                    }

                    // Button2 is the default, and only an explicit No aborts the deletion.
                    if (TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.Show("براي حذف کردن مطمئن هستيد؟", "هشدار", TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxButtons.YesNo, TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxIcon.Error, TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.FMessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }

                    await SelectedItem.DeleteAsync();
                    // SelectedItem is cleared before the reload, so a stale record cannot be
                    // edited or deleted again.
                    SelectedItem = null;
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    var token = _loadDataToken.Token;
                    await LoadDataAsync(token);

                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNDelete_Click");
            }
        }

        private void fishHesabBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // When the list is empty, Current is null and so is SelectedItem, which makes edit and
            // delete return early.
            SelectedItem = (TimeAttendanceDAL.Dal.Sms.SmsCalendar)SmsCalendarBindingSource.Current;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls do nothing.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // Cancelling lets an in-flight search or load see its token cancelled before the
                // sources are released.
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                this.components?.Dispose();
                // Exceptions thrown during disposal, including from the base class, are logged
                // instead of propagating.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
