/*
 * Holds one switch for the distribution list, initialized to true with a matching DefaultValue.
 */
namespace PacketParser.Access
{
    public class ListTozieeAccess
    {
        [System.ComponentModel.DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست توزیع")]
        public bool ListToziee { get; set; } = true;
    }
}
