/*
 * Describes one person's link to one device and which credentials are stored there. It adds two
 * read-only strings, built from Privilage and Modified, for display.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class BioDeviceRelationModel
    {
        public Guid DeviceGuid { get; set; }
        public string DeviceName { get; set; }
        public Guid BioGuid { get; set; }
        public string PersonName { get; set; }
        public int HardwareCode { get; set; }
        public EnAttendancePrivilage Privilage { get; set; }
        public string PrivilageForDisplay => Utilities.GetDisplay(Privilage);
        public DateTime Modified { get; set; }
        /// <summary>
        /// Recomputed on each read as the unpadded time followed by the Calendar.MiladiToCalture
        /// text. For example, 09:05:07 gives 9:5:7 and then the date string.
        /// </summary>
        public string ModifiedForDisplay => $"{Modified.Hour}:{Modified.Minute}:{Modified.Second} {Calendar.MiladiToCalture(Modified)}";
        public short FingerPrintCount { get; set; }
        public bool HasPalm { get; set; }
        public bool HasFace { get; set; }
        public bool HasCard { get; set; }
        public bool HasPassword { get; set; }
    }
}
