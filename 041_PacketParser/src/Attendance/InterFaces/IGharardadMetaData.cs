/*
 * Exposes one settable int, MaziatTashvighiHesabId, for implementing types to carry.
 */
namespace PacketParser.Attendance.InterFaces
{
    public interface IGharardadMetaData
    {
        int MaziatTashvighiHesabId { get; set; }
    }
}
