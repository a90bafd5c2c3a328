/*
 * A plain pair of key and value strings, either of which may be null.
 */
namespace PacketParser.Entities
{
    public class KeyValuePairModel
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
    }
}
