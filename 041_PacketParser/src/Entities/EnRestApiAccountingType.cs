/*
 * Levels of the accounting REST API option: None (0), Level1 (1) and Level2 (2), each with a
 * Persian label.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnRestApiAccountingType : short
    {
        [PersianName("-")] None = 0,
        [PersianName("سطح1")] Level1 = 1,
        [PersianName("سطح2")] Level2 = 2,
    }
}
