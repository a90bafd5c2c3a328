/*
 * Maps one row of the Scale_Command table through DataAnnotations attributes: a Guid primary key,
 * three text columns capped at 250 characters, a ScaleGuid column and a Modified timestamp. The
 * Modified setter never stores a value older than twenty years before the local time of the
 * assignment.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_Command")]
    public class Scale_Command : IScale_Command
    {

        /// <summary>
        /// Backing store for Modified; until the setter first runs it holds default(DateTime), so
        /// the getter can still return a value below the twenty-year floor.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public DateTime DateM { get; set; }

        [MaxLength(250)]
        public string DateSH { get; set; }

        [MaxLength(250)]
        public string Command { get; set; }

        [MaxLength(250)]
        public string Sender { get; set; }

        public Guid ScaleGuid { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                // The floor is taken from local time at each assignment, so the same input can be
                // clamped to a different value on different days.
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Clamps instead of rejecting: assigning DateTime.MinValue stores Now minus 20
                // years, while any value at or after the floor is kept unchanged.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }
    }

}
