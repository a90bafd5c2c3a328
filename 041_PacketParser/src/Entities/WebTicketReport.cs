/*
 * Holds one ticket row for display. It pairs ids with their display names for source, part and
 * status, and adds priority, an optional reference and sync state.
 */
using System;

namespace PacketParser.Entities
{
    public class WebTicketReport
    {
        public Guid Guid { get; set; }

        public TicketTargetEnum SourceType { get; set; }

        public Guid SourceGuid { get; set; }

        public string SourceName { get; set; }

        public string Title { get; set; }

        public DateTime DateM { get; set; }

        public string Description { get; set; }

        public Guid PartGuid { get; set; }

        public string PartName { get; set; }

        public short StatusId { get; set; }

        public string StatusName { get; set; }

        /// <summary>
        /// Nullable; an unset value means the ticket has no reference.
        /// </summary>
        public Guid? ReferenceGuid { get; set; }

        public Priority Priority { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
    }
}
