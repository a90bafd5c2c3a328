/*
 * Declares a public class with no members in the Sybenix attendance namespace.
 */
namespace ServerHub.Attendance.Sybenix
{
    public class SybenixServer
    {
    }
}
