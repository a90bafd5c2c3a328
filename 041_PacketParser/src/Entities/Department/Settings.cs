/*
 * A named string value tied to a user ID.
 */
namespace PacketParser.Entities.Department
{
    public class Settings
    {
        public string Name { get; set; }
        public string Val { get; set; }
        public short UserID { get; set; }
    }
}
