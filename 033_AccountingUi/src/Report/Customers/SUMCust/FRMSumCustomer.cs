/*
 * Shows a summary grid of customer accounts for a date range, beside a list of customer groups
 * that filters it. Loading begins on form load: LoadDataAsync fetches the groups and the account
 * rows in parallel, then SearchAsync narrows the stored rows by the selected group and the words
 * typed in the search box, and binds the result. Each background operation runs under its own
 * cancellation source with a sixty-second timeout. Starting a new operation cancels the previous
 * one, so only the newest result reaches the grid. UI updates wait for the window handle and go
 * through BeginInvoke, and Dispose cancels both sources so pending work stops.
 */
using System;
using System.Collections.Generic; 
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Setting.Key.Key;
using AccountingUi.Report.Customers.SUMCust;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.Customers.SUMCust
{
    public partial class FRMSumCustomer
    {
        /// <summary>
        /// Column visibility depends on _type, so _type is assigned before VisibleDgridColmns runs.
        /// Any exception here is logged, and the form is left partly initialized instead of failing
        /// construction.
        /// </summary>
        public FRMSumCustomer(string contextGuid, DateTime date1, DateTime date2, FRMFilterSumCust.RPTCustReportType type, IMenuAccess menu) :
            base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                DGrid.Font = ApllicationSettings.APPSettings.Font;
                DGGroup.Font = ApllicationSettings.APPSettings.Font;

                _type = type;
                _date1 = date1;
                _date2 = date2;

                VisibleDgridColmns();


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private DateTime _date1;
        private DateTime _date2;
        private readonly FRMFilterSumCust.RPTCustReportType _type;
        public Guid SelectedGroupGuid { get; private set; }
        public IMenuAccess Access { get; private set; }
        private string _searchString;
        /// <summary>
        /// Holds the full row set from the last load. SearchAsync always filters from this set, so
        /// clearing the search box restores every row without a reload.
        /// </summary>
        private IEnumerable<KardexCustomerModel> _listData;
        private IEnumerable<KardexCustomerModel> _listDataForDisplay;
        /// <summary>
        /// Replaced with a new sixty-second source each time a load starts. The old source is
        /// cancelled first, so an earlier load returns after its fetch without starting its search
        /// step.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        private bool _isDisposed;
        /// <summary>
        /// True once Dispose has run here or the base form reports disposal. The background methods
        /// check it before touching the UI.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Shows only the columns whose name carries the report type code between underscores; the
        /// designer leaves all of them hidden. For example, type value 103 matches
        /// DG_DD_Debit_103_, DG_ED_Credit_103_ and DG_Debit_103_. The code and name columns carry
        /// no number and stay as the designer set them. Nothing is hidden here, so this relies on
        /// the designer defaults.
        /// </summary>
        private void VisibleDgridColmns()
        {
            try
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                {
                    if (column.Name.Contains("_" + ((short)_type).ToString() + "_"))
                    {
                        column.Visible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The filters build up lazily as a chain of Where calls. Nothing is evaluated until
        /// ToSortableBindingList materializes the list under the token.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                IEnumerable<KardexCustomerModel> listDataForDisplay = _listData;

                // Guid.Empty means no group is selected, so rows from every group pass.
                if (SelectedGroupGuid != Guid.Empty)
                {
                    listDataForDisplay = listDataForDisplay?.Where(q => q.GroupGuid == SelectedGroupGuid);
                }

                // The text is split on the listed separators and duplicate terms are dropped. Each
                // non-empty term adds another Where, so terms combine with AND. For example, "ali
                // 12" keeps rows whose code or name matches "ali" and also matches "12". A null
                // search string yields an empty list and applies no text filter.
                foreach (string item in _searchString?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")
                    ?.Distinct() ?? new List<string>())
                {
                    
                    if (!string.IsNullOrEmpty(item?.Trim()))
                    {
                        
                        listDataForDisplay = listDataForDisplay?.Where(x =>
                            x.TafsilCode.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.TafsilName.StringComparisons(item, StringComparison.OrdinalIgnoreCase));

                    }
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // If _listData is still null, the chain stays null and the binding source is later
                // set to null, which leaves the grid empty.
                listDataForDisplay = listDataForDisplay?.ToSortableBindingList(token);

                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // Wait until the form's handle is created
                    while (!IsHandleCreated)
                    {
                        // BeginInvoke needs a window handle, so this polls every 100 ms until one
                        // exists. It gives up on cancellation or disposal.
                        await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested) return;
                    }

                    // Check if the form or handle is ready to process invocations
                    if (IsDisposed || token.IsCancellationRequested) return;

                    // The binding source must be changed on the UI thread. The token is checked
                    // again inside because a newer search may have started while this call was
                    // queued.
                    BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // Double-check cancellation before UI update
                            if (IsDisposed || token.IsCancellationRequested) return;

                            _listDataForDisplay = listDataForDisplay;
                            SpKardexCustomerGardeshBetweenBindingSource.DataSource = _listDataForDisplay;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {



                // The group list and the account rows load at the same time. WhenAll waits for
                // both, and the row fetch writes its result straight into _listData.
                await Task.WhenAll(
                Task.Run(() => LoadGroupsAsync(token)),
                Task.Run(async () =>
                    this._listData = await EntityCache.Business.Accounting.KardexBusiness
                        .GetAllCustomerGardeshBetweenAsync(ContextGuid, token, _date1, _date2
                            , true)));


                if (token.IsCancellationRequested || IsDisposed) return;


                // A fresh search token replaces any running search, which would otherwise bind
                // rows filtered from the old data.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                CancellationToken searchToken = this._searchToken.Token;

                await SearchAsync(searchToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the account turnover filter for the current row's account. The summary is reloaded
        /// when the dialog returns OK or Yes.
        /// </summary>
        private async Task PreviewCurrentRowAsync()
        {
            try
            {

                DGrid.Focus();

                if (DGrid.RowCount == 0 || DGrid.CurrentRow == null)
                {
                    return;
                }

                int rowIndex = DGrid.CurrentRow.Index;

                // The account id comes from the hidden TafsilGuid column, so that column must stay
                // bound even though it is not shown.
                Guid guid = (Guid)DGrid[DGTafsilGuid.Index, DGrid.CurrentRow.Index].Value;
                var result = await GardeshReportFilter.ShowFilterAsync(ContextGuid, this, HesabType.Customers, Access,
                     guid, true);



                if (result == DialogResult.OK || result == DialogResult.Yes)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    CancellationToken token = _loadDataToken.Token;

                    // The reload is not awaited, so the cursor restore below runs while the data
                    // is still loading.
                    new Waiter("بارگذاری داده...", this,
                        Task.Run(() => LoadDataAsync(token)));
                }

                // rowIndex was captured before the dialog, so the cursor returns to the same
                // position, not necessarily the same account. If that index no longer exists, the
                // indexer throws and the error is logged.
                DGrid.CurrentCell = DGrid[DG_Name_.Index, rowIndex];


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Groups flagged Special are removed unless the current cashier's user has the
        /// Customer_DastrasiBeAshkhaseKhas customer access.
        /// </summary>
        private async Task LoadGroupsAsync(CancellationToken token)
        {
            try
            {

                if (IsDisposed || token.IsCancellationRequested) return;

                var lstGroup = await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, true, true);
                
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();
                if (!user.UserAccess.Customers
                        .Customer_DastrasiBeAshkhaseKhas)
                {
                    lstGroup = lstGroup?.Where(s => !s.Special);
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                lstGroup = lstGroup?.ToSortableBindingList(token);

                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // Wait until the form's handle is created
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested) return;
                    }

                    // Check if the form or handle is ready to process invocations
                    if (IsDisposed || token.IsCancellationRequested) return;

                    BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // Double-check cancellation before UI update
                            if (IsDisposed || token.IsCancellationRequested) return;

                            // Assigning the source can raise CurrentChanged, which updates
                            // SelectedGroupGuid for the new current group.
                            CoustomersgroupBindingSource.DataSource = lstGroup;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The _isDisposed guard turns repeated calls into no-ops. This matters because FormClosed
        /// calls Dispose(true) and the framework can dispose the form again later. The flag is set
        /// before base.Dispose, and both sources are cancelled, so background loops stop before
        /// they touch the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                // Cancel all ongoing tasks
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing); // Call the base class to handle other cleanup
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so this handler sees keys before the focused control
        /// does. Escape closes the form with Cancel, and every other key goes to KeyManagment.
        /// </summary>
        public async void FRMSumCustomer_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                await new KeyManagment(ContextGuid, this, 0).PressAsync(e);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same cancel-and-replace token pattern as PreviewCurrentRowAsync. Waiter shows
        /// the loading message while the task runs.
        /// </summary>
        public void FRMSumCustomer_Load(object sender, EventArgs e)
        {
            try
            {

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadDataToken.Token;

                new Waiter("بارگذاری داده...", this,
                    Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return | e.KeyCode == Keys.Down)
            {
                DGrid.Focus();
            }
        }

        public void TXTName_GotFocus(object sender, EventArgs e)
        {
            TXTName.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// Enter or Down hands focus from the search box to the grid, where Enter opens the
        /// preview.
        /// </summary>
        public void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return | e.KeyCode == Keys.Down)
            {
                DGrid.Focus();
            }
        }

        public void TXTName_LostFocus(object sender, EventArgs e)
        {
            TXTName.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TXTName_TextChanged(object sender, EventArgs e)
        {
            try
            {

                // The text is normalized by FixString and reduced to the allowed character set
                // before trimming, so the split in SearchAsync only sees those characters.
                _searchString = PacketParser.Utilities.RemoveCharactersForLinkSearch(PacketParser.Text.FixString(TXTName.Text),"(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,").Trim();

                // Every keystroke cancels the previous search and starts a new one, so only the
                // result for the latest text is bound.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                CancellationToken token = _searchToken.Token;

                new Waiter("جستجو در لیست...", this,
                    Task.Run(() => SearchAsync(token)));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                // Marking Enter as handled stops the grid from moving to the next row before the
                // preview opens.
                e.Handled = true;

                await PreviewCurrentRowAsync();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Type-ahead for the group list: a letter or digit moves to the next group whose name has
        /// that character at index 2. The search starts after the current row and wraps to the top.
        /// For example, with 5 rows and row 3 current, rows 4, 0, 1, 2 and 3 are checked in that
        /// order. The comparison is case-sensitive. A name shorter than three characters, or a null
        /// cell, throws; the error is logged and the search ends.
        /// </summary>
        public void DGGroup_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {

                char c = e.KeyChar;

                if (!c.IsStringOrNumber())
                {
                    return;
                }

                if (DGGroup.RowCount <= 0 || DGGroup.CurrentRow == null)
                {
                    return;
                }

                e.Handled = true;

                int y = DGGroup.CurrentRow.Index;

                for (int i = 0, loopTo = DGGroup.RowCount - 1; i <= loopTo; i++)
                {
                    y += 1;

                    if (y == DGGroup.RowCount)
                    {
                        y = 0;
                    }

                    if ((DGGroup[DG_GrpName.Index, y].Value.ToString().Substring(2, 1) != c.ToString()))
                    {
                        continue;
                    }

                    DGGroup.CurrentCell = DGGroup[DG_GrpName.Index, y];
                    DGGroup.Focus();

                    break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each print button passes its paper type to Print.
        /// </summary>
        public void BTNPrintA4_Click(object sender, EventArgs e)
        {
            Print(ENPrintType.A4);
        }

        public void BTNPrintA5_Click(object sender, EventArgs e)
        {
            Print(ENPrintType.A5);
        }

        /// <summary>
        /// Entering any group cell re-runs the search, which reads SelectedGroupGuid as kept up to
        /// date by CurrentChanged.
        /// </summary>
        private void DGGroup_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                CancellationToken token = _searchToken.Token;

                new Waiter("جستجو در لیست...", this,
                    Task.Run(() => SearchAsync(token)));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void BTNPrint8c_Click(object sender, EventArgs e)
        {
            Print(ENPrintType.Thermal);
        }

        /// <summary>
        /// Disposes right after close, so both cancellation sources are cancelled at once.
        /// </summary>
        private void FRMSumCustomer_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void CoustomersgroupBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {

                // An empty group list makes Current null, which gives Guid.Empty and removes the
                // group filter.
                SelectedGroupGuid = ((CusGroupBusiness)CoustomersgroupBindingSource.Current)?.Guid ?? Guid.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
