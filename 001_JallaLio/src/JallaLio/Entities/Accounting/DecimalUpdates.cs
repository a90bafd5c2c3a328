/*
 * Maps one Acc_DecimalUpdates row, a price recorded for a DecimalEntity through DecimalGuid and
 * the DecimalEntity navigation. Modified and DateM clamp their input the same way: anything
 * earlier than twenty years before the current local time is stored as that bound. Status starts
 * as true on a new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_DecimalUpdates")]
    public class DecimalUpdates : IDecimalUpdates
    {
        [Key]
        public Guid Guid { get; set; }
        [NotMapped]
        private DateTime _modified;
        public DateTime Modified
        {
            get => _modified;
            set
            {
                var newv = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = newv;
            }
        }
        public Guid DecimalGuid { get; set; }
        public bool Status { get; set; } = true;
        [NotMapped]
        private DateTime _dateM;
        public DateTime DateM
        {
            get => _dateM;
            set
            {
                var newv = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _dateM = newv;
            }
        }
        public decimal Price { get; set; }
        public DecimalEntity DecimalEntity { get; set; }
    }
}
