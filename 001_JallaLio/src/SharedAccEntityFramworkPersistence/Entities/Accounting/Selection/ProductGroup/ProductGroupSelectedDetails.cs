/*
 * Database row for the Acc_PrdGroupSelectedDetails table that places one product group into a
 * selection. The row stores the selection's Guid in MasterGuid and the group's Guid in GroupGuid,
 * and reaches them through Master and GroupItem.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Selection;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup
{

    [Table("Acc_PrdGroupSelectedDetails")]
    public class ProductGroupSelectedDetails : IPrdGroupSelectedDetList
    {

        [NotMapped] private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }

        public Guid GroupGuid { get; set; }

        /// <summary>
        /// Required, so every detail row must have a non-null description.
        /// </summary>
        [Required]
        public string Description { get; set; }

        public Guid MasterGuid { get; set; }

        public string MetaData { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            // A value earlier than now minus twenty years is raised to exactly that bound.
            set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        }
        /// <summary>
        /// Not mapped, so it is never persisted.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public ProductGroupSelected Master { get; set; }
        public JallaLio.Entities.ProductGroup GroupItem { get; set; }
    }
}
