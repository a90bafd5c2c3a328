namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    /// <summary>
    /// One message within a ticket, linked through MasterGuid.
    /// </summary>
    public interface ITicketDet : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid MasterGuid { get; set; }


        TicketTargetEnum SourceType { get; set; }
        string Source { get; set; }
        string SourceName { get; set; }


        DateTime DateM { get; set; }
        string Desc { get; set; }
        DateTime? NextDateM { get; set; }


        /// <summary>
        /// Read-only text form of NextDateM, which may be null.
        /// </summary>
        string NextDateSh { get; }

        TicketTargetEnum DestinationType { get; set; }
        string Destination { get; set; }
    }
}
