/*
 * Stores one line of Acc_DepEnteghalDet: a product quantity and price between two depot ids, tied
 * to its header through MasterGuid and the DepEnteghal navigation. Modified uses the same clamp as
 * the header and is raised to no earlier than twenty years before now.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_DepEnteghalDet")]
    public class DepEnteghalDet : IDepEnteghalDet, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime dt;
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = dt;
            }
        }
        /// <summary>
        /// Getter-only, with no initializer and no constructor, so Status always returns false and
        /// is never stored.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public Guid MasterGuid { get; set; }
        public Guid DptGuidSrc { get; set; }
        public Guid DptGuidDst { get; set; }
        public short Ordinal { get; set; }
        public Guid PrdGuid { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Nullable, so a line may carry no unit, which leaves ProductVahed empty.
        /// </summary>
        public Guid? VahedGuid { get; set; }
        [Required]
        public string Description { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal V2Qt { get; set; }
        public decimal V2Price { get; set; }

        public DepEnteghal DepEnteghal { get; set; }
        public Depot Depot { get; set; }
        public Product Product { get; set; }
        public ProductVahed ProductVahed { get; set; }
        public string MetaData { get; set; }
    }
}
