/*
 * Entity Framework entity for the Scale_DateSH_H table, keyed by its own Guid. It links a scale
 * Guid to a factor number, an update date and an integer BatchGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_DateSH_H")]
    public class Scale_DateSH_H : IScale_DateSH_H
    {
        #region Parameters Table of DateSHH

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public int FactorNumber { get; set; }
        public DateTime UpdateDate { get; set; }
        public int BatchGuid { get; set; }

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // A Modified value older than now minus twenty years is stored as that bound, the
                // same floor used by the other scale entities.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
    }
}
