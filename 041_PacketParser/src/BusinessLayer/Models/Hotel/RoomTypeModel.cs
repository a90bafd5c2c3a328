/*
 * Holds a group Guid together with an integer count.
 */
using PacketParser.Assistance;
using System;

namespace PacketParser.BusinessLayer.Models.Hotel
{
    public class RoomTypeModel
    {
        public Guid GroupGuid { get; set; }
        public int Count { get; set; }
    }
}
