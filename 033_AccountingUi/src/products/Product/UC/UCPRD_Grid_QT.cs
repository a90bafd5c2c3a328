/*
 * Edits one order row's quantity and price in two numeric boxes. Assigning OrderDet fills both
 * boxes while a flag keeps their change handlers from writing. After that, each user change goes
 * straight to the row through its async setter. A failed write is only logged, and the box keeps
 * showing the new value.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The quantity and unit price of one order row (OrderDet), edited in place over the products grid of the
    /// products window: a change is written to the row at once.
    /// </summary>
    public class UCPRD_Grid_QT : UserControl
    {
        private readonly NumericUpDown NUMQuantity;
        private readonly NumericUpDown NUMPrice;
        private OrderDetailBusiness _orderDet;
        /// <summary>
        /// True only while OrderDet's setter writes the boxes, so filling them is never written
        /// back into the row.
        /// </summary>
        private bool _filling;

        public string ContextGuid { get; set; }

        /// <summary>The order row edited here; null shows zeros and writes nothing.</summary>
        public OrderDetailBusiness OrderDet
        {
            get => _orderDet;
            set
            {
                _orderDet = value;
                _filling = true;
                // Values are clamped for display only: a quantity of 2,000,000,000 shows as
                // 1,000,000,000, and the row keeps its own value until the user edits the box.
                NUMQuantity.Value = Math.Min(NUMQuantity.Maximum, Math.Max(NUMQuantity.Minimum, value?.Quantity ?? 0));
                NUMPrice.Value = Math.Min(NUMPrice.Maximum, Math.Max(NUMPrice.Minimum, value?.Price ?? 0));
                _filling = false;
            }
        }

        public UCPRD_Grid_QT()
        {
            NUMQuantity = new NumericUpDown { Dock = DockStyle.Right, Width = 90, DecimalPlaces = 3, Maximum = 1000000000, Minimum = -1000000000 };
            // Price keeps the NumericUpDown default minimum of zero, so a negative price shows as
            // 0.
            NUMPrice = new NumericUpDown { Dock = DockStyle.Fill, Maximum = 1000000000000, ThousandsSeparator = true };
            NUMQuantity.ValueChanged += async (s, e) =>
            {
                try
                {
                    if (!_filling && _orderDet != null)
                        await _orderDet.SetQuantityAsync(EnSystem.Accounting, NUMQuantity.Value);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            };
            NUMPrice.ValueChanged += async (s, e) =>
            {
                try
                {
                    if (!_filling && _orderDet != null)
                        await _orderDet.SetPriceAsync(EnSystem.Accounting, NUMPrice.Value);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            };
            Controls.Add(NUMPrice);
            Controls.Add(NUMQuantity);
            RightToLeft = RightToLeft.Yes;
        }
    }
}
