/*
 * Plain data holder pairing an Id and short DepId with a Name and Source.
 */
namespace PacketParser.Entities
{
    public class DepUserView
    {

        public int Id { get; set; }
        public short DepId { get; set; }
        public string Name { get; set; }
        public ENSource Source { get; set; }
    }
}
