/*
 * Stores one header row of Acc_DepEnteghal through Entity Framework data annotations. It points at
 * a Cashier and at optional debit and credit Moein and Tafsil records, and its detail lines hang
 * off DepEnteghalDets. Modified is clamped on write, so it never holds a value more than twenty
 * years before the current local time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_DepEnteghal")]
    public class DepEnteghal: IDepEnteghal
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
                // Example: assigning default(DateTime) stores DateTime.Now minus twenty years, and
                // any later value passes through unchanged. An instance whose Modified was never
                // assigned still reads DateTime.MinValue, because only the setter clamps.
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = dt;
            }
        }

        /// <summary>
        /// New instances start as true. Status is a mapped column, so a loaded row takes the stored
        /// value instead.
        /// </summary>
        public bool Status { get; set; } = true;
        public Guid UserGuid { get; set; }
        public int No { get; set; }
        [Required]
        public string Description { get; set; }

        public DateTime DateM { get; set; }
        public DateTime ModifiedM { get; set; }
        [Required]
        public string MashinNo { get; set; }
        [Required]
        public string GirandeName { get; set; }
        [Required]
        public string RanandehName { get; set; }
        public short StatusId { get; set; }
        public string MetaData { get; set; }

        /// <summary>
        /// All four account ids are nullable, so a row may be saved with neither a debit side nor a
        /// credit side set.
        /// </summary>
        public Guid? DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }

        public Cashier CashierItem { get; set; }

        public Moein DebitMoeinItem { get; set; }
        public Tafsil DebitTafsilItem { get; set; }

        public Moein CreditMoeinItem { get; set; }
        public Tafsil CreditTafsilItem { get; set; }

        public ICollection<DepEnteghalDet> DepEnteghalDets { get; set; }
    }
}
