using PersianNameAttribute;


namespace PacketParser.Entities.MetaData.Hotel
{
    public class ReciptMetaData
    {

    }
}
