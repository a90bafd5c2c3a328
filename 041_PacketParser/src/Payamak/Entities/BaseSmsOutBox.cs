/*
 * Defines an outgoing SMS record built on BaseSms. It adds a Guid, a priority, a scheduled time
 * with a SchadulingSh string, several int ids, a delivery flag, a sender number and retry fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Payamak.Interfaces.Entities;
using static PacketParser.Calendar;
using System;

namespace PacketParser.Payamak.Entities
{
    public class BaseSmsOutBox : BaseSms, ISmsOutBox
    {
        public System.Guid Guid { get; set; }
        public short Priority { get; set; }

        public DateTime SchadulingM { get; set; } = DateTime.Now;

        /// <summary>
        /// NotMapped keeps SchadulingSh and SchadulingType out of the Entity Framework mapping, so
        /// SchadulingType is not stored and reads its default after a load.
        /// </summary>
        [NotMapped]
        public string SchadulingSh => MiladiToShamsi(this.SchadulingM);

        [NotMapped]
        public SMSSchadulingType SchadulingType { get; set; }

        public int DeletedItemsId { get; set; }

        public int DraftId { get; set; }

        public int SentBoxId { get; set; }

        public int AccountId { get; set; }

        public bool Delivery { get; set; }

        public string RefrenceAccountId { get; set; }

        public string Rstr4 { get; set; }

        public string Rstr5 { get; set; }

        public string SenderNumber { get; set; }

        public int RefrencedId { get; set; }
        /// <summary>How often the SMS service has tried to send it, and when it tries next.</summary>
        public int TryCount { get; set; }
        public DateTime NextTry { get; set; }
    }
}
