/*
 * An SMS record with sender, text and UTC time; each new instance gets a fresh Guid, and
 * ProcessDate is set to the local (not UTC) creation time.
 */
using System;
using PacketParser.Entities.Interfaces.HesabYar;

namespace PacketParser.Entities.HesabYar
{
    public class AndroidSms : IAndoidSmsEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public string Sender { get; set; }
        public string Message { get; set; }
        public DateTime UtcTime { get; set; }
        public DateTime ProcessDate { get; set; } = DateTime.Now;
    }
}
