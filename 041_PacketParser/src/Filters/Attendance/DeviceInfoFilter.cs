namespace PacketParser.Filters.Attendance
{
    public class DeviceInfoFilter
    {
        /// <summary>
        /// Short holds ports up to 32767 only.
        /// </summary>
        public short Port { get; set; }
    }
}
