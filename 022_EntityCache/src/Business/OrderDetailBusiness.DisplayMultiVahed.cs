/*
 * A nested plain holder inside the partial order-detail class pairs a name and Guid with a
 * quantity.
 */
using System;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class OrderDetailBusiness : Serializable<OrderDetailBusiness>, IOrderDetail
    {
        public class DisplayMultiVahed
        {
            public string Name { get; set; }

            public Guid Guid { get; set; }

            /// <summary>
            /// Decimal, so fractional quantities keep exact base-ten values.
            /// </summary>
            public decimal Quantity { get; set; }
        }
    }
}
