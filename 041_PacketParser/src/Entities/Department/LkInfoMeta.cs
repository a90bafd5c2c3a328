/*
 * An empty class with only a parameterless constructor; it holds no data.
 */
namespace PacketParser.Entities.Department
{
    public class LkInfoMeta
    {
        public LkInfoMeta()
        {
        }
    }
}
