/*
 * Extends the base SMS record with send date, delivery status, request flag, sender number and
 * reference ids.
 */
using System;


namespace PacketParser.Payamak.Interfaces.Entities
{
    public interface ISmsSent : IBaseSms
    {

        DateTime SendDateM { get; set; }
        PacketParser.Entities.DeliveryStatus DeliverySt { get; set; }
        bool DeliveryRequested { get; set; }
        string RefrencedIds { get; set; }
        string SenderNumber { get; set; }
        String RefrenseAccountId { get; set; }


        /// <summary>
        /// RefrencedID is read-only, unlike the settable RefrencedIds.
        /// </summary>
        string RefrencedID { get; }
    }
}
