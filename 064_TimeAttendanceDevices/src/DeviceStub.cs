/*
 * Declares an empty public class with no members or behaviour.
 */
namespace TimeAttendanceDevices
{
    public class DeviceStub
    {
    }
}
