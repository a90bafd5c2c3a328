/*
 * Maps a Scale_Memory row linking a ScaleGuid and ProductGuid to a short MemoryNumber with its
 * name, price, date, flags and the totals TotalQT and TotalPrice. The totals are stored values,
 * not computed from MemoryPrice, and Modified keeps no timestamp older than twenty years before
 * local now.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_Memory")]
    public class Scale_Memory : IScale_Memory
    {

        /// <summary>
        /// Left at default(DateTime) unless Modified is assigned, because only the setter applies
        /// the clamp.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid ScaleGuid { get; set; }

        public int MyProperty { get; set; }

        public Guid ProductGuid { get; set; }

        /// <summary>
        /// A short here, while Scale_Mem stores its MemoryNumber as an int.
        /// </summary>
        public short MemoryNumber { get; set; }

        [MaxLength(250)]
        public string MemoryName { get; set; }

        public decimal MemoryPrice { get; set; }

        public DateTime Date { get; set; }

        public bool Taeed { get; set; }

        public bool Vazni { get; set; }

        /// <summary>
        /// Stored as given; the class does not keep TotalPrice equal to TotalQT times MemoryPrice.
        /// </summary>
        public decimal TotalQT { get; set; }

        public decimal TotalPrice { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Example: a date 21 years back is raised to exactly Now.AddYears(-20); anything
                // at or after that point is kept.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }

        public string Description { get; set; }
    }

}
