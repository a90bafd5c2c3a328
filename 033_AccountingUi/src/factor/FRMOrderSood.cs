/*
 * Shows an invoice's profit row by row. On load, the order's valid rows become Row objects, which
 * are bound to a sortable grid, and their Profit values are summed into the bottom label. Rows are
 * read only when the form loads, not in the constructor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;

namespace AccountingUi.factor
{
    /// <summary>
    /// The profit of an invoice, row by row: what each row sells for, what its goods cost (the
    /// row's unit cost times its quantity) and the difference; the total is under the list.
    /// </summary>
    public class FRMOrderSood : CacheBaseForm
    {
        private readonly OrderBusiness _order;
        private readonly DataGridView DGrid;
        private readonly Label lblTotal;

        public FRMOrderSood(string contextGuid, OrderBusiness order) : base(contextGuid)
        {
            _order = order;
            DGrid = ListFormParts.NewGrid(false);
            // The columns bind through nameof to Row's properties, so renaming a property keeps
            // its column bound.
            DGrid.AddBoundColumn(nameof(Row.Product), "کالا");
            DGrid.AddBoundColumn(nameof(Row.Quantity), "مقدار");
            DGrid.AddBoundColumn(nameof(Row.Sale), "مبلغ فروش");
            DGrid.AddBoundColumn(nameof(Row.Cost), "بهای تمام شده");
            DGrid.AddBoundColumn(nameof(Row.Profit), "سود");
            lblTotal = new Label { Dock = DockStyle.Bottom, Height = 28, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            Controls.Add(DGrid);
            Controls.Add(lblTotal);
            ListFormParts.SetLook(this, "سود فاکتور", 720, 420);
            Load += FRMOrderSood_Load;
        }

        public class Row
        {
            public string Product { get; set; }
            public decimal Quantity { get; set; }
            public decimal Sale { get; set; }
            public decimal Cost { get; set; }
            /// <summary>
            /// Profit is computed on each read rather than stored, and it is negative when a row
            /// sells below cost.
            /// </summary>
            public decimal Profit => Sale - Cost;
        }

        private void FRMOrderSood_Load(object sender, EventArgs e)
        {
            try
            {
                // A null order gives an empty list, and the total then shows 0.
                var rows = (_order?.ListValidKala ?? Array.Empty<OrderDetailBusiness>())
                    .Select(p => new Row
                    {
                        Product = p.ProductName,
                        Quantity = p.Quantity,
                        Sale = p.RowSum,
                        Cost = Math.Round(p.CostPrice * p.Quantity)
                    }).ToList();
                DGrid.DataSource = rows.ToSortableBindingList();
                // N0 shows the total as a whole number with group separators.
                lblTotal.Text = PacketParser.Utilities.GetTranslate("جمع سود") + ": " + rows.Sum(p => p.Profit).ToString("N0");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
