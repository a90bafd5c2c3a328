/*
 * Stores an Acc_FareOrderCredit row that links one Tafsil and one Moein, with ViewOrder for
 * ordering. Name and code text is stored beside those links, and nothing in this class keeps that
 * text in step with the linked records.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_FareOrderCredit")]
    public class FareOrderCredit:IFareOrderCredit 
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public bool Status { get; set; }
        public int ViewOrder { get; set; }
        public string TafsilName { get; set; }
        public long TafsilCode { get; set; }
        public string MoeinName { get; set; }
        /// <summary>
        /// Values older than twenty years before now are raised to that bound; later values are
        /// kept as given.
        /// </summary>
        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime dt;
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = dt;
            }
        }

        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
    }
}
