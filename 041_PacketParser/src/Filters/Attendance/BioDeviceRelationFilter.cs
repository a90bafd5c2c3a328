using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Attendance
{
    /// <summary>
    /// Person-device relations of one attendance device; a null or empty DeviceGuid returns all.
    /// </summary>
    public class BioDeviceRelationFilter
    {
        public Guid? DeviceGuid { get; set; }
    }
}
