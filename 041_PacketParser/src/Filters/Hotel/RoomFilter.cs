using System;

namespace PacketParser.Filters.Hotel
{
    public class RoomFilter
    {
        public Guid? GroupGuid { get; set; }
        /// <summary>
        /// The hall (master) whose rooms are read; null reads every hall.
        /// </summary>
        public Guid? MasterGuid { get; set; }

        /// <summary>
        /// Defaults to true, so only active rooms unless cleared.
        /// </summary>
        public bool? Status { get; set; } = true;
    }
}
