namespace TimeAttendanceDevices.IxvaTec
{
    /// <summary>
    /// The Sybenix dynamic terminal's JSON log records, as RecordAllDevice reads them: the person's id, the time as
    /// yyyyMMddHHmm... text and the in/out mode ("in", "out" or its number).
    /// </summary>
    public class DynamicSybenixInfo
    {
        /// <summary>One punch of a downloaded log.</summary>
        public class Logs
        {
            public string userId { get; set; }
            public string time { get; set; }
            public string inOut { get; set; }
        }

        /// <summary>One punch the terminal pushes while it is monitored.</summary>
        public class MonitoringLogs : Logs
        {
            public int ioMode { get; set; }
        }
    }
}
