/*
 * Declares the handler signature for notifications raised with EventArgsNotify.
 */
namespace TimeAttendanceDAL.Dal.Device
{
    public  delegate void EventNotification(object source, EventArgsNotify e);
}
