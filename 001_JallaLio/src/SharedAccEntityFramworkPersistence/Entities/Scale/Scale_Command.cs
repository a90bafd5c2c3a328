/*
 * Entity Framework entity mapped to the Scale_Command table, keyed by its own Guid. It holds a
 * command string with its sender, two date fields and the Guid of the scale it belongs to.
 * Modified is backed by a private field so that its setter can bound the stored value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Command")]
    public class Scale_Command : IScale_Command
    {
        #region Parameters Table of Command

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

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Any value earlier than twenty years before the current local time is raised to
                // that bound, so default(DateTime) is stored as now minus twenty years.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
    }
}
