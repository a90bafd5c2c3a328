/*
 * A ticket target with a title and guid, plus the modified and status fields that ITicketTarget
 * requires.
 */
using PacketParser.Entities.Interfaces.Global.Tickets;
using System;

namespace PacketParser.Entities
{
    public class WebTicketTarget : ITicketTarget
    {
        public string Title { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public Guid Guid { get; set; }
    }
}
