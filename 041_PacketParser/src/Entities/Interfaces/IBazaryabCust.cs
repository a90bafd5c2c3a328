using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Assigns a customer (CustGuid) to a marketer (BazaryabGuid) in a region (MantagheGuid).
    /// </summary>
    public interface IBazaryabCust : IHasJustGuid
    {
        Guid BazaryabGuid { get; set; }
        Guid CustGuid { get; set; }
        Guid MantagheGuid { get; set; }
        string Description { get; set; }
    }
}
