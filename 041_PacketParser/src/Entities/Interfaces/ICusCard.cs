/*
 * Contract for a card linked to a customer through CusGuid, with name, Pass, start and expiry
 * dates and a description, plus the members of four inherited interfaces.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace Entities.Interfaces
{
    public interface ICusCard : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        public Guid CusGuid { get; set; }
        public string CardName { get; set; }
        public string Pass { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime DateExpire { get; set; }
        public string Description { get; set; }
    }
}
