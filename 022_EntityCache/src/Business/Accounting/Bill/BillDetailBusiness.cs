/*
 * Holds one bill line as an IBillDetail: its own, placement, order and master identifiers,
 * modification time and status, tagged with the context string given to the constructor. It has no
 * behaviour.
 */
using PacketParser.Entities.Interfaces.Accounting.Bill;
using System;

namespace EntityCache.Business.Accounting.Bill
{
    public class BillDetailBusiness : IBillDetail
    {
        public Guid Guid { get; set; }

        public Guid PlacementGuid { get; set; }

        public Guid OrderGuid { get; set; }

        public Guid MasterGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string ContextGuid { get; set; }

        public BillDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

    }

}
