/*
 * Holds one state change as plain data, with no methods; its delivery fields (ServerStatus,
 * HostRefrenced, DeliveryDate, DeliveryId and the two messages) have the same names and types as
 * those on WebSanadStatusReport.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One change of state of a document, by a cashier at a date.
    /// </summary>
    public class WebSanadStatusReportUpdates : Serializable<WebSanadStatusReportUpdates>, ISanadStatusReportUpdates
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public int StatusId { get; set; }
        public Guid CashierGuid { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// DeliveryDate is nullable, so null stands for no delivery date, while Modified and DateM
        /// always hold a value.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
    }
}
