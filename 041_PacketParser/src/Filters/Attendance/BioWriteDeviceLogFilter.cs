using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Attendance
{
    /// <summary>
    /// Log of writes to attendance devices; a null or empty member leaves its criterion unset.
    /// </summary>
    public class BioWriteDeviceLogFilter
    {
        public Guid? DeviceGuid { get; set; }
        public Guid? PersonGuid { get; set; }
        public Guid? UserGuid { get; set; }
        public int? HardwareCode { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}
