using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A delivery report of a sent message, as the server's delivery store saves it.
    /// </summary>
    public interface IDelivery
    {
        Guid Guid { get; }
        string ShortMessage { get; }
        string Message { get; }
        DateTime? DeliveryDate { get; }
        int DeliveryId { get; }
        bool DeliveryStatus { get; }
    }
}
