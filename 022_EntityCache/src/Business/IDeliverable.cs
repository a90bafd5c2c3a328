/*
 * Declares the delivery state an object carries: an optional delivery time, full and short
 * messages, a server status, and a read-only short message form for Android.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Business
{
    public interface IDeliverable
    {
        DateTime? DeliveryDate { get; set; }
        string DeliveryMessage { get; set; }
        string DeliveryShortMessage { get; set; }
        ServerStatusForClient ServerStatus { get; set; }

        string DeliveryShortMessageForAndroid { get;  }
    }
}
