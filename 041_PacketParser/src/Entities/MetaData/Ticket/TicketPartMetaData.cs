/*
 * Lists the Guids of the ticket parts accepted as valid.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.MetaData.Ticket
{
    public class TicketPartMetaData
    {
        public List<Guid> ValidPartGuidList { get; set; }
    }
}
