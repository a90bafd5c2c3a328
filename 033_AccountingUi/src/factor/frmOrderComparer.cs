/*
 * Builds a six-column grid in the constructor and fills it on Load. Load fetches the saved invoice
 * and merges its lines with the in-memory ones per product. For each ProductGuid found on either
 * side, quantities and RowSum are summed separately for saved and current lines, so a product on
 * only one side shows zeros on the other. Load failures are logged and leave the grid empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.factor
{
    /// <summary>
    /// Compares the invoice as it stands in the window (a mapped copy) with its saved version,
    /// product by product: saved and current quantity and amount. A new invoice has no saved side.
    /// </summary>
    public class frmOrderComparer : CacheBaseForm
    {
        private readonly OrderBusiness _order;
        private readonly DataGridView DGrid;

        public frmOrderComparer(string contextGuid, OrderBusiness order, IMenuAccess access) : base(contextGuid)
        {
            _order = order;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(Row.Code), "کد کالا");
            DGrid.AddBoundColumn(nameof(Row.Product), "نام کالا");
            DGrid.AddBoundColumn(nameof(Row.SavedQuantity), "مقدار ثبت شده");
            DGrid.AddBoundColumn(nameof(Row.Quantity), "مقدار فعلی");
            DGrid.AddBoundColumn(nameof(Row.SavedSum), "مبلغ ثبت شده");
            DGrid.AddBoundColumn(nameof(Row.Sum), "مبلغ فعلی");
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "مقایسه فاکتور", 760, 440);
            Load += frmOrderComparer_Load;
        }

        public class Row
        {
            public string Code { get; set; }
            public string Product { get; set; }
            public decimal SavedQuantity { get; set; }
            public decimal Quantity { get; set; }
            public decimal SavedSum { get; set; }
            public decimal Sum { get; set; }
        }

        private async void frmOrderComparer_Load(object sender, EventArgs e)
        {
            try
            {
                // An empty Guid means the invoice was never saved, so nothing is fetched and every
                // saved column stays zero.
                var saved = _order.Guid == Guid.Empty ? null
                    : await OrderBusiness.GetAsync(ContextGuid, _order.Guid, _order.FactorType);
                // Null lists and null lines are dropped, so the grouping below never meets a null.
                var current = (_order.ListKala ?? new List<OrderDetailBusiness>()).Where(p => p != null).ToList();
                var old = (saved?.ListKala ?? new List<OrderDetailBusiness>()).Where(p => p != null).ToList();
                // Current lines come first in the concatenation, so Code and name come from the
                // current line when a product is on both sides. Example: one saved line with
                // RowSum 300 and two current lines with 200 and 100 give SavedSum 300 and Sum 300.
                var rows = current.Concat(old).GroupBy(p => p.ProductGuid).Select(g => new Row
                {
                    Code = g.First().Code,
                    Product = g.First().ProductName,
                    SavedQuantity = old.Where(p => p.ProductGuid == g.Key).Sum(p => p.Quantity),
                    Quantity = current.Where(p => p.ProductGuid == g.Key).Sum(p => p.Quantity),
                    SavedSum = old.Where(p => p.ProductGuid == g.Key).Sum(p => p.RowSum),
                    Sum = current.Where(p => p.ProductGuid == g.Key).Sum(p => p.RowSum)
                }).ToList();
                DGrid.DataSource = rows.ToSortableBindingList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
