/*
 * Grades a password's strength on a scale from Blank at 0 up to VeryStrong at 5, each step with a
 * Persian label for display.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnPasswordScore : short
    {
        [PersianName("")] Blank = 0,
        [PersianName("بسیار ضعیف")] VeryWeak = 1,
        [PersianName("ضعیف")] Weak = 2,
        [PersianName("متوسط")] Medium = 3,
        [PersianName("قوی")] Strong = 4,
        [PersianName("بسیار قوی")] VeryStrong = 5,
    }
}
