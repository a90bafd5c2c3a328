// Stand-in for the Ebio terminals' log server library (LogServer, TerminalEbio: a device's vendor code, not served):
// only the members the code calls. No port is opened and no terminal is driven: the terminal is
// ATTENDANCE_DEVICE_FILE (AttendanceDeviceFile). With none set, no terminal connects and no log arrives. With one,
// the server hands each punch of the file to the time-log handler, from the terminal of the file's
// "terminal;<type>;<id>;<serial>" record (the Ebio terminal's status text, such as "Duty On", stands in the punch's
// in/out field), and each reply the code sends goes into the file as "reply;<transaction id>;<reply>".
using System;
using System.Threading.Tasks;

namespace PacketParser.Attendance
{
    public delegate Task TimeLogHandler(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime logTime,
        long userId, int doorId, string attendanceStatus, string verifyMode, int jobCode, string antipass, byte[] photo, TerminalEbio terminal);

    public delegate Task AdminLogHandler(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime adminTime,
        long adminId, long userId, string action, int result, TerminalEbio terminal);

    public delegate Task AlarmLogHandler(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime logTime,
        long userId, int doorId, string alarmType, TerminalEbio terminal);

    public delegate void PingHandler(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime timeLive, TerminalEbio terminal);

    /// <summary>The server the Ebio terminals send their logs to.</summary>
    public class LogServer : IDisposable
    {
        private bool _disposed;

        /// <summary>Hands the device file's punches to onTimeLog, one after the other, on a background task
        /// (<see cref="Delivered"/>).</summary>
        public LogServer(ushort portNumber, TimeLogHandler onTimeLog, AdminLogHandler onAdminLog, AlarmLogHandler onAlarmLog, PingHandler onPing)
        {
            Delivered = Task.Run(async () =>
            {
                var terminal = AttendanceDeviceFile.Read("terminal").Find(f => f.Length > 2) ?? new[] { "", "0", "" };
                var transactionId = 0;
                foreach (var f in AttendanceDeviceFile.Read("log"))
                {
                    if (_disposed) break;
                    await onTimeLog(terminal[0], AttendanceDeviceFile.Int(terminal, 1), AttendanceDeviceFile.Text(terminal, 2), ++transactionId,
                        AttendanceDeviceFile.ParseTime(f[1]), AttendanceDeviceFile.Int(f, 0), 0, AttendanceDeviceFile.Text(f, 2),
                        AttendanceDeviceFile.Text(f, 3), 0, "", null, new TerminalEbio());
                }
            });
        }

        /// <summary>Ends when the file's punches have been handed on.</summary>
        public Task Delivered { get; }

        public void Dispose() => _disposed = true;
    }

    /// <summary>A connected terminal, as the server's handlers get it.</summary>
    public class TerminalEbio
    {
        public bool SendReply(string reply, int transactionId) => AttendanceDeviceFile.Write("reply", false, transactionId, reply);
    }
}
