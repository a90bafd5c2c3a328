/*
 * Shows the list of users in a grid, filters it by the words typed in the search box and lets the
 * user add, edit, delete or change access levels when their rights allow. The constructor and
 * Search both start SearchAsync, which loads all users into _listData once, filters them by
 * _searchString and binds the result on the UI thread. Each change made through a dialog sets
 * _listData to null and calls Search, so the next search reloads from the data layer. Checked rows
 * are read through ListUserAttendancesSelected, and the binding source's current item is tracked
 * in SelectedRow.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.User
{
    public partial class FrmUserMain : FrmExtList
    {
        #region Constructor and Variables

        private readonly Font _font;

        /// <summary>
        /// Cache of every user loaded by SearchAsync; null means the next search fetches from the
        /// data layer again.
        /// </summary>
        private List<UserAttendance> _listData;
        /// <summary>
        /// Window title key, chosen in the constructor by mode and translated in FrmUserMain_Load.
        /// </summary>
        private String Frm_Text = "[لیست کاربران]";
        private String trCountRecords = "[تعداد رکوردها]";
        private String trAccessLevel = "[سطح دسترسی]";
        /// <summary>
        /// Filtered list bound to the grid; rebuilt by each search.
        /// </summary>
        SortableBindingList<UserAttendance> _listForDisplay;
        /// <summary>
        /// Token for the record load in BtnDelete_Click; replaced on each delete and cancelled on
        /// dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Token for the running search; each new search cancels the previous one so an older
        /// result cannot overwrite a newer one.
        /// </summary>
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Filter text set by Search; empty shows every cached user.
        /// </summary>
        private string _searchString = "";
        bool _isDisposed;
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// Cancels both tokens so a pending SearchAsync stops at its next check instead of touching
        /// a disposed form. The _isDisposed flag makes repeated calls return at once. Any exception
        /// is logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancel any pending operations
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                components?.Dispose();

                // Don't manually dispose BindingSource - it will be disposed by the form
                // Don't manually dispose controls - they will be disposed by the form

                base.Dispose(disposing);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// isSelect shows BtnSelect and picks the selection title; the check column is shown in
        /// both modes. A first search starts here, before the window handle exists, so SearchAsync
        /// waits for the handle before it binds.
        /// </summary>
        public FrmUserMain(string contextGuid, bool isSelect, Font font)
            : base(contextGuid)
        {
            try
            {
                _font = font;

                InitializeComponent();

                DGrid.Focus();


                DgCheck.Visible = true;
                if (isSelect)
                {
                    BtnSelect.Visible = true;
                }


                DGrid.Font = _font;

                if (isSelect)
                    Frm_Text = "[انتخاب تعدادی کاربر]";
                else
                    Frm_Text = "[لیست کاربران]";

                // Cancel previous search
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var searchToken = _searchToken.Token;
                var obj = new Waiter("جستجو در لیست", this, SearchAsync(searchToken));
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }


        /// <summary>
        /// Returns the checked users by mapping grid row i to item i of the bound list. If no row
        /// is checked, it falls back to the current row alone, so a plain selection still yields
        /// one user. It is empty when the grid has no rows; errors are logged and the list built so
        /// far is returned.
        /// </summary>
        public List<UserAttendance> ListUserAttendancesSelected
        {
            get
            {
                var result = new List<UserAttendance>();
                try
                {
                    if (DGrid.RowCount > 0)
                    {
                        for (var i = 0; i < DGrid.RowCount; i++)
                        {
                            if (Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid[DgCheck.Index, i]).Value))
                            {
                                result.Add(((IList<UserAttendance>)userAttendanceBindingSource.DataSource)[i]);
                            }
                        }
                    }

                    if (result.Count == 0 && DGrid.RowCount > 0 && DGrid.CurrentRow != null)
                        result.Add(((IList<UserAttendance>)userAttendanceBindingSource.DataSource)[DGrid.CurrentRow.Index]);
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return result;
            }
        }

        /// <summary>
        /// Set by userAttendanceBindingSource_CurrentChanged; null while nothing is current.
        /// </summary>
        public UserAttendance SelectedRow { get; private set; }

        #endregion

        #region Events

        #region Form
        /// <summary>
        /// Closes the form without running base.OnLoad when the user lacks the UsersMain right.
        /// Otherwise each button is enabled from its own right, and BtnOther becomes the
        /// access-level button.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersMain)
                {
                    Close();
                    return;
                }

                // Gives the base list form this grid; assigned before base.OnLoad runs.
                objDGrid = DGrid;

                base.OnLoad(e);

                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;

                BtnOther.Visible = true;
                DGrid.Focus();

                BtnAdd.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersInsert;
                BtnDelete.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersDelete;
                BtnEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersUpdate;
                BtnOther.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersAccessLevel;
                BtnOther.Image = Resources.Key01;
                BtnOther.ImagePosition = eImagePosition.Top;
                BtnOther.Name = "BtnAccessLevel";
                BtnOther.Text = trAccessLevel;
                BtnOther.Click += BtnAccessLevel_Click;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Reads and trims the search box text, then starts a new search and cancels the one before
        /// it.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchString = TxtSearch.Text.FixString().Trim();
                // Cancel previous search
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                var obj = new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Filtering keeps a user only if its Description contains every word. For example "ab cd"
        /// splits into "ab" and "cd", and a row survives only if both appear; string.Contains is
        /// case-sensitive. Cancellation is checked between words and passed to
        /// ToSortableBindingList.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                if (_listData == null)
                {
                    // Fetched only when the cache is empty, so typing new filters reuses the same
                    // data.
                    _listData = await UserAttendance.GetAllAsync(ContextGuid, token);
                }

                _listForDisplay = null;

                if (string.IsNullOrEmpty(_searchString))
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                else
                {
                    IEnumerable<UserAttendance> temp = _listData;
                    foreach (var word in _searchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested)
                            return;

                        // Where is lazy, so each word adds another condition that runs when the
                        // list is built below.
                        temp = temp.Where(p => p.Description.Contains(word));
                    }

                    _listForDisplay = temp.ToSortableBindingList(token);
                }


                // Replaced by the translated label two lines below; the count is read here off the
                // UI thread and shown later.
                var countRecordTr = "تعداد ردیف";
                var count = _listForDisplay.Count;

                countRecordTr = "[تعداد رکوردها]".GetTranslate();

                // Wait for handle creation
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Binding must happen on the UI thread. The checks run again inside the callback
                // because the form may be disposed or a newer search started before it executes.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        userAttendanceBindingSource.DataSource = _listForDisplay;
                        // N0 adds the current culture's group separators, e.g. 1234 becomes
                        // "1,234" where the separator is a comma.
                        LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException)
                    {
                        // Expected when operation is cancelled
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // Expected when operation is cancelled
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Space toggles the check box of the first selected row when the grid has focus. It is
        /// marked handled even when the grid lacks focus, so it never reaches base.OnKeyDown; other
        /// keys do.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    if (DGrid.Focused)
                    {
                        DataGridViewCheckBoxCell cCellCheck = DGrid.SelectedRows[0].Cells[DgCheck.Index] as DataGridViewCheckBoxCell;
                        if (cCellCheck != null)
                            cCellCheck.Value = (!Convert.ToBoolean(cCellCheck.Value));
                    }
                }
                else
                    base.OnKeyDown(e);
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        #endregion

        /// <summary>
        /// The check column is read-only, so a click on it is toggled here in code; clicks on other
        /// columns are ignored.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex != DgCheck.Index)
                    return;


                if (DGrid.CurrentCell is DataGridViewCheckBoxCell cCellCheck)
                    cCellCheck.Value = (!Convert.ToBoolean(cCellCheck.Value));
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }


        async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();

                // The limit is tested against the count after adding, e.g. with 10 users bound it
                // asks whether 11 are allowed.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Users.CanInsert(UserAttendance.SelectedUser.AccessLevelMerg, (userAttendanceBindingSource.Count + 1)))
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.warning, "[با توجه به سطح دسترسی نرم افزار، شما اجازه ندارید کاربر ایجاد نمائید]", "", 3);
                    return;
                }
                // The list is reloaded only when the dialog returns OK; the dialog is disposed
                // either way once it closes.
                var frm = new FRMUsers(ContextGuid);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }

                frm.Dispose();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        async void BtnEdit_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            try
            {
                // Only the signed-in user's own record can be edited.
                if (SelectedRow.ID != UserAttendance.SelectedUser.ID)
                {
                    Utility.MessageBoxShow("[شما اجازه ویرایش کاربران دیگر را ندارید]", ContextGuid);
                    return;
                }

                var frm = new FRMUsers(ContextGuid, SelectedRow, false);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }

                frm.Dispose();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Does nothing when the button is hidden or disabled. An empty grid returns silently, and
        /// a single row is refused so that at least one user remains.
        /// </summary>
        async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled)
                return;

            DGrid.Focus();
            try
            {
                switch (DGrid.RowCount)
                {
                    case 0:
                        return;
                    case 1:
                        Utility.MessageBoxShow("[حداقل یک کاربر باید در سیستم وجود داشته باشد]", ContextGuid);
                        return;
                }

                if (DGrid.RowCount <= 1)
                    return;

                // The signed-in user cannot delete their own account.
                if (SelectedRow.ID == UserAttendance.SelectedUser.ID)
                {
                    Utility.MessageBoxShow(
                        "[یک کاربر نمی تواند خودش را حذف کند. لطفا جهت حذف این کاربر با شناسه کاربری دیگری وارد شوید ]", ContextGuid);
                    return;
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // Loads the full record before asking, and the question defaults to No.
                var user = await UserAttendance.GetAsync(ContextGuid, SelectedRow.ID, token);


                if (FMessageBox.Show("[مایل به حذف کاربر انتخاب شده هستید ؟]".GetTranslate(), "[هشدار]".GetTranslate(),
                    FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                    FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                // The record is not removed: ST is cleared and the record saved, then the cache is
                // dropped so the list reloads.
                user.ST = false;
                await user.SaveAsync(token);

                _listData = null;
                Search();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Opens the access-level dialog for the selected user. It does nothing with no selection
        /// and refuses the signed-in user's own record. The list reloads only on OK.
        /// </summary>
        private async void BtnAccessLevel_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedRow == null)
                    return;

                if (SelectedRow.ID == UserAttendance.SelectedUser.ID)
                {
                    Utility.MessageBoxShow("[شما مجاز به تغییر سطح دسترسی خودتان نیستید]", ContextGuid);
                    return;
                }


                var frm = new FrmUseAccLevelNew(ContextGuid, SelectedRow);
                if(await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                _listData = null;
                Search();

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Translates the title and button labels once the form loads; the title key was set in the
        /// constructor by mode.
        /// </summary>
        private void FrmUserMain_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = Frm_Text.GetTranslate();
                this.Text = Frm_Text;
                trCountRecords = trCountRecords.GetTranslate();
                trAccessLevel = trAccessLevel.GetTranslate();

            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        #endregion

        /// <summary>
        /// BindingSource.Current is null when the bound list is empty, so SelectedRow becomes null
        /// too.
        /// </summary>
        private void userAttendanceBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedRow = (UserAttendance)userAttendanceBindingSource.Current;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }
    }
}
