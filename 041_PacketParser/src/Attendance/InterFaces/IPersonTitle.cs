/*
 * Describes a person title: read-only short Id, name, St flag and a Guid string.
 */
namespace PacketParser.Attendance.InterFaces
{
    public interface IPersonTitle
    {
        short Id { get; }
        string Name { get; set; }
        bool St { get; set; }
        string Guid { get; set; }
    }
}
