using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class LogOnPersonel
    {
        /// <summary>The one instance whose events the main window listens to (its context is not used).</summary>
        public static LogOnPersonel InstanceForEvents { get; } = new LogOnPersonel(null);

        /// <summary>A punch whose status is in error, told to the main window's notice area.</summary>
        public event EventNotification OnStatusErorTaradod;
    }
}
