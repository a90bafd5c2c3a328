/*
 * Hotel receipt entity mapped to Hotel_Recipt. It links a customer, an order and an optional
 * presenter to its detail lines and to its customer links.
 */
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_Recipt")]
    public class Recipt : IRecept
    {
        /// <summary>
        /// Backing field for Modified, which only ever holds clamped values.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public Guid CustomerGuid { get; set; }
        public Guid OrderGuid { get; set; }
        /// <summary>
        /// Nullable, so a receipt may carry no presenter.
        /// </summary>
        public Guid? PresenterGuid { get; set; }
        public DateTime Modified
        {
            get => _modified;
            // Values earlier than twenty years before the current local time are raised to that
            // bound, which is computed on each set. For example, an unset DateTime.MinValue
            // becomes now minus twenty years, while a value from last week is kept.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public bool Status { get; set; }
        public int Number { get; set; }
        public decimal Discount { get; set; }
        public int PepolCount { get; set; }
        public decimal Penalty { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public string MetaData { get; set; }

        public JallaLio.Entities.Accounting.Tafsil Tafsil { get; set; }
        public JallaLio.Entities.Accounting.Tafsil PresenterTafsil { get; set; }
        public JallaLio.Entities.Order Order { get; set; }

        public ICollection<ReciptDetal> ReciptDetails { get; set; }
        public ICollection<CustomerRecipt> CustomerRecipt { get; set; }
    }
}
