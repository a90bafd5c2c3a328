
/*
 * Declares an empty class that has no members or behavior.
 */
namespace ServerHub.Attendance.Sybenix
{
    public class SybenixServer
    {
    }
}
