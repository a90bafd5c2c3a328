/*
 * Log record of one write to a device, implementing IBioWriteDeviceLog. Its date, time and result
 * strings are derived from DateM and Result on each read.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class BioWriteDeviceLogModel : IBioWriteDeviceLog
    {
        public Guid Guid { get; set; }
        /// <summary>
        /// The error flag of Obsolete makes any use of Status a compile error.
        /// </summary>
        [Obsolete("", true)]
        public bool Status { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToCalture(DateM);

        /// <summary>
        /// The parts are unpadded, so 08:04:09 shows as 8:4:9.
        /// </summary>
        public string Time => $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";
        public string Description { get; set; }

        public Guid DeviceGuid { get; set; }
        public string DeviceName { get; set; }
        public Guid? BioGuid { get; set; }
        public string PersonName { get; set; }
        public int HardwareCode { get; set; }
        public string HardwareName { get; set; }
        public ReturnedState Result { get; set; }
        public string ResultForDisplay
        {
            get
            {
                // Success is tested first. A Result of 0 gives the failure text, and any other
                // value yields an empty string.
                if (Result == ReturnedState.Success)
                    return "موفق";
                else if (Result == 0)
                    return "ناموفق";
                return "";
            }
        }
        /// <summary>
        /// Defaults to the local clock time at construction.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid? UserGuid { get; set; }
    }
}
