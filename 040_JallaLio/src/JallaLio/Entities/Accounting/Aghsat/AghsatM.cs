/*
 * Maps one row of the Acc_AghsatAshkhas table to an object through data annotations and exposes it
 * as IAghsatAshkhas. Guid is the primary key. The Guid-typed columns hold keys of related rows,
 * and the reference properties at the end hold the related objects themselves. Groups ties each
 * row to an AghsatM_Group, whose AghsatAshkhas collection lists the row back.
 */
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
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public HesabType HType { get; set; }
        /// <summary>
        /// Required maps Description to a column that does not accept null.
        /// </summary>
        [Required]
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public DateTime Date { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// ReceptionGuid is nullable, so a row may exist with no Reception attached, while the
        /// other key columns here are non-nullable.
        /// </summary>
        public Guid? ReceptionGuid { get; set; }
        public decimal Price { get; set; }
        public bool Checked { get; set; }
        public int TypePardakht { get; set; }
        public string Mounth { get; set; }
        public int Count { get; set; }
        public Guid GuidGroup { get; set; }
        public decimal PriceMande { get; set; }
        public decimal PriceSum { get; set; }

        /// <summary>
        /// Status is not stored, and it reads true on every instance because a getter-only property
        /// is set only by its initializer.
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
        public Tafsil Tafsils { get; set; }
        public Moein Moeins { get; set; }
        public Reception Receptions { get; set; }
        public AghsatM_Group Groups { get; set; }
        public Cashier CashierItem { get; set; }
    }
}
