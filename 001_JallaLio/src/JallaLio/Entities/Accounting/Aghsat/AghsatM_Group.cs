/*
 * Persistence entity for a group row in Acc_AghsatM_Group that owns a collection of AghsatM rows.
 * It holds its own Sum, Count and ProfitSum, and required Tafsil, Moein and Cashier identifiers,
 * plus optional credit-side identifiers. It implements IDeliverableEntity through the same
 * delivery-tracking fields that the child rows carry.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace JallaLio.Entities.Accounting.Aghsat
{
    [Table("Acc_AghsatM_Group")]
    public class AghsatM_Group : IAghsatM_Group, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Unlike AghsatM, Status here is a settable mapped column rather than a constant.
        /// </summary>
        public bool Status { get; set; }
        public string MetaData { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public int? SanadNo { get; set; }
        public decimal ProfitSum { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// The credit identifiers are nullable, while TafsilGuid, MoeinGuid and CashierGuid are
        /// plain Guids and therefore always hold some value.
        /// </summary>
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }


        #region Navigation
        /// <summary>
        /// Child rows of this group. Nothing in this class recomputes Sum or Count from them.
        /// </summary>
        public ICollection<AghsatM> AghsatAshkhas { get; set; }
        public Tafsil Tafsils { get; set; }
        public Moein Moeins { get; set; }

        public Cashier CashierItem { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein CreditMoein { get; set; }
        #endregion
    }
}
