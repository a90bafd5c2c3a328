/*
 * Pairs a placement identifier with an order identifier as an ITempBill, under the context string
 * fixed at construction.
 */
using PacketParser.Entities.Interfaces.Accounting.Bill;
using System;

namespace EntityCache.Business.Accounting.Bill
{
    public class TempBillBusiness : ITempBill
    {
        public string ContextGuid { get; set; }

        public Guid PlacementGuid { get; set; }

        public Guid OrderGuid { get; set; }

        public TempBillBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }

}
