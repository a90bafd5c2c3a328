/*
 * A Guid-bearing person with settable Name and Family and a read-only FullName.
 */
using PacketParser.Entities.Interfaces;

namespace PacketParser.Attendance.InterFaces
{
    public interface IPersonCompact : IHasJustGuid
    {
        string Name { get; set; }
        string Family { get; set; }
        string FullName { get; }
    }
}
