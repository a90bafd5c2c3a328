/*
 * Runs a tax-item search when Enter is pressed in the search box and shows the results in a
 * read-only, single-select grid. The fetched items are kept in _list in the same order as the grid
 * rows, which lets CurrentStuff map the current grid row back to its item. A double click or Enter
 * on the grid only raises OnStuffSelected; the handler then reads CurrentStuff.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using PacketParser.Entities.Accounting.TaxService;
using Serilog;

namespace AccountingUi.Products.Tax
{
    /// <summary>
    /// Search of the tax office's item descriptions (شناسه کالا/خدمت): a search box and a grid of
    /// WebTaxStuff rows fetched from the tax API. The chosen row is CurrentStuff; a double click or
    /// Enter on a row raises OnStuffSelected.
    /// </summary>
    public class UcTaxStuff : UserControl
    {
        private readonly TextBox _txtSearch = new TextBox { Dock = DockStyle.Top };
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private List<WebTaxStuff> _list = new List<WebTaxStuff>();
        /// <summary>
        /// Token of the latest search; starting a new search cancels the previous one.
        /// </summary>
        private CancellationTokenSource _searchToken;

        public event Action OnStuffSelected;

        /// <summary>
        /// Grid row index i is _list[i]. The bounds check returns null when there is no current row
        /// or the index falls outside _list.
        /// </summary>
        public WebTaxStuff CurrentStuff =>
            _grid.CurrentRow != null && _grid.CurrentRow.Index < _list.Count ? _list[_grid.CurrentRow.Index] : null;

        public UcTaxStuff()
        {
            Controls.Add(_grid);
            Controls.Add(_txtSearch);
            _txtSearch.KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.SuppressKeyPress = true;
                await SearchAsync(_txtSearch.Text);
            };
            // Header double clicks have row index -1 and are ignored.
            _grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) OnStuffSelected?.Invoke(); };
            _grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                // Raised even when the grid has no current row, in which case CurrentStuff is
                // null.
                OnStuffSelected?.Invoke();
            };
        }

        /// <summary>Sets the grid's columns (code, description, taxable, VAT) before any search.</summary>
        public void InitGrid()
        {
            _grid.Columns.Clear();
            _grid.Columns.Add("ID", "شناسه");
            _grid.Columns.Add("DescriptionOfID", "شرح");
            _grid.Columns.Add("TaxableOrFree", "وضعیت");
            _grid.Columns.Add("Vat", "درصد مالیات");
            _grid.Columns[1].FillWeight = 300;
        }

        private async System.Threading.Tasks.Task SearchAsync(string name)
        {
            try
            {
                _searchToken?.Cancel();
                // Each search also cancels itself after 60000 ms.
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                var list = await WebTaxStuff.GetAllFromApiAsync(name, token) ?? new List<WebTaxStuff>();
                // A result that arrives after a newer search has started, after the time limit, or
                // after the control is disposed is dropped. This way an older search cannot
                // overwrite newer rows.
                if (token.IsCancellationRequested || IsDisposed) return;
                // Columns are created here if InitGrid was not called first.
                if (_grid.Columns.Count == 0) InitGrid();
                _list = list;
                _grid.Rows.Clear();
                foreach (var item in list)
                    _grid.Rows.Add(item.ID, item.DescriptionOfID, item.TaxableOrFree, item.Vat);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                MessageBox.Show(ex.Message, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
