/*
 * Links one document to another in Acc_TableRelationShip. SanadGuid and SanadType identify the
 * first document, and RelatedSanadGuid and RelatedSanadType the second. Price records an amount
 * for the link.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;

    [Table("Acc_TableRelationShip")]
    public class TableRelationShip : ITableRelationShip
    {
        [Key]
        public Guid Guid { get; set; }
        public decimal Price { get; set; }
        public Guid SanadGuid { get; set; }
        /// <summary>
        /// Both sides are typed by the same Document type, so a link can join documents of the same
        /// or different kinds.
        /// </summary>
        public Document SanadType { get; set; }
        public Guid RelatedSanadGuid { get; set; }
        public Document RelatedSanadType { get; set; }
    }
}
