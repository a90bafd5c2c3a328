using PacketParser.Entities;

namespace PacketParser.LkService
{
    /// <summary>
    /// کلاسی که اطلاعات بسته حضوری را در بر میگیرد
    /// </summary>
    public class AttendancePackageClass
    {
        /// <summary>
        /// سطح بسته حضوری
        /// </summary>
        public LevelHozor LevelHozor { get; set; }
        /// <summary>
        /// شماره سریال نرم افزاری
        /// </summary>
        public string SoftwareSerialHozor { get; set; }
        /// <summary>
        /// ClientlkSerial and LkSerial are separate serials and are not checked against each other
        /// here.
        /// </summary>
        public long ClientlkSerial { get; set; }
        public long LkSerial { get; set; }
        public bool IsDemo { get; set; }
    }
}
