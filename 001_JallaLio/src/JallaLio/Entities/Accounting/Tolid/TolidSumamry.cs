/*
 * Entity Framework mappings for a Tolid summary header, tied to a cashier and a date, and its
 * detail rows. Each detail row records real, available and produced amounts for one product in one
 * depot, with an optional TolidGuid. Both classes clamp Modified on assignment and keep an
 * unmapped, settable Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_TolidSummary")]

    public class TolidSummary : ITolidSummary
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get => _modified; set
            {
                DateTime modified;
                // Any value older than twenty years before now is raised to exactly that limit. A
                // default DateTime.MinValue, or a value thirty years back, is stored as the
                // current local time minus twenty years; later values pass through unchanged.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public int Id2 { get; set; }
        [Required]
        public string Description { get; set; }


        /// <summary>
        /// Unmapped, so it holds only in-memory state and is false on every freshly loaded row.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

        public Cashier Cashier { get; set; }
        public ICollection<TolidSummaryDetail> TolidSummaryDetail { get; set; }
        public string MetaData { get; set; }
    }

    [Table("Acc_TolidSummaryDetail")]
    public class TolidSummaryDetail : ITolidSummaryDetail
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified
        {
            get => _modified; set
            {
                DateTime modified;
                // Same twenty-year floor as the summary header.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }

        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public Guid? TolidGuid { get; set; }
        public decimal RealAmount { get; set; }
        public decimal AvailableAmount { get; set; }
        public decimal ProducedAmount { get; set; }

        [NotMapped]
        public bool Status { get; set; }

        public TolidSummary MasterItem { get; set; }
        public Product ProductItem { get; set; }
        public Depot DepotItem { get; set; }
        public string MetaData { get; set; }
    }
}
