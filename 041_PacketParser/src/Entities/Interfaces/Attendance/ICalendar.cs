/*
 * One calendar day with its occasion text and STRasmi flag, which IDalCalendar looks up by date.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance
{
    public interface ICalendar : IHasJustGuid,IHasStatus
    {
        DateTime DateM { get; set; }
        string Monasebat { get; set; }
        string Description { get; set; }
        bool STRasmi { get; set; }
        DateTime Modified { get; set; }
    }
}
