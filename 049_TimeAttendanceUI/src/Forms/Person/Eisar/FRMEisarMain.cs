/*
 * Shows a searchable, read-only grid of Per_Eisar records and runs add, edit and delete actions on
 * the selected row. Each constructor starts LoadDataAsync under a Waiter. LoadDataAsync fills the
 * translation dictionary, sets the grid font and runs SearchAsync. Later searches and refreshes go
 * through Search, which cancels the previous search token before starting a new one. SearchAsync
 * loads all records once into _listData and filters that cache by each search word, so any handler
 * that changes data sets _listData to null before calling Search. Results reach the grid through
 * BeginInvoke on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.Person.Eisar
{
    public partial class FRMEisarMain : FrmExtList
    {
        /// <summary>
        /// Holds the record fetched for deletion; only BtnDelete_Click assigns it.
        /// </summary>
        private Per_Eisar _cls;
        /// <summary>
        /// Cache of every record from SelectAllAsync; null means the next search reloads from the
        /// data layer.
        /// </summary>
        private List<Per_Eisar> _listData;
        /// <summary>
        /// Filtered list bound to perEisarBindingSource, rebuilt on every search.
        /// </summary>
        private SortableBindingList<Per_Eisar> _listForDisplay;
        /// <summary>
        /// Covers the initial load and the delete; a new source replaces the old one after
        /// cancelling it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Covers only the latest search, so starting a search cancels the one before it.
        /// </summary>
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Set when disposal starts, so repeat calls return at once and pending async work sees it
        /// through IsDisposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Combines the local flag with the base state, so async continuations stop once disposal
        /// has begun, even before base.Dispose finishes.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before the tokens are cancelled, so continuations woken by the
                // cancel already see the form as disposed.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                // ReSharper disable once ConstantNullCoalescingCondition
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                // Errors during disposal are logged and not rethrown.
                Log.Error(exception, "");
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Translations are filled before the search; a failure there is logged inside
                // SetTrDictionaryAsync and loading goes on.
                await SetTrDictionaryAsync();
                DGrid.Font = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid)).FontProgram;
                // Checked after the awaits, so a form closed while settings load does not start a
                // search.
                if (token.IsCancellationRequested)
                    return;
                // Uses the search token rather than the load token, so a later Search call can
                // cancel this first search.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token1 = _searchToken.Token;
                await SearchAsync(token1);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task SetTrDictionaryAsync()
        {
            try
            {
                // A key is added only when missing, so repeat calls keep existing entries and
                // never hit a duplicate-key error. Each key is also the text passed to
                // GetTranslate.
                if (trDictionary == null) trDictionary = new Dictionary<string, string>();
                if (!trDictionary.TryGetValue("[لیست ایثارگری ها]", out string _))
                    trDictionary.Add(@"[لیست ایثارگری ها]", PacketParser.Utilities.GetTranslate("[لیست ایثارگری ها]"));
                if (!trDictionary.TryGetValue("[انتخاب از لیست ایثارگری ها]", out string _))
                    trDictionary.Add(@"[انتخاب از لیست ایثارگری ها]", PacketParser.Utilities.GetTranslate("[انتخاب از لیست ایثارگری ها]"));
                if (!trDictionary.TryGetValue("[تعداد رکوردها]", out string _))
                    trDictionary.Add(@"[تعداد رکوردها]", PacketParser.Utilities.GetTranslate("[تعداد رکوردها]"));
                if (!trDictionary.TryGetValue("[برای حذف کردن مطمئن هستید؟]", out string _))
                    trDictionary.Add(@"[برای حذف کردن مطمئن هستید؟]", PacketParser.Utilities.GetTranslate("[برای حذف کردن مطمئن هستید؟]"));
                if (!trDictionary.TryGetValue("[هشدار]", out string _))
                    trDictionary.Add(@"[هشدار]", PacketParser.Utilities.GetTranslate("[هشدار]"));
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        public FRMEisarMain(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The constructor does not await LoadDataAsync. SetTrDictionaryAsync contains no
                // await, so it completes before LoadDataAsync first yields, and the title lookup
                // below already sees the dictionary.
                Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
                DGrid.Focus();
                // The untranslated title stays if the key is absent.
                Text = "لیست ایثارگری ها";
                if (trDictionary.TryGetValue("[لیست ایثارگری ها]", out string value))
                    Text = value;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Same start-up as the other constructor; btSelect only sets BtnSelect visibility, and the
        /// title differs.
        /// </summary>
        public FRMEisarMain(string contextGuid, bool btSelect) : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
                DGrid.Focus();

                BtnSelect.Visible = btSelect;
                Text = "انتخاب از لیست ایثارگری ها";
                if (trDictionary.TryGetValue("[انتخاب از لیست ایثارگری ها]", out string value))
                    Text = value;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Returns 0 when the grid is empty, has no current row or has no DGID column. Otherwise it
        /// parses the current row's hidden DGID cell as a short, so a non-numeric value or one
        /// outside -32768..32767 throws. Callers treat ID &lt;= 0 as no selection.
        /// </summary>
        public short ID
        {
            get
            {
                return (DGrid.Rows.Count == 0 || DGrid.CurrentRow == null) || DGID == null
                    ? (short)0
                    : short.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Assigned before base.OnLoad runs, so the base form's load already sees this grid.
            objDGrid = DGrid;
            try
            {
                base.OnLoad(e);
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private string _searchString = "";

        protected override void Search()
        {
            try
            {
                // SearchAsync reads this field, not the text box, so the text is captured here on
                // the UI thread.
                _searchString = TxtSearch.Text.FixString().Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;

                // A newer Search cancels this token, and this SearchAsync then returns at its next
                // check without touching the grid.
                Waiter waiter = new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Loads from the data layer only when the cache is null; otherwise it filters the
                // cached list.
                _listData ??= await Per_Eisar.SelectAllAsync(ContextGuid, token: token);
                _listForDisplay = null;
                if (String.IsNullOrEmpty(_searchString))
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                else
                {
                    var search = _listData.AsEnumerable();
                    // Every word split by SplitString on these separators adds another Where, so a
                    // record must contain all words in Name. string.Contains is ordinal and
                    // case-sensitive. Example: "ab cd" keeps "xx ab yy cd" but drops "ab only".
                    foreach (var word in _searchString.SplitString(@" /\
	)(-_=+%$#@*|><,`~'"".?؟،;:"))
                    {
                        if (token.IsCancellationRequested)
                            return;
                        // The query is deferred and runs inside ToSortableBindingList. Each
                        // foreach iteration captures its own word, so each filter keeps its own
                        // word.
                        search = search.Where(p => p.Name.Contains(word));
                    }

                    _listForDisplay = search.ToSortableBindingList(token);
                }

                var countRecordTr = @"تعداد ردیف";
                var count = _listForDisplay.Count;
                // The default label text is always replaced by the translation.
                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // This covers a search started from the constructor before the form is shown.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke queues the update without waiting. The checks are repeated inside
                // because the form may close, or a newer search may start, before the delegate
                // runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        perEisarBindingSource.DataSource = _listForDisplay;
                        // N0 adds group separators under the current culture, e.g. 1234 becomes
                        // "1,234" in en-US.
                        LblRowCount.Text = countRecordTr + @" : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Returns early when the button is hidden or disabled, so the base form's
                // Add_Click event does nothing then.
                if (!BtnAdd.Visible || !BtnAdd.Enabled) return;
                DGrid.Focus();
                var frmT = new FRMEisar(ContextGuid);
                if ((await frmT.ShowAsync(this)) == DialogResult.OK)
                {
                    // Clearing the cache makes Search reload from the data layer so the new record
                    // shows.
                    _listData = null;
                    Search();
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled) return;
            DGrid.Focus();
            try
            {
                // ID is 0 when nothing is selected, so nothing is deleted.
                if (ID <= 0)
                    return;
                // A missing key leaves msg2 or msg null.
                trDictionary.TryGetValue("[برای حذف کردن مطمئن هستید؟]", out string msg2);
                trDictionary.TryGetValue("[هشدار]", out string msg);
                if (FMessageBox.Show(msg2, msg, FMessageBox.FMessageBoxButtons.YesNo,
                    FMessageBox.FMessageBoxIcon.None, FMessageBox.FMessageBoxDefaultButton.Button2) ==
                    DialogResult.No)
                    return;
                // Reusing the load token means a still-running initial LoadDataAsync is cancelled
                // here as well.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The record is re-read by ID, ST is set to false and the record is saved; no
                // delete call is made.
                _cls = await Per_Eisar.GetAsync(ContextGuid, ID, token);
                _cls.ST = false;
                await _cls.SaveAsync(token);
                // Reloads the list and refreshes the view.
                _listData = null;
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled) return;
            DGrid.Focus();
            try
            {
                if (ID <= 0)
                    return;
                // Opens the edit dialog for the selected ID; only an OK result clears the cache
                // and searches again.
                var frmT = new FRMEisar(ContextGuid, ID);
                if ((await frmT.ShowAsync(this)) == DialogResult.OK)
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
    }
}
