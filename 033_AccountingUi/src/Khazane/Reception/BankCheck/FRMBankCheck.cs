/*
 * Shows the banks of the current context in a grid, filters them by the words typed in the search
 * box, lets the user tick rows and delete them, and closes with OK when the user selects. Load
 * starts UpdateDataAsync on a worker thread; it fetches the banks into _listData and then starts
 * SearchAsync, and each edit of the search box starts SearchAsync as well. All searches share
 * _searchToken, and every new search cancels the one before it, so a stale result is dropped
 * before it is bound. Filtering runs off the UI thread, while binding goes through BeginInvoke.
 * Closing the form calls Dispose, which cancels any pending search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using AccountingDal.Settings;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Khazane.Reception.BankCheck
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class FRMBankCheck : AccountingBaseForm
    {
        #region [FIELDS]

        /// <summary>
        /// Each new search cancels this source and replaces it with a fresh one that also cancels
        /// itself after 60000 ms. Dispose cancels it and sets it to null.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        /// <summary>
        /// Set by the first Dispose call. It stops a second dispose and lets background work see,
        /// through IsDisposed, that the form is going away.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Unfiltered list from the last load. Every search filters from it anew, so clearing the
        /// search box shows all banks again. It is null until the first load ends.
        /// </summary>
        private IEnumerable<SuggestedBankBusiness> _listData;
        
        /// <summary>
        /// Passed to GetAllAsync as the status filter; it is true by default.
        /// </summary>
        public bool? Status { get; set; } = true;
        /// <summary>
        /// Hides Form.IsDisposed so the checks in background work are true as soon as this form's
        /// Dispose has begun.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
       
        /// <summary>
        /// Text copied from the search box on the UI thread, so the worker-thread search reads it
        /// without touching the control.
        /// </summary>
        public string SearchString { get; private set; }
        /// <summary>
        /// Bank under the binding source's current position, kept up to date by
        /// BankListBindingSource_CurrentChanged; BTNDelete_Click reads it.
        /// </summary>
        public SuggestedBankBusiness Current { get; private set; }
        #endregion


        #region [DISPOSE]

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true) and the framework may call it again, so only the
                // first call does the work.
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancelling before disposing makes any search still running see cancellation and
                // skip binding.
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                FormClosed -= FRMBankCheck_FormClosed;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        #endregion


        #region [ASYNC CORE]

        /// <summary>
        /// Loads all banks of ContextGuid for Status, then starts a fresh search so the current
        /// search text is applied to the new data. It is run on a worker thread from Load and after
        /// a delete.
        /// </summary>
        private async Task UpdateDataAsync(CancellationToken token = default)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    _listData =
                        await SuggestedBankBusiness.GetAllAsync(ContextGuid, Status);

                    // An older search would filter the old list, so it is cancelled before the new
                    // one starts.
                    _searchToken?.Cancel();
                    _searchToken = new CancellationTokenSource(60000);
                    var seToken = _searchToken.Token;
                    _ = Task.Run(() => SearchAsync(seToken));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion


        #region [SEARCH]

        /// <summary>
        /// Splits SearchString into words, and each word narrows the list: a bank stays only if its
        /// ShobeCode, AccountNo or BankName passes StringComparisons with that word, ignoring case.
        /// With "melli 12", a bank must pass for "melli" in some field and for "12" in some field.
        /// If the split yields no words, the whole list is bound.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                var filteredList = _listData;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Spaces, slashes, brackets and other punctuation, including the Arabic-script
                // question mark and comma, all count as word breaks.
                var splits = PacketParser.Text.SplitString(SearchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                if (splits?.Count > 0)
                {
                    foreach (var item in splits)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        if (string.IsNullOrEmpty(item))
                            continue;
                        // Where is lazy, so the filters chain as an AND and only run when the list
                        // is enumerated inside the BeginInvoke callback.
                        filteredList = filteredList?.Where(x =>
                            x.ShobeCode.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.AccountNo.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.BankName.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        );
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Wait till handle is ready
                while (!IsHandleCreated)
                {
                    // BeginInvoke needs a window handle, so this polls every 100 ms until the
                    // handle exists or the search is cancelled or the form is disposed.
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Queues the binding on the UI thread without waiting for it.
                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread, because a newer search or a close may have
                    // come while this call was queued.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    try
                    {
                        // Rows are sorted by BankName; the token is also handed to
                        // ToSortableBindingList.
                        BankListBindingSource.DataSource =
                          filteredList?.OrderBy(q => q.BankName)
                                  .ToSortableBindingList(token);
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

        #endregion


        #region [اضافه کردن بجز انتخاب]


        /// <summary>
        /// Paints each ticked row light blue and every other row white; DGrid_CellClick calls it
        /// after each toggle.
        /// </summary>
        private void HighlightGrid()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (DGrid.RowCount == 0) return;
                    for (int jx = 0; jx <= DGrid.RowCount - 1; jx++)
                    {
                        // The check column has no property of the bank behind it, so a row never
                        // clicked holds no value and counts as unchecked.
                        if (DGrid[DGChecked.Index, jx].Value is true)
                        {
                            DGrid.Rows[jx].DefaultCellStyle.BackColor = Color.LightBlue;
                        }
                        else
                        {
                            DGrid.Rows[jx].DefaultCellStyle.BackColor = Color.White;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }


        #endregion

        #region [FORM EVENTS]

        public FRMBankCheck(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Ties closing to disposal so the search token is cancelled and handlers are
                // released.
                FormClosed += FRMBankCheck_FormClosed;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void FRMBankCheck_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion

        #region 	[KEY DOWN]
        /// <summary>
        /// KeyPreview is on, so the form sees keys first. Escape cancels and closes. Enter selects
        /// and Delete deletes only while the search box lacks focus; inside the box,
        /// TXTSearch_KeyDown takes Enter. Letter, digit and some punctuation keys move focus to the
        /// search box unless the grid has focus, where DGrid_KeyPress handles typing.
        /// </summary>
        public void FRMBankCheck_KeyDown(object sender, KeyEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        Close();
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Return && TXTSearch.Focused == false)
                    {
                        BTNSelect.PerformClick();
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Delete && TXTSearch.Focused == false)
                    {
                        BTNDelete.PerformClick();
                    }
                    else if (e.KeyCode >= System.Windows.Forms.Keys.A && e.KeyCode <= System.Windows.Forms.Keys.Z || e.KeyCode == System.Windows.Forms.Keys.OemSemicolon || e.KeyCode >= System.Windows.Forms.Keys.D0 && e.KeyCode <= System.Windows.Forms.Keys.D9 || e.KeyCode >= System.Windows.Forms.Keys.NumPad0 && e.KeyCode <= System.Windows.Forms.Keys.NumPad9 || e.KeyCode == System.Windows.Forms.Keys.OemCloseBrackets || e.KeyCode == System.Windows.Forms.Keys.Oemcomma || e.KeyCode == System.Windows.Forms.Keys.OemOpenBrackets || e.KeyCode == System.Windows.Forms.Keys.OemQuotes || e.KeyCode == System.Windows.Forms.Keys.OemPipe || e.KeyCode == System.Windows.Forms.Keys.Oemtilde)
                    {
                        if (DGrid.Focused == false)
                        {
                            TXTSearch.Focus();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion


        #region [FRM KASE SEARCH]


        public void FRMBankCheck_Load(object sender, EventArgs e)
        {
            try
            {
                DGrid.Font = ApllicationSettings.APPSettings.Font;
                // Loading runs on a worker thread so the form shows without waiting for the data.
                Task.Run(() => UpdateDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // The caller can read Current after an OK result.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion


        #region	[DGRID SEARCH AND TEXT CHANGE]


        /// <summary>
        /// Only clicks in the check column toggle a tick, and header clicks (row index -1) are
        /// ignored. The column is read-only, so its value is set here in code.
        /// </summary>
        public void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex != DGChecked.Index)
                {
                    return;
                }
                if (DGrid.RowCount <= 0 || e.RowIndex < 0)
                {
                    return;
                }
                // An empty cell counts as unticked, so the first click sets it to true.
                DGrid[DGChecked.Index, e.RowIndex].Value = !(DGrid[DGChecked.Index, e.RowIndex].Value is true);
                HighlightGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Asks for confirmation, with No as the default button, then deletes every ticked bank; if
        /// no row is ticked, it deletes the bank on the current row. Afterwards it reloads the
        /// list.
        /// </summary>
        public async void BTNDelete_Click(object sender, EventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Nothing is deleted when the current bank has an empty Guid.
                    if (Current.Guid == Guid.Empty)

                        return;

                    if (MessageBox.Show("مایل به حذف موارد انتخاب شده هستید ؟ ".GetTranslate(),
                        "هشدار".GetTranslate(), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No) return;

                    var ch = false;

                    // Guids are collected from the hidden Guid column before any removal starts.
                    var ihl = new List<Guid>();
                    for (var jx = 0; jx <= DGrid.RowCount - 1; jx++)
                        if (DGrid[DGChecked.Index, jx].Value is true)
                        {
                            ihl.Add((Guid)DGrid[guidDataGridViewTextBoxColumn.Index, jx].Value);
                            ch = true;
                        }

                    foreach (var item in ihl)
                    {
                        // Each bank is fetched again by its Guid and then removed.
                        await (await SuggestedBankBusiness.GetAsync(ContextGuid, item))
                                               .RemoveAsync(10);
                    }
                    if (ch == false)
                    {
                        await (await SuggestedBankBusiness.GetAsync(ContextGuid, (Guid)DGrid[guidDataGridViewTextBoxColumn.Index, DGrid.CurrentRow.Index].Value))
                               .RemoveAsync(10);
                    }

                    // Reloads in the background, and the reload reapplies the current search text.
                    _ = Task.Run(() => UpdateDataAsync());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                // Focus returns to the grid even when the delete failed.
                DGrid.Focus();
            }
        }



        public void TXTSearch_GotFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTSearch_LostFocus(object sender, EventArgs e)
        {
            TXTSearch.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// Each edit restarts filtering from the full list and cancels the search still running.
        /// </summary>
        public void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString = TXTSearch.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                _ = Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down or Enter moves focus to the grid, where Enter then selects through the
                // form's KeyDown.
                if (e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BankListBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs whenever the current item changes, and also when a search rebinds the list.
                Current = (SuggestedBankBusiness)BankListBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        /// <summary>
        /// Typing a letter or digit in the grid moves to the search box and replaces its text with
        /// that character, which starts a new search. Setting SelectionStart to 999 puts the caret
        /// at the end. Errors here go to WebErrorLog, not Log.
        /// </summary>
        public void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {

            try
            {
                if (PacketParser.Text.IsStringOrNumber(e.KeyChar) == false) return;
                TXTSearch.Focus();
                TXTSearch.Text = e.KeyChar.ToString();
                TXTSearch.SelectionStart = 999;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
    }
}
