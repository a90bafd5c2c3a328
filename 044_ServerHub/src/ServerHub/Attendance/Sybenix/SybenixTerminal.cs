/*
 * Declares an empty class that has no members or behavior.
 */
using PacketParser.Extensions;
using PacketParser.Interfaces;

namespace ServerHub.Attendance.Sybenix
{
    public class SybenixTerminal
    {
    }
}
