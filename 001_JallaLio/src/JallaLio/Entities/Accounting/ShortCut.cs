/*
 * A shortcut entry in Acc_ShortCut that belongs to one cashier. It pairs a FormName and Name with
 * a ShortCutKey code and a Func string. It also holds display settings (colours, image, Enable,
 * Visable) and a SubItems count.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_ShortCut")]
    public class ShortCut : IShortCut
    {
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        [MaxLength(200)]
        [Required]
        public string FormName { get; set; }

        [MaxLength(200)]
        [Required]
        public string Name { get; set; }
        public int ShortCutKey { get; set; }

        [MaxLength(200)]
        [Required]
        public string Func { get; set; }
        /// <summary>
        /// CashierGuid is not nullable, so every row carries a cashier Guid.
        /// </summary>
        public Guid CashierGuid { get; set; }

        [Required]
        public string Description { get; set; }

        /// <summary>
        /// BackColor and ForeColor are required strings of up to 15 characters each.
        /// </summary>
        [MaxLength(15)]
        [Required]
        public string BackColor { get; set; }

        [MaxLength(15)]
        [Required]
        public string ForeColor { get; set; }
        public string ImageSrc { get; set; }
        public bool Enable { get; set; }
        public bool Visable { get; set; }
        /// <summary>
        /// New instances start with Status true; loaded rows take the stored value.
        /// </summary>
        public bool Status { get; set; } = true;
        public short SubItems { get; set; }
        public Cashier Cashier { get; set; }
    }
}
