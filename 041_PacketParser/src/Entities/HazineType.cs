using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of a production cost row: a cost the user enters, or the balancing row that makes the
    /// products' value equal materials plus costs.
    /// </summary>
    public enum HazineType : short
    {
        [PersianName("سایر")]
        Other = 0,

        [PersianName("موازنه")]
        Balance = 1,
    }
}
