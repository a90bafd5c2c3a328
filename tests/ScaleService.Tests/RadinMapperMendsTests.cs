/*
 * Tests that the Radin order mapper turns a receipt whose cashier name and line product id are
 * null into a factor. The receipt number is expected as text, the cashier and product code as
 * null, and the line total as text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ScaleDal.Radin.Order;
using Xunit;

namespace ScaleService.Tests
{
    /// <summary>Radin receipts (005 ScaleDal): a receipt read with null text columns still maps.</summary>
    public class RadinMapperMendsTests
    {
        [Fact]
        public async Task A_receipt_with_no_cashier_name_and_a_line_with_no_product_id_is_mapped()
        {
            // Only number, time, workstation, total and one line are set, so the receipt's text
            // columns stay null.
            var order = new RadinOrder
            {
                Receipt_no = 12,
                Receipt_time = new DateTime(2024, 3, 20, 9, 5, 3),
                Workstation_number = 3,
                Total_amounts = 30000,
                DetailList = new List<RadinOrderDetail>
                {
                    new RadinOrderDetail { Weight_quantity = 1250, Price = 24000, Total_price = 30000 }
                }
            };

            var factor = await RadinOrderMapper.Instance.MapAsync("", order);

            Assert.Equal("12", factor.Number);
            Assert.Null(factor.Cashier);
            var item = Assert.Single(factor.Items);
            Assert.Null(item.ProductCode);
            // A Total_price of 30000 becomes the text "30000".
            Assert.Equal("30000", item.RowSumOnScale);
        }
    }
}
