namespace PacketParser.Filters.Attendance
{
    public class DeviceInfoFilter
    {
        /// <summary>
        /// Short holds ports up to 32767 only.
        /// </summary>
        public short Port { get; set; }
        /// <summary>
        /// The device models to keep; null or empty keeps every model.
        /// </summary>
        public System.Collections.Generic.List<PacketParser.Entities.Attendance.DeviceModelEnumType> ModelList { get; set; }
    }
}
