// ReSharper disable once CheckNamespace

using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Starts at 1. Both = 3 is also Dec | QT, since 1 | 2 = 3.
    /// </summary>
    public enum KardexType : short
    {
        // ReSharper disable once InconsistentNaming
        [PersianName("ریالی")] Dec = 1,
        [PersianName("تعدادی")] QT = 2,
        [PersianName("ریالی و تعدادی")] Both = 3,
        [PersianName("سود")] Sood = 4,
    }
}
