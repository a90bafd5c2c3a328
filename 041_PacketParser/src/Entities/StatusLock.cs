/*
 * Lock state: unknown at 0, valid at 1 and blocked at 2, each with a Persian caption.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum StatusLock : int
    {
        [PersianName("نامشخص")] None = 0,
        [PersianName("دارای اعتبار")] Normal = 1,
        [PersianName("مسدود")] Blocked = 2,
    }
}
