using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Account movement (GardeshTafsili) packet actions, numbered like the other entity action enums: 3
/// and 4 are skipped and Reset is 7.
/// </summary>
public enum GardeshTafsiliActions
{
    [PersianName("نامشخص")]
    Unknown = 0,

    [PersianName("درخواست خواندن")]
    ReadRequest = 5,

    [PersianName("سینک")]
    ReadResponse = 6
}
