/*
 * Join entity for Hotel_RoomFacilities that pairs a room with a facility through two Guid keys and
 * their navigation properties.
 */
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_RoomFacilities")]
    public class RoomFacilities : IRoomFacilities
    {
        public Guid RoomGuid { get; set; }
        public Guid FacilitiesGuid { get; set; }

        public Room Room { get; set; }
        public Facilities Facility { get; set; }
    }
}
