using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// Free = 0, so a new default value reads as empty.
    /// </summary>
    public enum EnPlacementStatus : short
    {
        [PersianName("خالی")] Free = 0,
        [PersianName("پر")] Full = 1,
        [PersianName("رزرو")] Reserve = 2,
        // The hotel list's states: a placement with an order in progress, and one neither reserved nor in use.
        Panding = 3,
        Temporary = 4,
    }
}
