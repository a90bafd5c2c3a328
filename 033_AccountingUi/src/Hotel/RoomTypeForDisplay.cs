/*
 * Pairs a room type with display text for it, which is taken from GetDisplay on that room type.
 */
using PacketParser;
using PacketParser.Entities;
namespace AccountingUi.Hotel
{
    public class RoomTypeForDisplay
    {
        public EnRoomType TypeRoom { get; set; }
        public string TypeForDisplay
        {
            // Computed on each read, so the text follows any later change to TypeRoom.
            get { return TypeRoom.GetDisplay(); }
        }

        public RoomTypeForDisplay(EnRoomType typeroom)
        {
            TypeRoom = typeroom;

        }

    }




}
