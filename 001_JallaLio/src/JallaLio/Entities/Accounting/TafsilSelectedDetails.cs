/*
 * Maps Acc_TafsilSelectedDetails lines that belong to a TafsilSelected header, applying the same
 * twenty-year floor on Modified that TafsilGroup uses.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_TafsilSelectedDetails")]
    public class TafsilSelectedDetails : ITafsilSelectedDetList
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // A value earlier than twenty years before now, such as an unset
                // DateTime.MinValue, is replaced by that moment; Status below always reads false
                // for the same reason as in TafsilSelected.
                var mod = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;

                _modified = mod;
            }
        }

        [NotMapped]
        public bool Status { get; }

        public Guid HGuid { get; set; }

        public short HType { get; set; }

        public Guid MasterGuid { get; set; }

        [Required]
        public string Description { get; set; }

        public TafsilSelected TafsilSelected { get; set; }
        public string MetaData { get; set; }
    }
}
