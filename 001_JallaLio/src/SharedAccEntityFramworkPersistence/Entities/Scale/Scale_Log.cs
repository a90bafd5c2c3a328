/*
 * Entity Framework entity for the Scale_Log table. It holds a Guid key, a DateM date, a
 * Description with no length attribute, and the Status and Modified fields shared with the other
 * scale entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Log")]
    public class Scale_Log : IScale_Log
    {
        #region Parameters Table of Log

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // For example, default(DateTime) is stored as the current time minus twenty years.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
        #region IHasDescription

        public string Description { get; set; }

        #endregion
    }
}
