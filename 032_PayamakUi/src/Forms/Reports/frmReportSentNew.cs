/*
 * Shows a list of sent SMS records in a grid and filters it as the user types. The constructor
 * builds the UI and starts LoadDataAsync on a background task, which maps the input list to
 * SmsSent entities and then launches SearchAsync. Every text change in the search box also
 * launches SearchAsync, and each launch first cancels the previous search through the shared
 * _searchToken. SearchAsync builds the filter off the UI thread, waits for the window handle, then
 * posts the binding and count update to the UI thread with BeginInvoke. Closing the form disposes
 * it, which cancels any pending search.
 */
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakUi.Classes.Entities;
using PayamakUi.Mapper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.Forms.Reports
{
    public partial class frmReportSentNew : CacheBaseForm
    {
        private bool _isDisposed;

        /// <summary>
        /// Combines the base flag with this form's own flag, so background checks stop as soon as
        /// Dispose starts, not only once the base disposal finishes.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Used from both the background load and the UI-thread text handler and replaced on each
        /// new search. Cancelling it makes the older search return at its next check, and it also
        /// cancels itself after 60 seconds.
        /// </summary>
        private CancellationTokenSource _searchToken;

        public string SearchString { get; private set; }

        private async Task LoadDataAsync(IEnumerable<BaseSmsSent> _list)
        {
            try
            {
                var data = await SmsSentMapper.Instance.MapListAsync(ContextGuid, _list);
                _listData = data;

                // Supersedes any search started by typing before the data arrived, so the new
                // search runs against the loaded list.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _searchToken.Token;
                _ = Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // If a search runs before loading finishes, _listData is null, the ?. calls keep
                // it null, and the counter shows 0.
                var filtered = _listData;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // The text is split on whitespace and punctuation, and each non-empty term narrows
                // the list again. Terms combine as AND, while the four fields are combined as OR:
                // for "12 hello", a row is kept only if some field matches "12" and some field
                // matches "hello".
                var param = PacketParser.Text.SplitString(SearchString, " /\\\r\n\t" + ")(-_=+%$#@*|><,`~'\".?؟،;:");
                if (param?.Count > 0)
                {
                    foreach (var item in param)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        if (!string.IsNullOrEmpty(item))
                            filtered = filtered?.Where(x => PacketParser.Text.StringComparisons(x.Number, item, StringComparison.OrdinalIgnoreCase)
                                                                      || PacketParser.Text.StringComparisons(x.RefrencedID, item, StringComparison.OrdinalIgnoreCase)
                                                                      || PacketParser.Text.StringComparisons(x.DeliveryStatusForDisplay, item, StringComparison.OrdinalIgnoreCase)
                                                                      || PacketParser.Text.StringComparisons(x.Message, item, StringComparison.OrdinalIgnoreCase));
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // BeginInvoke needs a window handle. Loading starts in the constructor, before the
                // form is shown, so this loop polls every 100 ms until the handle exists.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                BeginInvoke(new Action(() =>
               {

                   // Checked again because a newer search or disposal can happen between posting
                   // this delegate and the moment it runs.
                   if (token.IsCancellationRequested || IsDisposed)
                       return;

                   try
                   {
                       _filteredList = filtered;
                       // Rows are bound in ascending DateM order.
                       ViewSMSSentBindingSource.DataSource = _filteredList?.OrderBy(q => q.DateM).ToSortableBindingList(token);
                       lblCounter.Text = string.Format("تعداد پیامک ارسال شده: {0:N0}", _filteredList?.Count() ?? 0);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
               }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeat calls harmless: FormClosed calls Dispose(true), and any later call
                // returns here.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frmReportSentNew(string contextGuid, IEnumerable<BaseSmsSent> _list, Font font) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                DGrid.Initialize(font);

                // Runs off the UI thread, so the constructor returns before mapping completes.
                _ = Task.Run(() => LoadDataAsync(_list));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // A letter or digit typed in the grid moves to the search box and replaces its
                // text. SelectionStart 9999 puts the caret past any realistic length, so it lands
                // at the end.
                if (!PacketParser.Text.IsStringOrNumber(e.KeyChar))
                    return;

                ucSearchBox1.Focus();
                ucSearchBox1.Text = e.KeyChar.ToString();
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmReportSentNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The first Escape clears a non-empty search, and a second Escape closes the form
                // with Cancel.
                if (e.KeyCode == Keys.Escape)
                {
                    if (!string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        ucSearchBox1.Text = "";
                        return;
                    }
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Each keystroke cancels the search in progress and starts a new one against the
                // latest text.
                SearchString = ucSearchBox1.Text;

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _searchToken.Token;
                _ = Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private IEnumerable<SmsSent> _listData;

        private IEnumerable<SmsSent> _filteredList;

        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down or Enter moves focus from the search box to the grid.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
                    DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmReportSentNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes right away when the form closes, which cancels any background search still
            // running.
            Dispose(true);
        }
    }
}
