using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Serial and warranty for an item on a document line.
    /// </summary>
    public interface IPrdSerial : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Document DetailType { get; set; }
        Guid DetailGuid { get; set; }
        Guid RefrencedGuid { get; set; }
        Guid OrderGuid { get; set; }
        string Serial { get; set; }
        string GarrantyCode { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        bool Sms { get; set; }
        string SmsMob { get; set; }
        string Description { get; set; }
        /// <summary>
        /// Marks the serial as outgoing rather than incoming.
        /// </summary>
        bool IsKhoroj { get; set; }
    }

}
