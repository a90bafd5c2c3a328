/*
 * Lists active products whose stock is at or below their order point. OnLoad asks the product
 * cache with an under-order-point filter, checks the condition again on each product, sorts by
 * code and binds the result to a read-only grid.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Filters;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Products.Report.PointOrder
{
    /// <summary>
    /// Products under their order point: the active products that have an order point and whose stock is at or below
    /// it, with the quantity missing to reach the order point.
    /// </summary>
    public class FRMProductOrderPoint : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; private set; }

        public FRMProductOrderPoint(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            Controls.Add(DGrid);
            Text = PacketParser.Utilities.GetTranslate("کالاهای زیر نقطه سفارش");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new System.Drawing.Size(820, 520);
            KeyPreview = true;
            // KeyPreview lets Escape close the window whatever control has focus.
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The filter asks for active products under the order point.
                var products = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, new ProductCompactFilter { UnderOrderPoint = true, Status = true });
                // The test is applied again here, so every shown row meets it whatever the filter
                // returned. OrderPoint > 0 drops products that have no order point.
                var rows = (products ?? Enumerable.Empty<ProductCompactBusiness>())
                    .Where(p => p.OrderPoint > 0 && p.Amount <= p.OrderPoint)
                    .OrderBy(p => p.Code)
                    .Select(p => new Row { Code = p.Code, Name = p.Name, Unit = p.VahedName, Amount = p.Amount, OrderPoint = p.OrderPoint })
                    .ToList();
                // The form may have closed during the await; binding then is skipped.
                if (!IsDisposed)
                    DGrid.DataSource = rows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("نام کالا")] public string Name { get; set; }
            [DisplayName("واحد")] public string Unit { get; set; }
            [DisplayName("موجودی")] public decimal Amount { get; set; }
            [DisplayName("نقطه سفارش")] public decimal OrderPoint { get; set; }
            /// <summary>
            /// Computed on each read, never stored. An order point of 50 with stock 20 gives 30,
            /// stock equal to the order point gives 0, and a stock of −5 gives 55.
            /// </summary>
            [DisplayName("کسری")] public decimal Shortage => OrderPoint - Amount;
        }
    }
}
