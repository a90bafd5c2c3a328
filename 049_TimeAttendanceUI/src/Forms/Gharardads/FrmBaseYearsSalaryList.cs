/*
 * Shows the base-years salary records for one context in a read-only grid, filtered by words typed
 * in the search box. LoadDataAsync fetches the full list into _listData and then runs SearchAsync,
 * which filters, sorts and binds the result to the grid through the binding source. The load runs
 * when the form opens and again after a successful add, edit, delete or table rebuild. Each load
 * or search first cancels the token source it replaces, so only the newest run is allowed to
 * update the grid. Grid rows are mapped back to records by their nYear and GroupId cells.
 */
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.Gharardads
{
    public partial class FrmBaseYearsSalaryList : FrmExtList
    {
        /// <summary>
        /// Translated captions keyed by their source text. It is filled on a background task
        /// started by each constructor, so the constructor's lookup right after may still find
        /// nothing.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Full unfiltered list from the last fetch. SearchAsync fetches it only when it is null.
        /// </summary>
        private List<BaseYearsSalary> _listData;
        /// <summary>
        /// Filtered and sorted list currently bound to the grid.
        /// </summary>
        private SortableBindingList<BaseYearsSalary> _listForDisplay;
        /// <summary>
        /// Normalized search text set by Search; an empty value shows every record.
        /// </summary>
        private string _searchString = "";
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;

        /// <summary>
        /// Reports disposed if either the local flag or the base form says so; the async paths
        /// check it before touching controls.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Adds each caption only when it is missing, so repeated calls never hit a duplicate-key
        /// error. Failures are logged, not thrown, and the work runs synchronously before an
        /// already completed task is returned.
        /// </summary>
        private Task SetTrDictionaryAsync()
        {
            try
            {
                trDictionary ??= new Dictionary<string, string>();

                if (!trDictionary.TryGetValue("[لیست پایه سنواتی]", out string _))
                    trDictionary.Add("[لیست پایه سنواتی]", "[لیست پایه سنواتی]".GetTranslate());

                if (!trDictionary.TryGetValue("[انتخاب گروه پایه سنواتی]", out _))
                    trDictionary.Add("[انتخاب گروه پایه سنواتی]", "[انتخاب گروه پایه سنواتی]".GetTranslate());

                if (!trDictionary.TryGetValue("[تعداد رکوردها]", out _))
                    trDictionary.Add("[تعداد رکوردها]", "[تعداد رکوردها]".GetTranslate());
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Plain list mode. The title keeps the built-in text unless the background translation has
        /// already been stored by the time of the lookup.
        /// </summary>
        public FrmBaseYearsSalaryList(string contextGuid, Font font) : base(contextGuid)
        {
            _ = Task.Run(SetTrDictionaryAsync);
            InitializeComponent();

            try
            {
                DGrid.Focus();
                DGrid.Font = font;
                Text = "لیست پایه سنواتی";
                if (trDictionary.TryGetValue("[لیست پایه سنواتی]", out string value))
                {
                    Text = value;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Selection mode: pIsSelect decides whether BtnSelect is shown; the title follows the same
        /// translation fallback as the other constructor.
        /// </summary>
        public FrmBaseYearsSalaryList(string contextGuid, bool pIsSelect, Font font) : base(contextGuid)
        {
            _ = Task.Run(SetTrDictionaryAsync);
            InitializeComponent();
            try
            {
                DGrid.Focus();
                DGrid.Font = font;
                BtnSelect.Visible = pIsSelect;
                Text = "انتخاب گروه پایه سنواتی";
                if (trDictionary.TryGetValue("[انتخاب گروه پایه سنواتی]", out var value))
                {
                    Text = value;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        /// <summary>
        /// Always refetches _listData, unlike SearchAsync, which reuses it. Any pending search is
        /// then cancelled and replaced, so an older search cannot overwrite the fresh results.
        /// Cancellation is ignored; other errors are logged.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await BaseYearsSalary.GetAllAsync(ContextGuid, token);
                if (token.IsCancellationRequested) return;

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken searchToken = _searchToken.Token;

                await SearchAsync(searchToken);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The grid is handed to the base before base.OnLoad runs, and the button handlers
                // are attached only after it.
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;
                Other_Click += BtnOther_Click;

                DGrid.Focus();
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;

                // The Waiter receives the already started load task together with a caption and
                // this form.
                var waiter = new Waiter("بارگذاری داده",this, LoadDataAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        /// <summary>
        /// Normalizes and trims the box text, then restarts the search with a new token so a slower
        /// earlier search is abandoned.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken token = _searchToken.Token;
                var waiter = new Waiter("جستجو در لیست",this, SearchAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Builds the display list and posts it to the UI thread. With empty search text, every
        /// record is shown, sorted by GroupId and then nYear. Otherwise the text is split on spaces
        /// and punctuation, and a record is kept only if its Name contains every word. For example,
        /// "ab,cd" gives "ab" and "cd", so a Name of "xab cdx" is kept and "ab only" is dropped.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                _listData ??= await BaseYearsSalary.GetAllAsync(ContextGuid, token);
                _listForDisplay = null;

                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.OrderBy(p => p.GroupId).ThenBy(p => p.nYear).ToSortableBindingList(token);
                }
                else
                {
                    var filtered = _listData.AsEnumerable();
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (token.IsCancellationRequested) return;
                        // Each pass stacks another lazy Where, so the word conditions combine with
                        // AND. The filters run only when the list is built below.
                        filtered = filtered.Where(p => p.Name.Contains(word));
                    }
                    _listForDisplay = filtered.OrderBy(p => p.GroupId).ThenBy(p => p.nYear).ToSortableBindingList(token);
                }

                var countRecordTr = "تعداد ردیف";
                var count = _listForDisplay.Count;
                countRecordTr = "[تعداد رکوردها]".GetTranslate();
                // BeginInvoke needs a window handle, so the method polls every 100 ms until one
                // exists. It gives up if the form is disposed or the token is cancelled meanwhile.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // The same checks run again inside the queued delegate, because the form may be
                // disposed or the search superseded before the delegate runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        baseYearsSalaryBindingSource.DataSource = _listForDisplay;
                        // The count uses the N0 format, so 1234 shows as "1,234" with the current
                        // culture's group separator.
                        LblRowCount.Text = countRecordTr + @" : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the current row's nYear and hidden GroupId cells, converts each through its string
        /// form to Int16, and fetches that record again from the data layer. It returns null when
        /// the grid is empty, there is no current row, or an error occurs; errors are logged.
        /// </summary>
        private async Task<BaseYearsSalary> GetCurrentClsAsync(CancellationToken token)
        {
            try
            {
                if (DGrid.Rows.Count == 0 || DGrid.CurrentRow == null) return null;

                return await BaseYearsSalary.GetAsync(ContextGuid,
                    Convert.ToInt16(DGrid[nYearDG.Index, DGrid.CurrentRow.Index].Value.ToString()),
                    Convert.ToInt16(DGrid[groupIdDGrid.Index, DGrid.CurrentRow.Index].Value.ToString()),
                    token);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return await Task.FromResult<BaseYearsSalary>(null);
        }

        /// <summary>
        /// The guard ignores the event while the button is hidden or disabled. The list reloads
        /// only when the dialog returns OK.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled) return;
                DGrid.Focus();
                FrmBaseYearsSalary frm = new FrmBaseYearsSalary(ContextGuid);
                var result = await frm.ShowAsync(this);
                if (result != DialogResult.OK) return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;
                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        /// <summary>
        /// The same new token covers the lookup, the delete and the reload. The confirmation's
        /// default button is the second one, No. The list reloads only if DeleteAsync returns true.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;
                BaseYearsSalary Cls = await GetCurrentClsAsync(token);
                if (Cls is null) return;
                if (FMessageBox.Show("[برای حذف کردن مطمئن هستید؟]".GetTranslate(), "[هشدار]".GetTranslate(), FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No) return;
                if (!await Cls.DeleteAsync(token)) return;
                _ = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Fetches the selected record fresh, opens it in the edit dialog, and reloads only on OK,
        /// using the token created at the start.
        /// </summary>
        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled) return;
            DGrid.Focus();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;

                BaseYearsSalary Cls = await GetCurrentClsAsync(token);
                if (Cls is null) return;

                FrmBaseYearsSalary frm = new FrmBaseYearsSalary(ContextGuid, Cls);
                var result = await frm.ShowAsync(this);
                if (result != DialogResult.OK) return;
                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// After confirmation, replaces all table data through the database insert call. If that
        /// call reports an error, the returned info is shown and no reload happens.
        /// </summary>
        private async void BtnOther_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (FMessageBox.Show("تمام داده های این جدول جایگزین خواهند شد. آیا ادامه می دهید؟", "هشدار", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;
                var returnInfo = await TimeAttendanceDAL.Database.BaseYearSalary.InsertAsync(ContextGuid, token);
                if (returnInfo.HasError)
                {
                    TimeAttendanceDAL.Utility.Utility.Show(returnInfo, ContextGuid);
                    return;
                }
                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
    }
}
