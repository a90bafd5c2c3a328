/*
 * Carries device identifiers, a source, a database guid and user information for a login, and
 * inherits no shared contracts.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;

    public interface ILoginExtention 
    {
        long AndroidIme { get; set; }
        string CpuSerial { get; set; }
        Guid DbGuid { get; set; }
        string HardSerial { get; set; }
        ENSource Source { get; set; }
        long LkSerial { get; set; }
        WebUserInformation UserInfo { get; set; }
    }
}
