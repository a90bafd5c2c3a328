/*
 * Plain holder pairing an EnSystem value with a free-text message.
 */
namespace PacketParser.Entities.MetaData
{
    public class ReceptionMetaData
    {
        public EnSystem System { get; set; }
        public string Message { get; set; }
    }
}
