using System;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;

namespace PacketParser.Entities
{
    /// <summary>
    /// Delivery and save-result bookkeeping of a record, as ISyncFromClient2Server asks for it.
    /// A report or response for another Guid leaves the record as it is.
    /// </summary>
    internal static class DeliveryBookkeeping
    {
        /// <summary>
        /// Stores the client's delivery report: a delivered record becomes ClientReceived, a
        /// failed one ReceivedInClientFailed; the delivery time is the local time of the call.
        /// </summary>
        public static void SetDelivery(IDeliverableEntity record, Guid guid, WebDelivery del)
        {
            if (del == null || del.Guid != guid)
                return;
            record.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.ClientReceived : ServerStatusForClient.ReceivedInClientFailed;
            record.DeliveryDate = DateTime.Now;
            record.DeliveryId = del.DeliveryId;
            record.DeliveryMessage = del.Message;
            record.DeliveryShortMessage = del.ShortMessage;
        }

        /// <summary>
        /// Stores the server's answer to a save: an accepted record becomes ServerAccepted, a
        /// rejected one goes back to ClientSending so that it is sent again.
        /// </summary>
        public static void SetSaveResult(IDeliverableEntity record, Guid guid, SaveResponse item)
        {
            if (item == null || item.Guid != guid)
                return;
            record.HostRefrenced = item.HostRefrenced;
            record.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerAccepted : ServerStatusForClient.ClientSending;
            record.DeliveryMessage = item.Message;
            record.DeliveryShortMessage = item.Shortmessage;
        }
    }
}
