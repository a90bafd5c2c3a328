/*
 * Row for a pending write of a person's biometric data to a device, implementing IBioWriteDevice.
 * It tracks a try count and the next try time, and it derives display strings from DeviceGroup,
 * InsertedDateM and NextTry.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using System;

namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class BioWriteDeviceModel : IBioWriteDevice
    {
        public Guid BioGuid { get; set; }
        public string PersonName { get; set; }

        public Guid DeviceGuid { get; set; }
        public string DeviceName { get; set; }
        public EnDeviceGroup DeviceGroup { get; set; }
        public string DeviceGroupForDisplay => Utilities.GetDisplay(DeviceGroup);
        public int HardwareCode { get; set; }
        public string HarwareName { get; set; }

        public DateTime InsertedDateM { get; set; }
        /// <summary>
        /// The time is unpadded and comes before the Calendar.MiladiToCalture date, so 14:03:00
        /// becomes 14:3:0 followed by the date.
        /// </summary>
        public string InsertedDateSh => $"{InsertedDateM.Hour}:{InsertedDateM.Minute}:{InsertedDateM.Second} {Calendar.MiladiToCalture(InsertedDateM)}";
        public short TryCount { get; set; }
        public DateTime NextTry { get; set; }
        /// <summary>
        /// Same format as InsertedDateSh, built from NextTry on each read.
        /// </summary>
        public string NextTrySh => $"{NextTry.Hour}:{NextTry.Minute}:{NextTry.Second} {Calendar.MiladiToCalture(NextTry)}";
        public Guid UserGuid { get; set; }
        public string Message { get; set; }
        public short FingerPrintCount { get; set; }
        public bool HasPalm { get; set; }
        public bool HasFace { get; set; }
        public bool HasCard { get; set; }
        public bool HasPassword { get; set; }
        public EnDeviceMessageType MessageType { get; set; }
    }
}
