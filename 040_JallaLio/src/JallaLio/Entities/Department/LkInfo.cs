/*
 * Maps a record keyed by the long LKSerial to the Dpt_LkInfo table. It carries package choices,
 * start and expire dates, feature flags and counts, failure details and delivery state. Two
 * members are computed on every read instead of being assigned. IsFailed looks at
 * FailedDescription, and ExpireDateSh passes ExpireDate through
 * PacketParser.Calendar.MiladiToCalture.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Department;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Department
{
    [Table("Dpt_LkInfo")]
    public class LkInfo : ILkInfo
    {
        #region WinCntEntities
        /// <summary>
        /// Unlike the Guid keys of the other entities in this set, the key here is a long.
        /// </summary>
        [Key]
        public long LKSerial { get; set; }
        public AccountingPackage AccountingPackage { get; set; }
        public ENCode TypeAccounting { get; set; }
        public HozoorPackage HozoorType { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Marked Required, so a record must carry a non-null description.
        /// </summary>
        [Required]
        public string Description { get; set; }
        //Details
        public bool Tolid { get; set; }
        public bool BarCode { get; set; }
        public bool Scale { get; set; }
        public bool SpecialAccountingPackage { get; set; }
        public TypeHozor Hozor_Hoghogh { get; set; }
        public short ScaleCount { get; set; }
        public short MaxActivationDays { get; set; }
        public short Net_Accounting { get; set; }
        public short Net_Hozor { get; set; }
        public short Net_Scales { get; set; }
        
        public bool CallerID { get; set; }

        public DateTime? FailedDate { get; set; }
        public string FailedDescription { get; set; }
        #endregion

        #region Other
        /// <summary>
        /// A record counts as failed whenever FailedDescription has text, and FailedDate is not
        /// consulted. A record with FailedDate set but FailedDescription null or empty reads as not
        /// failed.
        /// </summary>
        public bool IsFailed => !String.IsNullOrEmpty(FailedDescription);

        [NotMapped]
        public string ExpireDateSh => PacketParser.Calendar.MiladiToCalture(ExpireDate);
        #endregion

        #region IntSync
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        #endregion

        /// <summary>
        /// Nullable, so null stands for no recorded date.
        /// </summary>
        public DateTime? DisableActivationCodeDate { get; set; }

        public string MetaData { get; set; }
        public EnLK_SpecialFacilities SpecialFacilities { get; set; }
    }
}
