using PacketParser.Attendance;

namespace TimeAttendanceDAL
{
    public partial class EbioClient
    {
        /// <summary>The server the Ebio terminals send their logs to (stubs/EbioTerminalServer); null until started.</summary>
        private LogServer m_logServer;
    }
}
