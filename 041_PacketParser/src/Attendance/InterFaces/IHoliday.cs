/*
 * Describes a dated entry: Day and DateCalture are read-only strings, while DateM, both texts and
 * StRasmi are settable.
 */
using System;

namespace PacketParser.Attendance.InterFaces
{
    public interface IHoliday
    {
        DateTime DateM { get; set; }
        string Monasebat { get; set; }
        string Description { get; set; }
        string Day { get; }
        string DateCalture { get; }
        bool StRasmi { get; set; }
    }
}
