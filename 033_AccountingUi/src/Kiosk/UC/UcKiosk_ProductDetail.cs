/*
 * One product row of a kiosk order that the caller fills through InitAsync. Each tap on plus or
 * minus first changes the quantity held and shown, then awaits the subscribed handler with the
 * product's Guid. The handler is where the order itself is changed.
 */
using EntityCache.Business;
using EntityCache.Business.Products;
using Serilog;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.UC
{
    /// <summary>
    /// One product of a kiosk order: its name, its first selling price and the quantity on the order,
    /// with a plus and a minus button that raise OnIncreaseProduct / OnDecreaseProduct for the product
    /// and move the quantity shown by one (never below zero).
    /// </summary>
    public class UcKiosk_ProductDetail : UserControl
    {
        /// <summary>
        /// Invoking a multicast Func returns only the last subscriber's task, so with several
        /// subscribers only the last one is awaited.
        /// </summary>
        public event Func<Guid, Task> OnIncreaseProduct;
        public event Func<Guid, Task> OnDecreaseProduct;

        private readonly Label lblName = new Label { Dock = DockStyle.Top, Height = 60, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Label lblPrice = new Label { Dock = DockStyle.Top, Height = 40, ForeColor = Color.FromArgb(253, 171, 6), TextAlign = ContentAlignment.MiddleCenter };
        private readonly Label lblQuantity = new Label { Width = 120, Dock = DockStyle.Fill, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button btnIncrease = new Button { Text = "+", Width = 80, Dock = DockStyle.Right, FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
        private readonly Button btnDecrease = new Button { Text = "-", Width = 80, Dock = DockStyle.Left, FlatStyle = FlatStyle.Flat, ForeColor = Color.White };

        public Guid ProductGuid { get; private set; }
        public decimal Quantity { get; private set; }

        public UcKiosk_ProductDetail()
        {
            // Controls are added in the reverse of their on-screen order because WinForms docks
            // the last-added control first. This puts the name on top, then the price, then the
            // quantity row. The Fill label goes in first so it takes whatever width the two
            // buttons leave.
            var pnlQuantity = new Panel { Dock = DockStyle.Top, Height = 60 };
            pnlQuantity.Controls.Add(lblQuantity);
            pnlQuantity.Controls.Add(btnIncrease);
            pnlQuantity.Controls.Add(btnDecrease);
            Controls.Add(pnlQuantity);
            Controls.Add(lblPrice);
            Controls.Add(lblName);
            // Exceptions are caught inside ChangeQuantityAsync, so these async handlers do not
            // throw onto the UI thread.
            btnIncrease.Click += async (s, e) => await ChangeQuantityAsync(1, OnIncreaseProduct);
            btnDecrease.Click += async (s, e) => await ChangeQuantityAsync(-1, OnDecreaseProduct);
        }

        public async Task InitAsync(string contextGuid, Guid prdGuid, decimal quantity)
        {
            try
            {
                // The Guid and quantity are set and shown before the lookups, so the quantity is
                // visible even if a lookup fails.
                ProductGuid = prdGuid;
                Quantity = quantity;
                lblQuantity.Text = PacketParser.Utilities.ToString(Quantity, 3);
                var product = await ProductBusiness.GetAsync(contextGuid, prdGuid);
                var price = await ProductPriceRelationBusiness.GetFirstSellDecimalAsync(contextGuid, prdGuid);
                // A missing product leaves the name blank; the price still comes from the first
                // selling price.
                lblName.Text = product?.Name ?? "";
                lblPrice.Text = price.ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ChangeQuantityAsync(decimal step, Func<Guid, Task> handler)
        {
            try
            {
                // A step that would go below zero is dropped and no event is raised: at 0.5, minus
                // leaves 0.5, while at 1, minus gives 0.
                if (Quantity + step < 0) return;
                // The quantity changes before the handler runs and stays changed if the handler
                // throws; that failure is only logged.
                Quantity += step;
                lblQuantity.Text = PacketParser.Utilities.ToString(Quantity, 3);
                // With no subscribers the tap changes only the quantity shown.
                if (handler != null) await handler(ProductGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
