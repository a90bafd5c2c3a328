using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Outbound Entity
    /// platform: SERVER, CLIENT
    /// partition: SETTING, CUSTOMER, ORDER, AND,...
    /// </summary>
    public interface IDeliverableEntity
    {
        /// <summary>
        /// Set from what the server reports back for this record.
        /// </summary>
        ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Null until a delivery has been recorded.
        /// </summary>
        DateTime? DeliveryDate { get; set; }
        int DeliveryId { get; set; }
        string DeliveryMessage { get; set; }
        string DeliveryShortMessage { get; set; }
        /// <summary>
        /// Contract for records whose delivery result can be written back.
        /// </summary>
        string HostRefrenced { get; set; }
    }


}
