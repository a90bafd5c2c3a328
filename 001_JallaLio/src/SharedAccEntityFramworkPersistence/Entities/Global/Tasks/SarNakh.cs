/*
 * Entity for the Global_SarNakh table. Each row holds company, name, cashier, status and metadata
 * fields, an optional link to an introduction method, and child collections of locations and
 * numbers that point back through their SarNakhGuid. Modified is stored in a private field so that
 * its setter can clamp the value.
 */
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    [Table("Global_SarNakh")]
    public class SarNakh : ISarNakh
    {

        [NotMapped]
        private DateTime _modified;

        #region Properties
        [Key]
        public Guid Guid { get; set; }

        [MaxLength(500)]
        public string Company { get; set; }
        [MaxLength(500)]
        public string FullName { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Any time earlier than 20 years before now is raised to exactly that bound, and
                // later values pass through unchanged. For example, a default DateTime in year 1
                // is stored as now minus 20 years.
                var len = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = len;
            }
        }

        public bool Status { get; set; }
        public string MetaData
        {
            get;
            set;
        }

        public short StatusId { get; set; }

        public Guid? IntroductionGuid { get; set; }
        public DateTime CreationDate { get; set; }

        #endregion
        #region Virtuals
        public IntroductionMethod Introduction { get; set; }

        public ICollection<SarNakhLocation> Locations { get; set; }
        public ICollection<SarNakhNumbers> Numbers { get; set; }
        #endregion
    }
}
