/*
 * Contract for a biometric record tied to a person Guid, with enrol type, ordinal and string data.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Entities.Interfaces.Attendance.Biometric
{
    public interface IBioData : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid PersonGuid { get; set; }
        EnrolType EnrolType { get; set; }
        int Ordinal { get; set; }
        string Data { get; set; }
    }
}
