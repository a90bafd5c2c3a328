/*
 * A compact logon record: Guid and IHasModified inherited, a settable LogTime with a read-only
 * LogTimeUtc, person and device numbers, and two TypeTaradodEnumType values.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Attendance.InterFaces
{
    public interface ILogOnPersonelCompact : IHasJustGuid, IHasModified
    {
        DateTime LogTime { get; set; }
        DateTimeOffset LogTimeUtc { get; }
        int PersonNo { get; set; }
        int DeviceNo { get; set; }
        PacketParser.Entities.Attendance.TypeTaradodEnumType TypeTaradod { get; set; }
        PacketParser.Entities.Attendance.TypeTaradodEnumType TypeTaradodVacationOrMission { get; set; }
    }
}
