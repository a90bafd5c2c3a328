/*
 * Device write record: device Guid and hardware code, HarwareName capped at 200 characters,
 * BioInfo text, InsertedDateM, the TryCount and NextTry fields, and the UserGuid of the requester.
 */
using PacketParser.Entities.Attendance.Biometric;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;

namespace TimeAttendanceDAL.Dal.Device
{
    [Serializable]
    public class BioWriteDevice : IHasJustGuid
    {
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        public Guid Guid { get; set; }
        [MaxLength(200)]
        public string HarwareName { get; set; }
        public string BioInfo { get; set; }
        public DateTime InsertedDateM { get; set; }
        public Int16 TryCount { get; set; }
        public DateTime NextTry { get; set; }
        public Guid UserGuid { get; set; }
    }
}
