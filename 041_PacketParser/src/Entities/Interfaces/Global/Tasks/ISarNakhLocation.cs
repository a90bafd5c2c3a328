using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks
{
    /// <summary>
    /// One location of a contact (SarNakh); SarNakhGuid and Ordinal together pick the row.
    /// </summary>
    public interface ISarNakhLocation
    {
        Guid SarNakhGuid { get; set; }
        int Ordinal { get; set; }
        string Email { get; set; }
        string WebSite { get; set; }
        string Address { get; set; }
        string State { get; set; }
        string City { get; set; }
    }
}
