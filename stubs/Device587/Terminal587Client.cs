// Stand-in for the 587 (aFC587e/Z300) terminal's client (a device's vendor code, not in the tree and not served):
// only what TimeAttendanceDAL's Device587Manager calls. No terminal is driven: the terminal is ATTENDANCE_DEVICE_FILE
// (AttendanceDeviceFile). With none set, no terminal is connected: a user is neither written nor read. With one, a
// user the code writes goes into the file as "user;<id>;<name>" and a user it reads comes from the file's user record.
namespace Device587
{
    public class Terminal587Client
    {
        /// <summary>Writes the user (replacing the user of that id); false when no terminal is connected.</summary>
        public bool SetUser(int id, string name) => AttendanceDeviceFile.Write("user", true, id, name);

        /// <summary>The name of the user of that id; null when the terminal has none or is not connected.</summary>
        public string GetUser(int id) =>
            AttendanceDeviceFile.Read("user").Find(u => AttendanceDeviceFile.Int(u, 0) == id) is string[] u ? AttendanceDeviceFile.Text(u, 1) : null;

        public void Disconnect() { }
    }
}
