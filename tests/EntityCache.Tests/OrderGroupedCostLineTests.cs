using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class OrderGroupedCostLineTests
    {
        /// <summary>
        /// The order loader ties each grouped cost line to its head line with AddDetailListAsync; the
        /// order save writes ListKala and then each line's DetailList, so the sub-rows must outlive a
        /// read of ListKala, which prunes them from the order's own rows.
        /// </summary>
        [Fact]
        public async Task GroupedCostLinesStayUnderTheirHeadAfterListKalaIsRead()
        {
            var cache = await LocalStore.OpenAsync();
            var order = new OrderBusiness(cache.ContextGuid);
            var head = new OrderDetailBusiness(order.ContextGuid, order);
            var cost = new OrderDetailBusiness(order.ContextGuid, order);
            await order.AddDetAsync(head, EnSystem.Client, reCalcAcc: false);
            await head.AddDetailListAsync("test", EnSystem.Client, cost);

            Assert.Equal(new[] { head }, order.ListKala);
            Assert.Equal(new[] { cost }, head.DetailList);
        }
    }
}
