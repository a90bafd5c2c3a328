/*
 * Maps a Scale_DateSH_H row holding a key, a ScaleGuid link, a FactorNumber, an UpdateDate and an
 * integer BatchGuid. The Modified setter raises any value older than twenty years before local now
 * up to that floor.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_DateSH_H")]
    public class Scale_DateSH_H : IScale_DateSH_H
    {

        /// <summary>
        /// Reads as default(DateTime) until Modified is first assigned, because the clamp runs only
        /// in the setter.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid ScaleGuid { get; set; }

        public int FactorNumber { get; set; }

        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Despite its name this column is an int, unlike the Guid-typed Guid and ScaleGuid.
        /// </summary>
        public int BatchGuid { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Example: assigning a date thirty years back stores Now.AddYears(-20) instead;
                // recent and future dates pass through unchanged.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }
    }

}
