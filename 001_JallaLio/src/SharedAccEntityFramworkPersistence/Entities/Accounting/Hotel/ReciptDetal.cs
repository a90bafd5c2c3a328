/*
 * Receipt line entity mapped to Hotel_ReciptDetal. It records one room's stay from StartDate to
 * EndDate, with its nightly and total price, tax, Avarez, extras, discount and penalty. It belongs
 * to a Recipt through MasterGuid and Master and to a Room through RoomGuid.
 */
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_ReciptDetal")]
    public class ReciptDetal : IReciptDetal
    {

        /// <summary>
        /// Backing field for Modified, so the setter can clamp before storing.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal Tax { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal Avarez { get; set; }
        public decimal AvarezPercent { get; set; }
        public Guid RoomGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime Modified
        {
            get => _modified;
            // Same clamp as on Recipt. A value older than twenty years before now is replaced by
            // now minus twenty years, and later values pass unchanged.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public bool Status { get; set; }
        public int ExtraCount { get; set; }
        public decimal ExtraPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPercent { get; set; }
        public string MetaData { get; set; }
        public decimal PricePerNight { get; set; }
        public decimal Penalty { get; set; }

        public Room Room { get; set; }

        public Recipt Master { get; set; }
    }
}
