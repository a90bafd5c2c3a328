using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric
{
    /// <summary>
    /// The biometric record of a person in one device group (Att_Biometric): which kinds of data
    /// it holds; its templates are the BiometricDetails, its devices the BioDeviceRelations and
    /// its pending device writes the BioWriteDevices. Columns from the Fix_Biometric snapshot.
    /// </summary>
    [Table("Att_Biometric")]
    public class Biometric : IBiometric
    {
        [Key]
        public Guid Guid { get; set; }
        public EnDeviceGroup DeviceGroup { get; set; }
        public short FingerPrintCount { get; set; }
        public bool HasCard { get; set; }
        public bool HasFace { get; set; }
        public bool HasPalm { get; set; }
        public bool HasPassword { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public Guid? PersonGuid { get; set; }
        [NotMapped]
        public bool Status { get; set; } = true;
        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        public ICollection<BiometricDetail> BiometricDetails { get; set; }
        public ICollection<BioDeviceRelation> BioDeviceRelations { get; set; }
        public ICollection<BioWriteDevice> BioWriteDevices { get; set; }
    }
}
