/*
 * Maps a Scale_Log row with a key, a DateM timestamp, a Status flag, an unbounded Description and
 * a Modified timestamp. The Modified setter raises any value older than twenty years before local
 * now up to that floor.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_Log")]
    public class Scale_Log : IScale_Log
    {

        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// DateM is stored as given; only Modified gets the twenty-year clamp.
        /// </summary>
        public DateTime DateM { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                // Computed on each assignment, so the floor moves forward with the clock.
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }

        public string Description { get; set; }
    }

}
