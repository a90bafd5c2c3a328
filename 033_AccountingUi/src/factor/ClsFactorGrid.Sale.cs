using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.factor
{
    // The members the sale panel (Sell_/UC/UCFactor) calls on the invoice grid.
    public partial class ClsFactorGrid
    {
        /// <summary>The kind of document the grid shows (sale, return, order).</summary>
        public Document FactorType { get; set; } = Document.Factor;

        /// <summary>The order whose lines the grid shows; setting it binds its lines.</summary>
        public OrderBusiness factor
        {
            get => _order;
            set => LoadData(value);
        }

        /// <summary>The inner grid.</summary>
        public DataGridView grd => Dgrid;

        public DataGridViewRowCollection Rows => Dgrid.Rows;

        public DataGridViewColumn CurrentColumn => Dgrid.CurrentCell?.OwningColumn;

        /// <summary>True while a cell editor (quantity/price) is open.</summary>
        public bool editorControlISOpen { get; set; }

        /// <summary>The document number of the order.</summary>
        public async Task<string> GetIdAsync(CancellationToken token = default)
            => _order == null ? "0" : (await _order.GetSanadNumberAsync(token)).ToString();

        /// <summary>The order's own number.</summary>
        public async Task<string> GetId2Async(CancellationToken token = default)
            => _order == null ? "0" : (await _order.GetId2Async(token)).ToString();

        /// <summary>The quantity of the order's lines: all of them, or the goods (Product), the taxable (Maliyati) or services only.</summary>
        public Task<decimal> GetAmountAsync(EnSystem system, CancellationToken token = default, EnProductType? type = null)
        {
            var list = _order?.ListKala?.Where(q => q != null);
            if (list == null)
                return Task.FromResult(0m);
            if (type == EnProductType.Product)
                list = list.Where(q => q.IsKala);
            else if (type == EnProductType.Maliyati)
                list = list.Where(q => q.Tax != 0);
            else if (type != null)
                list = list.Where(q => !q.IsKala);
            return Task.FromResult(list.Sum(q => q.Quantity));
        }

        /// <summary>Binds the lines of order.</summary>
        public void LoadData(OrderBusiness order)
        {
            _order = order;
            orderDetModelBindingSource.DataSource = _order?.ListKala?.OrderBy(q => q.Ordinal).ToSortableBindingList();
        }

        /// <summary>Shows the lines again with their current sums.</summary>
        public void Total()
        {
            orderDetModelBindingSource.ResetBindings(false);
            Dgrid.Refresh();
        }

        /// <summary>Commits the cell being edited.</summary>
        public void SaveAll()
        {
            Dgrid.EndEdit();
            orderDetModelBindingSource.EndEdit();
        }

        public void SelectFirstRow() => SelectRow(0);

        /// <summary>Scrolls the selected row into view.</summary>
        public void HoverSelectedRow()
        {
            var row = Dgrid.CurrentRow;
            if (row != null && row.Index >= 0 && row.Index < Dgrid.RowCount)
                Dgrid.FirstDisplayedScrollingRowIndex = row.Index;
        }

        public void MoveUp() => SelectRow((Dgrid.CurrentRow?.Index ?? 0) - 1);

        public void MoveDown() => SelectRow((Dgrid.CurrentRow?.Index ?? -1) + 1);

        /// <summary>Puts the cursor on the price cell of the current row.</summary>
        public void FocusPrice()
        {
            var row = Dgrid.CurrentRow;
            if (row == null) return;
            Dgrid.CurrentCell = row.Cells[DgPrice.Index];
            Dgrid.Focus();
        }

        private void SelectRow(int index)
        {
            if (Dgrid.RowCount == 0) return;
            index = Math.Max(0, Math.Min(Dgrid.RowCount - 1, index));
            var col = Dgrid.CurrentCell?.ColumnIndex ?? DgName.Index;
            Dgrid.CurrentCell = Dgrid.Rows[index].Cells[col];
        }

        /// <summary>Adds prdGuid as a line (or raises its quantity) with the given price, discount, tax and description.</summary>
        public async Task AddStoreInvoiceAsync(Guid prdGuid, decimal unitPrice, decimal quantity, decimal discountPercent, decimal maliatPercent, bool useUnitPriceAsPrice, string description)
        {
            try
            {
                if (_order == null) return;
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                Status = EntityChangeSt.New;
                var det = await _order.GetAsync(EnSystem.WinApplication, prdGuid, setting.Sells.AddOriginalPriceToOrder, 0, quantity);
                if (det == null) return;
                await EditStoreInvoiceAsync(det, det.Quantity, unitPrice, maliatPercent, useUnitPriceAsPrice);
                if (discountPercent > 0)
                    await det.SetDiscountPercentAsync(EnSystem.WinApplication, discountPercent);
                if (!string.IsNullOrEmpty(description))
                    det.Description = description;
                Dgrid.Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
