using PacketParser.EventArgs.WorkSanad;

namespace PacketParser.Entities.MetaData
{
    public class SanadMetaData
    {
    }
}
