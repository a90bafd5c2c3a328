using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.WooCommerce.v2;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        /// <summary>The rows (line items) of a shop order, as the shop's order record lists them; the shop's error where it gave none.</summary>
        public async Task<WooResult<List<OrderLineItem>>> OrderRow_GetAll(WooInstance wooInstance, int orderId, StringBuilder sb, CancellationToken token = default)
        {
            var order = await Order_GetAsync(wooInstance, orderId, token);
            sb?.AppendLine($"OrderRow_GetAll:{orderId}");
            var rows = new WooResult<List<OrderLineItem>>(wooInstance, order?.value?.line_items);
            rows.AddReturnedValue(order);
            return rows;
        }
    }
}
