/*
 * Shows the work-title records in a grid that can be searched, added to, edited and deleted. The
 * constructor starts LoadDataAsync, which fills the translation dictionary, fetches every record
 * into _listData and then runs SearchAsync. SearchAsync filters _listData by _searchString into
 * _listForDisplay and posts the result to the binding source on the UI thread. The add, edit and
 * delete handlers are attached in OnLoad; after a successful change each one sets _listData to
 * null and calls Search, so the next SearchAsync fetches the list again. Starting a new load or
 * search cancels the earlier token of the same kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using PacketParser;
using PacketParser.Entities;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using TimeAttendanceDAL.Dal;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceUI.Forms.Person.Work
{
    public partial class FrmWorkTMain : FrmExtList
    {
        /// <summary>
        /// Full, unfiltered record list. A null value marks it stale, and SearchAsync then fetches
        /// it again before filtering.
        /// </summary>
        List<Per_WorkTitle> _listData;
        /// <summary>
        /// Filtered rows bound to the grid. The whole list is rebuilt on every search.
        /// </summary>
        SortableBindingList<Per_WorkTitle> _listForDisplay;

        /// <summary>
        /// Replaced on each load and on each delete. The previous source is cancelled first, so a
        /// slower earlier fetch stops at its next token check.
        /// </summary>
        CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on each search, so only the newest search reaches the grid.
        /// </summary>
        CancellationTokenSource _searchToken;

        /// <summary>
        /// Set at the start of Dispose, so background checks see the form as closing before base
        /// disposal has finished.
        /// </summary>
        bool _isDisposed = false;

        /// <summary>
        /// SearchAsync reads this between awaits and inside the posted UI action, to avoid touching
        /// controls on a closed form.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        /// <summary>
        /// The flag makes a second call return at once. Both token sources are cancelled before
        /// they are disposed, so pending tasks stop. Any exception is logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                if (_loadDataToken != null)
                {
                    _loadDataToken.Cancel();
                    _loadDataToken.Dispose();
                    _loadDataToken = null;
                }

                if (_searchToken != null)
                {
                    _searchToken.Cancel();
                    _searchToken.Dispose();
                    _searchToken = null;
                }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
            }
        }

        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Adds a translation only when its key is missing, so repeat calls do not throw on a
        /// duplicate Add. It contains no await, so it completes synchronously.
        /// </summary>
        async Task SetTrDictionaryAsync()
        {
            try
            {
                if (trDictionary == null) trDictionary = new Dictionary<string, string>();
                if (!trDictionary.TryGetValue("[لیست عناوین شغلی]", out var trList))
                    trDictionary.Add("[لیست عناوین شغلی]", PacketParser.Utilities.GetTranslate("[لیست عناوین شغلی]"));

                if (!trDictionary.TryGetValue("[تعداد رکوردها]", out var trCount))
                    trDictionary.Add("[تعداد رکوردها]", PacketParser.Utilities.GetTranslate("[تعداد رکوردها]"));
            }
            catch (Exception e12)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e12);
            }
        }

        /// <summary>
        /// LoadDataAsync runs synchronously up to its first real await. The dictionary is therefore
        /// already filled when the title lookup below runs, and the untranslated literal stays only
        /// if the lookup fails.
        /// </summary>
        public FrmWorkTMain(string contextGuid)
            : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));

                this.Text = "لیست عناوین شغلی";
                if (trDictionary.TryGetValue("[لیست عناوین شغلی]", out var tr))
                {
                    this.Text = tr;
                }

                TxtSearch.Focus();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Same as the other constructor, but the caller also decides whether the select button is
        /// shown.
        /// </summary>
        public FrmWorkTMain(string contextGuid, bool pIsSelect)
            : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));

                this.Text = "لیست عناوین شغلی";
                if (trDictionary.TryGetValue("[لیست عناوین شغلی]", out var tr))
                {
                    this.Text = tr;
                }

                BtnSelect.Visible = pIsSelect;
                TxtSearch.Focus();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Returns quietly if cancelled after the fetch. It then cancels any running search and
        /// filters with the current _searchString, which is empty at first, so every row is shown.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                await SetTrDictionaryAsync();

                _listData = await Per_WorkTitle.SelectAllAsync(ContextGuid, "", token);

                if (token.IsCancellationRequested) return;

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token2 = _searchToken.Token;

                await this.SearchAsync(token2);
            }
            catch (OperationCanceledException) { }
            catch (Exception ee) { Log.Error(ee, ""); }
        }

        /// <summary>
        /// Subscribes the add, edit and delete handlers to the base form's events. The grid
        /// reference is assigned before base.OnLoad runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                objDGrid = DGrid;
                base.OnLoad(e);
                base.Add_Click += new CRMEventHandler(AddEvent);
                base.Edit_Click += new CRMEventHandler(EditEvent);
                base.Delete_Click += new CRMEventHandler(DeleteEvent);
                DGrid.Focus();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Set by the binding source's CurrentChanged handler. It is null when the grid has no
        /// rows.
        /// </summary>
        public Per_WorkTitle SelectedRow { get; private set; }
        string _searchString = "";
        /// <summary>
        /// Reads the search box on the UI thread and stores the text in _searchString for
        /// SearchAsync to use.
        /// </summary>
        protected override void Search()
        {
            try
            {
                _searchString = TxtSearch.Text.FixString().Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;

                new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }
        /// <summary>
        /// Fetches the list again if it was marked stale. Each word from the search string must
        /// appear in Name, so the filters combine as AND. For example, two words keep only names
        /// that contain both.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                if (_listData == null)
                {
                    _listData = await Per_WorkTitle.SelectAllAsync(ContextGuid, "", token);
                }

                _listForDisplay = null;
                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    var query = _listData.AsEnumerable();
                    foreach (var word in _searchString.SplitString())
                    {
                        // Checked once per word while the query is being built. The filtering
                        // itself runs later, inside ToSortableBindingList.
                        if (token.IsCancellationRequested) return;
                        query = query.Where(p =>
                            p.Name.Contains(word));
                    }

                    _listForDisplay = query.ToSortableBindingList(token);
                }

                var countRecordTr = "تعداد ردیف";
                // Captured here so the posted action shows the count of this search's list. Under
                // "N0" a count of 1234 shows with a thousands separator, for example 1,234.
                var count = _listForDisplay.Count;
                countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");

                // BeginInvoke needs a window handle. This polls every 100 ms until the handle
                // exists, and gives up if the form is disposed or the search is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // Posts to the UI thread. The checks are repeated inside, because the form may
                // close or a newer search may start before the action runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        perWorkTitleBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ee) { Log.Error(ee, ""); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ee) { Log.Error(ee, ""); }
        }

        /// <summary>
        /// Does nothing unless the add button is visible and enabled. The list is refetched only
        /// when the dialog returns OK.
        /// </summary>
        private async void AddEvent(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Visible || !BtnAdd.Enabled) return;
                DGrid.Focus();

                FrmWorkT frm = new FrmWorkT(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;

                _listData = null;
                Search();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Deletes softly: it sets ST to false and saves the record. The confirmation defaults to
        /// its second button, and the method returns on No. Saving cancels any running load.
        /// </summary>
        private async void DeleteEvent(object sender, EventArgs e)
        {
            if (!BtnDelete.Visible || !BtnDelete.Enabled) return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null) return;
                if (FMessageBox.Show("[برای حذف کردن مطمئن هستید؟]", "[هشدار]",
                        FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question,
                        FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No) return;

                SelectedRow.ST = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                await SelectedRow.SaveAsync(token);

                _listData = null;
                Search();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Opens the edit dialog on the selected record. On OK, the list is marked stale and
        /// searched again.
        /// </summary>
        private async void EditEvent(object sender, EventArgs e)
        {
            if (!BtnEdit.Visible || !BtnEdit.Enabled) return;
            DGrid.Focus();
            try
            {
                if (SelectedRow == null) return;

                FrmWorkT frm = new FrmWorkT(ContextGuid, SelectedRow);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;

                _listData = null;
                Search();
            }
            catch (Exception ee)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ee);
            }
        }

        /// <summary>
        /// Keeps SelectedRow in step with the grid's current row. A null Current gives a null
        /// SelectedRow.
        /// </summary>
        private void perWorkTitleBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedRow = (Per_WorkTitle)perWorkTitleBindingSource.Current;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
            }
        }
    }
}
