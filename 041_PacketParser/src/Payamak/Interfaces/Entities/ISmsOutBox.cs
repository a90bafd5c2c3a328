/*
 * Extends the base SMS record with scheduling time and type, priority, sender number, a delivery
 * flag, and int links to draft, sent, deleted and account records.
 */
using System;

namespace PacketParser.Payamak.Interfaces.Entities
{
    public interface ISmsOutBox : IBaseSms
    {
        DateTime SchadulingM { get; set; }

        PacketParser.Entities.SMSSchadulingType SchadulingType { get; set; }
        Int16 Priority { get; set; }
        int DeletedItemsId { get; set; }
        Int32 DraftId { get; set; }
        Int32 SentBoxId { get; set; }
        bool Delivery { get; set; }
        String RefrenceAccountId { get; set; }
        string Rstr4 { get; set; }
        
        string Rstr5 { get; set; }
        string SenderNumber { get; set; }

        int RefrencedId { get; set; }
        int AccountId { get; set; }

    }
}
