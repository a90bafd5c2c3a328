/*
 * Loads a report of MoeinTafsilReportModel rows for a date range and code ranges picked in a
 * filter dialog, narrows them by the words typed in the search box, and shows them sorted in the
 * grid with Debit_TD and Credit_TD totals in two labels. The Load handler stores the filter values
 * and starts UpdateListAsync on the thread pool. That method fetches _list and hands off to
 * SearchAsync, which builds _listForDisplay, binds it on the UI thread and calls
 * RefreshLabelsAsync. Each new load or search cancels the previous run's token before creating its
 * own. Double-click or Enter opens a detail form for the current row, and Print sends the filtered
 * rows to a report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Report.Filter_Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PrintV6;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali
{
    public partial class FRMRPT_TajmieTafsili : FormCustom.Cache.CacheBaseForm
    {

        #region Fields

        /// <summary>
        /// Set only in the Load handler after the filter dialog returns OK; read by UpdateListAsync
        /// and passed on to the detail form.
        /// </summary>
        DateTime _date1;
        DateTime _date2;
        string _moeinCode1;
        string _moeinCode2;
        string _tafsilCode1;
        string _tafsilCode2;

        /// <summary>
        /// Each new run cancels the source it replaces and creates one that also cancels itself
        /// after 60000 ms; Dispose cancels both and sets them to null.
        /// </summary>
        CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        CancellationTokenSource _searchToken = new CancellationTokenSource();
        /// <summary>
        /// _list holds the last fetched result; _listForDisplay is a deferred query over it,
        /// rebuilt by every search and evaluated again each time it is bound, summed or printed.
        /// </summary>
        List<MoeinTafsilReportModel> _list;
        IEnumerable<MoeinTafsilReportModel> _listForDisplay;
        /// <summary>
        /// Lets the Dispose body run only once, although both FormClosing and the framework call
        /// Dispose.
        /// </summary>
        bool _isDisposed;

        #endregion

        #region Properties

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        /// <summary>
        /// Stays null until the search text first changes; SearchAsync then finds no words and
        /// shows the whole list.
        /// </summary>
        public string SearchString { get; private set; }

        /// <summary>
        /// Kept in step with the binding source's current row; null when the list has no current
        /// item.
        /// </summary>
        public MoeinTafsilReportModel CurrentItem { get; private set; }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Exceptions here are logged and swallowed, so a failure leaves the form only partly set
        /// up rather than stopping its creation.
        /// </summary>
        public FRMRPT_TajmieTafsili(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                DGrid.Initialize(ApllicationSettings.APPSettings.Font, true);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }



        #endregion

        #region Navigation Methods

        /// <summary>
        /// Both the fetch and the wait for a window handle can outlast the form, so cancellation
        /// and disposal are checked again after each of them. The handle is needed because
        /// SearchAsync ends in BeginInvoke.
        /// </summary>
        async Task UpdateListAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                _list = await SanadBusiness.GetTafsilTajmeeReportAsync(ContextGuid, _date1, _date2, _moeinCode1, _moeinCode2, _tafsilCode1, _tafsilCode2, "", token);

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Replacing the search token makes any search started while loading give way to
                // one that applies the current SearchString to the new _list.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token1 = _searchToken.Token;
                await SearchAsync(token1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The 100 ms delay acts as a debounce. If a second keystroke arrives within it, this run's
        /// token is cancelled and only the newer search goes on.
        /// </summary>
        async Task SearchAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Filtering always starts again from the full list, so a shorter search string
                // widens the result again.
                _listForDisplay = _list;
                // A null SearchString gives an empty word list, and repeated words are applied
                // only once.
                var searches = SearchString?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct() ?? new List<string>();

                foreach (string search in searches)
                {
                    if (!string.IsNullOrEmpty(search))
                    {
                        // Each word narrows the result further, so a row is kept only if, for
                        // every word, at least one of MoeinCode, TafsilCode, MoeinName or
                        // TafsilName passes StringComparisons with it. Because the foreach
                        // variable is new on each pass, every lambda keeps its own word.
                        _listForDisplay = _listForDisplay?.Where(q => q.MoeinCode.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) || q.TafsilCode.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) || q.MoeinName.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase) || q.TafsilName.ToString().StringComparisons(search, StringComparison.OrdinalIgnoreCase));
                    }
                }

                // تأخیر برای اطمینان از ایجاد Handle
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // BeginInvoke returns without waiting, so the labels below may update before the
                // grid is rebound. Both steps check the token, so a stale result is dropped in
                // either place.
                BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            // Rows are ordered by MoeinCode, then TafsilCode, the same order the
                            // print handler uses.
                            SPRPTTajmieTafsiliBindingSource.DataSource = _listForDisplay?.OrderBy(q => q.MoeinCode)?.ThenBy(q => q.TafsilCode)?.ToSortableBindingList(token);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                await RefreshLabelsAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The sums enumerate the filtered query again on the calling thread, and only the text
        /// assignment is posted to the UI thread. For example, debits of 1500 and 2500 show as
        /// 4,000 under a culture that groups with commas.
        /// </summary>
        async Task RefreshLabelsAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // If no load has finished yet, _listForDisplay is null and both totals are 0.
                decimal debit = _listForDisplay?.Sum(p => p.Debit_TD) ?? 0m;
                decimal credit = _listForDisplay?.Sum(p => p.Credit_TD) ?? 0m;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // تأخیر برای اطمینان از ایجاد Handle
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            LBLBed.Text = debit.ToString("N0");
                            LBLBes.Text = credit.ToString("N0");
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The row's Moein is looked up by guid to get its Code, which is passed as both ends of
        /// the code range together with the row's TafsilGuid and the same dates. If the lookup
        /// returns null, the code sent is "0".
        /// </summary>
        async Task PreviewCurrentRowAsync()
        {
            try
            {
                if (DGrid.RowCount != 0 && CurrentItem != null)
                {
                    var m = await MoeinBusiness.GetAsync(ContextGuid, CurrentItem.MoeinGuid);

                    var f = new FRMRPT_TafsilMoeins(ContextGuid, _date1, _date2, CurrentItem.TafsilGuid, (m?.Code ?? 0L).ToString(), (m?.Code ?? 0L).ToString(), Access);
                    this.CheckVisibility();
                    await f.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The _isDisposed check lets the body run only once. Cancelling the tokens stops pending
        /// loads and searches at their next check, and setting them to null makes any later ?.
        /// calls skip them.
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
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// The designer sets KeyPreview, so these keys reach the form even when a child control has
        /// focus. Escape first clears a non-empty search, and only a second Escape closes the form
        /// with Cancel.
        /// </summary>
        public void FRMRPT_TajmieTafsili_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            if (!string.IsNullOrEmpty(TXTSearch.Text))
                            {
                                TXTSearch.Text = "";
                            }
                            else
                            {
                                DialogResult = DialogResult.Cancel;
                                Close();
                            }

                            break;
                        }

                    case Keys.F2:
                        {
                            TXTSearch.Focus();
                            break;
                        }

                    case Keys.F12:
                        {
                            AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTSearch_GotFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// Enter or Down moves focus from the search box to the grid.
        /// </summary>
        public void TXTSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down)
                {
                    DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTSearch_LostFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// The cleaned text becomes SearchString, the running search is cancelled, and a new one
        /// runs on the thread pool inside a Waiter with a 60 s token.
        /// </summary>
        public void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString = TXTSearch.Text.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,").FixString().Trim();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                new FormCustom.Waiting.Waiter("جستجو در لیست...", this, Task.Run(() => SearchAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The condition is true only when _listForDisplay is non-null and has at least one row.
        /// The sorted query is written back to _listForDisplay, and its rows are appended to
        /// ListData, which is created first if it is null.
        /// </summary>
        public async void BTNPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(_listForDisplay?.Any() != true))
                {
                    _listForDisplay = _listForDisplay.OrderBy(q => q.MoeinCode).ThenBy(q => q.TafsilCode);
                    var reportBase = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.SPRPT_PrintTajmieTafsili);
                    if (reportBase.ListData == null)
                        reportBase.ListData = new List<object>();

                    foreach (var item in _listForDisplay)
                    {
                        ((List<object>)reportBase.ListData).Add(item);
                    }

                    await reportBase.PrintAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Current is null for an empty list, which leaves CurrentItem null; a value of any other
        /// type throws and is logged.
        /// </summary>
        private void SPRPTTajmieTafsiliBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentItem = (MoeinTafsilReportModel)SPRPTTajmieTafsiliBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A character that passes IsStringOrNumber restarts the search with that character, since
        /// setting Text raises TextChanged. SelectionStart 9999 is past any realistic text length
        /// and puts the caret at the end.
        /// </summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar.IsStringOrNumber() == false)
                    return;
                TXTSearch.Focus();
                TXTSearch.Text = e.KeyChar.ToString();
                TXTSearch.SelectionStart = 9999;
                TXTSearch.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async void DGrid_DoubleClick(object sender, EventArgs e)
        {
            await PreviewCurrentRowAsync();
        }

        /// <summary>
        /// Disposing here sets _isDisposed, so the framework's later Dispose call returns at the
        /// guard.
        /// </summary>
        private void FRMRPT_TajmieTafsili_FormClosing(object sender, FormClosingEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// The filter dialog is modal. OK stores its range, cancels any earlier load and starts
        /// UpdateListAsync with a 60 s token; any other result closes and disposes the form.
        /// </summary>
        private void FRMRPT_TajmieTafsili_Load(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMFilterForms(ContextGuid, true, AccountType.Moein, false, AccountType.MoeinChild, false, AccountType.Tafsil, false, AccountType.TafsilChild, true, AccountType.Detail, false, AccountType.DetailChild, true, DateType.Shamsi, Access);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _date1 = frm.DateM1;
                    _date2 = frm.DateM2;
                    _moeinCode1 = frm.MoeinCode1;
                    _moeinCode2 = frm.MoeinCode2;
                    _tafsilCode1 = frm.TafsilCode1;
                    _tafsilCode2 = frm.TafsilCode2;
                    _loadDataToken?.Cancel();

                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;

                    new FormCustom.Waiting.Waiter("بارگذاری داده...", this, Task.Run(() => UpdateListAsync(token)));
                    DGrid.Focus();
                }
                else
                {
                    Close();
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handled is set before the await, because once the first await yields, the event has
        /// already returned to the grid.
        /// </summary>
        public async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    await PreviewCurrentRowAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

    }
}
