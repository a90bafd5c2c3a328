/*
 * Maps a Scale_Mem row that links a scale (ScaleGuid) to a product (ProductGuid) at a
 * MemoryNumber, keeping both the name, code and price as sent to the scale and a separate Name and
 * Price. Nothing in the class syncs the two sets, and Modified is clamped to no earlier than
 * twenty years before local now.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_Mem")]
    public class Scale_Mem : IScale_Mem
    {
        /// <summary>
        /// Default value until the Modified setter runs, so the floor does not cover an entity that
        /// never had Modified assigned.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid ScaleGuid { get; set; }

        public Guid ProductGuid { get; set; }

        public int MemoryNumber { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Plain stored flag; no member of this class sets it.
        /// </summary>
        public bool ISSaved { get; set; }

        /// <summary>
        /// PriceOnScale and Price are independent columns; setting one leaves the other unchanged.
        /// </summary>
        public decimal PriceOnScale { get; set; }

        [MaxLength(250)]
        public string CodeOnScale { get; set; }

        [MaxLength(250)]
        public string NameScale { get; set; }

        [MaxLength(250)]
        public string BarCode { get; set; }

        [MaxLength(250)]
        public string Name { get; set; }

        public decimal Price { get; set; }

        public bool Vazni { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Example: a value of default(DateTime) is stored as Now.AddYears(-20) from the
                // moment of assignment.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }
    }

}
