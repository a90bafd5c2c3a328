/*
 * Stores one enrolled biometric sample as raw bytes in Data, tied to its parent record by
 * MasterGuid, with EnrolType naming its kind and an Ordinal number beside it.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using System;

namespace PacketParser.Entities.Attendance
{
    public class WebBiometricDetail : IBiometricDetail, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public EnrolType EnrolType { get; set; }
        public int Ordinal { get; set; }
        public byte[] Data { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
    }
}
