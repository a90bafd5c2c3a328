/*
 * Hotel room entity mapped to Hotel_Room. It belongs to a Hall through MasterGuid and has a
 * nightly price and an extra price. Receipt detail lines and facility links refer to it.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_Room")]
    public class Room : IRoom
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get => _modified;
            // Values before now minus twenty years, such as an unset DateTime.MinValue, are stored
            // as that bound, and later values are kept as given.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public bool Status { get; set; }
        public Guid MasterGuid { get; set; }
        public int Number { get; set; }
        public EnRoomType Type { get; set; }
        public int BedCount { get; set; }
        public decimal PricePerNight { get; set; }
        public decimal ExtraPrice { get; set; }

        public Hall Master { get; set; }
        public ICollection<ReciptDetal> ReciptDetails { get; set; }
        public ICollection<RoomFacilities> RoomFacilities { get; set; }
    }
}
