/*
 * Defines a sent SMS record built on BaseSms: a send time with Shamsi and short-time strings, a
 * delivery status with a short view, referenced-id text and a sender number passed through
 * Text.FixString.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Payamak.Interfaces.Entities;
using static PacketParser.Calendar;

namespace PacketParser.Payamak.Entities
{
    public class BaseSmsSent : BaseSms, ISmsSent
    {
        private string _senderNumber = "";
        public DateTime SendDateM { get; set; } = DateTime.Now;

        [NotMapped]
        public string SendDateSh => MiladiToShamsi(this.SendDateM);

        [NotMapped]
        public string SendTime => SendDateM.ToShortTimeString();

        public DeliveryStatus DeliverySt { get; set; } = PacketParser.Entities.DeliveryStatus.Unknow;

        [NotMapped]
        public short DeliverySTShort => (short)this.DeliverySt;

        [NotMapped]
        public bool DeliveryRequested { get; set; }

        public string RefrencedIds { get; set; } = "";

        public string RefrenseAccountId { get; set; } = "";
        /// <summary>The record the message was sent for (kept in RStr5; GetAllByRefrenceGuidAsync finds by it).</summary>
        public Guid RefrenceGuid { get; set; }

        public string SenderNumber
        {
            // The ?? keeps the getter from returning null even if the stored value is null.
            get => this._senderNumber ?? "";
            set
            {
                this._senderNumber = Text.FixString(value);
            }
        }

        [NotMapped]
        public string RefrencedID => !this.RefrencedIds.Contains(",") ? this.RefrencedIds : this.RefrencedIds.Split(',')[0];
    }
}
