/*
 * Loads the product-to-WordPress exchange log once into memory and shows a filtered copy in the
 * left grid, while the right grid lists product groups the user can step into and back out of. The
 * constructor starts LoadDataAsync, which loads the top-level groups in the background, fetches
 * the log list and then runs SearchAsync. Changes to the search text (debounced 200 ms) and to the
 * selected group each cancel the previous search token and start a new SearchAsync, and the
 * UI-thread callback checks that token again, so a superseded search does not overwrite the grid.
 * Background results reach the controls only through BeginInvoke, and Dispose cancels all three
 * token sources so pending work stops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.Setting.Key.Key;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.WordPressLog;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.WordPressLog
{
    public partial class frmProductWordPressLog : AccountingBaseForm
    {
        #region Field

        /// <summary>
        /// Set by the Dispose override and folded into IsDisposed, so background tasks see the form
        /// as gone as soon as Dispose starts.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Token source of the newest search; replaced and the old one cancelled whenever the text,
        /// the selected group or the loaded data changes.
        /// </summary>
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Created by the constructor with a 60 s timeout and passed to LoadDataAsync.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Shared by every group reload (initial load, Enter, double-click); starting a reload
        /// cancels the one before it.
        /// </summary>
        private CancellationTokenSource _loadGroupsToken;
        /// <summary>
        /// Last filtered sequence that was bound to the log grid; written only on the UI thread
        /// inside SearchAsync.
        /// </summary>
        private IEnumerable<clsProuctWordPressLogModel> _filteredList;
        /// <summary>
        /// Full log list from LoadDataAsync; every search starts from it. It stays null until that
        /// load finishes, so an earlier search binds null.
        /// </summary>
        private IEnumerable<clsProuctWordPressLogModel> _listData;
        /// <summary>
        /// Group list built by LoadGroupsAsync before it is sorted and bound to the group grid.
        /// </summary>
        private List<PrdGroupBusiness> _productGroupList;
        /// <summary>
        /// Random key of the synthetic back row that LoadGroupsAsync puts in every child-group
        /// list; it is compared against the selection to tell that row apart from real groups.
        /// </summary>
        private Guid _productGroupReturnGuid = Guid.NewGuid();

        #endregion //Field

        #region Property

        /// <summary>
        /// Hides the base property with new, so code that calls through a base-type reference sees
        /// only base.IsDisposed.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _isDisposed; }
        }

        /// <summary>
        /// Copied from the search box before each debounced search and split into terms by
        /// SearchAsync.
        /// </summary>
        public string SearchString { get; private set; }

        /// <summary>
        /// Mirrors the log binding source's current row.
        /// </summary>
        public clsProuctWordPressLogModel Current { get; private set; }

        private Guid _selectedGroupGuid;

        /// <summary>
        /// Setting a different group starts a fresh background search with a 60 s token; setting
        /// the same value returns early, so repeated CurrentChanged events for one group do not
        /// restart the search.
        /// </summary>
        private Guid SelectedGroupGuid
        {
            get => _selectedGroupGuid;
            set
            {
                if (_selectedGroupGuid == value)
                    return;
                _selectedGroupGuid = value;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                // Not awaited; the search runs on the thread pool and publishes through
                // BeginInvoke.
                Task.Run(() => SearchAsync(token));
            }
        }

        #endregion //Property

        #region Constructor

        /// <summary>
        /// Exceptions here are logged, not rethrown, so the form is still constructed if setup or
        /// the start of the load fails.
        /// </summary>
        public frmProductWordPressLog(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                DGrid.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
                DGGroup.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // The load task is started here and handed, together with a loading message, to
                // Waiter.
                var waiter = new Waiter("درحال بارگذاری اطلاعات ...", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion //Constructor

        #region Methode

        #region recieve

        /// <summary>
        /// Down or Enter moves focus from the search box to the result grid.
        /// </summary>
        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
                    DGrid.Focus();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        private void SarNakhBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // A null Current casts to null, so Current is null when the grid is empty.
                Current = (clsProuctWordPressLogModel)WordPressLogBindingSource.Current;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Typing a letter or digit in the grid redirects it to the search box: the text is
        /// replaced by that character, which starts a new debounced search.
        /// </summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!e.KeyChar.IsStringOrNumber())
                    return;
                ucSearchBox1.Focus();
                ucSearchBox1.Text = e.KeyChar.ToString();
                // A large start index is set to place the caret after the typed character.
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        /// <summary>
        /// Enter steps into the selected group if it has child groups; otherwise it moves focus to
        /// the log grid, and on the back row it reloads the top level. Left moves to the log grid,
        /// which sits to the left of the group grid (x 5 against x 644).
        /// </summary>
        private async void DGGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {

                    case Keys.Return:
                        _loadGroupsToken?.Cancel();
                        _loadGroupsToken = new CancellationTokenSource(60000);
                        var token=_loadGroupsToken.Token;
                        // Must be set before the first await: the handler hands control back to
                        // the grid at that await, so a later assignment would come too late to
                        // stop the default Enter handling.
                        e.Handled = true;
                        var grp = await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid, Token);
                        if (grp != null)
                        {
                            if ((await grp.GetPrdGroupBusinessesAsync(Token))?.Any() == true)
                            {
                                // Replaces the group grid with the back row plus the children of
                                // grp, under the new group-load token.
                                Task.Run(() => LoadGroupsAsync(grp.Guid,token));
                                return;
                            }

                            // A group with no children is a leaf, so focus goes to its filtered
                            // log rows, but only when there are rows to show.
                            if (DGrid.RowCount > 0 && SelectedGroupGuid != Guid.Empty)
                                DGrid.Focus();
                        }

                        // When the back row is selected, the top level is reloaded;
                        // LoadGroupsAsync treats Guid.Empty as the root.
                        if (DGGroup.CurrentRow != null && SelectedGroupGuid == _productGroupReturnGuid)
                            Task.Run(() => LoadGroupsAsync(Guid.Empty,token));
                        return;
                    case Keys.Left:
                        DGrid.Focus();
                        return;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Calling Dispose here cancels the token sources at once, so background loads stop after
        /// the form closes.
        /// </summary>
        private void frmSarNakhMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Same drill-in, leaf and back-row logic as the Enter key in DGGroup_KeyDown.
        /// </summary>
        private async void DGGroup_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                _loadGroupsToken?.Cancel();
                _loadGroupsToken = new CancellationTokenSource(60000);
                var token = _loadGroupsToken.Token;
                var grp = await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid, Token);
                if (grp != null)
                {
                    if ((await grp.GetPrdGroupBusinessesAsync(Token))?.Any() == true)
                    {
                        Task.Run(() => LoadGroupsAsync(grp.Guid,token));
                        return;
                    }

                    if (DGrid.RowCount > 0 && SelectedGroupGuid != Guid.Empty)
                        DGrid.Focus();
                }


                if (DGGroup.CurrentRow != null && SelectedGroupGuid == _productGroupReturnGuid)
                    Task.Run(() => LoadGroupsAsync(Guid.Empty,token));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Escape works in layers: the first press clears the group filter, the next clears the
        /// search text, and the last closes the form. Other keys go to KeyManagment.
        /// </summary>
        private async void frmSarNakhMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    if (SelectedGroupGuid != Guid.Empty)
                    {
                        DGrid.Focus();
                        // Selects the first group row again before the group filter is cleared, if
                        // that row has a name.
                        if (DGGroup.CurrentRow.Index != 0 && DGGroup[DGGroup_Name.Index, 0].Value != null)
                            DGGroup.CurrentCell = DGGroup[DGGroup_Name.Index, 0];
                        // Through the setter this starts a new search without a group filter.
                        SelectedGroupGuid = Guid.Empty;
                    }
                    else if (!string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        ucSearchBox1.Text = "";
                    }
                    else
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }

                    return;
                }

                KeyManagment keyManagment = new KeyManagment(ContextGuid, this, 0);

                await keyManagment.PressAsync(e);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Debounce: each keystroke cancels the previous token and waits 200 ms. When "a" and then
        /// "b" arrive within 200 ms, the wait for "a" ends with its token cancelled, so only one
        /// search runs, for "ab".
        /// </summary>
        private async void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString = ucSearchBox1.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                await Task.Delay(200);
                if (token.IsCancellationRequested||IsDisposed)
                    return;
                Task.Run(() => SearchAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private void ProductGroupBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // No current row, or a row that is not a PrdGroupBusiness, gives Guid.Empty, which
                // means no group filter.
                SelectedGroupGuid = (ProductGroupBindingSource.Current as PrdGroupBusiness)?.Guid ?? Guid.Empty;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion //recieve
        #region Async methode

        /// <summary>
        /// Loads groups and log data together. The group token is linked to both the constructor
        /// token and the group source, so either one cancelling stops the group load.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _loadGroupsToken?.Cancel();
                _loadGroupsToken = new CancellationTokenSource(60000);
                var groupToken = CancellationTokenSource.CreateLinkedTokenSource(token, _loadGroupsToken.Token).Token;
                // Not awaited, so fetching the log list overlaps with loading the groups.
                SafeTask.Run(() => LoadGroupsAsync(Guid.Empty, groupToken)); 
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // After ConfigureAwait(false) the rest runs off the UI thread, so it only sets
                // fields and queues the search.
                _listData = await ProductCompactBusiness.GetAllWordPressLogAsync(ContextGuid, system, token).ConfigureAwait(false);
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                // Linked so that a newer search or the load token cancels this initial search.
                var seToken = CancellationTokenSource.CreateLinkedTokenSource(_searchToken.Token, token).Token;
                Task.Run(() => SearchAsync(seToken));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Filters a snapshot of _listData by the selected group and its descendants, then by
        /// search terms. Terms combine with AND and the five fields with OR: "ab 12" keeps rows
        /// where some field matches "ab" and some field matches "12". The Where calls are deferred,
        /// so the real filtering runs when the binding list is built on the UI thread.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                var filteredList = _listData;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                var groups = new List<Guid>();
                if (SelectedGroupGuid != Guid.Empty)
                    groups.Add(SelectedGroupGuid);

                if (groups?.Any() == true)
                {
                    // The loop works over a copy because groups grows inside it, and changing a
                    // List while enumerating it throws.
                    var grpCopy = groups?.ToList() ?? new List<Guid>();
                    foreach (var grp in grpCopy)
                    {
                        if (grp != Guid.Empty)
                        {
                            var prdGroupParent = await PrdGroupBusiness.GetAsync(ContextGuid, grp, token).ConfigureAwait(false);
                            if (prdGroupParent != null)
                            {
                                var allGrps = await prdGroupParent.GetGroupAndChildsAsync(system, token).ConfigureAwait(false) ?? new List<PrdGroupBusiness>();
                                groups.AddRange(allGrps.Select(p => p.Guid));
                                if (IsDisposed || token.IsCancellationRequested)
                                    return;
                            }
                        }
                    }
                }
                // Removes repeats, such as the selected group itself if the returned descendants
                // also contain it.
                groups = groups?.Distinct().ToList();
                if (groups?.Any() == true)
                {
                    filteredList = filteredList?.Where(q => groups.Contains(q.ProductGroupGuid));
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                var searchStringSplited = SearchString.SplitString();
                if (searchStringSplited?.Count > 0)
                {
                    foreach (var item in searchStringSplited)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        if (!string.IsNullOrEmpty(item))
                        {
                            filteredList = filteredList?.Where(x =>
                                x.ProductName.StringComparisons(item) || x.ProductCode.StringComparisons(item) ||
                                x.ProductKindForDisplay.StringComparisons(item) ||
                                x.SentResultForDisplay.StringComparisons(item) || x.SentDescription.StringComparisons(item)
                            );
                        }
                    }
                }
                // BeginInvoke needs a window handle, so this waits in 100 ms steps until the
                // handle exists, stopping early on cancellation or disposal.
                while (token.IsCancellationRequested || IsDisposed || !IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread because a newer search may have cancelled
                    // this token while the callback sat in the queue.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    try
                    {
                        _filteredList = filteredList;
                        // Building the binding list enumerates the deferred filters. A
                        // cancellation during that enumeration surfaces as
                        // OperationCanceledException and is ignored, because it only means the
                        // search was superseded.
                        WordPressLogBindingSource.DataSource = filteredList?.ToSortableBindingList(token);
                    }
                    catch (OperationCanceledException ex)
                    {

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException ex)
            {

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Guid.Empty or the back-row key loads the top-level groups; any other key builds a list
        /// that starts with a back row followed by that group's children. Names are shortened and
        /// the list is sorted by name before binding, so the back row is sorted with the rest
        /// instead of staying first.
        /// </summary>
        private async Task LoadGroupsAsync(Guid parent, CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (parent == Guid.Empty || parent == _productGroupReturnGuid)
                {
                    var filter = new ProductGroupFilter()
                    {
                        System = system
                    };
                    _productGroupList = (await PrdGroupBusiness.GetAllAsync(ContextGuid, filter, token).ConfigureAwait(false))?.List?.ToList();
                }
                else
                {
                    _productGroupList = new List<PrdGroupBusiness>();
                    // The synthetic entry carries _productGroupReturnGuid, which the Enter and
                    // double-click handlers recognise.
                    var groupM = new PrdGroupBusiness(ContextGuid) { Name = "<" + PacketParser.Utilities.GetTranslate("بازگشت") + ">", Guid = _productGroupReturnGuid };
                    _productGroupList.Add(groupM);
                    var grp = await PrdGroupBusiness.GetAsync(ContextGuid, parent).ConfigureAwait(false);
                    if (grp != null)
                    {
                        var lst = await grp.GetPrdGroupBusinessesAsync(token).ConfigureAwait(false);
                        if (lst != null)
                            _productGroupList.AddRange(lst);
                    }
                }

                if (_productGroupList?.Any() == true)
                    for (int i = 0; i <= _productGroupList.Count - 1; i++)
                    {
                        // A name longer than 22 characters is cut to its first 20: a 25-character
                        // name becomes 20, and a 22-character name is kept whole. A null Name
                        // gives a null length, the comparison is false and the entry is skipped.
                        if (_productGroupList[i]?.Name.Length > 22)
                            _productGroupList[i].Name = _productGroupList[i].Name.Substring(0, 20);
                    }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                while (token.IsCancellationRequested || IsDisposed || !IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The binding source is assigned on the UI thread, and the token is checked again
                // there in case a newer group load has started.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        ProductGroupBindingSource.DataSource = _productGroupList?.OrderBy(q => q.Name).ToSortableBindingList(token);
                    }
                    catch (OperationCanceledException ex)
                    {

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException ex)
            {

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }


        #endregion //Async methode

        #region Edit methode

        /// <summary>
        /// The guard stops a second run, since FormClosed calls Dispose(true) and the normal
        /// disposal path can call it again. Each source is cancelled before it is disposed and then
        /// set to null, so later ?. calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _loadGroupsToken?.Cancel();
                _loadGroupsToken?.Dispose();
                _loadGroupsToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #endregion //Edit methode

        #endregion //Methode

    }
}
