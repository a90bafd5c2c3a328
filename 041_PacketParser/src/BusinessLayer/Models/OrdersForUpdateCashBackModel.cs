/*
 * Wraps a single order Guid so orders are identified by key only.
 */
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class OrdersForUpdateCashBackModel
    {
        public Guid OrderGuid { get; set; }
    }
}
