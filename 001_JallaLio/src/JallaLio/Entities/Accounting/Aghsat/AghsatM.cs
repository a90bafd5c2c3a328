/*
 * Persistence entity for one row of the Acc_AghsatAshkhas table, holding an amount (Price), due
 * and entry dates, an optional link to a Reception, and the fields it shares with the other
 * entities for delivery tracking and credit account references. GuidGroup holds the identifier of
 * the owning group row. The navigation region exposes the related Reception, AghsatM_Group, Tafsil
 * and Moein objects.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;

namespace JallaLio.Entities.Accounting.Aghsat
{
    [Table("Acc_AghsatAshkhas")]
    public class AghsatM : IAghsatAshkhas
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        [Required]
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Nullable, so a row can exist without any reception. ReceptionSum is a plain decimal, so
        /// it reads 0 rather than null in that case.
        /// </summary>
        public Guid? ReceptionGuid { get; set; }
        public DateTime? ReceptionDateM { get; set; }
        public decimal ReceptionSum { get; set; }
        public decimal Price { get; set; }
        public int TypePardakht { get; set; }
        [MaxLength(200)]
        public string Mounth { get; set; }
        public Guid GuidGroup { get; set; }
        /// <summary>
        /// Not stored. The getter-only property is initialised to true, so every instance reports
        /// true whatever the row holds.
        /// </summary>
        [NotMapped]
        public bool Status { get; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string MetaData { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EnRasGiriType RasGiriType { get; set; }
        public decimal VajhEltezam { get; set; }
        /// <summary>
        /// The type allows null, but [Required] makes annotation validation reject a null value.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }
        public int? SanadNo { get; set; }
        public DateTime? VajhEltezamModified { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public decimal PenaltyRelief { get; set; }


        #region Navigation

        public Reception Receptions { get; set; }
        public AghsatM_Group Groups { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein CreditMoein { get; set; }

        #endregion
    }
}
