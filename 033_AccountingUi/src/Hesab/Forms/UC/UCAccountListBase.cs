using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// What the account lists UCKol, UCMoein and UCTafsil share: a search box over a read-only grid of code, name and
    /// balance. Rows are fetched off the UI thread and shown on it (once the control has a window); a newer load
    /// cancels the one before it. Status picks the active (true) or the inactive (false) accounts.
    /// </summary>
    public abstract class UCAccountListBase : UserControl
    {
        private CancellationTokenSource _loadToken;
        private IReadOnlyList<(Guid Guid, long Code, string Name, decimal Account)> _pendingRows;
        private bool _loadStarted;
        private bool _settingSearchText;
        private string _searchString = "";

        protected readonly TextBox txtSearch;
        protected readonly DataGridView DGrid;

        protected UCAccountListBase()
        {
            txtSearch = new TextBox { Dock = DockStyle.Top, Name = "txtSearch" };
            DGrid = AccountSearch.NewAccountGrid(110, "نام حساب", "DGAccount", "مانده", 140);
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) ActivateCurrentRow(); };
            DGrid.CellClick += (s, e) => { if (e.RowIndex >= 0 && DGrid.Rows[e.RowIndex].Tag is Guid g) OnRowClicked(g); };
            DGrid.RowEnter += (s, e) => { if (e.RowIndex >= 0 && DGrid.Rows[e.RowIndex].Tag is Guid g) { SelectedGuid = g; OnRowEntered(g); } };
            DGrid.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.Handled = true; ActivateCurrentRow(); } };
            txtSearch.TextChanged += (s, e) =>
            {
                if (_settingSearchText) return;
                _searchString = txtSearch.Text;
                ReloadData();
            };
            Controls.Add(DGrid);
            Controls.Add(txtSearch);
        }

        public string ContextGuid { get; set; }

        /// <summary>True: a double-click or Enter on a row picks it (the control's pick event is raised).</summary>
        public bool SelectMode { get; set; }

        /// <summary>True lists the active accounts, false the inactive ones.</summary>
        public bool Status { get; set; } = true;

        /// <summary>The account of the current row; Guid.Empty when the list is empty or cleared.</summary>
        public Guid SelectedGuid { get; protected set; } = Guid.Empty;

        public string SearchString
        {
            get => _searchString;
            set
            {
                _searchString = value ?? "";
                _settingSearchText = true;
                try { txtSearch.Text = _searchString; }
                finally { _settingSearchText = false; }
            }
        }

        /// <summary>Empties the list and the selection.</summary>
        public void Clear()
        {
            _loadToken?.Cancel();
            _pendingRows = null;
            DGrid.Rows.Clear();
            SelectedGuid = Guid.Empty;
        }

        /// <summary>The rows for the current filters: guid, code, name and balance.</summary>
        protected abstract Task<IEnumerable<(Guid Guid, long Code, string Name, decimal Account)>> FetchAsync(CancellationToken token);

        /// <summary>Raised for a double-click or Enter on a row while in select mode.</summary>
        protected abstract void OnRowActivated(Guid guid);

        protected virtual void OnRowEntered(Guid guid) { }

        protected virtual void OnRowClicked(Guid guid) { }

        protected async Task LoadRowsAsync(CancellationToken token)
        {
            _loadStarted = true;
            try
            {
                if (string.IsNullOrEmpty(ContextGuid)) return;
                var rows = new List<(Guid Guid, long Code, string Name, decimal Account)>(await FetchAsync(token) ?? Array.Empty<(Guid, long, string, decimal)>());
                if (token.IsCancellationRequested || IsDisposed) return;
                ShowRows(rows);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>Starts a new load (cancelling the one running) where the list has its context.</summary>
        protected void ReloadData()
        {
            if (string.IsNullOrEmpty(ContextGuid)) return;
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            _ = LoadRowsAsync(_loadToken.Token);
        }

        private void ShowRows(IReadOnlyList<(Guid Guid, long Code, string Name, decimal Account)> rows)
        {
            if (!IsHandleCreated)
            {
                _pendingRows = rows;
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowRows(rows)));
                return;
            }
            if (IsDisposed) return;
            DGrid.Rows.Clear();
            SelectedGuid = Guid.Empty;
            foreach (var row in rows)
            {
                var index = DGrid.Rows.Add(row.Code, row.Name, row.Account.ToString("N0"));
                DGrid.Rows[index].Tag = row.Guid;
            }
            if (DGrid.CurrentRow?.Tag is Guid current)
                SelectedGuid = current;
        }

        protected void ActivateCurrentRow()
        {
            if (!SelectMode || DGrid.CurrentRow?.Tag is not Guid guid) return;
            SelectedGuid = guid;
            OnRowActivated(guid);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            var rows = _pendingRows;
            _pendingRows = null;
            if (rows != null)
                BeginInvoke(new Action(() => ShowRows(rows)));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!_loadStarted)
                ReloadData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _loadToken?.Cancel();
                _loadToken?.Dispose();
                _loadToken = null;
            }
            base.Dispose(disposing);
        }
    }
}
