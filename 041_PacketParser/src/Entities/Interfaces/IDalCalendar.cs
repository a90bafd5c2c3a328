/*
 * Looks up the ICalendar entry for a given date.
 */
using System;

namespace PacketParser.Entities.Interfaces 
{
    public interface IDalCalendar 
    {
        PacketParser.Entities.Interfaces.Attendance.ICalendar GetByDate(DateTime date);
    }
}
