/*
 * Expected duration, numbered 0 to 2: Kotah is short, Motarf is medium and Tolani is long, as
 * their captions say.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTimeExpectation : short
    {
        [PersianName("کوتاه")] Kotah = 0,
        [PersianName("متوسط")] Motarf = 1,
        [PersianName("طولانی")] Tolani = 2,
    }
}
