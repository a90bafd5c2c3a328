using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// None = 0 is the default, meaning no target is set.
    /// </summary>
    public enum EnTargetType : short
    {
        [PersianName("نامشخص")] None = 0,
        [PersianName("تفصیل")] Tafsil = 1,
        [PersianName("کاربر")] Cashier = 2,
        [PersianName("دپارتمان")] Department = 3,
        /// <summary>No target could be told; a ticket refuses it as its source (Ticket, TicketDet).</summary>
        UnKnown = -1,
    }
}
