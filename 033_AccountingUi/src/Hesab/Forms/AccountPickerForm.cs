using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms
{
    /// <summary>
    /// What the account pickers (FRMKolMoein, FRMTafsil_Main, FRMSandoghMain, FrmBankHesabMain) share: a search box
    /// over a read-only grid of code, name and one more column. The list reloads as the search text changes (a newer
    /// load cancels the one before it). In select mode a double-click or Enter on a row closes the dialog with OK and
    /// SelectedGuid set; Escape closes it with Cancel.
    /// </summary>
    public abstract class AccountPickerForm : AccountingBaseForm
    {
        private CancellationTokenSource _loadToken;

        private TextBox txtSearch;
        private DataGridView DGrid;

        public bool SelectMode { get; set; }

        /// <summary>Guid.Empty until a row is chosen in select mode.</summary>
        public Guid SelectedGuid { get; private set; } = Guid.Empty;

        protected AccountPickerForm(string contextGuid, string title, string detailHeader, string search) : base(contextGuid)
        {
            InitializeComponent(title, detailHeader);
            txtSearch.Text = search ?? "";
        }

        /// <summary>The rows for a search text: account guid, code, name and the third column.</summary>
        protected abstract Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token);

        /// <summary>The detail accounts the filter selects, with their balance as the third column.</summary>
        protected async Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchTafsilAsync(TafsilFilter filter, CancellationToken token)
            => (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, token))?
                .Select(q => (q.Guid, q.Code, q.Name, q.Account.ToString("N0")));

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var rows = (await FetchAsync(txtSearch.Text.Trim(), token))?.OrderBy(q => q.Code).ToList();
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                DGrid.Rows.Clear();
                foreach (var row in rows ?? new List<(Guid Guid, long Code, string Name, string Detail)>())
                {
                    var index = DGrid.Rows.Add(row.Code, row.Name, row.Detail);
                    DGrid.Rows[index].Tag = row.Guid;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void ReloadData()
        {
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            _ = LoadDataAsync(_loadToken.Token);
        }

        private void SelectCurrentRow()
        {
            if (!SelectMode || DGrid.CurrentRow?.Tag is not Guid guid)
                return;
            SelectedGuid = guid;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void AccountPickerForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.Enter:
                    e.Handled = true;
                    SelectCurrentRow();
                    break;
                case Keys.Down when txtSearch.Focused:
                    DGrid.Focus();
                    break;
            }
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

        private void InitializeComponent(string title, string detailHeader)
        {
            txtSearch = new TextBox { Dock = DockStyle.Top, Name = "txtSearch" };
            DGrid = AccountSearch.NewAccountGrid(120, "نام", "DGDetail", detailHeader, 200);
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            SuspendLayout();
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectCurrentRow(); };
            txtSearch.TextChanged += (s, e) => ReloadData();
            ClientSize = new System.Drawing.Size(640, 560);
            Controls.Add(DGrid);
            Controls.Add(txtSearch);
            KeyPreview = true;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
            Load += (s, e) => ReloadData();
            KeyDown += AccountPickerForm_KeyDown;
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
