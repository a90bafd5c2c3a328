using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Has no zero member, so a default value matches no status.
    /// </summary>
    public enum EnAghsatShStatus
    {
        [PersianName("پرداخت شده")]
        Payed = 1,
        [PersianName("پرداخت نشده")]
        NotPayed = 2,
        [PersianName("باطل شده")]
        Removed = 3,
        // A status callers name when no filter on status is set.
        None = 4,
        // Instalments not yet concluded (the default of the debt report).
        NotConfirmed = 5,
    }
}
